using System;
using System.Xml.Serialization;

namespace MeetingBooster.Api
{
    /// <summary>
    /// One occurrence of a recurrence, keyed by the UTC date it was first scheduled on.
    /// </summary>
    public class JSMeetingInstance : JSObjectWithId
    {
        /// <summary>
        /// Where this instance was originally scheduled<br />
        /// This date must be in UTC.
        /// </summary>
        public DateTime OriginalDate { get; set; }

        /// <summary>
        /// Meeting data of this instance.
        /// </summary>
        public JSMeeting Meeting { get; set; }
    }
}
