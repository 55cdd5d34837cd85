/*
 * Full task record that adds description, priority, completion, closing date, creator, projects
 * and a meeting link to the task summary. MeetingTitle and ProjectsString are derived from the
 * linked objects when those are set and fall back to stored values otherwise. LastModified,
 * Projects and Meeting are skipped by the hash generator.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.Xml.Serialization;
namespace MeetingBooster.Api
{
    public class JSTask : JSTaskUI
    {
        public string Description { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// int 0 - 100
        /// </summary>
        public int CompletionPercentage { get; set; }

        /// <summary>
        /// Set to null if Task isn't closed
        /// </summary>
        public DateTime? ClosedDate { get; set; }


        [IgnoreHash]
        public DateTime LastModified { get; set; }

        public JSUserUI Creator { get; set; }

        private string _MeetingTitle;

        [IgnoreHash]
        public IList<JSProjectUI> Projects { get; set; }

        [IgnoreHash]
        public JSMeetingUI Meeting { get; set; }

        public string MeetingTitle
        {
            get
            {
                // The stored title is returned only while Meeting is null; once a meeting is
                // linked, its Title is returned, even when that Title is null.
                if (_MeetingTitle != null && Meeting == null) { return _MeetingTitle; }
                else if (Meeting != null)
                {
                    return Meeting.Title;
                }
                return null;
            }
            set
            {
                _MeetingTitle = value;
            }
        }

        private string _ProjectsString;
        public string ProjectsString
        {
            get
            {
                string projectsstr = "";
                // Any non-null Projects list takes priority: projects A and B give "A, B", and an
                // empty list gives an empty string without looking at the stored value.
                if (Projects != null)
                {
                    foreach (JSProjectUI proj in Projects)
                    {
                        if (projectsstr != "")
                            projectsstr += ", ";
                        projectsstr += proj.Name;
                    }
                    return projectsstr;
                }
                else if (_ProjectsString != null)
                {
                    return _ProjectsString;
                }
                return "";
            }
            set
            {
                _ProjectsString = value;
            }
        }
    }
}
