/*
 * Pairs a calendar entry with its sync state and timestamp.
 */
namespace MeetingBooster.Api
{
    public class JSSyncCalendarEntry : JSSyncObject
    {
        public JSCalendarEntry CalendarEntry { get; set; }
    }
}
