/*
 * Builds a report definition through the report designer runtime, with state shared in the
 * protected fields. The constructor starts a blank report in the orientation set by the report
 * properties. SetDataBase adds the data tables and joins them. Create then adds the title, calls
 * the derived builder's BuildReport and SetSortFields, and saves the result to a temporary file,
 * whose path ReportFile returns. Derived builders place their fields with the Add*Field helpers,
 * which share the row height held in mFieldDepth and the currency symbol, and which return null
 * when given no section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.UI;
using ThirdParty.craxddrt20;
using Report = ThirdParty.craxddrt20.Report;

namespace Autodesk.Takeoff.Core.Reports.ReportBuilder
{
    /// <summary>
    /// Base of the report builders: makes a new report definition through the report designer runtime,
    /// binds it to the report database's tables, lets the derived builder lay out its sections and saves
    /// the definition to a temporary report file, which the report document then loads.
    /// </summary>
    public abstract class CrystalReportBuilder
    {
        protected TakeoffReportProperties mReportProperty;
        protected Report mReport;
        protected string mReportTitle = string.Empty;
        protected string mCurrecySymbol = string.Empty;
        /// <summary>
        /// Height of one row: each field, summary and title line gets this height, and
        /// GetStringHeight returns it to derived builders.
        /// </summary>
        protected int mFieldDepth = 300;
        protected string mHeaderSectionName = "ColumnHeaderSection";
        /// <summary>
        /// Set only by Create.
        /// </summary>
        private string mReportFile;

        protected CrystalReportBuilder(TakeoffReportProperties reportProperty)
        {
            mReportProperty = reportProperty;
            // Each builder gets its own new report from a new designer application object.
            mReport = new Application().NewReport();
            mReport.PaperOrientation = reportProperty.Landscape ? CRPaperOrientation.crLandscape : CRPaperOrientation.crPortrait;
        }

        public string CurrencySymbol
        {
            get { return mCurrecySymbol; }
            // A null symbol is stored as empty, so cost and summary fields never receive a null
            // currency symbol.
            set { mCurrecySymbol = value ?? string.Empty; }
        }

        /// <summary>
        /// The report file written by Create; empty until then.
        /// </summary>
        public string ReportFile
        {
            get { return mReportFile; }
        }

        /// <summary>
        /// Adds each table as a data source of the report and joins every child table to its parent on
        /// the foreign key's column. False when there are no tables.
        /// </summary>
        public virtual bool SetDataBase(string connectionString, IList<DataTable> tables)
        {
            if (tables == null)
            {
                return false;
            }

            // Maps each table name to its position in the report's table collection, counting from
            // 1 because of the pre-increment, so the link step below can index Tables by name. A
            // duplicate table name throws from Dictionary.Add.
            Dictionary<string, short> tableIndexes = new Dictionary<string, short>();
            short index = 0;
            foreach (DataTable table in tables)
            {
                mReport.Database.AddOLEDBSource(connectionString, table.TableName);
                tableIndexes.Add(table.TableName, ++index);
            }

            // Links are added only after every table is a source, because a child may name a
            // parent that comes later in the list. Each ForeignKeys entry maps a column name to
            // the parent table's name. For example, key Id with value Items joins {Items.Id} to
            // {ThisTable.Id} with an equal join. A parent that is not among the tables throws
            // KeyNotFoundException.
            foreach (DataTable table in tables)
            {
                foreach (KeyValuePair<string, string> foreignKey in table.ForeignKeys)
                {
                    mReport.Database.Links.Add(
                        mReport.Database.Tables[tableIndexes[foreignKey.Value]],
                        mReport.Database.Tables[tableIndexes[table.TableName]],
                        String.Format("{{{0}.{1}}}", foreignKey.Value, foreignKey.Key),
                        String.Format("{{{0}.{1}}}", table.TableName, foreignKey.Key),
                        CRLinkJoinType.crJTEqual, CRLinkLookUpType.crLTLookupParallel, false, tableIndexes[foreignKey.Value]);
                }
            }

            // A list that is not null but empty adds no tables, so this returns false.
            return mReport.Database.Tables.Count > 0;
        }

        /// <summary>
        /// Lays out the report (title, the builder's sections, its sort fields) and saves it to a new
        /// temporary report file.
        /// </summary>
        public void Create()
        {
            AddTitle();
            BuildReport();
            SetSortFields();

            // The random file name keeps builders from writing over each other's temporary report
            // files.
            mReportFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + "QTO.Temp.rpt");
            mReport.SaveAs(mReportFile, CRReportFileFormat.cr80FileFormat);
        }

        protected abstract void BuildReport();

        protected virtual void SetSortFields()
        {
        }

        protected int GetStringHeight()
        {
            return mFieldDepth;
        }

        protected TextObject AddTextField(Section section, string text, int left, int width, int top, int height)
        {
            if (section == null)
            {
                return null;
            }

            // The text is placed at left and top first, then sized. Title cells are bold, centred
            // and fixed in height.
            TextObject textObject = section.AddTextObject(text, left, top, null);
            textObject.Width = width;
            textObject.Height = height;
            textObject.CanGrow = false;
            textObject.Font.Bold = true;
            textObject.HorAlignment = CRAlignment.crHorCenterAlign;
            return textObject;
        }

        protected FieldObject AddStringField(Section section, string field, int left, int width)
        {
            FieldObject fieldObject = AddField(section, field, left, width);
            if (fieldObject != null)
            {
                // String fields may grow to more lines for long text. Quantity and cost fields
                // keep the fixed height set in AddField.
                fieldObject.CanGrow = true;
                fieldObject.HorAlignment = CRAlignment.crHorCenterAlign;
            }
            return fieldObject;
        }

        protected FieldObject AddQantityField(Section section, string field, int left, int width)
        {
            FieldObject fieldObject = AddField(section, field, left, width);
            if (fieldObject != null)
            {
                fieldObject.HorAlignment = CRAlignment.crRightAlign;
            }
            return fieldObject;
        }

        protected FieldObject AddCostField(Section section, string field, int left, int width)
        {
            FieldObject fieldObject = AddField(section, field, left, width);
            if (fieldObject != null)
            {
                fieldObject.CurrencySymbol = mCurrecySymbol;
                fieldObject.CurrencySymbolType = CRCurrencySymbolType.crCSTFloatingSymbol;
                fieldObject.HorAlignment = CRAlignment.crRightAlign;
            }
            return fieldObject;
        }

        /// <summary>
        /// Places the sum of a field (a "{table.field}" name or a formula field) over the whole report.
        /// </summary>
        protected FieldObject AddCostSummaryField(Section section, object field, int left, int width)
        {
            if (section == null)
            {
                return null;
            }

            // Each running total needs its own name, so the current count numbers it: the first
            // becomes Total0, the next Total1.
            RunningTotalFieldDefinition total = mReport.RunningTotalFields.Add("Total" + mReport.RunningTotalFields.Count);
            total.SetSummarizedField(field);
            total.SummaryType = CRSummaryType.crSTSum;
            // The summary sits at the top of its section, at the same top as the plain fields from
            // AddField.
            FieldObject totalObject = section.AddFieldObject(total, left, 0);
            totalObject.Width = width;
            totalObject.Height = mFieldDepth;
            totalObject.CurrencySymbol = mCurrecySymbol;
            totalObject.CurrencySymbolType = CRCurrencySymbolType.crCSTFloatingSymbol;
            totalObject.HorAlignment = CRAlignment.crRightAlign;
            totalObject.Font.Bold = true;
            return totalObject;
        }

        private FieldObject AddField(Section section, string field, int left, int width)
        {
            if (section == null)
            {
                return null;
            }

            // Every field is placed at the top of the section and is one mFieldDepth high. It does
            // not grow unless a caller changes that afterwards.
            FieldObject fieldObject = section.AddFieldObject(field, left, 0);
            fieldObject.Width = width;
            fieldObject.Height = mFieldDepth;
            fieldObject.CanGrow = false;
            return fieldObject;
        }

        /// <summary>
        /// The report header shows the report type's title and, when given, the report's name.
        /// </summary>
        private void AddTitle()
        {
            // Only the report header area gets the title, and the title goes into its section at
            // index 1.
            foreach (Area area in mReport.Areas)
            {
                if (area.Kind == CRAreaKind.crReportHeader)
                {
                    Section section = area.Sections[1];
                    string name = mReportProperty.ReportName;
                    // The section is one row high for the title alone and two rows high when a
                    // name follows. With the default mFieldDepth of 300, that is 300 or 600. The
                    // name row starts at top mFieldDepth, right under the title.
                    section.Height = string.IsNullOrEmpty(name) ? mFieldDepth : 2 * mFieldDepth;
                    AddTextField(section, mReportTitle, 0, section.Width, 0, mFieldDepth);
                    if (!string.IsNullOrEmpty(name))
                    {
                        AddTextField(section, name, 0, section.Width, mFieldDepth, mFieldDepth);
                    }
                }
            }
        }
    }
}
