namespace MeetingBooster.Api
{
    /// <summary>
    /// Holds information about a meeting to be synchronized
    /// </summary>
    public class JSSyncMeeting : JSSyncObject
    {
        /// <summary>
        /// The meeting whose change the inherited State describes.
        /// </summary>
        public JSMeeting Meeting { get; set; }
    }
}
