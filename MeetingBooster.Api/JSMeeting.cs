using System;
using System.Xml.Serialization;

using System.Collections.Generic;

namespace MeetingBooster.Api
{

    /// <summary>
    /// Full meeting. JSMeetingUI supplies the Id, Title and UTC Start and End.
    /// </summary>
    public class JSMeeting : JSMeetingUI
    {

        /// <summary>
        /// Host of Meeting<br />
        /// </summary>
        public JSUserUI Host { get; set; }


        public string Location { get; set; }

        /// <summary>
        /// Purpose of Meeting (description)
        /// </summary>
        public string Purpose { get; set; }

        public bool AllDayEvent { get; set; }

        [IgnoreHash]
        public DateTime? ModifiedTime { get; set; }

        public List<JSInvitation> Invitations { get; set; }

        public bool SendInvitations { get; set; }

        /// <summary>
        /// When does the server send out invites to attendees?<br />
        /// Null means sending has not yet been scheduled.
        /// </summary>
        public DateTime? InvitationSendTime { get; set; }

        /// <summary>
        /// Actual start of this meeting
        /// </summary>
        public virtual DateTime? ActualStart { get; set; }
        /// <summary>
        /// Nullable like ActualStart; null means no actual end is recorded.
        /// </summary>
        public virtual DateTime? ActualEnd { get; set; }

        /// <summary>
        /// Invitations starts empty, not null, so callers can add to it at once.
        /// </summary>
        public JSMeeting()
        {
            this.Invitations = new List<JSInvitation>();
        }
    }
}
