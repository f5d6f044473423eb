using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Core.Assign
{
    /// <summary>
    /// Keeps the assignments of model items to template items, grouped by the template file the
    /// template item comes from. One instance serves the whole program.
    /// </summary>
    internal class AssignmentManager
    {
        private static readonly AssignmentManager mInstance = new AssignmentManager();

        private readonly Dictionary<string, List<AssignmentRecord>> mRecordsByTemplate = new Dictionary<string, List<AssignmentRecord>>();

        private AssignmentManager()
        {
        }

        public static AssignmentManager Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// Every record, of all templates.
        /// </summary>
        public ReadOnlyCollection<AssignmentRecord> AllRecords
        {
            get
            {
                List<AssignmentRecord> all = new List<AssignmentRecord>();
                foreach (List<AssignmentRecord> records in mRecordsByTemplate.Values)
                {
                    all.AddRange(records);
                }
                return all.AsReadOnly();
            }
        }

        /// <summary>
        /// Assigns the model item to the template item; an assignment that stands already is not
        /// added again.
        /// </summary>
        public void Add(string modelItemPath, string templateItemID, string templatePath)
        {
            string key = templatePath ?? string.Empty;
            List<AssignmentRecord> records;
            if (!mRecordsByTemplate.TryGetValue(key, out records))
            {
                records = new List<AssignmentRecord>();
                mRecordsByTemplate.Add(key, records);
            }
            if (records.FindIndex(r => r.ModelItemPath == modelItemPath && r.TemplateItemID == templateItemID) < 0)
            {
                records.Add(new AssignmentRecord(modelItemPath, templateItemID));
            }
        }

        /// <summary>
        /// Removes the assignment of the model item to the template item, whichever template holds it.
        /// </summary>
        public void Remove(string modelItemPath, string templateItemID)
        {
            foreach (List<AssignmentRecord> records in mRecordsByTemplate.Values)
            {
                records.RemoveAll(r => r.ModelItemPath == modelItemPath && r.TemplateItemID == templateItemID);
            }
        }
    }
}
