/*
 * Wraps a selected project as a COM TimeLiner project. It answers the host's 1-based field and
 * task queries from the wrapped BaseProject. It also keeps the field keys that tasks read for
 * their GUID, start, end and baseline dates. Activities are fetched lazily on the first TaskCount
 * read, which builds one task proxy per activity, and Task works only after that has succeeded.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Timeliner.Api;
using PelvotorTimeLiner;
using Primavera.Ws.P6.Activity;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    [Guid("BCE9046C-C4F4-4259-8D9F-163A392BEF3C")]
    [ComVisible(true)]
    public class ProxyPrimaveraP6WSProject : InwTimeLinerProject, InwTimeLinerProject2
    {
        /// <summary>
        /// Tasks read these keys each time they report a date or GUID, so changing one here changes
        /// the answer of every task.
        /// </summary>
        string m_idGUIDField = ActivityFieldType.ObjectId.ToString();
        string m_idStartField = ActivityFieldType.StartDate.ToString();
        string m_idEndField = ActivityFieldType.FinishDate.ToString();
        string m_idBaseEndField = string.Empty;
        string m_idBaseStartField = string.Empty;

        BaseProject m_project;
        bool m_haveFields = false;
        ProxyPrimaveraP6WSTask[] m_tasks;

        public ProxyPrimaveraP6WSProject(BaseProject project)
        {
            m_project = project;       
        }

        /// <summary>
        /// Host indices are 1-based, so ndx1 = 1 reads ProjectFields[0]; the legacy flag value
        /// passes through both casts unchanged.
        /// </summary>
        public nwETLFieldFlags FieldFlags(int ndx1)
        {
            int index = ndx1 - 1;
            BaseProjectField projectField = m_project.ProjectFields[index];
            Legacy_nwETLFieldFlags properties = (Legacy_nwETLFieldFlags)projectField.LegacyFieldFlags;

            return (nwETLFieldFlags)properties;
        }

        public string fieldid(int ndx1)
        {
            int index = ndx1 - 1;
            BaseProjectField projectField = m_project.ProjectFields[index];

            return projectField.FieldKey;
        }

        public string FieldName(int ndx1)
        {

            int index = ndx1 - 1;
            BaseProjectField projectField = m_project.ProjectFields[index];

            return projectField.FieldName;
        }

        /// <summary>
        /// m_tasks stays null until TaskCount has loaded activities, and ndx1 is 1-based, so
        /// Task(1) returns the proxy for the first activity.
        /// </summary>
        public InwTimeLinerTask Task(int ndx1)
        {
            InwTimeLinerTask task = m_tasks[ndx1 - 1];
            return task;
        }
        public string Identifier
        {
            get
            {
                return m_project.IndentificationString;
            }
        }

        /// <summary>
        /// The setter ignores an empty string and keeps the previous key; StartFieldID and
        /// EndFieldID follow the same rule, but the baseline keys accept any value.
        /// </summary>
        public string GUIDFieldID
        {
            get
            {
                return m_idGUIDField;
            }
            set
            {
                if (value.Length > 0)
                {
                    m_idGUIDField = value;
                }
            }
        }

        public int FieldCount
        {
            get
            {
                return m_project.ProjectFields.Count;
            }
        }

        /// <summary>
        /// Loads activities once, using all of the project's fields. After a successful fetch,
        /// m_haveFields prevents another one, while a failed fetch leaves it false so the next read
        /// tries again. Proxies are created in the order of m_project.Activities, in an array sized
        /// from ActivityCount, which must equal that list's length.
        /// </summary>
        public int TaskCount
        {
            get
            {
                AbortOnException.CallAction(
                    () =>
                    {
                        if (!m_haveFields)
                        {
                            if (m_project.RetrieveActivities(m_project.ProjectFields))
                            {
                                m_tasks = new ProxyPrimaveraP6WSTask[m_project.ActivityCount];

                                List<BaseProjectActivity> activities = m_project.Activities;
                                int index = 0;
                                foreach (BaseProjectActivity activity in activities)
                                {
                                    m_tasks[index++] = new ProxyPrimaveraP6WSTask(this, activity);
                                }
                                m_haveFields = true;
                            }
                        }
                    });
                // If activities were never loaded, the host receives a COMException carrying a
                // failure HRESULT instead of a count.
                if (m_tasks == null)
                    throw new COMException("Failed to retrieve project's tasks", unchecked((int)0x80004005));

                return m_tasks.Length;
            }
        }

        public string StartFieldID
        {
            get
            {
                return m_idStartField;
            }
            set
            {
                if (value.Length > 0)
                {
                    m_idStartField = value;
                }
            }
        }

        public string EndFieldID
        {
            get
            {
                return m_idEndField;
            }
            set
            {
                if (value.Length > 0)
                {
                    m_idEndField = value;
                }
            }
        }

        public string BaseEndFieldID
        {
            get
            {
                return m_idBaseEndField;
            }
            set
            {
                m_idBaseEndField = value;
            }
        }

        public string BaseStartFieldID
        {
            get
            {
                return m_idBaseStartField;
            }
            set
            {
                m_idBaseStartField = value;
            }
        }
    }
}
