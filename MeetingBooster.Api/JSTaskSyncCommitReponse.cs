/*
 * Reply to a task sync commit, carrying only the shared commit status.
 */
namespace MeetingBooster.Api
{
    public class JSTaskSyncCommitReponse
    {
        public JSSyncCommitStatus Status { get; set; }
    }
}
