using System.Xml.Serialization;
using System.Collections.Generic;

namespace MeetingBooster.Api
{
    public class JSMeetingRecurrence : JSObject
    {
        /// <summary>
        /// The Meeting that is used as a template for this pattern and its instances.<br />
        /// This is not necessarily the Meeting that is represented by the first occurrence.
        /// </summary>
        public JSMeeting Meeting { get; set; }

        /// <summary>
        /// Recurrence pattern of this event
        /// </summary>
        public JSRecurrencePattern Pattern { get; set; }

        /// <summary>
        /// All Instances of this collection.<br />
        /// Be aware that this collection may grow large.
        /// </summary>
        public List<JSMeetingInstance> MeetingInstances { get; set; }

        /// <summary>
        /// A new recurrence starts with an empty instance list, not null. Callers may replace it
        /// through the public setter.
        /// </summary>
        public JSMeetingRecurrence()
        {
            MeetingInstances = new List<JSMeetingInstance>();
        }
    }
}
