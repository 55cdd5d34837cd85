/*
 * Pairs a recurrence pattern with its sync state and timestamp.
 */
namespace MeetingBooster.Api
{
    public class JSSyncCalendarRecurrence : JSSyncObject
    {
        public JSRecurrencePattern Pattern { get; set; }
    }
}
