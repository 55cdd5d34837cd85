/*
 * Reply to a committed meeting sync: an overall status of OK, PARTIALOK or RESYNC, plus the
 * meetings and meeting recurrences that failed.
 */
using System.Collections.Generic;

using System.Xml.Serialization;
namespace MeetingBooster.Api
{
    public enum JSSyncCommitStatus { OK = 0, PARTIALOK, RESYNC }


    public class JSMeetingsSyncCommitResponse
    {
        public JSSyncCommitStatus Status { get; set; }
        public List<JSSyncMeeting> FailedMeetings { get; set; }
        public List<JSSyncMeetingRecurrence> FailedMeetingRecurrences { get; set; }

        /// <summary>
        /// Both failure lists start empty rather than null.
        /// </summary>
        public JSMeetingsSyncCommitResponse()
        {
            FailedMeetings = new List<JSSyncMeeting>();
            FailedMeetingRecurrences = new List<JSSyncMeetingRecurrence>();
        }
    }
}
