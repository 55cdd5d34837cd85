/*
 * Plain holder for an error's message, exception message, exception type and stack trace.
 */
namespace MeetingBooster.Api
{
    public class JSApiError
    {
        public string Message { get; set; }
        public string ExceptionMessage { get; set; }
        public string ExceptionType { get; set; }
        public string StackTrace { get; set; }
    }
}
