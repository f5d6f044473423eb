using Autodesk.Takeoff.Common.Interfaces;
using System.Collections.Generic;

namespace Autodesk.Takeoff.DataModel.Assignment
{
    /// <summary>
    /// Implementation for assignment history
    /// </summary>
    public class AssignmentHistory : IAssignmentHistory
    {
        #region Attributes
        /// <summary>
        /// The same separator is used to split input and to build ToString output.
        /// </summary>
        private const string mSeparateSign = ",";

        private System.Collections.Generic.Stack<int> mHistory = new System.Collections.Generic.Stack<int>();
        #endregion

        #region Constructor
        public AssignmentHistory()
        {
        }

        /// <summary>
        /// Null or empty input gives an empty history. Entries that are not integers are skipped,
        /// including the empty entry after a trailing comma. Earlier entries end up on top, so "5,3,"
        /// gives Peek() == 5.
        /// </summary>
        public AssignmentHistory(string inputHistory)
        {
            if (!string.IsNullOrEmpty(inputHistory))
            {
                string[] results = inputHistory.Split(new char[] { mSeparateSign[0] });
                if (results != null)
                {
                    // Convert to string stack for future process.
                    System.Collections.Generic.Stack<string> strHistory = new System.Collections.Generic.Stack<string>();
                    foreach (string criStr in results)
                    {
                        strHistory.Push(criStr.Trim());
                    }

                    foreach (string criStr in strHistory)
                    {
                        int entityId = 0;
                        if (int.TryParse(criStr, out entityId))
                            mHistory.Push(entityId);
                    }
                }
            }
        }
        #endregion

        #region IAssignmentHistory interface
        /// <summary>
        /// Get history count.
        /// </summary>
        public int Count
        {
            get
            {
                return mHistory.Count;
            }
        }

        /// <summary>
        /// Push a new record into current history.
        /// </summary>
        /// <param Name="id">id of takeoff entity.</param>
        public void Push(int id)
        {
            mHistory.Push(id);
        }

        /// <summary>
        /// Get latest history record and remove it from history.
        /// </summary>
        /// <returns></returns>
        public int Pop()
        {
            // An empty history returns -1 here instead of throwing.
            if (mHistory.Count == 0)
                return -1;

            return mHistory.Pop();
        }

        /// <summary>
        /// Get latest history record.
        /// </summary>
        /// <returns></returns>
        public int Peek()
        {
            // As with Pop, an empty history gives -1.
            if (mHistory.Count == 0)
                return -1;

            return mHistory.Peek();
        }

        public string GetHistory()
        {
            return ToString();
        }

        /// <summary>
        /// Clear all records.
        /// </summary>
        public void Clear()
        {
            mHistory.Clear();
        }

        /// <summary>
        /// Records are listed from the top down, each followed by a comma. Pushing 3 then 5 gives
        /// "5,3,".
        /// </summary>
        public override string ToString()
        {
            string strRet = string.Empty;

            foreach (int entityRec in mHistory)
            {
                strRet += (entityRec.ToString() + ",");
            }

            return strRet;
        }

        /// <summary>
        /// Copy from history
        /// </summary>
        /// <param Name="history">history records to be copied</param>
        public void CopyFrom(IAssignmentHistory history)
        {
            if (null == history)
                return;

            // Existing records are dropped before the copy, not merged with it.
            Clear();

            int[] records = history.GetRecords();
            foreach (int aRec in records)
            {
                Push(aRec);
            }
        }

        /// <summary>
        /// Clone to a new history record.
        /// </summary>
        /// <returns>Cloned history record.</returns>
        public IAssignmentHistory Clone()
        {
            AssignmentHistory retHis = new AssignmentHistory();

            retHis.CopyFrom(this);
            return retHis;
        }

        /// <summary>
        /// Stack.CopyTo writes the top record first, so the array is reversed to put the oldest
        /// record first. After pushing 3, 5, 7 this returns [3,5,7], and CopyFrom pushes them in
        /// that order so 7 ends up on top again.
        /// </summary>
        public int[] GetRecords()
        {
            int[] records = new int[mHistory.Count];
            mHistory.CopyTo(records, 0);

            // Need reverse the rec order for former serialized history.
            int[] revertRec = new int[records.Length];
            int index = records.Length - 1;
            int copyIndex = 0;
            while (index >= 0)
            {
                revertRec[copyIndex] = records[index];
                index--;
                copyIndex++;
            }

            return revertRec;
        }
        #endregion
    }
}
