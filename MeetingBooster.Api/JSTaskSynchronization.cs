/*
 * Task synchronization batch: a list of sync-wrapped tasks plus a sync token string; the
 * constructor starts the list empty instead of null.
 */
using System.Collections;
using System.Collections.Generic;

using System.Xml.Serialization;
namespace MeetingBooster.Api
{

    public class JSTaskSynchronization : JSObject
    {
        public IList<JSSyncTask> Tasks { get; set; }

        /// <summary>
        /// Timestamp encoded into a string.
        /// </summary>
        public string SyncToken { get; set; }

        public JSTaskSynchronization()
        {
            Tasks = new List<JSSyncTask>();
        }
    }
}
