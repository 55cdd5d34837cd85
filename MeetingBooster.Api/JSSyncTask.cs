/*
 * Pairs a task with its sync state, timestamp and client id.
 */
namespace MeetingBooster.Api
{
    public class JSSyncTask : JSSyncObject
    {
        public JSTask Task { get; set; }
    }
}
