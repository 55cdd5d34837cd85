/*
 * OAuth error reply with snake_case fields, a retry delay in seconds and a numeric state for
 * failed login, required password change or invalid license.
 */
namespace MeetingBooster.Api
{
    public class JSOAuthError
    {
        public enum JSOAuthErrorState : int
        {
            FAILEDLOGIN = 0,
            MUSTCHANGEPASSWORD = 1,
            INVALIDLICENSE = 2
        }
        public string error { get; set; }
        public string error_description { get; set; }
        public int retry_in_seconds { get; set; }
        public JSOAuthErrorState error_state { get; set; }
    }
}
