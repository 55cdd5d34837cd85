using System;
using System.Xml.Serialization;


namespace MeetingBooster.Api
{
    /// <summary>
    /// SyncState of a Object
    /// </summary>
    public enum JSSyncState { NEW = 0, MODIFIED, DELETED }


    /// <summary>
    /// An object that is synchronized
    /// </summary>
    public class JSSyncObject : JSObject
    {
        /// <summary>
        /// Sync State of this object
        /// </summary>
        public JSSyncState State { get; set; }


        /// <summary>
        /// LastModified timestamp to sync and figure out what to sync
        /// </summary>
        public DateTime LastModified { get; set; }


        /// <summary>
        /// For a one way sync from client -> server, it is useful to be able to send a client specific id for each added object to
        /// determine what's the server id of client id x.
        /// </summary>
        public string ClientSyncId { get; set; }


        /// <summary>
        /// State defaults to NEW because NEW is the zero member. LastModified starts as the current
        /// UTC time, so a new object looks just changed until a caller sets the real timestamp.
        /// </summary>
        public JSSyncObject()
        {
            LastModified = DateTime.UtcNow; 
        }
    }
}
