/*
 * Task summary: subject, optional due date, assignee and an inherited GUID Id.
 */
using System;

namespace MeetingBooster.Api
{
    public class JSTaskUI : JSObjectWithId
    {
        public string Subject { get; set; }
        public DateTime? DueDate { get; set; }

        public JSUserUI Assignee { get; set; }
    }
}
