/*
 * User summary whose Email takes part in hashing while Name does not.
 */
using System;
using System.Xml.Serialization;

namespace MeetingBooster.Api
{

    public class JSUserUI : JSObjectWithId
    {
        [IgnoreHash]
        public String Name { get; set; }

        public String Email { get; set; }
    }
}
