/*
 * Gives each new instance a fresh GUID string Id, which hashing ignores.
 */
using System;
using System.Xml.Serialization;

namespace MeetingBooster.Api
{

    public class JSObjectWithId : JSObject
    {
        [IgnoreHash]
        public String Id { get; set; }

        public JSObjectWithId()
        {
            Id = Guid.NewGuid().ToString();
        }
    }
}
