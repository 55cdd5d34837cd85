/*
 * Project identified by an inherited GUID Id, carrying a Name.
 */
using System.Xml.Serialization;

namespace MeetingBooster.Api
{
    public class JSProjectUI : JSObjectWithId
    {
        public string Name { get; set; }
    }
}
