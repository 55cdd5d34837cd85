using System.Xml.Serialization;

namespace MeetingBooster.Api
{
    public class JSUser : JSUserUI
    {
        public string Title { get; set; } // position, may be empty string
        /// <summary>
        /// Enabled and Guest are false unless set.
        /// </summary>
        public bool Enabled { get; set; }
        public bool Guest { get; set; }
    }
}
