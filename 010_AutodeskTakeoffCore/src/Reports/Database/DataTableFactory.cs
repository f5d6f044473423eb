/*
 * Fills a set of report tables, created through ADOX in an ADO catalog, with rows drawn from a
 * takeoff project's entity tree. CreateTable sorts the requested columns into three groups and
 * creates a GeneralProperty table, plus ObjectProperty and StandardDimension tables when columns
 * call for them, which the general table references by foreign key. InsertData must follow. It
 * adds a blank row to each child table, then walks the tree from the project root, writing a
 * general row and its child-table rows for each selected entity and each component, and it defers
 * assemblies until the walk ends. Each entity's rows share one running id, and a path-to-id
 * dictionary lets the deferred assembly pass attach components and objects to rows already
 * written, or merge them into those rows. All SQL is composed by SQLStatementBuilder and run as
 * text on the catalog's active connection.
 */
using System;
using System.Collections.Generic;
using ADODB;
using ADOX;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Core.Properties;
using System.Data;
using System.Globalization;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Core.Reports.UI;

namespace Autodesk.Takeoff.Core.Reports.Database
{
    /// <summary>
    /// Holds the column layout and the tables made by CreateTable until InsertData fills them. The
    /// three column lists and the table fields are overwritten by each CreateTable call, and all
    /// statements go to the catalog given at construction.
    /// </summary>
    internal class DataTableFactory
    {
        /// <summary>
        /// Ids compared with ColumnInfo.ColumnID in the switch statements below to decide what each
        /// column receives; a general column whose id matches none of the cases gets no value in
        /// the insert.
        /// </summary>
        private const int COLUMN_ID_DESCRIPTION = 1;
        private const int COLUMN_ID_REMARKS = 2;
        private const int COLUMN_ID_SECTION = 3;
        private const int COLUMN_ID_QUANTITY = 4;
        private const int COLUMN_ID_QUANTITY2 = 5;
        private const int COLUMN_ID_MATERIAL_COST_PER_UNIT = 6;
        private const int COLUMN_ID_MATERIAL_COST = 7;
        private const int COLUMN_ID_LABOR_COST_PER_UNIT = 8;
        private const int COLUMN_ID_LABOR_COST = 9;
        private const int COLUMN_ID_SUBCONTRACTOR_COST_PER_UNIT = 10;
        private const int COLUMN_ID_SUBCONTRACTOR_COST = 11;
        private const int COLUMN_ID_EQUIPMENT_COST_PER_UNIT = 12;
        private const int COLUMN_ID_EQUIPMENT_COST = 13;
        private const int COLUMN_ID_TOTAL_COST = 14;
        // The standard dimension columns that TakeoffReportColumnsID offers.
        private const int COLUMN_ID_LENGTH = TakeoffReportColumnsID.kLengthColId;
        private const int COLUMN_ID_AREA = TakeoffReportColumnsID.kAreaColId;
        private const int COLUMN_ID_VOLUME = TakeoffReportColumnsID.kVolumeColId;
        private const int COLUMN_ID_PERIMETER = TakeoffReportColumnsID.kPerimeterColId;
        private const int COLUMN_ID_HEIGHT = TakeoffReportColumnsID.kHeightColId;
        private const int COLUMN_ID_COUNT = TakeoffReportColumnsID.kCountColId;
        private const int COLUMN_ID_THICKNESS = TakeoffReportColumnsID.kThicknessColId;
        /// <summary>
        /// Time, complexity and WBS ids continue the same numbering; COLUMN_ID_OBJECT_COMPLEXITY is
        /// read by BuildObjectPropertyStatment, the others by the general-table builders and
        /// UpdateComponentRef.
        /// </summary>
        private const int COLUMN_ID_UNIT_TIME = 24;
        private const int COLUMN_ID_TIME = 25;
        private const int COLUMN_ID_OBJECT_COMPLEXITY = 26;
        private const int COLUMN_ID_WBS = 27;

        /// <summary>
        /// Compared with ColumnInfo.GroupID: the standard-dimension group decides which columns
        /// BuildStandardDimensionStatment fills, and the extended-data group marks object columns
        /// whose values are looked up by name in the object's property list.
        /// </summary>
        private const int COLUMN_GROUP_ID_STANDARD_DIMENSION = 3;
        private const int COLUMN_GROUP_ID_EXTENDED_DATA = 4;

        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Filled by BuildColumns in the caller's order; that order drives the loops that build
        /// each insert, which matters for the nullCost flag in BuildGeneralDataStatment.
        /// </summary>
        private List<ColumnInfo> mGeneralColumns = new List<ColumnInfo>();
        private List<ColumnInfo> mObjectColumns = new List<ColumnInfo>();
        private List<ColumnInfo> mStandardDimensionColumns = new List<ColumnInfo>();
        /// <summary>
        /// Null until CreateTable makes them; Tables and every insert path test these for null to
        /// know which tables exist and which link columns to write.
        /// </summary>
        private DataTable mGeneralTable;
        private DataTable mObjectPropertyTable;
        private DataTable mStandardDimensionTable;
        /// <summary>
        /// Reused by the Tables getter rather than replaced on each read.
        /// </summary>
        private List<DataTable> mTables = new List<DataTable>();
        private IList<ITakeoffEntity> mSelectedEntities;
        private Catalog mCatalog;

        /// <summary>
        /// Key of the blank row InsertData puts into each child table; general rows whose child
        /// insert produced nothing keep this key, so their foreign key still points at a row that
        /// exists.
        /// </summary>
        private int mEmptyRowID;
        /// <summary>
        /// Last id issued. InsertEntity raises it once per written entity, and that value becomes
        /// the primary key of the entity's general row and of its ObjectProperty and
        /// StandardDimension rows, so the three rows join on equal ids. InsertData doesn't reset
        /// it, so a second call keeps counting up from the last id.
        /// </summary>
        private int mRecordID = 0;

        private bool mIncludeParentGroup = true;

        private int mLabelStyle = 0;
        private bool mIsMaterials = false;

        /// <summary>
        /// Assembly entities met during the tree walk. InsertEntity doesn't descend into them;
        /// InsertData expands them after the walk, when mEntityIDDict already holds every other
        /// written row.
        /// </summary>
        private List<ITakeoffEntity> mSelectedAssembly = new List<ITakeoffEntity>();

        // Used to speed up the extraction process for assemblies(materials).
        private Dictionary<string, int> mEntityIDDict = new Dictionary<string, int>();

        /// <summary>
        /// Handed to TakeoffCalculatorManager when per-object quantities and costs are computed for
        /// one component of an assembly.
        /// </summary>
        private ReportEngine mReportEngine = new ReportEngine();

        /// <summary>
        /// ExecuteNonQuery runs every statement on catalog.ActiveConnection and needs it to be an
        /// ADODB Connection; the tables are created in the same catalog.
        /// </summary>
        public DataTableFactory(ITakeoffInstance takeoffInstance, Catalog catalog)
        {
            mTakeoffInstance = takeoffInstance;
            mCatalog = catalog;
        }

        /// <summary>
        /// Rebuilds the same list instance on every read, in the order general, object property,
        /// standard dimension, and leaves out any table never created; a list obtained earlier
        /// changes with the next read.
        /// </summary>
        public IList<DataTable> Tables
        {
            get
            {
                if (mTables == null)
                {
                    mTables = new List<DataTable>();
                }
                else
                {
                    mTables.Clear();
                }

                if (mGeneralTable != null)
                {
                    mTables.Add(mGeneralTable);
                }

                if (mObjectPropertyTable != null)
                {
                    mTables.Add(mObjectPropertyTable);
                }

                if (mStandardDimensionTable != null)
                {
                    mTables.Add(mStandardDimensionTable);
                }

                return mTables;
            }
        }

        /// <summary>
        /// Read by GetEntityName: when true, group rows are named with the group's whole path,
        /// otherwise with the group's own name.
        /// </summary>
        public bool IncludeParentGroup
        {
            get { return mIncludeParentGroup; }
            set { mIncludeParentGroup = value; }
        }

        /// <summary>
        /// Cast to EntityNameStyle by GetEntityName to choose how items are named.
        /// </summary>
        public int LabelStyle
        {
            get { return mLabelStyle; }
            set { mLabelStyle = value; }
        }

        /// <summary>
        /// Switches assembly handling. When true, assemblies are typed Assembly and their
        /// components are merged into the rows of their reference items, with objects costed per
        /// component. When false, components are nested under their assembly's row. Set it before
        /// InsertData.
        /// </summary>
        public bool IsMaterials
        {
            get { return mIsMaterials; }
            set { mIsMaterials = value; }
        }

        // Create table instances
        public void CreateTable(IList<ColumnInfo> columns)
        {
            // Must run before InsertData. CreateGeneralTable creates the child tables before the
            // general table itself, so the foreign keys point at tables that exist; the bool it
            // returns isn't used here.
            BuildColumns(columns);
            CreateGeneralTable();
        }

        public void InsertData(IList<ITakeoffEntity> selectedEntities)
        {
            // Needs CreateTable to have run, since the table fields decide which inserts happen.
            // The blank child rows go in before any entity so that general rows can point at them.
            mSelectedEntities = selectedEntities;
            if (mObjectPropertyTable != null)
            {
                // ClearProperties drops whatever the builder holds from an earlier statement
                // before this one is composed.
                SQLStatementBuilder builder = SQLStatementBuilder.Builder;
                builder.ClearProperties();
                builder.TableName = "ObjectProperty";
                builder.InsertProperties("ObjectPropertyID", mEmptyRowID);
                ExecuteNonQuery(builder.InsertStatement);
            }

            if (mStandardDimensionTable != null)
            {
                SQLStatementBuilder builder = SQLStatementBuilder.Builder;
                builder.ClearProperties();
                builder.TableName = "StandardDimension";
                builder.InsertProperties("StandardDimensionID", mEmptyRowID);
                ExecuteNonQuery(builder.InsertStatement);
            }

            // Both the assembly list and the path dictionary are reset per call, so lookups during
            // this run only see rows written in it.
            if (mSelectedAssembly != null)
            {
                mSelectedAssembly.Clear();
            }
            else
            {
                mSelectedAssembly = new List<ITakeoffEntity>();
            }

            if (mEntityIDDict != null)
            {
                mEntityIDDict.Clear();
            }

            // Parent id 0 marks top-level rows: any written entity with no written ancestor gets
            // ParentEntityID 0.
            InsertEntity(mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity, 0);

            // Runs only after the whole tree is written, so every reference item a component
            // points at already has its id in mEntityIDDict. The foreach casts each entry to
            // ITakeoffItem, so each collected assembly has to be an item.
            foreach (ITakeoffItem takeoffItem in mSelectedAssembly)
            {
                if (takeoffItem != null)
                {
                    InsertAssembly(takeoffItem);
                }
            }
        }

        private bool CreateGeneralTable()
        {
            mGeneralTable = new DataTable("GeneralProperty");
            // The three integer key columns come first, then the general columns in the caller's
            // order.
            mGeneralTable.Columns.Add(new ColumnInfo("EntityID", 23, 1, DataTypeEnum.adInteger));
            mGeneralTable.Columns.Add(new ColumnInfo("TypeID", 23, 1, DataTypeEnum.adInteger));
            mGeneralTable.Columns.Add(new ColumnInfo("ParentEntityID", 23, 1, DataTypeEnum.adInteger));
            mGeneralTable.Columns.AddRange(mGeneralColumns);
            // A child table is made only when it has columns, and the general table gets the link
            // column and foreign key only when that table's creation reports success.
            if (mObjectColumns.Count > 0 && CreateObjectTable())
            {
                mGeneralTable.Columns.Add(new ColumnInfo("ObjectPropertyID", 23, 1, DataTypeEnum.adInteger));
                mGeneralTable.ForeignKeys.Add("ObjectPropertyID", "ObjectProperty");
            }
            if (mStandardDimensionColumns.Count > 0 && CreateStandardDimensionTable())
            {
                mGeneralTable.Columns.Add(new ColumnInfo("StandardDimensionID", 23, 1, DataTypeEnum.adInteger));
                mGeneralTable.ForeignKeys.Add("StandardDimensionID", "StandardDimension");
            }
            // Returns whether the general table itself was created in the catalog.
            mGeneralTable.PrimaryKey = "EntityID";
            return mGeneralTable.CreateTable(mCatalog);
        }

        private bool CreateObjectTable()
        {
            mObjectPropertyTable = new DataTable("ObjectProperty");
            // Its primary key holds the same running id as the general row that refers to it
            // through ObjectPropertyID.
            mObjectPropertyTable.Columns.Add(new ColumnInfo("ObjectPropertyID", 23, 4, DataTypeEnum.adInteger));
            mObjectPropertyTable.Columns.AddRange(mObjectColumns);
            mObjectPropertyTable.PrimaryKey = "ObjectPropertyID";
            return mObjectPropertyTable.CreateTable(mCatalog);
        }

        private bool CreateStandardDimensionTable()
        {
            mStandardDimensionTable = new DataTable("StandardDimension");
            // Keyed like ObjectProperty: each row's id equals the id of the general row that
            // refers to it.
            mStandardDimensionTable.Columns.Add(new ColumnInfo("StandardDimensionID", 23, 3, DataTypeEnum.adInteger));
            mStandardDimensionTable.Columns.AddRange(mStandardDimensionColumns);
            mStandardDimensionTable.PrimaryKey = "StandardDimensionID";
            return mStandardDimensionTable.CreateTable(mCatalog);
        }

        private void InsertEntity(ITakeoffEntity entity, int parentID)
        {
            if (entity == null)
            {
                return;
            }

            if (mSelectedEntities.Contains(entity) || entity is ITakeoffComponent)
            {
                mRecordID++;
                // Kept locally because recursion below raises mRecordID; the statement builders
                // called before the recursion read mRecordID directly, which still equals this id.
                int guid = mRecordID;
                int objectPropertyID = mEmptyRowID;
                int standardDimensionID = mEmptyRowID;
                if (mObjectPropertyTable != null)
                {
                    // An empty statement (the entity isn't an object) makes ExecuteNonQuery return
                    // null, as does a failed insert, and the entity keeps the blank row's key;
                    // otherwise it points at the row just written under mRecordID.
                    if (ExecuteNonQuery(BuildObjectPropertyStatment(entity)) != null)
                    {
                        objectPropertyID = mRecordID;
                    }
                }
                else
                {
                    // Without an ObjectProperty table the link column isn't written at all; the 0
                    // only fills the argument.
                    objectPropertyID = 0;
                }

                if (mStandardDimensionTable != null)
                {
                    // Groups, roots and components produce no statement here, so when the table
                    // exists they point at the blank StandardDimension row.
                    if (ExecuteNonQuery(BuildStandardDimensionStatment(entity)) != null)
                    {
                        standardDimensionID = mRecordID;
                    }
                }
                else
                {
                    standardDimensionID = 0;
                }

                // Runs after the child inserts, so the general row's foreign keys refer to rows
                // already present.
                ExecuteNonQuery(BuildGeneralDataStatment(entity, objectPropertyID, standardDimensionID, parentID));
                // The first entity seen for a path keeps its id; a later one with the same
                // PathFromRootWithWBS isn't recorded, so lookups in InsertAssembly and
                // BuildAssemblyObjectGeneralStatement reach the first.
                if (!mEntityIDDict.ContainsKey(entity.PathFromRootWithWBS))
                {
                    mEntityIDDict.Add(entity.PathFromRootWithWBS, guid);
                }

                // The walk stops at assemblies: their components and children are written by
                // InsertAssembly once the whole tree is in.
                if (entity.IsAssembly)
                {
                    mSelectedAssembly.Add(entity);
                }
                else
                {
                    foreach (ITakeoffEntity child in entity.Children)
                    {
                        InsertEntity(child, guid);
                    }
                }
            }
            else
            {
                foreach (ITakeoffEntity child in entity.Children)
                {
                    InsertEntity(child, parentID);
                }
            }
        }

        /// <summary>
        /// Merges one component into the general row already written for its reference item (row
        /// id). It reads that row, then writes an UPDATE that adds the component's costs and
        /// quantities to the stored values, so several components pointing at one item add up in a
        /// single row. Nothing happens when component is null or the SELECT yields no recordset.
        /// </summary>
        private void UpdateComponentRef(ITakeoffComponent component, int id)
        {
            if (component != null)
            {
                SQLStatementBuilder builder = SQLStatementBuilder.Builder;
                builder.ClearProperties();
                builder.TableName = "GeneralProperty";
                builder.InsertSelectedColumns("*");
                builder.InsertCondition("EntityID", id);
                // The SELECT string is taken before the builder is cleared, because the UPDATE
                // below is composed in the same builder.
                Recordset rs = ExecuteNonQuery(builder.SelectStatement);
                if (rs != null)
                {
                    // Drops the SELECT's column list and condition so the UPDATE starts empty,
                    // then sets the same row condition again.
                    builder.ClearProperties();
                    builder.TableName = "GeneralProperty";
                    builder.InsertCondition("EntityID", id);
                    // Summarize the costs and quantities.
                    foreach (ColumnInfo colInfo in mGeneralColumns)
                    {
                        string strValue = null;
                        Field field = rs.Fields[colInfo.ColumnName];
                        object objValue = field.Value;
                        // A database null becomes an empty string here, which fails to parse and
                        // leaves value at 0, so the component's cost is added to zero.
                        strValue = Convert.ToString(objValue);
                        if (strValue == null)
                        {
                            strValue = string.Empty;
                        }

                        double value = 0;
                        // Quantity cells hold a number followed by a space and a unit, which
                        // doesn't parse as a whole; they are split and parsed in their own cases
                        // below.
                        if (colInfo.ColumnID != COLUMN_ID_QUANTITY && colInfo.ColumnID != COLUMN_ID_QUANTITY2)
                        {
                            double.TryParse(strValue, out value);
                        }

                        switch (colInfo.ColumnID)
                        {
                            case COLUMN_ID_EQUIPMENT_COST:
                                builder.InsertProperties(colInfo.ColumnName, value + component.EquipmentTotalCost);
                                break;
                            case COLUMN_ID_LABOR_COST:
                                builder.InsertProperties(colInfo.ColumnName, value + component.LaborTotalCost);
                                break;
                            case COLUMN_ID_MATERIAL_COST:
                                builder.InsertProperties(colInfo.ColumnName, value + component.MaterialTotalCost);
                                break;
                            case COLUMN_ID_SUBCONTRACTOR_COST:
                                builder.InsertProperties(colInfo.ColumnName, value + component.SubcontractorTotalCost);
                                break;
                            case COLUMN_ID_QUANTITY:
                                // Takes the number before the first space and adds the component's
                                // quantity. Example: a stored "12.5 m" and a component Quantity1
                                // of 2.5 give 15, formatted with ThreeDecimalPlaces and followed
                                // by the component's unit abbreviation; the stored unit is
                                // discarded. If Quantity1 is null the column is left out of the
                                // UPDATE and keeps its value.
                                string[] strArray = strValue.Split(new Char[] {' '});
                                value = 0;
                                double.TryParse(strArray[0], out value);
                                IQuantity quantity1 = component.Quantity1;
                                if (quantity1 != null)
                                {
                                    double q1 = quantity1.Value + value;
                                    builder.InsertProperties(colInfo.ColumnName, q1.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + quantity1.UomAbbreviation);
                                }
                                break;
                            case COLUMN_ID_QUANTITY2:
                                string[] strArrayQuan2 = strValue.Split(new Char[] { ' ' });
                                value = 0;
                                double.TryParse(strArrayQuan2[0], out value);
                                IQuantity quantity2 = component.Quantity2;
                                // Unlike the first quantity, a second quantity whose unit is
                                // Undefined is left out of the UPDATE.
                                if (quantity2 != null && quantity2.UOM != UnitOfMeasurement.Undefined)
                                {
                                    double q2 = quantity2.Value + value;
                                    builder.InsertProperties(colInfo.ColumnName, q2.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + quantity2.UomAbbreviation);
                                }
                                break;
                            case COLUMN_ID_TOTAL_COST:
                                builder.InsertProperties(colInfo.ColumnName, value + component.TotalCost);
                                break;
                            case COLUMN_ID_WBS:
                                // WBS is replaced, not summed, so the row ends with the WBS of the
                                // last component merged into it.
                                builder.InsertProperties(colInfo.ColumnName, component.WBS);
                                break;
                            default:
                                break;
                        }
                    }

                    // Only the columns set in the switch appear in the UPDATE; every other column
                    // keeps the value written for the reference item.
                    ExecuteNonQuery(builder.UpdateStatement);
                }
            }
        }

        private void InsertAssembly(ITakeoffItem item)
        {
            if (mIsMaterials)
            {
                // Materials mode: a component is merged into its reference item's row when that
                // item was written during the walk; otherwise it is written as a new top-level
                // row, and guid is read from mRecordID, the newest id after that InsertEntity
                // call.
                foreach (ITakeoffComponent component in item.Assembly.Components)
                {
                    int guid = 0;
                    if (mEntityIDDict.TryGetValue(component.Reference.PathFromRootWithWBS, out guid))
                    {
                        UpdateComponentRef(component, guid);
                    }
                    else
                    {
                        InsertEntity(component, 0);
                        guid = mRecordID;
                    }

                    // The assembly's children are written once for every component, under that
                    // component's row: an assembly with 2 components and 3 children yields 6 child
                    // rows. Objects among them are matched back to their component through
                    // parentID in BuildAssemblyObjectGeneralStatement.
                    foreach (ITakeoffEntity child in ((ITakeoffEntity)item).Children)
                    {
                        InsertEntity(child, guid);
                    }
                }
            }
            else
            {
                // Otherwise the assembly's own row from the walk becomes the parent of its
                // components and then of its children; nothing is written if its path isn't in
                // mEntityIDDict.
                int itemGUID = 0;
                if (mEntityIDDict.TryGetValue(((ITakeoffEntity)item).PathFromRootWithWBS, out itemGUID))
                {
                    foreach (ITakeoffComponent component in item.Assembly.Components)
                    {
                        InsertEntity(component, itemGUID);
                    }

                    foreach (ITakeoffEntity child in ((ITakeoffEntity)item).Children)
                    {
                        InsertEntity(child, itemGUID);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a cost cell is written as null. It is true when the cost's quantity type
        /// is Undefined or One, or Hours while the item's time type is One. Given a component, a
        /// cost driven by Quantity1 or Quantity2 also gives true when that quantity's Formula
        /// parses as a plain number in the current culture, such as "4"; a formula that doesn't
        /// parse as a number gives false. With component null only the first test applies.
        /// </summary>
        private bool NeedInsertNullToDB(ITakeoffItem item, ITakeoffComponent component, Autodesk.Takeoff.Common.Interfaces.ICost cost)
        {
            if (cost.QuantityType == TakeoffQuantityType.Undefined || cost.QuantityType == TakeoffQuantityType.One || (cost.QuantityType == TakeoffQuantityType.Hours && item.Time.QuantityType == TakeoffQuantityType.One))
            {
                return true;
            }
            else if (component != null)
            {
                if (cost.QuantityType == TakeoffQuantityType.Quantity1)
                {
                    double result;
                    if (double.TryParse(component.Quantity1.Formula, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out result))
                    {
                        return true;
                    }
                }
                else if (cost.QuantityType == TakeoffQuantityType.Quantity2)
                {
                    double result;
                    if (double.TryParse(component.Quantity2.Formula, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out result))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the general row for an object under an assembly in materials mode, with
        /// quantities, time and costs computed for the single component whose row is parentID. It
        /// returns an empty string, so no general row is written, when the object is null, its
        /// parent isn't an assembly item, no component maps to parentID, or that component has no
        /// Reference; child rows written earlier by InsertEntity stay in place.
        /// </summary>
        private string BuildAssemblyObjectGeneralStatement(ITakeoffObject takeoffObject, int objectPropertyID, int standardDimensionID, int parentID)
        {
            if (takeoffObject == null)
            {
                return string.Empty;
            }

            ITakeoffItem parentItem = takeoffObject.Parent as ITakeoffItem;
            if (parentItem == null || !parentItem.IsAssembly)
            {
                return string.Empty;
            }

            ITakeoffComponent extractedComponent = null;
            foreach (ITakeoffComponent component in parentItem.Assembly.Components)
            {
                int guid = 0;
                // A component's row id is looked up under its reference item's path (the merged
                // case in InsertAssembly) or else under the component's own PathFromRoot; the
                // first component whose id equals parentID is used.
                if (mEntityIDDict.TryGetValue(component.Reference.PathFromRootWithWBS, out guid)
                    || mEntityIDDict.TryGetValue(((ITakeoffEntity)component).PathFromRoot, out guid))
                {
                    if (guid == parentID)
                    {
                        extractedComponent = component;
                        break;
                    }
                }
            }

            if (extractedComponent == null || extractedComponent.Reference == null)
            {
                return string.Empty;
            }

            double totalObjectQuantity = 0;
            double totalObjectQuantity2 = 0;

            double totalObjectTime = 0;

            double totalObjectMaterialCost = 0;
            double totalObjectLaborCost = 0;
            double totalObjectEquipmentCost = 0;
            double totalObjectSubcontractorCost = 0;

            // Fills the ref totals for this object as measured through the component and returns
            // the object's total cost; the totals start at 0, so any the calculator leaves
            // untouched are written as 0.
            double totalObjectCost = TakeoffCalculatorManager.GetTakeoffObjectCostForComponent(
                takeoffObject,
                extractedComponent,
                mReportEngine,
                ref totalObjectQuantity,
                ref totalObjectQuantity2,
                ref totalObjectTime,
                ref totalObjectMaterialCost,
                ref totalObjectEquipmentCost,
                ref totalObjectLaborCost,
                ref totalObjectSubcontractorCost);

            SQLStatementBuilder builder = SQLStatementBuilder.Builder;
            builder.ClearProperties();
            builder.TableName = mGeneralTable.TableName;
            // Keyed by mRecordID, the id InsertEntity just issued for this object, with a fixed
            // TypeID rather than one from EntityTypeID.
            builder.InsertProperties(mGeneralTable.PrimaryKey, mRecordID);
            builder.InsertProperties("TypeID", 5);
            if (mObjectPropertyTable != null)
            {
                builder.InsertProperties("ObjectPropertyID", objectPropertyID);
            }

            if (mStandardDimensionTable != null)
            {
                builder.InsertProperties("StandardDimensionID", standardDimensionID);
            }

            builder.InsertProperties("ParentEntityID", parentID);
            // Unit costs and time come from the component's reference item. Each cost pair is
            // nulled together through NeedInsertNullToDB with the component, so a component
            // quantity whose formula is a plain number nulls both the total and the per-unit cost
            // of the costs it drives.
            foreach (ColumnInfo columnInfo in mGeneralColumns)
            {
                switch (columnInfo.ColumnID)
                {
                    case COLUMN_ID_DESCRIPTION:
                        builder.InsertProperties(columnInfo.ColumnName, GetEntityName(takeoffObject));
                        break;
                    case COLUMN_ID_EQUIPMENT_COST:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.EquipmentCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, totalObjectEquipmentCost);
                        }

                        break;
                    case COLUMN_ID_EQUIPMENT_COST_PER_UNIT:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.EquipmentCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, extractedComponent.Reference.EquipmentCost.UnitCost);
                        }

                        break;
                    case COLUMN_ID_LABOR_COST:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.LaborCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, totalObjectLaborCost);
                        }

                        break;
                    case COLUMN_ID_LABOR_COST_PER_UNIT:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.LaborCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, extractedComponent.Reference.LaborCost.UnitCost);
                        }

                        break;
                    case COLUMN_ID_MATERIAL_COST:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.MaterialCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, totalObjectMaterialCost);
                        }

                        break;
                    case COLUMN_ID_MATERIAL_COST_PER_UNIT:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.MaterialCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, extractedComponent.Reference.MaterialCost.UnitCost);
                        }

                        break;
                    case COLUMN_ID_SUBCONTRACTOR_COST:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.SubcontractorCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, totalObjectSubcontractorCost);
                        }

                        break;
                    case COLUMN_ID_SUBCONTRACTOR_COST_PER_UNIT:
                        if (NeedInsertNullToDB(extractedComponent.Reference, extractedComponent, extractedComponent.Reference.SubcontractorCost))
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, extractedComponent.Reference.SubcontractorCost.UnitCost);
                        }

                        break;
                    case COLUMN_ID_QUANTITY:
                        if (((ITakeoffEntity)extractedComponent).Quantity1 != null)
                        {
                            builder.InsertProperties(columnInfo.ColumnName, (totalObjectQuantity).ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + ((ITakeoffEntity)extractedComponent).Quantity1.UomAbbreviation);
                        }

                        break;
                    case COLUMN_ID_QUANTITY2:
                        // Quantity2 is nulled by the reference item's unit, but when written it
                        // carries the component's unit abbreviation.
                        IQuantity quantity2 = ((ITakeoffEntity)extractedComponent.Reference).Quantity2;
                        if (quantity2 != null && quantity2.UOM == UnitOfMeasurement.Undefined)
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else if (((ITakeoffEntity)extractedComponent).Quantity2 != null)
                        {
                            builder.InsertProperties(columnInfo.ColumnName, (totalObjectQuantity2).ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + ((ITakeoffEntity)extractedComponent).Quantity2.UomAbbreviation);
                        }

                        break;
                    case COLUMN_ID_TIME:
                        if (extractedComponent.Reference.Time.QuantityType == TakeoffQuantityType.One || extractedComponent.Reference.Time.QuantityType == TakeoffQuantityType.Undefined)
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            // Time here uses the default number format, unlike the
                            // TwoDecimalPlaces format used in BuildGeneralDataStatment.
                            builder.InsertProperties(columnInfo.ColumnName, (totalObjectTime).ToString(CultureInfo.CurrentCulture) + ' ' + extractedComponent.Reference.Time.UomAbbreviation);
                        }

                        break;
                    case COLUMN_ID_UNIT_TIME:
                        if (extractedComponent.Reference.Time.QuantityType == TakeoffQuantityType.One || extractedComponent.Reference.Time.QuantityType == TakeoffQuantityType.Undefined)
                        {
                            builder.InsertProperties(columnInfo.ColumnName, null);
                        }
                        else
                        {
                            builder.InsertProperties(columnInfo.ColumnName, extractedComponent.Reference.Time.UnitTime);
                        }

                        break;
                    case COLUMN_ID_REMARKS:
                        builder.InsertProperties(columnInfo.ColumnName, ((ITakeoffEntity)takeoffObject).Remarks);
                        break;
                    case COLUMN_ID_TOTAL_COST:
                        builder.InsertProperties(columnInfo.ColumnName, totalObjectCost);
                        break;
                    case COLUMN_ID_WBS:
                        builder.InsertProperties(columnInfo.ColumnName, ConcatenatedWBS.getConcatenatedWBS(takeoffObject));
                        break;
                    default:
                        break;
                }
            }

            return builder.InsertStatement;
        }

        /// <summary>
        /// Composes the GeneralProperty insert for an entity. It picks a type id and a reference
        /// item (refItem) whose unit costs and time apply, then fills each chosen column. refItem
        /// is a component's Reference, the item itself, or an object's parent item. Objects under
        /// an assembly in materials mode are passed to BuildAssemblyObjectGeneralStatement instead.
        /// </summary>
        private string BuildGeneralDataStatment(ITakeoffEntity entity, int objectPropertyID, int standardDimensionID, int parentID)
        {
            EntityTypeID typeID = EntityTypeID.Unknown;
            ITakeoffItem refItem = null;

            // The order of tests matters: groups first, then any assembly, which is typed Assembly
            // in materials mode and Item otherwise, and in both cases has no refItem. Components
            // are tested inside the item branch, so only components that are also ITakeoffItem get
            // the Component type; anything unmatched stays Unknown.
            if (entity is ITakeoffGroup)
            {
                typeID = EntityTypeID.Group;
            }
            else if (entity.IsAssembly)
            {
                if (mIsMaterials)
                {
                    typeID = EntityTypeID.Assembly;
                }
                else
                {
                    typeID = EntityTypeID.Item;
                }
            }
            else if (entity is ITakeoffItem)
            {
                if (entity is ITakeoffComponent)
                {
                    typeID = EntityTypeID.Component;
                    refItem = (entity as ITakeoffComponent).Reference;
                }
                else
                {
                    typeID = EntityTypeID.Item;
                    refItem = entity as ITakeoffItem;
                }
            }
            else if (entity is ITakeoffObject)
            {
                typeID = EntityTypeID.Object;
                refItem = entity.Parent as ITakeoffItem;
                if (refItem.IsAssembly && mIsMaterials)
                {
                    return BuildAssemblyObjectGeneralStatement(entity as ITakeoffObject, objectPropertyID, standardDimensionID, parentID);
                }
            }
            else if (entity is ITakeoffRoot)
            {
                typeID = EntityTypeID.Root;
            }

            SQLStatementBuilder builder = SQLStatementBuilder.Builder;
            builder.ClearProperties();
            builder.TableName = mGeneralTable.TableName;
            builder.InsertProperties(mGeneralTable.PrimaryKey, mRecordID);
            builder.InsertProperties("TypeID", (int)typeID);
            if (mObjectPropertyTable != null)
            {
                builder.InsertProperties("ObjectPropertyID", objectPropertyID);
            }

            if (mStandardDimensionTable != null)
            {
                builder.InsertProperties("StandardDimensionID", standardDimensionID);
            }

            builder.InsertProperties("ParentEntityID", parentID);
            // Group rows carry only keys, parent and name; the name goes under
            // ReportsUI.STR_COLUMN_DESCRIPTION, not under a column taken from mGeneralColumns.
            if (entity is ITakeoffGroup)
            {
                builder.InsertProperties(ReportsUI.STR_COLUMN_DESCRIPTION, GetEntityName(entity));
            }
            else
            {
                // False for entities without a reference item (roots, assemblies) and for objects
                // whose parent item is an assembly; while false, the per-unit cost and unit time
                // columns are left out of the insert.
                bool bRefItemNotNull = refItem != null && !(entity is ITakeoffObject && refItem.IsAssembly);
                // Set when any total cost column of an object is written as null, and read by the
                // total cost case. It only takes effect when that cost column comes before the
                // total cost column in mGeneralColumns.
                bool nullCost = false;
                foreach (ColumnInfo columnInfo in mGeneralColumns)
                {
                    switch (columnInfo.ColumnID)
                    {
                        case COLUMN_ID_DESCRIPTION:
                            // Objects under an assembly, and components outside materials mode,
                            // get five leading spaces so they show indented below their parent
                            // row.
                            if ((entity is ITakeoffObject && refItem != null && refItem.IsAssembly)
                                || (entity is ITakeoffComponent && !mIsMaterials))
                            {
                                builder.InsertProperties(columnInfo.ColumnName, string.Format("     {0}", GetEntityName(entity)));
                            }
                            else
                            {
                                builder.InsertProperties(columnInfo.ColumnName, GetEntityName(entity));
                            }

                            break;
                        case COLUMN_ID_EQUIPMENT_COST:
                            // Only objects can get a null total: for them a cost that
                            // NeedInsertNullToDB (without a component) flags is written as null,
                            // and every other entity writes its own total; the same rule holds for
                            // all four cost columns.
                            if (entity is ITakeoffObject && refItem != null && NeedInsertNullToDB(refItem, null, refItem.EquipmentCost))
                            {
                                nullCost = true;
                                builder.InsertProperties(columnInfo.ColumnName, null);
                            }
                            else
                            {
                                builder.InsertProperties(columnInfo.ColumnName, entity.EquipmentTotalCost);
                            }

                            break;
                        case COLUMN_ID_EQUIPMENT_COST_PER_UNIT:
                            if (bRefItemNotNull)
                            {
                                // The per-unit cost is null when the item's cost has no quantity
                                // type, and for objects also under NeedInsertNullToDB's rules.
                                if (refItem.EquipmentCost.QuantityType == TakeoffQuantityType.Undefined
                                    || (entity is ITakeoffObject && NeedInsertNullToDB(refItem, null, refItem.EquipmentCost)))
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, null);
                                }
                                else
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, refItem.EquipmentCost.UnitCost);
                                }
                            }

                            break;
                        case COLUMN_ID_LABOR_COST:
                            if (entity is ITakeoffObject && refItem != null && NeedInsertNullToDB(refItem, null, refItem.LaborCost))
                            {
                                nullCost = true;
                                builder.InsertProperties(columnInfo.ColumnName, null);
                            }
                            else
                            {
                                builder.InsertProperties(columnInfo.ColumnName, entity.LaborTotalCost);
                            }

                            break;
                        case COLUMN_ID_LABOR_COST_PER_UNIT:
                            if (bRefItemNotNull)
                            {
                                if (refItem.LaborCost.QuantityType == TakeoffQuantityType.Undefined
                                    || (entity is ITakeoffObject && NeedInsertNullToDB(refItem, null, refItem.LaborCost)))
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, null);
                                }
                                else
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, refItem.LaborCost.UnitCost);
                                }
                            }

                            break;
                        case COLUMN_ID_MATERIAL_COST:
                            if (entity is ITakeoffObject && refItem != null && NeedInsertNullToDB(refItem, null, refItem.MaterialCost))
                            {
                                nullCost = true;
                                builder.InsertProperties(columnInfo.ColumnName, null);
                            }
                            else
                            {
                                builder.InsertProperties(columnInfo.ColumnName, entity.MaterialTotalCost);
                            }

                            break;
                        case COLUMN_ID_MATERIAL_COST_PER_UNIT:
                            if (bRefItemNotNull)
                            {
                                if ((entity is ITakeoffObject && NeedInsertNullToDB(refItem, null, refItem.MaterialCost))
                                    || refItem.MaterialCost.QuantityType == TakeoffQuantityType.Undefined)
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, null);
                                }
                                else
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, refItem.MaterialCost.UnitCost);
                                }
                            }

                            break;
                        case COLUMN_ID_SUBCONTRACTOR_COST:
                            if (entity is ITakeoffObject && refItem != null && NeedInsertNullToDB(refItem, null, refItem.SubcontractorCost))
                            {
                                nullCost = true;
                                builder.InsertProperties(columnInfo.ColumnName, null);
                            }
                            else
                            {
                                builder.InsertProperties(columnInfo.ColumnName, entity.SubcontractorTotalCost);
                            }

                            break;
                        case COLUMN_ID_SUBCONTRACTOR_COST_PER_UNIT:
                            if (bRefItemNotNull)
                            {
                                if ((entity is ITakeoffObject && NeedInsertNullToDB(refItem, null, refItem.SubcontractorCost))
                                    || refItem.SubcontractorCost.QuantityType == TakeoffQuantityType.Undefined)
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, null);
                                }
                                else
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, refItem.SubcontractorCost.UnitCost);
                                }
                            }

                            break;
                        case COLUMN_ID_QUANTITY:
                            IQuantity quantity1 = entity.Quantity1;
                            // Written as the value formatted with ThreeDecimalPlaces, a space and
                            // the unit abbreviation; UpdateComponentRef later splits on that space
                            // to add to it.
                            if (quantity1 != null)
                            {
                                builder.InsertProperties(columnInfo.ColumnName, quantity1.Value.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + quantity1.UomAbbreviation);
                            }

                            break;
                        case COLUMN_ID_QUANTITY2:
                            IQuantity quantity2 = entity.Quantity2;
                            if (quantity2 != null)
                            {
                                if (quantity2.UOM == UnitOfMeasurement.Undefined)
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, null);
                                }
                                else
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, quantity2.Value.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + quantity2.UomAbbreviation);
                                }
                            }

                            break;
                        case COLUMN_ID_TIME:
                            // Time needs a reference item, so roots and assemblies write none.
                            // Objects get null when the item's time type is One or Undefined;
                            // other entities write TotalTime with TwoDecimalPlaces and the item's
                            // time unit.
                            if (refItem != null)
                            {
                                if (entity is ITakeoffObject && (refItem.Time.QuantityType.Equals(TakeoffQuantityType.One) || refItem.Time.QuantityType.Equals(TakeoffQuantityType.Undefined)))
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, null);
                                }
                                else
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, entity.TotalTime.ToString(TakeoffUISettings.NumberDisplayFormat.TwoDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + refItem.Time.UomAbbreviation);
                                }
                            }

                            break;
                        case COLUMN_ID_UNIT_TIME:
                            if (bRefItemNotNull)
                            {
                                if (refItem.Time.QuantityType == TakeoffQuantityType.Undefined || (entity is ITakeoffObject && refItem.Time.QuantityType.Equals(TakeoffQuantityType.One)))
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, null);
                                }
                                else
                                {
                                    builder.InsertProperties(columnInfo.ColumnName, refItem.Time.UnitTime);
                                }
                            }

                            break;
                        case COLUMN_ID_REMARKS:
                            builder.InsertProperties(columnInfo.ColumnName, entity.Remarks);
                            break;
                        case COLUMN_ID_TOTAL_COST:
                            // Applies only to objects, and only if a null cost column was handled
                            // earlier in this loop.
                            if (entity is ITakeoffObject && nullCost == true)
                            {
                                builder.InsertProperties(columnInfo.ColumnName, null);
                            }
                            else
                            {
                                builder.InsertProperties(columnInfo.ColumnName, entity.TotalCost);
                            }

                            break;
                        case COLUMN_ID_WBS:
                            builder.InsertProperties(columnInfo.ColumnName, ConcatenatedWBS.getConcatenatedWBS(entity));
                            break;
                        default:
                            break;
                    }
                }
            }

            return builder.InsertStatement;
        }

        /// <summary>
        /// Only objects get an ObjectProperty row; anything else returns an empty string, which
        /// InsertEntity takes as no row. The row is keyed by mRecordID and fills the section,
        /// complexity and extended-data columns; any other object column is left out.
        /// </summary>
        private string BuildObjectPropertyStatment(ITakeoffEntity entity)
        {
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            if (takeoffObject == null)
            {
                return string.Empty;
            }
            
            IList<InstanceDwfProperty> properties = mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetObjectProperties(takeoffObject, 31);
            SQLStatementBuilder builder = SQLStatementBuilder.Builder;
            builder.ClearProperties();
            builder.TableName = mObjectPropertyTable.TableName;
            builder.InsertProperties(mObjectPropertyTable.PrimaryKey, mRecordID);
            foreach (ColumnInfo columnInfo in mObjectColumns)
            {
                if (columnInfo.ColumnID == COLUMN_ID_SECTION)
                {
                    // Section shows the first markup's section title, and with more markups it
                    // appends how many others there are: three markups give "Title[2]". With no
                    // markups the column is left out.
                    int count = takeoffObject.MarkupInstanceBrokerList.Count;
                    if (count == 1)
                    {
                        string title = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.GetSectionTitleByHref(takeoffObject.MarkupInstanceBrokerList[0].URI);
                        builder.InsertProperties(columnInfo.ColumnName, title);
                    }
                    else if (count > 1)
                    {
                        string title = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.GetSectionTitleByHref(takeoffObject.MarkupInstanceBrokerList[0].URI);
                        builder.InsertProperties(columnInfo.ColumnName, string.Format("{0}[{1}]", title, (takeoffObject.MarkupInstanceBrokerList.Count - 1)));
                    }
                }
                else if (columnInfo.ColumnID == COLUMN_ID_OBJECT_COMPLEXITY)
                {
                    builder.InsertProperties(columnInfo.ColumnName, takeoffObject.Complexity);
                }
                else if (columnInfo.GroupID == COLUMN_GROUP_ID_EXTENDED_DATA)
                {
                    // No property with the column's name writes null.
                    builder.InsertProperties(columnInfo.ColumnName, GetObjectPropertyValue(columnInfo.ColumnName, properties));
                }
            }

            return builder.InsertStatement;
        }

        private string BuildStandardDimensionStatment(ITakeoffEntity entity)
        {
            // Items, objects and any other entity type not listed here get a row.
            if (entity is ITakeoffGroup || entity is ITakeoffRoot || entity is ITakeoffComponent)
            {
                // Not needed.
                return string.Empty;
            }

            SQLStatementBuilder builder = SQLStatementBuilder.Builder;
            builder.ClearProperties();
            builder.TableName = mStandardDimensionTable.TableName;
            builder.InsertProperties(mStandardDimensionTable.PrimaryKey, mRecordID);
            foreach (ColumnInfo columnInfo in mStandardDimensionColumns)
            {
                // Only columns in the standard-dimension group are filled; others in this list are
                // left out of the insert.
                if (columnInfo.GroupID == COLUMN_GROUP_ID_STANDARD_DIMENSION)
                {
                    builder.InsertProperties(columnInfo.ColumnName, GetStandardDimensionValue(columnInfo.ColumnID, entity));
                }
            }

            return builder.InsertStatement;
        }

        /// <summary>
        /// Returns the value of the first property whose name equals columnName with an exact,
        /// case-sensitive comparison, or null when there is none, the list is null or the name is
        /// empty.
        /// </summary>
        private object GetObjectPropertyValue(string columnName, IList<InstanceDwfProperty> list)
        {
            if (list != null && !string.IsNullOrEmpty(columnName))
            {
                foreach (InstanceDwfProperty prop in list)
                {
                    if (prop.Name.Equals(columnName))
                    {
                        return prop.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a column id to a takeoff value type and formats the value as number, space and unit
        /// abbreviation, the same shape as the quantity columns. An unknown id, a null entity or a
        /// null value gives an empty string, not null.
        /// </summary>
        private object GetStandardDimensionValue(int columnID, ITakeoffEntity entity)
        {
            if (entity != null)
            {
                IOverridableValue val = null;
                switch (columnID)
                {
                    case COLUMN_ID_HEIGHT:
                        val = entity.GetValue(TakeoffValueType.Height);
                        break;
                    case COLUMN_ID_AREA:
                        val = entity.GetValue(TakeoffValueType.Area);
                        break;
                    case COLUMN_ID_LENGTH:
                        val = entity.GetValue(TakeoffValueType.Length);
                        break;
                    case COLUMN_ID_COUNT:
                        val = entity.GetValue(TakeoffValueType.Count);
                        break;
                    case COLUMN_ID_PERIMETER:
                        val = entity.GetValue(TakeoffValueType.Perimeter);
                        break;
                    case COLUMN_ID_VOLUME:
                        val = entity.GetValue(TakeoffValueType.Volume);
                        break;
                    case COLUMN_ID_THICKNESS:
                        val = entity.GetValue(TakeoffValueType.Thickness);
                        break;
                    default:
                        break;
                }

                if (val != null)
                {
                    return val.Value.ToString(TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces, CultureInfo.CurrentCulture) + ' ' + val.UomAbbreviation;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs any SQL text on the catalog's connection, not only non-queries: UpdateComponentRef
        /// reads a SELECT's recordset from it. Returns null for an empty statement, when the active
        /// connection isn't an ADODB Connection, or when execution throws a COMException, which is
        /// caught here. InsertEntity treats a non-null result as a written row.
        /// </summary>
        private Recordset ExecuteNonQuery(string statement)
        {
            if (string.IsNullOrEmpty(statement))
            {
                return null;
            }

            Connection activeConnection = mCatalog.ActiveConnection as Connection;
            if (activeConnection != null)
            {
                try
                {
                    object recordsAffected;
                    // adCmdText sends the statement as plain SQL text.
                    Recordset rs= activeConnection.Execute(statement, out recordsAffected, (int)CommandTypeEnum.adCmdText);
                    return rs;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
            }
            else
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Sorts the caller's columns into the three lists by the table name DataTableTranslater
        /// gives for each group id; columns whose group maps to none of the three names are
        /// dropped. Clearing first makes a repeated CreateTable start from an empty layout.
        /// </summary>
        private void BuildColumns(IList<ColumnInfo> columns)
        {
            ClearColumns();
            foreach (ColumnInfo columnInfo in columns)
            {
                List<ColumnInfo> collection = GetColumnsCollection(DataTableTranslater.Translate(columnInfo.GroupID));
                if (collection != null)
                {
                    collection.Add(columnInfo);
                }
            }
        }

        private void ClearColumns()
        {
            mGeneralColumns.Clear();
            mObjectColumns.Clear();
            mStandardDimensionColumns.Clear();
        }

        /// <summary>
        /// Exact, case-sensitive match on the three table names also used when the tables are
        /// created; any other name gives null.
        /// </summary>
        private List<ColumnInfo> GetColumnsCollection(string tableName)
        {
            if (tableName.Equals("GeneralProperty"))
            {
                return mGeneralColumns;
            }
            else if (tableName.Equals("ObjectProperty"))
            {
                return mObjectColumns;
            }
            else if (tableName.Equals("StandardDimension"))
            {
                return mStandardDimensionColumns;
            }

            return null;
        }

        /// <summary>
        /// Groups use the whole path or only their name, depending on IncludeParentGroup; objects
        /// get a leading "- "; items use the style chosen by LabelStyle; anything else uses its
        /// plain Name, and a null entity gives an empty string.
        /// </summary>
        private string GetEntityName(ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return string.Empty;
            }

            string name = string.Empty;
            if (entity is ITakeoffGroup)
            {
                if (IncludeParentGroup)
                {
                    name = entity.ToString(EntityNameStyle.EntityNameWithWholePath);
                }
                else
                {
                    name = entity.ToString(EntityNameStyle.EntityName);
                }
            }
            else if (entity is ITakeoffObject)
            {
                name = string.Format("- {0}", entity.Name);
            }
            else if (entity is ITakeoffItem)
            {
                name = entity.ToString((EntityNameStyle)LabelStyle);
            }
            else
            {
                name = entity.Name;
            }

            return name;
        }
    }
}
