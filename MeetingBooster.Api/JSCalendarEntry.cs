using System;
namespace MeetingBooster.Api
{
    public class JSCalendarEntry : JSObject
    {
        /// <summary>
        /// Start of Entry, UTC
        /// </summary>
        public virtual DateTime Start { get; set; }

        /// <summary>
        /// End of Entry, UTC
        /// </summary>
        public virtual DateTime? End { get; set; }

        /// <summary>
        /// End is nullable, so an entry may carry only a start.
        /// </summary>
        public JSCalendarEntry()
        {
        }
    }
}
