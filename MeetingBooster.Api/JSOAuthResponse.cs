/*
 * OAuth token reply holding access and refresh tokens and an expiry in seconds.
 */
namespace MeetingBooster.Api
{
    public class JSOAuthResponse
    {
        /// <summary>
        /// In seconds
        /// </summary>
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
        public string access_token { get; set; }
    }
}
