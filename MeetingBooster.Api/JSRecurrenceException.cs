using System;
namespace MeetingBooster.Api
{
    public class JSRecurrenceException : JSObject
    {
        /// <summary>
        /// Original Date (UTC) where the exception was defined
        /// </summary>
        public virtual DateTime OriginalDate { get; set; }

        /// <summary>
        /// Modified Start Date (UTC)
        /// </summary>
        public virtual DateTime StartDate { get; set; }

        /// <summary>
        /// Modified Duration
        /// </summary>
        public virtual int Duration { get; set; }

        /// <summary>
        /// Compares all three fields exactly. e must not be null, as its members are read directly.
        /// </summary>
        public virtual bool IsEqual(JSRecurrenceException e)
        {
            return (this.OriginalDate == e.OriginalDate) && (this.StartDate == e.StartDate) && (this.Duration == e.Duration);
        }
    }
}
