namespace MeetingBooster.Api
{
    /// <summary>
    /// Sync wrapper for a recurrence, its template meeting and its instances.
    /// </summary>
    public class JSSyncMeetingRecurrence : JSSyncObject
    {
        /// <summary>
        /// Root-Meeting recurrence of this one
        /// </summary>
        public JSMeetingRecurrence MeetingRecurrence { get; set; }
    }
}
