/*
 * Carries one meeting synchronization batch: single calendar entries, calendar recurrences,
 * meetings and meeting recurrences, each wrapped in a sync object, plus a sync token string. The
 * constructor starts all four collections as empty lists, so callers can add to them without null
 * checks.
 */
using System.Collections.Generic;

using System.Xml.Serialization;
namespace MeetingBooster.Api
{
    public class JSMeetingSynchronization : JSObject
    {        
        /// <summary>
        /// All (single) CalendarEntries
        /// </summary>
        public IList<JSSyncCalendarEntry> CalendarEntries { get; set; }

        /// <summary>
        /// CalendarEntry representing MeetingRecurrence
        /// </summary>
        public IList<JSSyncCalendarRecurrence> CalendarRecurrences { get; set; }

        public IList<JSSyncMeeting> Meetings { get; set; }

        public IList<JSSyncMeetingRecurrence> MeetingRecurrences { get; set; }

        /// <summary>
        /// Timestamp encoded into a string.
        /// </summary>
        public string SyncToken { get; set; }

        public JSMeetingSynchronization()        
        {
            CalendarEntries = new List<JSSyncCalendarEntry>();
            CalendarRecurrences = new List<JSSyncCalendarRecurrence>();
            Meetings = new List<JSSyncMeeting>();
            MeetingRecurrences = new List<JSSyncMeetingRecurrence>();
        }
    }
}
