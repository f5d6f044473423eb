/*
 * Lays out a Crystal Reports workbook report over OLE DB tables. Without page breaks it is a
 * single grouped report. With page breaks it is a main report that embeds a subreport in its
 * detail section. The constructor creates the subreport, SetDataBase registers every table and its
 * foreign-key joins on each report that exists, and BuildReport links the subreport to the main
 * report before Build lays out the columns. In the page-break case the main report keeps rows
 * whose ParentEntityID is 0 or 1 and passes each EntityID to the subreport. The subreport's
 * formulas then use a global array to print that entity and every row whose parent has already
 * printed. mReport, mReportProperty and GetStringHeight come from the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Formula;
using ThirdParty.craxddrt20;
using Report = ThirdParty.craxddrt20.Report;

namespace Autodesk.Takeoff.Core.Reports.ReportBuilder
{
    internal class WorkbookReportBuilder : CrystalReportBuilder
    {
        /// <summary>
        /// Subreport container placed in the main report's detail section; it and mSubReport stay
        /// null unless the constructor created them, and that null is what makes BuildReport take
        /// the single-report path.
        /// </summary>
        private SubreportObject mSubReportObject;
        private Report mSubReport;
        /// <summary>
        /// Name of the numeric parameter the subreport receives; Build refers to it as
        /// {?pmEntityID} inside the report header formula, so both uses must match.
        /// </summary>
        private string mPMFieldName = "pmEntityID";

        public WorkbookReportBuilder(TakeoffReportProperties reportProperty) : base(reportProperty)
        {
            // The subreport exists only when page breaks are requested and the base class produced
            // a main report.
            if (reportProperty.PageBreak && mReport != null)
            {
                CreateSubreport();
            }
        }

        /// <summary>
        /// Returns false for a null table list or when Crystal rejects a link; otherwise the result
        /// depends on whether the main report has any tables.
        /// </summary>
        public override bool SetDataBase(string connectionString, IList<DataTable> tables)
        {
            if (tables == null)
            {
                return false;
            }

            // Tables with foreign keys are linked in a second pass, so that every parent table has
            // already been added and indexed, whatever its position in the list.
            List<DataTable> tablesHasParents = new List<DataTable>();
            Dictionary<string, short> tableIndexes = new Dictionary<string, short>();
            short index = 0;
            foreach (DataTable table in tables)
            {
                // The index is incremented before use, so the first table gets 1, matching the
                // 1-based Tables collection; tables A, B and C map to 1, 2 and 3. A duplicate
                // table name makes Dictionary.Add throw.
                ++index;
                if (mReport != null)
                {
                    mReport.Database.AddOLEDBSource(connectionString, table.TableName);
                }
                if (mSubReport != null)
                {
                    mSubReport.Database.AddOLEDBSource(connectionString, table.TableName);
                }
                tableIndexes.Add(table.TableName, index);
                if (table.ForeignKeys.Count > 0)
                {
                    tablesHasParents.Add(table);
                }
            }

            foreach (DataTable table in tablesHasParents)
            {
                var childIndex = tableIndexes[table.TableName];
                // Each key is a column name and each value is the parent table's name; the join is
                // made on the same column name in both tables.
                foreach (KeyValuePair<string, string> foreignKey in table.ForeignKeys)
                {
                    if (mReport != null)
                    {
                        try
                        {
                            // For Key "EntityID" and Value "GeneralProperty", the parent-side
                            // field is "{GeneralProperty.EntityID}"; doubled braces in the format
                            // string produce literal braces.
                            mReport.Database.Links.Add(
                                mReport.Database.Tables[tableIndexes[foreignKey.Value]],
                                mReport.Database.Tables[childIndex],
                                String.Format("{{{0}.{1}}}", foreignKey.Value, foreignKey.Key),
                                String.Format("{{{0}.{1}}}", table.TableName, foreignKey.Key),
                                CRLinkJoinType.crJTEqual,
                                CRLinkLookUpType.crLTLookupParallel,
                                false,
                                tableIndexes[foreignKey.Value]);
                        }
                        catch (COMException)
                        {
                            // Links already added stay on the report when a later one fails.
                            return false;
                        }
                    }

                    if (mSubReport != null)
                    {
                        try
                        {
                            mSubReport.Database.Links.Add(
                                mSubReport.Database.Tables[tableIndexes[foreignKey.Value]],
                                mSubReport.Database.Tables[childIndex],
                                String.Format("{{{0}.{1}}}", foreignKey.Value, foreignKey.Key),
                                String.Format("{{{0}.{1}}}", table.TableName, foreignKey.Key),
                                CRLinkJoinType.crJTEqual,
                                CRLinkLookUpType.crLTLookupParallel,
                                false,
                                tableIndexes[foreignKey.Value]);
                        }
                        catch (COMException)
                        {
                            return false;
                        }
                    }
                }
            }

            return (mReport.Database.Tables.Count > 0);
        }

        protected override void BuildReport()
        {
            if (mSubReport != null)
            {
                // The parameter receives the EntityID of the current main-report record through
                // the link below, so each subreport instance starts from one entity.
                ParameterFieldDefinition paramField = mSubReport.ParameterFields.Add(
                    mPMFieldName, CRFieldValueType.crNumberField);
                mSubReportObject.Links.Add(string.Format("{{{0}.{1}}}",
                    "GeneralProperty",
                    "EntityID"), paramField);

                string grandTotalExpression = String.Format("{{{0}.{1}}}",
                    "GeneralProperty",
                    ReportsUI.STR_COLUMN_WBS);
                // A suppressed WBS field is placed beside the subreport in the main detail
                // section; it adds no visible output.
                FieldObject field = mSubReportObject.Parent.AddFieldObject(grandTotalExpression, 0, 0);
                field.Suppress = true;

                // A page break follows each detail section, so each entity's subreport starts its
                // own page.
                mSubReportObject.Parent.NewPageAfter = true;
                ((Area)mSubReportObject.Parent.Parent).Suppress = false;
                mSubReportObject.Width = mSubReportObject.Parent.Width;
                // Produces "{GeneralProperty.ParentEntityID} = 0 or
                // {GeneralProperty.ParentEntityID} = 1", limiting the main report to those rows;
                // their children appear through the subreport.
                mReport.RecordSelectionFormula = String.Format("{{{0}.{1}}} = 0 or {{{0}.{1}}} = 1",
                    "GeneralProperty",
                    "ParentEntityID");

                // In this path only the subreport gets columns; the main report supplies records
                // and page breaks.
                Build(mSubReport);
            }
            else
            {
                Build(mReport);
            }
        }

        private void CreateSubreport()
        {
            Section section;
            // The subreport goes into a detail area and all other areas of the main report are
            // hidden. If several detail areas existed, the last one would own mSubReportObject and
            // mSubReport.
            foreach (Area area in mReport.Areas)
            {
                if (area.Kind == CRAreaKind.crDetail)
                {
                    section = area.Sections[1];
                    mSubReportObject = section.AddSubreportObject("DD", 0, 0);
                    mSubReportObject.CanGrow = true;
                    mSubReportObject.TopLineStyle = CRLineStyle.crLSNoLine;
                    mSubReportObject.BottomLineStyle = CRLineStyle.crLSNoLine;
                    mSubReportObject.LeftLineStyle = CRLineStyle.crLSNoLine;
                    mSubReportObject.RightLineStyle = CRLineStyle.crLSNoLine;
                    mSubReport = mSubReportObject.OpenSubreport();
                }
                else
                {
                    area.Suppress = true;
                }
            }
        }

        /// <summary>
        /// Builds one report: it groups by EntityID, shows only the header and group-header areas
        /// it needs, then adds a header text and a detail field for each selected column, left to
        /// right.
        /// </summary>
        private void Build(Report report)
        {
            Section headerSection = null;
            Section detailSection = null;
            int nextLeft = 0;
            int columnWidth = 2000;
            int stringHeight = this.GetStringHeight();
            DatabaseFieldDefinition entityIDField = null;
            DatabaseFieldDefinition parentEntityIDField = null;

            // Only the first table named GeneralProperty is searched; each inner break stops once
            // both ID fields are found, and the outer break ends the search after that table.
            foreach (DatabaseTable table in report.Database.Tables)
            {
                if (table.Name.Equals("GeneralProperty"))
                {
                    foreach (DatabaseFieldDefinition field in table.Fields)
                    {
                        if (field.DatabaseFieldName.Equals("EntityID"))
                        {
                            entityIDField = field;

                            if (parentEntityIDField != null)
                            {
                                break;
                            }
                        }
                        else if (field.DatabaseFieldName.Equals("ParentEntityID"))
                        {
                            parentEntityIDField = field;

                            if (entityIDField != null)
                            {
                                break;
                            }
                        }
                    }
                    break;
                }
            }

            if (entityIDField != null)
            {
                // Grouping needs the EntityID field; without it no group header matches below and
                // no columns are laid out.
                report.AddGroup(0, entityIDField, CRGroupCondition.crGCAnyValue, CRSortDirection.crAscendingOrder);
            }

            foreach (Area area in report.Areas)
            {
                if (area.Kind == CRAreaKind.crPageHeader)
                {
                    // The main report uses its page header for column titles, while the subreport
                    // hides its page header and uses its report header instead.
                    if (report == mReport)
                    {
                        headerSection = area.Sections[1];
                        headerSection.Height = stringHeight;
                    }
                    else
                    {
                        area.Suppress = true;
                    }
                }
                else if (area.Kind == CRAreaKind.crReportHeader)
                {
                    if (report == mSubReport)
                    {
                        headerSection = area.Sections[1];
                        headerSection.Height = stringHeight;

                        // Runs once per subreport instance: it seeds the global groupIDs array
                        // with the parameter value, and the trailing false means the header itself
                        // is never suppressed.
                        string stringGroupID = string.Format("WhilePrintingRecords;" +
                            "Global NumberVar array groupIDs := [{{?{0}}}]; false", mPMFieldName);
                        headerSection.set_ConditionFormula(
                            CRSectionAreaFormatConditionFormulaType.crSectionAreaSuppressConditionFormula, stringGroupID);

                        if (area.Sections.Count > 1)
                        {
                            // Only the first report-header section is kept; a second one, if
                            // present, is hidden.
                            area.Sections[2].Suppress = true;
                        }
                    }
                    else
                    {
                        area.Suppress = true;
                    }
                }
                else if (area.Kind == CRAreaKind.crGroupHeader)
                {
                    if (area.Sections.Count > 0 && area.GroupConditionField == (object)entityIDField)
                    {
                        area.EnableHierarchicalGroupSorting = true;
                        // Record fields go into the group header, not the detail area, which the
                        // final else suppresses.
                        detailSection = area.Sections[1];
                        detailSection.Height = stringHeight;

                        if (report == mSubReport)
                        {
                            // Prints a row only when its ParentEntityID is already in groupIDs,
                            // then appends its EntityID. Starting from [5], a row with parent 5
                            // and id 9 prints and makes the array [5, 9], so a row with parent 9
                            // can print next. Unrelated rows are suppressed.
                            string stringGroupID = string.Format("WhilePrintingRecords;global numbervar array" +
                                " groupIDs;local numbervar i := count(groupIDs);if{{{0}.{1}}} in groupIDs then" +
                                " ( redim preserve  groupIDs[i +1 ];groupIDs[i+1] := {{{0}.{2}}};" +
                                "false) else true", "GeneralProperty",
                                "ParentEntityID",
                                "EntityID");
                            detailSection.set_ConditionFormula(
                                CRSectionAreaFormatConditionFormulaType.crSectionAreaSuppressConditionFormula,
                                stringGroupID);
                        }

                        if (entityIDField != null && parentEntityIDField != null)
                        {
                            // Instance and parent IDs turn on Crystal's hierarchical grouping,
                            // which orders children after their parents, as the formula above
                            // requires.
                            area.SetInstanceIDField(entityIDField);
                            area.SetParentIDField(parentEntityIDField);
                        }
                    }
                }
                else
                {
                    area.Suppress = true;
                }
            }

            if (detailSection != null && headerSection != null)
            {
                // Width is split evenly over all selected columns, including those skipped below;
                // a 12000-wide section with 4 columns gives 3000 each.
                columnWidth = detailSection.Width / mReportProperty.SelectedColumns.Count;
                foreach (ColumnInfo column in mReportProperty.SelectedColumns)
                {
                    string tableName = DataTableTranslater.Translate(column.GroupID);
                    if (String.IsNullOrEmpty(tableName))
                    {
                        // A skipped column leaves nextLeft unchanged, so the next column takes its
                        // slot.
                        continue;
                    }

                    String columnExpressionString = string.Format("{{{0}.{1}}}",
                        tableName, column.ColumnName);
                    // These IDs get a fixed second-line title from ReportsUI.STR_COLUMN_UNITCOST
                    // rather than their column name.
                    if (column.ColumnID == 8 ||
                        column.ColumnID == 6 ||
                        column.ColumnID == 10 ||
                        column.ColumnID == 12)
                    {
                        TextObject unitCostText = headerSection.AddTextObject(
                            ReportsUI.STR_COLUMN_UNITCOST, nextLeft, stringHeight, null);
                        unitCostText.Width = columnWidth;
                        unitCostText.Height = stringHeight;
                        unitCostText.CanGrow = false;
                        unitCostText.Font.Bold = true;
                        unitCostText.HorAlignment = CRAlignment.crHorCenterAlign;
                    }
                    else if (column.ColumnID == 24)
                    {
                        TextObject unitLaborHourText = headerSection.AddTextObject(
                            ReportsUI.STR_COLUMN_UNITLABORHOURS, nextLeft, stringHeight, null);
                        unitLaborHourText.Width = columnWidth;
                        unitLaborHourText.Height = stringHeight;
                        unitLaborHourText.CanGrow = false;
                        unitLaborHourText.Font.Bold = true;
                        unitLaborHourText.HorAlignment = CRAlignment.crHorCenterAlign;
                    }
                    else if (column.ColumnID == 9 ||
                             column.ColumnID == 7 ||
                             column.ColumnID == 11 ||
                             column.ColumnID == 13 ||
                             column.ColumnID == 25)
                    {
                        // The column name is placed on the top line across this column and the one
                        // before it, centred over both. With columnWidth 3000 and nextLeft 6000,
                        // it starts at 3000 with width 6000, and this column's own second-line
                        // title is STR_COLUMN_TOTAL.
                        TextObject columnHeaderText = headerSection.AddTextObject(column.ColumnName,
                                                                                  nextLeft - columnWidth, 0, null);
                        columnHeaderText.Width = 2 * columnWidth;
                        columnHeaderText.Height = stringHeight;
                        columnHeaderText.CanGrow = false;
                        columnHeaderText.Font.Bold = true;
                        columnHeaderText.HorAlignment = CRAlignment.crHorCenterAlign;

                        TextObject totalText = headerSection.AddTextObject(
                            ReportsUI.STR_COLUMN_TOTAL, nextLeft, stringHeight, null);
                        totalText.Width = columnWidth;
                        totalText.Height = stringHeight;
                        totalText.CanGrow = false;
                        totalText.Font.Bold = true;
                        totalText.HorAlignment = CRAlignment.crHorCenterAlign;
                    }
                    else
                    {
                        // Columns from group 4 get the formula calculator's object-properties
                        // prefix in their title.
                        var headerString = (column.GroupID == 4) ?
                                            FormulaCalculator.Instance.ObjectPropertiesPrefix + column.ColumnName : column.ColumnName;
                        TextObject columnHeaderText = headerSection.AddTextObject(headerString, nextLeft, 0, null);
                        columnHeaderText.Width = columnWidth;
                        columnHeaderText.Height = stringHeight;
                        columnHeaderText.CanGrow = false;
                        columnHeaderText.Font.Bold = true;
                        columnHeaderText.HorAlignment = CRAlignment.crHorCenterAlign;

                        if (column.ColumnID == 27 ||
                            column.ColumnID == 1)
                        {
                            // Columns 27 and 1 are left-aligned with a 50-unit indent, and their
                            // content field below gets the same alignment.
                            columnHeaderText.LeftIndent = 50;
                            columnHeaderText.HorAlignment = CRAlignment.crLeftAlign;
                        }
                    }

                    // The field sits at the same left offset and width as its header, so heading
                    // and values line up.
                    FieldObject contentField = detailSection.AddFieldObject(columnExpressionString, nextLeft, 0);
                    contentField.Width = columnWidth;
                    contentField.Height = stringHeight;
                    contentField.CanGrow = true;
                    contentField.HorAlignment = CRAlignment.crHorCenterAlign;

                    if (column.ColumnID == 27 ||
                        column.ColumnID == 1)
                    {
                        contentField.LeftIndent = 50;
                        contentField.HorAlignment = CRAlignment.crLeftAlign;
                    }

                    nextLeft += columnWidth;
                }
            }
        }
    }
}
