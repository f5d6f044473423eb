/*
 * Holds per-project settings, all stored through the active project's database connection. Scalar
 * item and label settings are read from and written to the key-value project-setting table on
 * every property access. Filters, tab order, column layouts and report templates are cached in
 * fields, loaded lazily, and written back together by SaveProjectSettings. ResetProjectSetting,
 * called by the constructor and by ClearProjectSettings, drops those caches so the next access
 * reads them again. Drawing-unit values stay in fields until SaveProjectSettings writes them, and
 * GetDrawUnitSetting reads them back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core
{
	public class TakeoffProjectSettings : ITakeoffProjectSettings
	{
        /// <summary>
        /// Keys for the scalar settings in the project-setting table. Renaming a key leaves values
        /// saved under the old key unread.
        /// </summary>
        private const string TAKEOFF_ALWAYS_USE_DEFAULT_THICKNESS = "TAKEOFF_USE_DEFAULT_THICKNESS";
        private const string TAKEOFF_DEFAULT_LINEAR_THICKNESS = "TAKEOFF_LINEAR_THICKNESS";

        private const string DEFAULTLABELSIZE = "DEFAULT_LABEL_SIZE";
        private const string DEFAULTLABELCOLOR = "DEFAULT_LABEL_COLOR";
        private const string DEFAULTLABELSTYLE = "DEFAULT_LABEL_STYLE";

        /// <summary>
        /// Drawing-unit keys, written by SaveDrawUnitSetting and read by GetDrawUnitSetting.
        /// </summary>
        private const string KDRAWINGUNITDEFALTCHECKBOXCHECKED = "KDRAWINGUNITDEFALTCHECKBOXCHECKED";
        private const string KUNITOFDRAWINGUNITMEASUREMENT = "KUNITOFDRAWINGUNITMEASUREMENT";

        /// <summary>
        /// The list to store the user created filters.
        /// </summary>
        private List<CustomFilter> mCustomFilterList;

        /// <summary>
        /// The dictionary to store the user-defined order of the tab in WorkbookMainPanel.
        /// Key stands for section ID, and value stands for the tab index.
        /// </summary>
        private IDictionary<int, int> mWbTabOrderDictionary;

        /// <summary>
        /// The columns info of Workbook which is shown on the summary mode of mainpanel 
        /// </summary>
        private IList<ColumnInfo> mWbSummaryColumnList;

        /// <summary>
        /// The columns info of Workbook which is shown on the Detail mode of mainpanel 
        /// </summary>
        private IList<ColumnInfo> mWbDetailColumnList;

        /// <summary>
        /// The columns info of TakeoffPlus which is shown on the plus page 
        /// </summary>
        private List<ColumnInfo> mTLPColumnInfoList;

        /// <summary>
        /// Each database call looks up ActiveProject.ActiveDbConnection through this instance at
        /// call time, so an active project with a connection is needed for every read and write.
        /// </summary>
        private ITakeoffInstance mITakeoffInstance;
        /// <summary>
        /// Report template cache; null means not loaded yet, and the getter then reads it from the
        /// database.
        /// </summary>
        private List<TakeoffCrystalReportTemplate> mTakeoffCrystalReportTemplate;

        private bool mDrawingUnitsDefaultCheckBoxChecked;
        private UnitOfMeasurement mDefaultUnitOfDrawingUnit;
        /// <summary>
        /// Kept only in memory; no method here saves or loads this flag.
        /// </summary>
        private bool mDrawingUnitCheckBoxBinding;

        /// <summary>
        /// Set back to true by ResetProjectSetting. Column layouts are therefore read from the
        /// database once after each reset, including after ClearProjectSettings.
        /// </summary>
        private bool mIsLoading = true; 
		/// <summary>
		/// No database access happens here; all cached values start empty or null and are loaded on
		/// first use.
		/// </summary>
		public TakeoffProjectSettings(ITakeoffInstance takeoffinstance)
		{
            this.mITakeoffInstance = takeoffinstance;
            ResetProjectSetting();
		}

        /// <summary>
        /// Only the in-memory state is reset; nothing stored in the database is removed.
        /// </summary>
        public void ClearProjectSettings()
        {
            ResetProjectSetting();
        }

		/// <summary>
		/// The assistant setting table is cleared first; if that fails, nothing is written. The ||
		/// chain stops at the first save that fails, so later settings are skipped. If there are no
		/// custom filters at all, the filter step writes nothing and succeeds.
		/// </summary>
		public bool SaveProjectSettings()
		{
            // Clear assistant setting database.
		    if(!DbProjectSettingInterface.ClearAssistantSettingTable(mITakeoffInstance.ActiveProject.ActiveDbConnection))
		        return false;

            // Save project settings to database.
		    SaveDrawUnitSetting();

            // In the code shown, SaveFilter and SaveTreeListColumnsToDB return true on every path,
            // so a false result comes from the tab order or report template step. The drawing-unit
            // writes above do not affect the result.
            if (!SaveFilter() || !SaveWbTabOrder() || !SaveTreeListColumnsToDB() || !SaveCrystalReportTemplateToDB())
                return false;

            return true;
		}

        

        public bool DrawingUnitsDefaultCheckBoxChecked
        {
            get { return mDrawingUnitsDefaultCheckBoxChecked; }
            set { mDrawingUnitsDefaultCheckBoxChecked = value; }
        }

        public bool DrawingUnitCheckBoxBinding
        {
            get { return mDrawingUnitCheckBoxBinding; }
            set { mDrawingUnitCheckBoxBinding = value; }
        }

        public UnitOfMeasurement DefaultUnitOfDrawingUnit
        {
            get { return mDefaultUnitOfDrawingUnit; }
            set { mDefaultUnitOfDrawingUnit = value; }
        }

        private void SaveDrawUnitSetting()
        {
            // The results of both writes are ignored.
            AddProjectSetting(KDRAWINGUNITDEFALTCHECKBOXCHECKED, mDrawingUnitsDefaultCheckBoxChecked.ToString(), true);
            // The enum is stored by name via ToString, and GetDrawUnitSetting turns the name back
            // into the enum with Enum.Parse.
            AddProjectSetting(KUNITOFDRAWINGUNITMEASUREMENT, ((UnitOfMeasurement)mDefaultUnitOfDrawingUnit).ToString(), true);
            
        }

        /// <summary>
        /// Each field is replaced only when its read succeeds and returns a non-empty string;
        /// otherwise the current in-memory value is kept. bool.Parse accepts the "True"/"False"
        /// text written by bool.ToString and throws FormatException on other text; Enum.Parse
        /// throws ArgumentException on an unknown name.
        /// </summary>
        public void GetDrawUnitSetting()
        {
            bool getStatus = false;
            string strGetValue = String.Empty;

            getStatus = GetProjectSetting(KDRAWINGUNITDEFALTCHECKBOXCHECKED, ref strGetValue);
            if (getStatus && strGetValue.Length > 0)
            {
                DrawingUnitsDefaultCheckBoxChecked = bool.Parse(strGetValue);
            }

            // Reset so that a failed second read cannot reuse the string left over from the first
            // read.
            strGetValue = String.Empty;
            getStatus = GetProjectSetting(KUNITOFDRAWINGUNITMEASUREMENT, ref strGetValue);
            if (getStatus && strGetValue.Length > 0)
            {
                DefaultUnitOfDrawingUnit = (UnitOfMeasurement)Enum.Parse(typeof(UnitOfMeasurement), strGetValue);
                
            }
        }

        /// <summary>
        /// Get the mapping between section ID and the user defined tab order.
        /// </summary>
        /// <param name="mDatabaseIDs"></param>
        /// <returns></returns>
        public IDictionary<int, int> GetWbTabOrderDictionary(IList<int> mDatabaseIDs)
		{
		    // An existing dictionary is cleared and reused, so a reference returned by an earlier
		    // call shows the new contents. This same dictionary is what SaveWbTabOrder later
		    // writes.
		    if(mWbTabOrderDictionary == null)
				mWbTabOrderDictionary = new Dictionary<int,int>();
            else
                mWbTabOrderDictionary.Clear();

            int tabIndex;
		    foreach (int key in mDatabaseIDs)
		    {
		        // tabIndex is reset for each key. Only IDs that have a row in the table are added,
		        // and a repeated ID keeps its first value. For example, IDs [3, 5, 3], with a row
		        // only for 3, give a one-entry dictionary keyed 3, so callers must handle IDs that
		        // are missing.
		        tabIndex = 0;
                if (DbProjectSettingInterface.GetValueFromWbTabOrderTable(mITakeoffInstance.ActiveProject.ActiveDbConnection, key, ref tabIndex) && !mWbTabOrderDictionary.ContainsKey(key))
                    mWbTabOrderDictionary.Add(key, tabIndex);
            }
			return mWbTabOrderDictionary;
		}

        /// <summary>
        /// Properties to get/set the filters.
        /// </summary>
        public List<CustomFilter> CustomFilterList
        {
            // Stored as given; assigning null makes the next get query the database again.
            set
            {
                mCustomFilterList = value;
            }
            // Get user created filters from database for Filter control.
            get
            {
                // Get custom filter from DB if null.
                if (mCustomFilterList == null)
                {
				    // When the table has no rows, mCustomFilterList stays null, so every later get
				    // queries the database again and returns null.
				    List<_structCustomFilter> customFilterList = new List<_structCustomFilter>();
				    DbProjectSettingInterface.GetValueFromCustomFilterTable(mITakeoffInstance.ActiveProject.ActiveDbConnection, ref customFilterList);
				    if(customFilterList.Count > 0)
				    {
					    mCustomFilterList = new List<CustomFilter>();
					    CustomFilter filter;
					    foreach (_structCustomFilter item in customFilterList)
					    {
                            filter = new CustomFilter
                                         {
                                             DateModified = item.DateModified,
                                             Filter = item.Filter,
                                             Mapping = item.Mapping,
                                             ObjectType = item.ObjectType,
                                             Position = item.Position,
                                             SearchType = item.Search,
                                             Words = item.Words,
                                             CboBoxSelectedIndex = item.SelectedIndex
                                         };
					        mCustomFilterList.Add(filter);
					    }
				    }
                }

                return mCustomFilterList;
            }
        }

	    /// <summary>
	    /// Write-only; replaces the dictionary that SaveWbTabOrder saves. Null makes that save
	    /// write nothing and succeed.
	    /// </summary>
	    public IDictionary<int, int> WbTabOrderDictionary
	    {
			set { mWbTabOrderDictionary = value; }
	    }
	    public IList<ColumnInfo> WbSummaryColumnList
	    {
            get 
            {
                // Reads from the database only on the first get after a reset, controlled by
                // mIsLoading. A list assigned through the setter before that first get is cleared
                // and filled with the database rows.
                LoadTreeListColumnsFromDB();
                return mWbSummaryColumnList;
            }
            // Null makes SaveTreeListColumnsToDB throw when it iterates this list, and a get
            // before loading throws on Clear.
            set { mWbSummaryColumnList = value;}
	    }

	    public IList<ColumnInfo> WbDetailColumnList
	    {
            get 
            {
                LoadTreeListColumnsFromDB();
                return
                    mWbDetailColumnList;
            }
            set { mWbDetailColumnList = value;}
	    }

        public List<ColumnInfo> TLPColumnInfoList
        {
            get
            {
                LoadTreeListColumnsFromDB();
                return mTLPColumnInfoList;
            }
            set { mTLPColumnInfoList = value; }
        }

        #region Item Settings

        public bool AlwaysUseDefaultLineWeight
        {
            get 
            { 
                // The database is read on every get; a failed read gives false.
                bool alwaysUseDefaultLinearThickness = false;
                bool ReadSucceed = GetProjectSetting(TAKEOFF_ALWAYS_USE_DEFAULT_THICKNESS, ref alwaysUseDefaultLinearThickness);
                                
                if(ReadSucceed)
                   return alwaysUseDefaultLinearThickness;

                return false;
            }
            set 
            {
                // The write result is ignored.
                bool Write = AddProjectSetting(TAKEOFF_ALWAYS_USE_DEFAULT_THICKNESS, value, true);
            }
        }

        public double DefaultLineWeight
        {
            get 
            {
                double defaultLinearThickness = 0d;
                bool ReadSucceed = GetProjectSetting(TAKEOFF_DEFAULT_LINEAR_THICKNESS, ref defaultLinearThickness);
                
                if (ReadSucceed)
                    return defaultLinearThickness;

                // When the read fails, this fixed value is returned instead.
                return -0.25;
            }
            set 
            {
                bool Write = AddProjectSetting(TAKEOFF_DEFAULT_LINEAR_THICKNESS, value, true);
            }
        }

        public int DefaultLabelSize
        {
            get 
            {
                int labelSize = 0;
                // The read result is ignored. Any value that is not positive, including the 0 left
                // when the read fails, becomes 4; for example, a stored 0 or -2 gives 4, and a
                // stored 10 gives 10.
                GetProjectSetting(DEFAULTLABELSIZE, ref labelSize);
                int rtnSize = labelSize > 0 ? labelSize : 4;
                labelSize = rtnSize;
                return rtnSize;
            }
            set { AddProjectSetting(DEFAULTLABELSIZE, value, true); }
        }
        public Color DefaultLabelColor
        {
            get 
            {
                int labelColor = 0;
                // The colour is stored as a single int through ToArgb, and FromArgb(int) restores
                // it exactly; Color.Blue, for example, round-trips as -16776961. A failed read
                // gives opaque red.
                bool ReadSucceed = GetProjectSetting(DEFAULTLABELCOLOR, ref labelColor);

                if (ReadSucceed)
                    return Color.FromArgb(labelColor);

				return Color.FromArgb(255, 0, 0);
            }
            set {AddProjectSetting(DEFAULTLABELCOLOR, value.ToArgb(), true);}
        }

        public LabelStyle DefaultLabelStyle
        {
            get 
            {
                int labelStyle = 0;
                // The stored int is cast without checking that it names a defined LabelStyle
                // member. A failed read gives the member with value 0.
                bool ReadSucceed = GetProjectSetting(DEFAULTLABELSTYLE, ref labelStyle);

                if (ReadSucceed)
                    return (LabelStyle)labelStyle;

                return default(LabelStyle);
            }
            set {AddProjectSetting(DEFAULTLABELSTYLE, (int)value, true);}
        }

        #endregion



        public List<TakeoffCrystalReportTemplate> TakeoffCrystalReportTemplate
        {
            get 
            {
                // The load's success flag is ignored here. Assigning null through the setter
                // forces the next get to reload.
                if (mTakeoffCrystalReportTemplate == null)
                    LoadCrystalReportTemplateFromDB();

                return mTakeoffCrystalReportTemplate;
            }
            set { mTakeoffCrystalReportTemplate = value; }
        }
        /// <summary>
        /// Cached values set to null are reloaded lazily on next access. The column lists are
        /// emptied and mIsLoading is set so they are read again. The drawing unit goes back to the enum value 0.
        /// </summary>
        private void ResetProjectSetting()
        {
            this.mCustomFilterList = null;
            this.mWbTabOrderDictionary = null;
            this.mTakeoffCrystalReportTemplate = null;
            // The column lists get new empty lists rather than null, so LoadTreeListColumnsFromDB
            // can clear them and SaveTreeListColumnsToDB can iterate them.
            this.mWbSummaryColumnList = new List<ColumnInfo>();
            this.mWbDetailColumnList = new List<ColumnInfo>();
            this.mTLPColumnInfoList = new List<ColumnInfo>();
            this.mDrawingUnitsDefaultCheckBoxChecked = false;
            this.mDefaultUnitOfDrawingUnit = 0;
            this.mDrawingUnitCheckBoxBinding = false;
            this.mIsLoading = true;
        }
        #region DB Interface, Save/Load project settings

		private bool SaveFilter()
		{
			// Reading through the property rather than the field means filters never loaded since
			// the reset are first read from the database and then written back.
			if (CustomFilterList == null)
				return true;

			_structCustomFilter customFilterData;
			foreach (CustomFilter filter in CustomFilterList)
			{
				customFilterData = new _structCustomFilter
				                   	{
				                   		DateModified = filter.DateModified,
				                   		Filter = filter.Filter,
				                   		Mapping = filter.Mapping,
				                   		ObjectType = filter.ObjectType,
				                   		Position = filter.Position,
				                   		Search = filter.SearchType,
				                   		Words = filter.Words,
				                   		SelectedIndex = filter.CboBoxSelectedIndex
				                   	};
			    // Null or empty Words and Mapping are stored as string.Empty, so null is never
			    // passed for these two fields.
			    if (string.IsNullOrEmpty(filter.Words))
                    customFilterData.Words = string.Empty;
                if (string.IsNullOrEmpty(filter.Mapping))
                    customFilterData.Mapping = string.Empty;
                // The result of each add is ignored, so this method reports success regardless.
                DbProjectSettingInterface.AddValueToCustomFilterTable(mITakeoffInstance.ActiveProject.ActiveDbConnection, customFilterData);
			}
		    return true;
		}

        private bool SaveWbTabOrder()
        {
            bool isSaved = true;
            // A null dictionary (never loaded or set since reset) or an empty one counts as
            // success. The loop stops at the first failed row and leaves the remaining pairs
            // unwritten.
            if (mWbTabOrderDictionary == null) return isSaved;
            foreach (var kvPair in mWbTabOrderDictionary)
            {
                isSaved = DbProjectSettingInterface.AddValueToWbTabOrderTable(mITakeoffInstance.ActiveProject.ActiveDbConnection, kvPair.Key, kvPair.Value);
                if (!isSaved)
                    return isSaved;
            }
            return isSaved;
        }

        private void LoadTreeListColumnsFromDB()
        {
            if (!mIsLoading)
                return;

            // The flag is cleared before the read, so if the read fails or throws, the lists stay
            // empty until the next reset rather than being retried.
            mIsLoading = false;
            mWbSummaryColumnList.Clear();
            mWbDetailColumnList.Clear();
            mTLPColumnInfoList.Clear();

            List<_structColumnInfo> columnInfoList = new List<_structColumnInfo>();
            DbProjectSettingInterface.GetValueFromTreeListColumnsTable(mITakeoffInstance.ActiveProject.ActiveDbConnection, ref columnInfoList);

            ColumnInfo columnInfo;
            TreeListType treeListType;
            foreach (_structColumnInfo dealWithColumnInfo in columnInfoList)
            {
                columnInfo = new ColumnInfo(dealWithColumnInfo.Index, dealWithColumnInfo.Name, dealWithColumnInfo.EntityID,
                                            dealWithColumnInfo.VisibleIndex, dealWithColumnInfo.Width);
                // Any Type other than the two workbook views, including TLP and any unlisted
                // number, goes to the TakeoffPlus list. For example, a row whose Type equals
                // WBDetailView goes to the detail list.
                treeListType = (TreeListType)Enum.ToObject(typeof(TreeListType), dealWithColumnInfo.Type);
                if (treeListType == TreeListType.WBSummaryView)
                    mWbSummaryColumnList.Add(columnInfo);
                else if (treeListType == TreeListType.WBDetailView)
                    mWbDetailColumnList.Add(columnInfo);
                else
                    mTLPColumnInfoList.Add(columnInfo);
            }
        }

        private bool SaveTreeListColumnsToDB()
        {
            // The three lists are flattened into one, and each row is tagged with its TreeListType
            // as an int so that LoadTreeListColumnsFromDB can route it back. The fields are used
            // directly without loading, so if no getter has run since the last reset, they are
            // empty when saved.
            List<_structColumnInfo> columnInfoList = new List<_structColumnInfo>();
            _structColumnInfo structColumnInfo;
            foreach (ColumnInfo columnInfo in mWbSummaryColumnList)
            {
                structColumnInfo = new _structColumnInfo
                                       {
                                           EntityID = columnInfo.EntityID,
                                           Type = Convert.ToInt32(TreeListType.WBSummaryView),
                                           Index = columnInfo.Index,
                                           VisibleIndex = columnInfo.VisibleIndex,
                                           Width = columnInfo.Width,
                                           Name = columnInfo.Name
                                       };
                columnInfoList.Add(structColumnInfo);
            }
            foreach (ColumnInfo columnInfo in mWbDetailColumnList)
            {
                structColumnInfo = new _structColumnInfo
                                       {
                                           EntityID = columnInfo.EntityID,
                                           Type = Convert.ToInt32(TreeListType.WBDetailView),
                                           Index = columnInfo.Index,
                                           VisibleIndex = columnInfo.VisibleIndex,
                                           Width = columnInfo.Width,
                                           Name = columnInfo.Name
                                       };
                columnInfoList.Add(structColumnInfo);
            }
            foreach (ColumnInfo columnInfo in mTLPColumnInfoList)
            {
                structColumnInfo = new _structColumnInfo
                {
                    EntityID = columnInfo.EntityID,
                    Type = Convert.ToInt32(TreeListType.TLP),
                    Index = columnInfo.Index,
                    VisibleIndex = columnInfo.VisibleIndex,
                    Width = columnInfo.Width,
                    Name = columnInfo.Name
                };
                columnInfoList.Add(structColumnInfo);
            }
            // The add result is not checked; the method reports success.
            DbProjectSettingInterface.AddValueToTreeListColumnsTable(mITakeoffInstance.ActiveProject.ActiveDbConnection, columnInfoList);
            return true;
        }

        private bool LoadCrystalReportTemplateFromDB()
        {
            // An existing list is reused and cleared. It is passed by ref for the database call to
            // fill, and the method returns that call's success flag.
            if (mTakeoffCrystalReportTemplate == null)
                mTakeoffCrystalReportTemplate = new List<TakeoffCrystalReportTemplate>();
            else
                mTakeoffCrystalReportTemplate.Clear();

            bool IsRetrieveTemplateFromDBSucceeded = DbProjectSettingInterface.GetValueFromCrystalReportTemplateTable(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                                                       ref mTakeoffCrystalReportTemplate);
            return IsRetrieveTemplateFromDBSucceeded;
        }

        private bool SaveCrystalReportTemplateToDB()
        {
            // On a failed clear, false is returned and nothing is written.
            bool clearSucceeded = DbProjectSettingInterface.ClearCrystalReportTemplateTable(
                mITakeoffInstance.ActiveProject.ActiveDbConnection);

            if (clearSucceeded)
            {
                // Reading through the property loads the templates first when the cache is null,
                // so templates that were not edited are written back after the clear. The same
                // variable then holds each add result, and the loop stops at the first failure. A
                // successful clear with no templates returns true.
                foreach (TakeoffCrystalReportTemplate reportTemplate in TakeoffCrystalReportTemplate)
                {
                    clearSucceeded = DbProjectSettingInterface.AddValueToCrystalReportTemplateTable(
                        mITakeoffInstance.ActiveProject.ActiveDbConnection,
                        reportTemplate);

                    if (!clearSucceeded)
                        break;
                }
            }

            return clearSucceeded;
        }

        /// <summary>
        /// The add overloads differ only in value type and forward to DbProjectSettingInterface,
        /// which does the storage encoding. Every caller in this class passes overwrite as true.
        /// </summary>
        public bool AddProjectSetting(string key, string value, bool overwrite)
        {
            return DbProjectSettingInterface.AddProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                               key, value, overwrite);
        }

        public bool AddProjectSetting(string key, double value, bool overwrite)
        {           
            return DbProjectSettingInterface.AddProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection, 
                                                               key, value, overwrite);
        }

        public bool AddProjectSetting(string key, int value, bool overwrite)
        {
            return DbProjectSettingInterface.AddProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                               key, value, overwrite);           
        }

        public bool AddProjectSetting(string key, bool value, bool overwrite)
        {
            return DbProjectSettingInterface.AddProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                               key, value, overwrite);
        }

        /// <summary>
        /// The get overloads return the database layer's success flag. The property getters set a
        /// default in the ref argument before calling and use it when the flag is false.
        /// </summary>
        public bool GetProjectSetting(string key, ref string value)
        {
            return DbProjectSettingInterface.GetProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                               key, ref value);
        }

        public bool GetProjectSetting(string key, ref double value)
        {
            return DbProjectSettingInterface.GetProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                               key, ref value);
        }

        public bool GetProjectSetting(string key, ref int value)
        {
            return DbProjectSettingInterface.GetProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                               key, ref value);
        }

        public bool GetProjectSetting(string key, ref bool value)
        {
            return DbProjectSettingInterface.GetProjectSetting(mITakeoffInstance.ActiveProject.ActiveDbConnection,
                                                               key, ref value);
        }
        #endregion
    }
}
