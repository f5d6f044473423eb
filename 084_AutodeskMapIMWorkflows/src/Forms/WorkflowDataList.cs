/*
 * A keyed collection of a container's WorkflowData. Each container builds one in its constructor
 * and adds data from AddUserControl and AddWorkflowData. Add points each data object back to this
 * list and stores it under its Key.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class WorkflowDataList : IEnumerable<WorkflowData>
    {
        #region Members

        private readonly IWorkflowContainer container;
        /// <summary>
        /// The keys are WorkflowData.Key values, so adding two data objects with the same key makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private readonly Dictionary<string, WorkflowData> dataList = new Dictionary<string, WorkflowData>();
        #endregion
        #region Instance
        #region Ctors

        public WorkflowDataList(IWorkflowContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.container = container;
        }

        #endregion
        #region Properties

        public IWorkflowContainer Container
        {
            get { return container; }
        }

        public WorkflowData this[string key]
        {
            get
            {
                // A null or empty key throws here. A key that was never added throws
                // KeyNotFoundException from the dictionary.
                if (string.IsNullOrEmpty(key))
                {
                    throw new ArgumentNullException("key");
                }

                return dataList[key];
            }
        }
        #endregion

        #region Methods and Implementation
        public bool ContainsKey(string key)
        {
            // A null key makes the dictionary throw ArgumentNullException rather than return
            // false.
            return dataList.ContainsKey(key);
        }

        internal void Add(WorkflowData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            data.SetDataList(this);
            dataList.Add(data.Key, data);
        }

        #region IEnumerable<WorkflowData> Members
        public IEnumerator<WorkflowData> GetEnumerator()
        {
            // Enumeration follows the dictionary's value order, which is not guaranteed to be
            // insertion order.
            return dataList.Values.GetEnumerator();
        }
        #endregion
        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            return dataList.Values.GetEnumerator();
        }
        #endregion
        #endregion
        #endregion
    }
}
