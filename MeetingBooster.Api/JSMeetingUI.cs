using System;
using System.Xml.Serialization;

namespace MeetingBooster.Api
{

    /// <summary>
    /// Start and End are not nullable, so an unset one holds DateTime's default, not null.
    /// </summary>
    public class JSMeetingUI : JSObjectWithId
    {
        public string Title { get; set; }

        /// <summary>
        /// Start of Meeting, UTC
        /// </summary>
        public DateTime Start { get; set; }
            
        /// <summary>
        /// End of Meeting, UTC
        /// </summary>
        public DateTime End { get; set; }
    }
}
