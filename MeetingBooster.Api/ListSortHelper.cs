/*
 * Sort keys for meeting, task and user lists: date or title, due date or subject, name or email.
 */
namespace MeetingBooster.Api
{
    public enum JSMeetingsOrderBy
    {
        STARTDATE, TITLE
    }
    public enum JSTasksOrderBy
    {
        DUEDATE, SUBJECT
    }
    public enum JSUserOrderBy
    {
        Name, Email
    }
}
