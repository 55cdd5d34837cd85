using System.Xml.Serialization;

using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeetingBooster.Api
{


    public class JSRecurrencePattern : JSObject
    {
        public enum JSRecurrenceTypes
        {
            DAILY = 1, WEEKLY = 2, MONTHLY = 3, MONTHLYNTH = 4, YEARLY = 5, YEARLYNTH = 6
        }

        public enum JSRecurrenceDaysOfWeek
        {
            /// <summary>
            /// Bit flags. DayOfWeekMask 34 is Monday (2) | Friday (32).
            /// </summary>
            Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64
        }

        /// <summary>
        /// The date which represents the beginning of this recurrence pattern (UTC).<br />
        /// Be aware that the time-portion of this datetime is used as the recurrence start time. For example: If this property value is <example>2011-01-01Z07:00</example> and the recurrence is daily..
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// after this date, the pattern no longer recurrs (UTC)
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// type of recurrence
        /// </summary>
        public JSRecurrenceTypes RecurrenceType { get; set; }

        /// <summary>
        /// after this number of occurrences, the pattern no longer recurrs
        /// </summary>
        public int? Occurences { get; set; }

        /// <summary>
        /// Only the int DayOfWeekMask reaches JSON. Both properties share this one value.
        /// </summary>
        [JsonIgnore]
        public JSRecurrenceDaysOfWeek? _DayOfWeekMask { get; set; }

        /// <summary>
        /// Mask of bytes to indicate what days of the week this pattern occurrs.
        /// </summary>
        public int? DayOfWeekMask
        {
            get
            {
                if (_DayOfWeekMask.HasValue)
                    return (int)_DayOfWeekMask;
                else
                    return null;
            }
            set
            {
                // The cast keeps any int, including bits outside the seven days.
                _DayOfWeekMask = (JSRecurrenceDaysOfWeek?)value;
            }
        }

        /// <summary>
        /// duration (in minutes) of each occurrence
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// The repetition interval; frequency of recurrence.<br />
        /// If null, no repetition interval is defined. For example, if the pattern RecurrenceType is DAILY and Interval is null, Interval is undefined.
        /// </summary>
        public int? Interval { get; set; }

        public Int32? Instance { get; set; }
        public Int32? DayOfMonth { get; set; }

        public DateTime? StandardDate { get; set; }
        public DateTime? DaylightDate { get; set; }
        public Int32? StandardOffset { get; set; }
        public Int32? DaylightOffset { get; set; }

        /// <summary>
        /// Exceptions of this pattern
        /// </summary>
        public IList<JSRecurrenceException> Exceptions { get; set; }

        public JSRecurrencePattern()
        {
            Exceptions = new List<JSRecurrenceException>();
        }

        /// <summary>
        /// Null counts as 0, so null and 0 compare equal.
        /// </summary>
        protected bool EqualIntIgnoreNull(Int32? a, Int32? b)
        {
            if (!a.HasValue)
                a = 0;

            if (!b.HasValue)
                b = 0;

            return a.Value == b.Value;
        }

        public virtual bool IsEqual(JSRecurrencePattern pattern, bool inclexceptions = true)
        {
            bool endDateInvolved = (EndDate.HasValue && EndDate.Equals(pattern.EndDate));
            // The ends match if both have the same non-null EndDate, or if Occurences match (null
            // as 0) and are non-zero. When both counts are 0 or null, EndDate must match. For
            // example, Occurences 10 on both sides matches even with different EndDates.
            bool eqInvolved = endDateInvolved || EqualIntIgnoreNull(this.Occurences, pattern.Occurences) && (this.Occurences.GetValueOrDefault() != 0 || EndDate.Equals(pattern.EndDate));

            bool eqStart = this.StartDate.Equals(pattern.StartDate) && eqInvolved;

            // DayOfWeekMask uses ==, so null differs from 0 here, unlike DayOfMonth.
            bool eqRtype = this.RecurrenceType.Equals(pattern.RecurrenceType) && (this.DayOfWeekMask == pattern.DayOfWeekMask) && EqualIntIgnoreNull(this.DayOfMonth, pattern.DayOfMonth);
            bool eqDur = this.Duration == pattern.Duration;
            bool eqInst = EqualIntIgnoreNull(this.Instance, pattern.Instance);

            // Null, 0 and 1 all count as an interval of one, so they compare equal.
            bool interval = (this.Interval == pattern.Interval) || (this.Interval.GetValueOrDefault() <= 1) && (pattern.Interval.GetValueOrDefault() <= 1);

            if (!eqStart)
                return false;
            if (!eqRtype)
                return false;
            if (!eqDur)
                return false;
            if (!eqInst)
                return false;
            if (!interval)
                return false;

            if (!inclexceptions)
                return true;

            // Check exceptions
            if (this.Exceptions.Count != pattern.Exceptions.Count)
                return false;

            // A repeated OriginalDate in this.Exceptions throws on Add.
            Dictionary<DateTime, JSRecurrenceException> exceptionsFromThis = new Dictionary<DateTime, JSRecurrenceException>();
            foreach (JSRecurrenceException e in this.Exceptions)
            {
                exceptionsFromThis.Add(e.OriginalDate, e);
            }

            foreach (JSRecurrenceException e in pattern.Exceptions)
            {
                if (!exceptionsFromThis.ContainsKey(e.OriginalDate))
                    return false;
                JSRecurrenceException eThis = exceptionsFromThis[e.OriginalDate];
                if (!e.IsEqual(eThis))
                    return false;
                // Removing the matched entry means a date listed twice in pattern.Exceptions
                // cannot match the same entry twice.
                exceptionsFromThis.Remove(e.OriginalDate);
            }

            if (exceptionsFromThis.Count > 0)
                return false;

            return true;
        }

    }
}
