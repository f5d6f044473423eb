/*
 * Holds the settings for one takeoff report and converts them to and from a
 * TakeoffCrystalReportTemplate. CreateTemplateData flattens the selected entities into a
 * "[DatabaseID]"-prefixed list of IDs and the selected columns into a comma list. LoadTemplate
 * reverses this. A string carrying the header is resolved by ID through the entity processor; any
 * other string is treated as a list of WBS paths and matched by walking the entity tree from the
 * root. The report style must be set before the entities are populated, because it decides whether
 * the child objects of an item are added back.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Core.Reports.Database;
using ColumnInfo = Autodesk.Takeoff.Core.Reports.Database.ColumnInfo;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Diagnostics;


namespace Autodesk.Takeoff.Core.Reports.UI
{
    public class TakeoffReportProperties
    {
        #region Constructor
        public TakeoffReportProperties()
        {

        }
        #endregion

        #region constant
        /// <summary>
        /// Separates both entity tokens and column tokens in the persisted strings.
        /// </summary>
        const char mSeperateSymbol = ',';
        /// <summary>
        /// Marks the ID-based entity format. Its presence as a prefix is what LoadTemplate uses to
        /// choose between ID lookup and WBS path matching.
        /// </summary>
        const string mSelectEntitiesHeader = "[DatabaseID]";
        #endregion

        #region fields
        private string mReportName = string.Empty;
        private string mAuthor = string.Empty;
        private string mCompanyName = string.Empty;
        private string mProjectName = string.Empty;
        /// <summary>
        /// Filled by LoadTemplate or AddSelectedEntities. Entries that are ITakeoffObject are not
        /// persisted; they are rebuilt from their parent items on load.
        /// </summary>
        private List<ITakeoffEntity> mSelectedEntities = new List<ITakeoffEntity>();
        private List<ColumnInfo> mSelectedColumns = new List<ColumnInfo>();
        private ReportStyle mReportStyle = ReportStyle.Summary;
        private HeaderFooterStyle mHeaderStyle;
        private HeaderFooterStyle mFooterStyle;
        private string mHeaderImage = string.Empty;
        private string mFooterImage = string.Empty;
        private bool mShowGrid;
        private bool mHasPageBreak;
        private bool mHasNumberPages;
        private bool mIsLandscape;
        private int mLevel = 0;
        private int mLabelStyle = 2;
        #endregion

        #region properties
        public string ReportName
        {
            get { return mReportName; }
            set { mReportName = value; }
        }

        public string Author
        {
            get { return mAuthor; }
            set { mAuthor = value; }
        }

        public string CompanyName
        {
            get { return mCompanyName; }
            set { mCompanyName = value; }
        }

        public string ProjectName
        {
            get { return mProjectName; }
            set { mProjectName = value; }
        }

        public ReportStyle ReportStyle
        {
            get { return mReportStyle; }
            set { mReportStyle = value; }
        }

        public HeaderFooterStyle HeaderStyle
        {
            get { return mHeaderStyle; }
            set { mHeaderStyle = value; }
        }

        public HeaderFooterStyle FooterStyle
        {
            get { return mFooterStyle; }
            set { mFooterStyle = value; }
        }

        public string HeaderImage
        {
            get { return mHeaderImage; }
            set { mHeaderImage = value; }
        }

        public string FooterImage
        {
            get { return mFooterImage; }
            set { mFooterImage = value; }
        }

        public bool ShowGrid
        {
            get { return mShowGrid; }
            set { mShowGrid = value; }
        }

        public bool PageBreak
        {
            get { return mHasPageBreak; }
            set { mHasPageBreak = value; }
        }

        public bool NumberPages
        {
            get { return mHasNumberPages; }
            set { mHasNumberPages = value; }
        }

        public bool Landscape
        {
            get { return mIsLandscape; }
            set { mIsLandscape = value; }
        }

        public int Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }

        public int LabelStyle
        {
            get { return mLabelStyle; }
            set { mLabelStyle = value; }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers edit the selection directly. Clear
        /// and the populate methods empty it in place, which keeps the reference valid.
        /// </summary>
        public List<ColumnInfo> SelectedColumns
        {
            get { return mSelectedColumns; }
        }

        public List<ITakeoffEntity> SelectedEntities
        {
            get { return mSelectedEntities; }
        }
        #endregion

        #region public method
        /// <summary>
        /// Resets every setting and empties both selection lists in place. Existing references to
        /// SelectedColumns or SelectedEntities therefore see empty lists.
        /// </summary>
        public void Clear()
        {
            mReportName = string.Empty;
            mAuthor = string.Empty;
            mCompanyName = string.Empty;
            mProjectName = string.Empty;
            if (mSelectedEntities != null)
                mSelectedEntities.Clear();
            if (mSelectedColumns != null)
                mSelectedColumns.Clear();
            mReportStyle = ReportStyle.Summary;
            mHeaderStyle = HeaderFooterStyle.NULL;
            mFooterStyle = HeaderFooterStyle.NULL;
            mHeaderImage = string.Empty;
            mFooterImage = string.Empty;
            mShowGrid = false;
            mHasPageBreak = false;
            mHasNumberPages = false;
            mIsLandscape = false;
            mLevel = 0;
            mLabelStyle = 1;
        }

        /// <summary>
        /// Copies the scalar settings directly and casts the enums to int. Entities and columns are
        /// serialized into comma-separated strings.
        /// </summary>
        public TakeoffCrystalReportTemplate CreateTemplateData()
        {
            TakeoffCrystalReportTemplate template = new TakeoffCrystalReportTemplate();
            template.ReportName = mReportName;
            template.FooterImageFile = mFooterImage;
            template.FooterStyle = (int)mFooterStyle;
            template.HeaderImageFile = mHeaderImage;
            template.HeaderStyle = (int)mHeaderStyle;
            template.LabelStyle = mLabelStyle;
            template.Landscape = mIsLandscape;
            template.Level = mLevel;
            template.NumberPages = mHasNumberPages;
            template.PageBreak = mHasPageBreak;
            template.ReportStyle = (int)mReportStyle;
            // With entities whose DatabaseIDs are 5 and 7, the string is "[DatabaseID],5,7". The
            // header is always present, even when nothing is selected.
            template.SelectEntities = GetSelectedEntities2();
            if (template.SelectEntities != null)
            {
                MetricMonitor.Instance.WriteInfo("CreateTemplate-SelectEntities", "Length:" + template.SelectEntities.Length);
            }
            // Columns with IDs 3 and 4 give "3,4,". The trailing separator produces an empty token
            // that PopulateSelectedColumns skips.
            template.SelectColumns = GetSelectedColumns();
           
            return template;
        }

        /// <summary>
        /// A null template returns early and leaves the current state untouched. Otherwise every
        /// field is overwritten and both lists are rebuilt. The int values are cast back to the
        /// enums without range checks.
        /// </summary>
        public void LoadTemplate(TakeoffCrystalReportTemplate reportTemplate, ITakeoffEntityProcessor entityProcessor)
        {

            if (reportTemplate == null)
                return;

            mReportName = reportTemplate.ReportName;
            mFooterImage = reportTemplate.FooterImageFile;
            mFooterStyle = (HeaderFooterStyle)reportTemplate.FooterStyle;
            mHeaderImage = reportTemplate.HeaderImageFile;
            mHeaderStyle = (HeaderFooterStyle)reportTemplate.HeaderStyle;
            mLabelStyle = reportTemplate.LabelStyle;
            mIsLandscape = reportTemplate.Landscape;
            mLevel = reportTemplate.Level;
            mHasNumberPages = reportTemplate.NumberPages;
            mHasPageBreak = reportTemplate.PageBreak;
            // ReportStyle is assigned before the populate calls below on purpose, because both
            // populate paths read mReportStyle to decide whether an item's visible children are
            // added.
            mReportStyle = (ReportStyle)reportTemplate.ReportStyle;
            if (reportTemplate.SelectEntities != null)
            {
                MetricMonitor.Instance.WriteInfo("LoadTemplate-SelectEntities", "Length:" + reportTemplate.SelectEntities.Length);
            }
            // Entity strings with the header are resolved by DatabaseID. Anything else, including
            // null or empty, goes to the WBS path matcher, which clears the list and returns when
            // the string is empty.
            if (!string.IsNullOrEmpty(reportTemplate.SelectEntities) && reportTemplate.SelectEntities.StartsWith(mSelectEntitiesHeader))
            {
                PopulateSelectedEntities2(reportTemplate.SelectEntities, entityProcessor);
            }
            else
            {
                PopulateSelectedEntities(reportTemplate.SelectEntities, entityProcessor);
            }
            // Columns are always rebuilt last, independently of the entity format.
            PopulateSelectedColumns(reportTemplate.SelectColumns);
        }
        #endregion

        #region private method
        /// <summary>
        /// Builds the path-based format, with each non-object entity's PathFromRootWithWBS followed
        /// by a separator, so the result ends with a trailing comma.
        /// </summary>
        private string GetSelectedEntities()
        {

            string selectEnities = string.Empty;

            if (mSelectedEntities != null)
            {
                foreach (ITakeoffEntity enity in mSelectedEntities)
                {
                    if (enity is ITakeoffObject)
                        continue;

                    selectEnities += enity.PathFromRootWithWBS + mSeperateSymbol;
                }
            }

            return selectEnities;
        }

        /// <summary>
        /// Objects are skipped because loading re-adds the visible children of items when the
        /// report style includes objects.
        /// </summary>
        private string GetSelectedEntities2()
        {
            string selectedEnities = mSelectEntitiesHeader;

            if (mSelectedEntities != null)
            {
                foreach (ITakeoffEntity enity in mSelectedEntities)
                {
                    if (enity is ITakeoffObject)
                        continue;

                    selectedEnities += mSeperateSymbol.ToString() + enity.DatabaseID.ToString();
                }
            }

            return selectedEnities;
        }

        /// <summary>
        /// Clears the current selection and then resolves each ID token through the entity
        /// processor.
        /// </summary>
        private void PopulateSelectedEntities2(string entitieString, ITakeoffEntityProcessor entityProcessor)
        {
            if (mSelectedEntities == null)
                mSelectedEntities = new List<ITakeoffEntity>();
            else
                mSelectedEntities.Clear();


            // An empty string or a processor with no root leaves the selection empty.
            if (string.IsNullOrEmpty(entitieString) || entityProcessor.RootEntity == null)
                return;

            if (entitieString.StartsWith(mSelectEntitiesHeader))
            {
                string[] entityIDArray = entitieString.Split(mSeperateSymbol);
                if (entityIDArray == null)
                    return;

                // Starts at index 1 to skip the "[DatabaseID]" token. For "[DatabaseID],5,7", IDs
                // 5 and 7 are looked up.
                for (int i = 1; i < entityIDArray.Length; i++)
                {
                    try
                    {
                        string eID = entityIDArray[i];
                        // A non-numeric or out-of-range token throws, and the catch blocks below
                        // skip just that token so the remaining IDs still load.
                        int iEID = Convert.ToInt32(eID);
                        ITakeoffEntity entity = entityProcessor.GetTakeoffEntity(iEID);
                        if (entity != null && entity.Visible == true)
                        {
                            mSelectedEntities.Add(entity);
                            // Each item is added before its children. For the two
                            // "ItemsAndObjects" styles, the item's visible children follow it
                            // directly. IDs that are not found and entities that are not visible
                            // are dropped.
                            if (entity is ITakeoffItem)
                            {
                                if (mReportStyle == ReportStyle.GroupItemsAndObjects
                                || mReportStyle == ReportStyle.MaterialItemsAndObjects)
                                {
                                    foreach (ITakeoffEntity childEntity in entity.Children)
                                    {
                                        if (childEntity.Visible == true)
                                            mSelectedEntities.Add(childEntity);
                                    }
                                }
                            }
                        }
                    }
                    catch (FormatException)
                    { }
                    catch (OverflowException)
                    { }
                }
            }            
        }
    

        /// <summary>
        /// Columns are written as their numeric ID. The one exception is ColumnID 22, which is
        /// written as its ColumnName so that the name survives the round trip.
        /// </summary>
        private string GetSelectedColumns()
        {
            string selectColumns = string.Empty;
            if (mSelectedColumns != null)
            {
                foreach (ColumnInfo colInfo in mSelectedColumns)
                {
                    if (colInfo.ColumnID != 22)
                        selectColumns += colInfo.ColumnID.ToString() + mSeperateSymbol;
                    else
                        selectColumns += colInfo.ColumnName + mSeperateSymbol;

                }
            }

            return selectColumns;
        }

        /// <summary>
        /// Handles the path-based format by matching WBS paths against the entity tree, starting at
        /// the processor's root. The root itself is never added.
        /// </summary>
        private void PopulateSelectedEntities(string entitieString, ITakeoffEntityProcessor entityProcessor)
        {
            if (mSelectedEntities == null)
                mSelectedEntities = new List<ITakeoffEntity>();
            else
                mSelectedEntities.Clear();


            if (string.IsNullOrEmpty(entitieString) || entityProcessor.RootEntity == null)
                return;

            InsertChildren(entitieString, entityProcessor.RootEntity);
        }

        /// <param name="entitiesString">will contain all WBS path</param> 
        private bool InsertChildren(string entitiesString, ITakeoffEntity entity)
        {
            // Returns true when the entity is an item, or when it added at least one visible
            // descendant. A parent uses this result to decide whether its own path may be added.
            bool result = false;

            // Is an item, need to add child entities if style support
            if (entity is ITakeoffItem)
            {
                // A matching item's visible children are added here. The item itself is added
                // afterwards by its parent's loop, so objects end up in the list before their
                // item.
                if (EntitiesPathContainEntity(entitiesString, entity.PathFromRootWithWBS))
                {
                    if (mReportStyle == ReportStyle.GroupItemsAndObjects
                        || mReportStyle == ReportStyle.MaterialItemsAndObjects)
                    {
                        foreach (ITakeoffEntity childEntity in entity.Children)
                        {
                            if (childEntity.Visible == true)
                                mSelectedEntities.Add(childEntity);
                        }
                    }
                }

                // An item reports true even when its own path is not in the string. This lets the
                // parent still check its own path.
                result = true;
            }
            else
            {
                foreach (ITakeoffEntity childEntity in entity.Children)
                {
                    if (childEntity.Visible == true)
                    {
                        // Child is an item or child has an item as child
                        if (InsertChildren(entitiesString, childEntity) == true
                            || this.ReportStyle == ReportStyle.Summary)
                        {
                            // A non-item child is considered only if its subtree contains an item
                            // or the style is Summary, and then only if its path is in the list.
                            // For example, with root → group P1 → item P2 and the string "P1,P2,",
                            // the final order is P2's objects, then P2, then P1.
                            if (EntitiesPathContainEntity(entitiesString, childEntity.PathFromRootWithWBS))
                            {
                                mSelectedEntities.Add(childEntity);
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// entitiesPath and entityPath are in WBS format
        /// </summary>
        private bool EntitiesPathContainEntity(string entitiesPath, string entityPath)
        {
            // Compares each token for an exact string match, not a prefix match. Empty tokens
            // created by trailing separators never match a real path.
            string[] paths = entitiesPath.Split(mSeperateSymbol);
            foreach (string path in paths)
            {
                if (path == entityPath)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the column list from the comma-separated string and skips empty tokens such as
        /// the trailing one.
        /// </summary>
        private void PopulateSelectedColumns(string columnsString)
        {
            if (mSelectedColumns == null)
                mSelectedColumns = new List<ColumnInfo>();
            else
                mSelectedColumns.Clear();
            if (string.IsNullOrEmpty(columnsString))
                return;

            string[] columnIDArray = columnsString.Split(mSeperateSymbol);
          
            foreach (string cID in columnIDArray)
            {
                if (!string.IsNullOrEmpty(cID))
                {
                    try
                    {
                        // A numeric token like "3" resolves through GetColumnInfo. A non-numeric
                        // token throws FormatException and is handled in the catch below.
                        int iCID = Convert.ToInt32(cID);
                        mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(iCID));
                    }
                    catch (FormatException)
                    {
                        // Any token that fails to parse is treated as the name of a column with ID
                        // 22, which reverses what GetSelectedColumns writes for that column.
                        ColumnInfo colInfo = TakeoffReportColumnsID.GetColumnInfo(22);
                        colInfo.ColumnName = cID;
                        mSelectedColumns.Add(colInfo);
                    }
                }
            }

        }

        #endregion

        #region protected method
        /// <summary>
        /// Ignores an entity that is already in the list, as judged by List.Contains. Only this
        /// method prevents duplicates; the populate methods do not check.
        /// </summary>
        protected internal void AddSelectedEntities(ITakeoffEntity entity)
        {
            if (mSelectedEntities.Contains(entity))
                return;

            mSelectedEntities.Add(entity);
        }
        #endregion
    }
}
