/*
 * Empty base class for most JS types in this namespace.
 */
using System.Xml.Serialization;

namespace MeetingBooster.Api
{
    public class JSObject
    {
        public JSObject()
        {
        }
    }
}
