/*
 * Builds a Crystal Reports summary layout. It restricts records to those whose ParentEntityID is
 * 0, finds the detail, page header and report footer sections, then lays out one heading and one
 * detail field per selected column side by side. Each column's data field is chosen from its ADOX
 * type and column ID through the inherited Add*Field helpers. A cost-summary total goes into the
 * footer only when a column with ID 14 is selected; otherwise the footer stays suppressed.
 */
using System;
using Autodesk.Takeoff.Core.Identifiers;
using Autodesk.Takeoff.Core.Reports.UI;
using ThirdParty.craxddrt20;
using Autodesk.Takeoff.Core.Reports.Database;

namespace Autodesk.Takeoff.Core.Reports.ReportBuilder
{
    internal class SummaryReportBuilder : CrystalReportBuilder
    {
        public SummaryReportBuilder(TakeoffReportProperties reportProperty)
          : base(reportProperty)
        {
            mReportTitle = ReportsUI.STR_REPORTTYPE_SUMMARY;
        }

        protected override void BuildReport()
        {
            Section detailSection = null;
            Section headerSection = null;
            Section footerSection = null;
            int left = 0;
            int width = 2000;
            // Doubled braces escape string.Format, giving the formula
            // {GeneralProperty.ParentEntityID} = 0.
            mReport.RecordSelectionFormula = string.Format("{{{0}.{1}}} = 0",
                "GeneralProperty", "ParentEntityID");
            // Set the section dimension
            foreach (Area area in mReport.Areas)
            {
                if (area.Kind == CRAreaKind.crDetail)
                {
                    // Crystal section collections are 1-based, so index 1 is the area's first
                    // existing section, while the page header instead gets a new named section.
                    detailSection = area.Sections[1];
                    detailSection.Height = mFieldDepth;
                    area.Suppress = false;
                }
                else if (area.Kind == CRAreaKind.crPageHeader)
                {
                    headerSection = area.Sections.Add(mHeaderSectionName);
                    headerSection.Height = mFieldDepth;
                    area.Suppress = false;
                }
                else if (area.Kind == CRAreaKind.crReportFooter)
                {
                    footerSection = area.Sections[1];
                    footerSection.Height = mFieldDepth;
                    // The footer starts hidden and is shown again only if a total column is placed
                    // below.
                    area.Suppress = true;
                }
            }

            if (detailSection != null && headerSection != null)
            {
                // Columns share the detail width equally by integer division, e.g. 10000 across 4
                // columns gives 2500 each. An empty selection would divide by zero here.
                width = detailSection.Width / mReportProperty.SelectedColumns.Count;
                int i = 0;
                // create heading based on selection
                foreach (Autodesk.Takeoff.Core.Reports.Database.ColumnInfo column in mReportProperty.SelectedColumns)
                {
                    i++;
                    string tableName = DataTableTranslater.Translate(column.GroupID);
                    // Columns whose group has no table name get no heading or field and do not
                    // advance left, though i still counts them.
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        string col = string.Format("{{{0}.{1}}}", tableName, column.ColumnName);
                        //add heading
                        TextObject textField = AddTextField(headerSection, column.ColumnName, left, width, 0, mFieldDepth);
                        if (column.ColumnID == 1 && textField != null)
                        {
                            textField.HorAlignment = CRAlignment.crLeftAlign;
                        }
                        // Double columns become cost fields, wide-char columns become string or
                        // quantity fields depending on their ID, and any other type gets only its
                        // heading.
                        if (column.Type == ADOX.DataTypeEnum.adDouble)
                        {
                            AddCostField(detailSection, col, left, width);
                        }
                        else if (column.Type == ADOX.DataTypeEnum.adWChar)
                        {
                            if (column.ColumnID == 1)
                            {
                                FieldObject fieldObject = AddStringField(detailSection, col, left, width);
                                if (fieldObject != null)
                                    fieldObject.HorAlignment = CRAlignment.crLeftAlign;
                            }
                            else if (column.ColumnID == 27 || column.ColumnID == 2)
                            {
                                AddStringField(detailSection, col, left, width);
                            }
                            else
                            {
                                AddQantityField(detailSection, col, left, width);
                            }
                        }
                        left += width;
                        // Width shrinks by one after the second-to-last column is placed, so with
                        // 4 columns of 2500 the last one starts at 7500 and is 2499 wide.
                        if (i == mReportProperty.SelectedColumns.Count - 1) width--;

                        // grand total of the cost column in the report footer
                        if (column.ColumnID == 14 && footerSection != null)
                        {
                            footerSection.Parent.Suppress = false;
                            // Takes the column's index in the full selection times the current
                            // width, so at index 2 with width 2500 the total starts at 5000. The
                            // label fills the span from 0 up to that point, right-aligned against
                            // it.
                            int totalLeft = mReportProperty.SelectedColumns.IndexOf(column) * width;
                            TextObject totalField = AddTextField(footerSection, column.ColumnName, 0, totalLeft, 0, mFieldDepth);
                            if (totalField != null)
                                totalField.HorAlignment = CRAlignment.crRightAlign;
                            AddCostSummaryField(footerSection, col, totalLeft, width);
                        }
                    }
                }
            }
        }
    }
}
