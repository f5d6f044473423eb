/*
 * Builds a Crystal Reports material report on top of CrystalReportBuilder's shared mReport,
 * mReportProperty, mFieldDepth and field helpers. The title comes from the report style. Records
 * are filtered by entity type, grouped first by a Material formula and then by entity ID, with
 * parent/child hierarchy where both ID fields exist. One layout pass then writes column captions
 * to a new page header section, column values to the entity group header, and a Total formula
 * summary to the report footer and the material group header. SetSortFields sorts groups by the
 * maximum WBS value.
 */
using System;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.UI;
using ThirdParty.craxddrt20;
using Report = ThirdParty.craxddrt20.Report;

namespace Autodesk.Takeoff.Core.Reports.ReportBuilder
{
    class MaterialReportBuilder : CrystalReportBuilder
    {
        public MaterialReportBuilder(TakeoffReportProperties reportProperty)
            : base(reportProperty)
        {
            // Any other style leaves mReportTitle as it was after the base constructor.
            if(mReportProperty.ReportStyle == ReportStyle.MaterialItemsOnly)
                mReportTitle = ReportsUI.STR_REPORTTYPE_MATERIALITEMSONLY;
            else if (mReportProperty.ReportStyle == ReportStyle.MaterialItemsAndObjects)
                mReportTitle = ReportsUI.STR_REPORTTYPE_MATERIALITEMSANDOBJECTS;
        }

        protected override void SetSortFields()
        {
            // The field reference uses Crystal's {table.column} syntax, here the WBS column of the
            // GeneralProperty table.
            SummaryFieldDefinition summaryField = mReport.SummaryFields.Add((short) 2,
                                                                            String.Format("{{{0}.{1}}}", "GeneralProperty",
                                                                                          ReportsUI.STR_COLUMN_WBS),
                                                                            CRSummaryType.crSTMaximum, null);
            IFieldDefinition field = summaryField as IFieldDefinition;
            // If the summary cannot be used as a field definition, no group sort is added.
            if (field != null)
            {
                mReport.GroupSortFields.Add(field, CRSortDirection.crAscendingOrder);
            }
        }

        protected override void BuildReport()
        {
            Section summarySection = null;
            Section totalHeaderSection = null;
            Section totalSection = null;
            Section totalResultSection = null;
            int tempValue = 0;
            int fieldWidth = 2000;

            if (mReportProperty.ReportStyle == ReportStyle.MaterialItemsOnly)
            {
                // Keeps only rows whose TypeID is Item or Assembly, with each enum inserted as its
                // integer value.
                mReport.RecordSelectionFormula = string.Format("{{{0}.{1}}} = {2} or {{{0}.{1}}} = {3}", "GeneralProperty", "TypeID", 
                    (int)EntityTypeID.Item, 
                    (int)EntityTypeID.Assembly);
            }
            else
            {
                // Every style other than MaterialItemsOnly lands here, and Object rows are
                // included as well.
                mReport.RecordSelectionFormula = string.Format("{{{0}.{1}}} = {2} or {{{0}.{1}}} = {3} or {{{0}.{1}}} = {4}", 
                    "GeneralProperty", "TypeID", (int)EntityTypeID.Item,
                    (int)EntityTypeID.Assembly, 
                    (int)EntityTypeID.Object);
            }

            //Get database field definition
            DatabaseFieldDefinition instanceIDField = null;
            DatabaseFieldDefinition parentIDField = null;
            // Looks only at the GeneralProperty table; the inner loop stops once both fields are
            // found, and the outer break ends the scan after that table, so either field may stay
            // null.
            foreach (DatabaseTable table in mReport.Database.Tables)
            {
                if (table.Name.Equals("GeneralProperty"))
                {
                    foreach (DatabaseFieldDefinition field in table.Fields)
                    {
                        if (field.DatabaseFieldName.Equals("EntityID"))
                        {
                            instanceIDField = field;
                            if (parentIDField != null)
                                break;
                        }
                        else if (field.DatabaseFieldName.Equals("ParentEntityID"))
                        {
                            parentIDField = field;
                            if (instanceIDField != null)
                                break;
                        }
                    }
                    break;
                }
            }

            //Get Material Item and Item Group
            FormulaFieldDefinition materialField = mReport.FormulaFields.Add("Material", mReport.RecordSelectionFormula);
            string dummy;
            bool checkResult;
            // An invalid formula only means no material group is added; the error text is thrown
            // away.
            materialField.Check(out checkResult, out dummy);
            if (checkResult)
            {
                // Group 0 is the outer material group, and the entity ID group at 1 nests inside
                // it.
                mReport.AddGroup(0, materialField, CRGroupCondition.crGCAnyValue, CRSortDirection.crDescendingOrder);
            }

            if(instanceIDField != null)
            {
                // Without EntityID there is no entity group, totalHeaderSection stays null, and no
                // columns are written.
                mReport.AddGroup((short)1, instanceIDField, CRGroupCondition.crGCAnyValue, CRSortDirection.crAscendingOrder);
            }

            //Organize report sections
            foreach (Area area in mReport.Areas)
            {
                if (area.Kind == CRAreaKind.crPageHeader)
                {
                    summarySection = area.Sections.Add(mHeaderSectionName);

                    summarySection.Height = mFieldDepth;
                    area.Suppress = false;
                }
                else if (area.Kind == CRAreaKind.crReportFooter)
                {
                    // Sections is a COM collection indexed from 1, so this is the footer's first
                    // section.
                    totalSection = area.Sections[1];
                    totalSection.Height = mFieldDepth;
                    // The footer stays hidden unless a valid Total formula is placed, which
                    // unsuppresses it further down.
                    area.Suppress = true;
                }
                else if (area.Kind == CRAreaKind.crGroupHeader)
                {
                    if (area.Sections.Count > 0)
                    {
                        // These are reference comparisons against the field objects picked out
                        // above.
                        if (area.GroupConditionField == instanceIDField)
                        {
                            area.EnableHierarchicalGroupSorting = true;
                            totalHeaderSection = area.Sections[1];
                            totalHeaderSection.Height = mFieldDepth;

                            // Hierarchical grouping needs both IDs; without ParentEntityID the
                            // entity group stays flat.
                            if (instanceIDField != null && parentIDField != null)
                            {
                                area.SetInstanceIDField(instanceIDField);
                                area.SetParentIDField(parentIDField);
                            }
                        }
                        else if (area.GroupConditionField == materialField)
                        {
                            totalResultSection = area.Sections[1];
                            totalResultSection.Height = mFieldDepth;
                        }
                    }
                }
                else if (area.Kind == CRAreaKind.crGroupFooter)
                {
                    // Group footers are hidden because totals go into the group headers and the
                    // report footer.
                    area.Suppress = true;
                }
            }
            #region Write columsn contens
            if(totalHeaderSection != null && summarySection != null)
            {
                // Width is split evenly: a section 10000 wide with 4 columns gives 2500 each.
                fieldWidth = totalHeaderSection.Width / mReportProperty.SelectedColumns.Count;
                int index = 0;
                foreach (ColumnInfo column in mReportProperty.SelectedColumns)
                {
                    // index counts every column, including ones skipped below, while tempValue
                    // only advances for columns that are written.
                    index++;
                    // Columns whose group maps to no table name are skipped entirely and take no
                    // horizontal space.
                    string tableName = DataTableTranslater.Translate(column.GroupID);

                    if (!string.IsNullOrEmpty(tableName))
                    {
                        string sectionFieldName = String.Format("{{{0}.{1}}}", tableName, column.ColumnName);
                        //Add column header
                        if (column.ColumnID == TakeoffReportColumnsID.kSubcontractorUnitColId
                            || column.ColumnID == TakeoffReportColumnsID.kMaterialUnitColId
                            || column.ColumnID == TakeoffReportColumnsID.kLaborUnitColId
                            || column.ColumnID == TakeoffReportColumnsID.kEquipmentUnitColId
                            )
                        {
                            AddTextField(summarySection, ReportsUI.STR_COLUMN_UNITCOST, tempValue, fieldWidth, mFieldDepth, mFieldDepth);
                        }
                        else if (column.ColumnID == TakeoffReportColumnsID.kTimeUnitColId)
                        {
                            AddTextField(summarySection, ReportsUI.STR_COLUMN_UNITLABORHOURS, tempValue, fieldWidth, mFieldDepth, mFieldDepth);
                        }
                        else if (column.ColumnID == TakeoffReportColumnsID.kSubcontractorColId
                            || column.ColumnID == TakeoffReportColumnsID.kMaterialColId
                            || column.ColumnID == TakeoffReportColumnsID.kLaborColId
                            || column.ColumnID == TakeoffReportColumnsID.kEquipmentColId)
                        {
                            // The caption starts one width to the left and is two widths wide, so
                            // it spans the preceding unit column and this one; with fieldWidth
                            // 2500 and tempValue 5000 it covers 2500 to 7500.
                            AddTextField(summarySection, column.ColumnName, tempValue - fieldWidth, 2 * fieldWidth, 0, mFieldDepth);
                            AddTextField(summarySection, ReportsUI.STR_COLUMN_TOTALCOST, tempValue, fieldWidth, mFieldDepth, mFieldDepth);
                        }
                        else if (column.ColumnID == TakeoffReportColumnsID.kTimeColId)
                        {
                            AddTextField(summarySection, column.ColumnName, tempValue - fieldWidth, 2 * fieldWidth, 0, mFieldDepth);
                            AddTextField(summarySection, ReportsUI.STR_COLUMN_TOTAL, tempValue, fieldWidth, mFieldDepth, mFieldDepth);
                        }
                        else
                        {
                            // Other columns get one caption two field depths tall.
                            TextObject tempTextObj = AddTextField(summarySection, column.ColumnName, tempValue, fieldWidth, 0, 2 * mFieldDepth);
                            if (column.ColumnID == TakeoffReportColumnsID.kWBSColId && tempTextObj != null)
                                tempTextObj.HorAlignment = CRAlignment.crLeftAlign;
                        }

                        //Add column value
                        if (column.Type == ADOX.DataTypeEnum.adDouble)
                        {
                            AddCostField(totalHeaderSection, sectionFieldName, tempValue, fieldWidth);
                        }
                        else if (column.Type == ADOX.DataTypeEnum.adWChar)
                        {
                            if (column.ColumnID == TakeoffReportColumnsID.kWBSColId)
                            {
                                FieldObject materialStrField = AddStringField(totalHeaderSection, sectionFieldName, tempValue, fieldWidth);
                                if (materialStrField != null)
                                    materialStrField.HorAlignment = CRAlignment.crLeftAlign;
                            }
                            else if (column.ColumnID == TakeoffReportColumnsID.kRemarksColId
                                || column.ColumnID == TakeoffReportColumnsID.kLocationColId)
                            {
                                AddStringField(totalHeaderSection, sectionFieldName, tempValue, fieldWidth);
                            }
                            else
                                AddQantityField(totalHeaderSection, sectionFieldName, tempValue, fieldWidth);
                        }
                        //Add Total Cost
                        if (column.ColumnID == TakeoffReportColumnsID.kTotalColId)
                        {
                            // The column's position times the width: for index 2 and fieldWidth
                            // 2500 this is 5000, so the caption spans 0 to 5000 and the sum sits
                            // at 5000. That lines up only if no earlier column was skipped.
                            int height = (mReportProperty.SelectedColumns.IndexOf(column) * fieldWidth);
                            // The formula gives the column's value only for Items and Assemblies,
                            // so Object rows add 0 to every total.
                            FormulaFieldDefinition totalFormula = mReport.FormulaFields.Add("Total",
                                                                                            String.Format(
                                                                                                "if({{{0}.{1}}} = {2} or {{{0}.{1}}} = {3}) then {4} else 0",
                                                                                                "GeneralProperty", "TypeID",
                                                                                                (int)EntityTypeID.Item
                                                                                        , (int)EntityTypeID.Assembly,
                                                                                                sectionFieldName));
                            bool checkValid = false;
                            String errorMsg = String.Empty;
                            totalFormula.Check(out checkValid, out errorMsg);
                            if (checkValid)
                            {
                                if (totalSection != null)
                                {
                                    // The footer area is unsuppressed only here, once a valid
                                    // total exists.
                                    totalSection.Parent.Suppress = false;
                                    TextObject materialSummaryText = AddTextField(totalSection, column.ColumnName, 0, height, 0, mFieldDepth);
                                    if (materialSummaryText != null)
                                        materialSummaryText.HorAlignment = CRAlignment.crRightAlign;
                                    AddCostSummaryField(totalSection, totalFormula, height, fieldWidth);
                                }

                                // The same summary in the material group header gives a subtotal
                                // for each material group.
                                if (totalResultSection != null)
                                    AddCostSummaryField(totalResultSection, totalFormula, height, fieldWidth);
                            }
                        }
                        tempValue += fieldWidth;
                        // index is counted from 1, so this fires after the next-to-last column and
                        // the last column is one unit narrower: with 4 columns of 2500, the last
                        // is 2499.
                        if (index == mReportProperty.SelectedColumns.Count - 1)
                        {
                            fieldWidth--; //Take care of the odd-sized column, otherwise Crystal Report will throw out unknown exception
                        }
                    }
                }
            }
            #endregion

            #region Add summary contents
            if (totalResultSection != null)
            {
                // The label spans the full width of the material group header from 0, alongside
                // the total summary placed there earlier.
                TextObject materialSummaryText = AddTextField(totalResultSection, ReportsUI.STR_MATERIALS, 0, totalResultSection.Width, 0, mFieldDepth);
                if (materialSummaryText != null)
                    materialSummaryText.HorAlignment = CRAlignment.crLeftAlign;
            }
            if (totalHeaderSection != null)
            {
                // An empty text object is laid over the whole entity group header, at its full
                // width and height.
                AddTextField(totalHeaderSection, string.Empty, 0, totalHeaderSection.Width, 0, totalHeaderSection.Height);
            }
            #endregion
        }
    }
}
