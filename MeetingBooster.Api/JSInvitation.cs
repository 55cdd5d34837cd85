/*
 * Invitation of one user to a meeting, with a status, a required flag and two flags that the hash
 * generator skips. Equals treats two invitations as equal when the users' emails and the statuses
 * match and each nullable flag either matches or is null on at least one side. GetHashCode keeps
 * the inherited hash.
 */
using System;
using System.Xml.Serialization;


namespace MeetingBooster.Api
{
    public class JSInvitation : JSObject
    {
        public JSUserUI User { get; set; }

        /// <summary>
        /// Status of Invitation<br />
        /// May be "" (nothing), "TENTATIVE" (pending), "DECLINED" or "ACCEPTED"
        /// </summary>
        public String Status { get; set; }

        /// <summary>
        /// Required attendee. Optional if not set.
        /// </summary>
        public bool? Required { get; set; }

        [IgnoreHash]
        public bool? Distribution { get; set; }

        [IgnoreHash]
        public bool? IsCoHost { get; set; }

        public override bool Equals(object obj)
        {
            JSInvitation inv = obj as JSInvitation;
            if (inv == null)
                return false;

            // Both invitations need a non-null User here, and users are compared only by Email, so
            // their Id and Name play no part.
            if (User.Email != inv.User.Email)
                return false;
            if (Status != inv.Status)
                return false;
            // A null flag on either side acts as a wildcard: Required null against true still
            // compares equal.
            if (Required != null && inv.Required != null)
            {
                if (Required.Value != inv.Required.Value)
                    return false;
            }
            if (Distribution != null && inv.Distribution != null)
            {
                if (Distribution.Value != inv.Distribution.Value)
                    return false;
            }
            if (IsCoHost != null && inv.IsCoHost != null)
            {
                if (IsCoHost.Value != inv.IsCoHost.Value)
                    return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
