/*
 * Holds the outcome of comparing a source sheet section with a target section, either within the
 * same project or against an outside file. It keeps at most one difference item per difference
 * type. The result and its items are saved through SheetCompareInterface: the result first, then
 * each item under the result's database id. Removal deletes by that id, and Markups exposes the
 * difference items as markups.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.Compare
{
    public class SheetComparisonResult : IComparisonResult
    {
        #region Members
        private DateTime mCompareTime;

        private string mComparisonName;

        private string mSourceSectionHref;

        /// <summary>
        /// Keyed by difference type, so it holds at most one item per type.
        /// </summary>
        private Dictionary<DifferenceType, DifferenceItem> mDifferences = new Dictionary<DifferenceType, DifferenceItem>();

        /// <summary>
        /// Initialize sets this to -1, and it changes only when DatabaseId is assigned.
        /// </summary>
        private int mDatabaseID;

        private bool mIsProjectInternalComparison;

        /// <summary>
        /// Stays empty for internal comparisons, which have no target file.
        /// </summary>
        private string mTargetPath = "";

        private string mTargetSectionName = "";

        #endregion

        #region Constructors

        public SheetComparisonResult(string comparisonName, string sourceSectionHref, string targetPath, string targetSectionName, DateTime compareTime)
        {
            // Outside comparison: stores the target file path and clears the internal flag.
            Initialize(comparisonName, sourceSectionHref, targetSectionName, compareTime);
            mIsProjectInternalComparison = false;
            mTargetPath = targetPath;
        }

        public SheetComparisonResult(string comparisonName, string sourceSectionHref, string targetSectionName, DateTime compareTime) 
        {
            Initialize(comparisonName, sourceSectionHref, targetSectionName, compareTime);
            // Internal comparison: the target path keeps its empty default.
            mIsProjectInternalComparison = true;
        }
        #endregion

        #region IComparisonResult Members

        public string ComparisonName
        {
            get { return mComparisonName; }
            set { mComparisonName = value; }
        }

        public string SourceSectionHref
        {
            get { return mSourceSectionHref; }
        }

        public string TargetPath
        {
            get { return mTargetPath; }
        }

        public string TargetSectionName
        {
            get { return mTargetSectionName; }
        }

        public DateTime CompareTime
        {
            get { return mCompareTime; }
        }

        public bool IsProjectInternalComparison
        {
            get { return mIsProjectInternalComparison; }
        }


        public Dictionary<DifferenceType, DifferenceItem> Differences
        {
            get { return this.mDifferences; }
        }
        
        public IList<IMarkup> Markups
        {
            get 
            {
                // A new list is built on every read, in dictionary enumeration order, so changes
                // to that list do not alter the differences.
                List<IMarkup> markups = new List<IMarkup>();
                foreach (KeyValuePair<DifferenceType, DifferenceItem> kvp in mDifferences)
                {
                    markups.Add(kvp.Value);
                }

                return markups;
            }
        }

        public int DatabaseId
        {
            get { return this.mDatabaseID; }
            set { this.mDatabaseID = value; }
        }

        public bool StoreInDatabase(IDbConnection connection)
        {
            if (connection == null) return false;

            // The result is stored before its items, and the items are written under DatabaseId as
            // it reads after that call.
            bool success = SheetCompareInterface.StoreComparisonResult(connection, this);
            if (success)
            {
                DifferenceItem diffItem;
                foreach (KeyValuePair<DifferenceType, DifferenceItem> kvp in this.mDifferences)
                {
                    diffItem = kvp.Value;
                    success = SheetCompareInterface.StoreDifferenceItem(connection, this.DatabaseId, diffItem);
                    // The loop stops at the first item that fails and returns false; items already
                    // written are not removed here. With no differences, the return value is that
                    // of storing the result alone.
                    if (!success) break;
                }
            }

            return success;
        }

        public bool RemoveFromDatabase(IDbConnection connection)
        {
            if (connection == null) return false;

            // Deletes by database id alone, using whatever value DatabaseId holds at the time,
            // including the initial -1.
            return SheetCompareInterface.DeleteComparisonResult(connection, this.DatabaseId);
        }

        #endregion

        #region Helper Functions

        private void Initialize(string comparisonName, string sourceSectionHref, string targetSectionName, DateTime compareTime)
        {
            this.mSourceSectionHref = sourceSectionHref;
            this.mComparisonName = comparisonName;
            this.mCompareTime = compareTime;
            this.mDatabaseID = -1;
            this.mTargetSectionName = targetSectionName;
        }
        #endregion
    }
}
