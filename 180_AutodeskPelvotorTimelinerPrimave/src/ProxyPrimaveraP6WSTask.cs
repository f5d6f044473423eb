/*
 * Presents one project activity to the TimeLiner host as a COM task. Each value is read from the
 * activity by field key when it is requested. The GUID, start, end and baseline keys come from the
 * owning project proxy at the moment of the call, so changing them on the project changes what
 * every task reports. The comment count and the parent are zero, and get_Comment returns an empty
 * string.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Timeliner.Api;
using PelvotorTimeLiner;
using Primavera.Ws.P6.Activity;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    [Guid("E85FEA69-8F4A-48e1-B62F-15CEDC69233A")]
    [ComVisible(true)]
    public class ProxyPrimaveraP6WSTask : InwTimeLinerTask, InwTimeLinerTask2
    {
        ProxyPrimaveraP6WSProject m_project = null;
        BaseProjectActivity m_activity = null;

        public ProxyPrimaveraP6WSTask(ProxyPrimaveraP6WSProject project, BaseProjectActivity activity)
        {
            m_project = project;
            m_activity = activity;
        }

        public string FieldValue(string fieldid)
        {
            return m_activity[fieldid];
        }

        public string get_Comment(int ndx)
        {
            return string.Empty;
        }

        public int CommentCount
        {
            get
            {
                return 0;
            }
        }

        public int Parent
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads the text stored under the project's current end key and parses it; if parsing
        /// fails, TryParse leaves date at default(DateTime), which equals DateTime.MinValue, and
        /// that boxed value is returned. Start, BaseEnd and BaseStart work the same way.
        /// </summary>
        public object End
        {
            get
            {
                DateTime date = DateTime.MinValue;
                DateTime.TryParse(m_activity[m_project.EndFieldID], out date);
                return date;
            }
        }

        public object Start
        {
            get
            {
                DateTime date = DateTime.MinValue;
                DateTime.TryParse(m_activity[m_project.StartFieldID], out date);
                return date;
            }
        }

        /// <summary>
        /// Reads ObjectId whatever GUIDFieldID is set to, so the display ID and the GUID can come
        /// from different fields.
        /// </summary>
        public string TaskDisplayID
        {
            get
            {
                return m_activity[ActivityFieldType.ObjectId.ToString()];
            }
        }

        public string TaskGUID
        {
            get
            {
                // For example, with GUIDPrefix "A" and the default GUIDFieldID ObjectId holding
                // "1234", the GUID is "A1234".
                return m_activity.GUIDPrefix + m_activity[m_project.GUIDFieldID];
            }
        }

        public string TaskName
        {
            get
            {
                return m_activity[ActivityFieldType.Name.ToString()];
            }
        }

        public int OutlineLevel
        {
            get
            {
                return m_activity.OutlineLevel;
            }
        }
        public object BaseEnd
        {
            get
            {
                DateTime date = DateTime.MinValue;
                DateTime.TryParse(m_activity[m_project.BaseEndFieldID], out date);
                return date;
            }
        }

        public object BaseStart
        {
            get
            {
                DateTime date = DateTime.MinValue;
                DateTime.TryParse(m_activity[m_project.BaseStartFieldID], out date);
                return date;
            }
        }
    }
}
