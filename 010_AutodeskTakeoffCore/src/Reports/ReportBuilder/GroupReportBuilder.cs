/*
 * Builds a Crystal Reports layout that groups rows hierarchically by EntityID and ParentEntityID,
 * with top-level rows in bold and optional page breaks. The constructor picks the title from the
 * report style. SetSortFields orders groups by minimum TypeID, then by maximum WBS. BuildReport
 * finds the two ID fields, adds the entity group and configures each report area. It then lays
 * out, from left to right, header text and, for double and wide-char columns, a data field for
 * each selected column, and adds a footer running cost total when column 14 is selected.
 */
using System;
using ThirdParty.craxddrt20;
using System.Drawing;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Common.Data;
using ADOX;
using ColumnInfo = Autodesk.Takeoff.Core.Reports.Database.ColumnInfo;

namespace Autodesk.Takeoff.Core.Reports.ReportBuilder
{
	class GroupReportBuilder : CrystalReportBuilder
	{
		public GroupReportBuilder(TakeoffReportProperties reportProperty)
			: base(reportProperty)
		{
			// For any other style, mReportTitle is left as it is here.
			if (mReportProperty.ReportStyle == ReportStyle.GroupItemsOnly)
			{
				mReportTitle = ReportsUI.STR_REPORTTYPE_GROUPITEMSONLY;
			}
			else if (mReportProperty.ReportStyle == ReportStyle.GroupItemsAndObjects)
			{
				mReportTitle = ReportsUI.STR_REPORTTYPE_GROUPITEMSANDOBJECTS;
			}
		} 

		protected override void SetSortFields()
		{
			SummaryFieldDefinition wbsDef = mReport.SummaryFields.Add(1, string.Format("{{{0}.{1}}}", "GeneralProperty", ReportsUI.STR_COLUMN_WBS), 
				CRSummaryType.crSTMaximum, null);
			wbsDef.HierarchicalSummaryType = CRHierarchicalSummaryType.crHierarchicalSummaryNone;

			SummaryFieldDefinition typeDef = mReport.SummaryFields.Add(1, string.Format("{{{0}.{1}}}", "GeneralProperty", "TypeID"), 
				CRSummaryType.crSTMinimum, null);
			typeDef.HierarchicalSummaryType = CRHierarchicalSummaryType.crHierarchicalSummaryNone;

			//Use type field first because the items shoud always be after the objects
			IFieldDefinition field = typeDef as IFieldDefinition;
			if (field != null)
			{
				// Adding the type field first makes it the main sort key, and WBS only breaks ties
				// between groups with the same TypeID.
				mReport.GroupSortFields.Add(field, CRSortDirection.crAscendingOrder);
			}

			field = wbsDef as IFieldDefinition;
			if (field != null)
			{
				mReport.GroupSortFields.Add(field, CRSortDirection.crAscendingOrder);
			}

			return;
		}

		protected override void BuildReport()
		{
			Section sectionHeader = null, sectionItem = null, sectionData = null, sectionFooter = null;
			int curPos = 0;
			int width = 2000;
			// Shared font formula for group-header fields: rows whose ParentEntityID is 0 (top
			// level) are bold, and all others are regular.
			string doBold = string.Format("if {{{0}.{1}}} = {2} then crBold else crRegular", "GeneralProperty", "ParentEntityID", 0);
			DatabaseFieldDefinition instanceID = null, parentInstanceID = null;

			//Group Name
			foreach (DatabaseTable table in mReport.Database.Tables)
			{
				// Only the GeneralProperty table is searched. The inner break stops once both
				// fields are found, and the outer break ends the scan after that table whether or
				// not they were found.
				if (table.Name.Equals("GeneralProperty"))
				{
					foreach (DatabaseFieldDefinition field in table.Fields)
					{
						if (field.DatabaseFieldName.Equals("EntityID"))
						{
							instanceID = field;
							if (parentInstanceID != null)
							{
								break;
							}
						}
						else if (field.DatabaseFieldName.Equals("ParentEntityID"))
						{
							parentInstanceID = field;
							if (instanceID != null)
							{
								break;
							}
						}
					}
					break;
				}
			}

			if (instanceID != null)
			{
				// If EntityID is missing, no group is added here, and the instance and parent ID
				// setup below is skipped too.
				mReport.AddGroup(0, instanceID, CRGroupCondition.crGCAnyValue, CRSortDirection.crAscendingOrder);
			}

			foreach (Area area in mReport.Areas)
			{
				if (area.Kind == CRAreaKind.crDetail)
				{
					sectionData = area.Sections[1];
					sectionData.Height = mFieldDepth;
					area.Suppress = false;
				}
				else if (area.Kind == CRAreaKind.crPageHeader)
				{
					sectionHeader = area.Sections.Add(mHeaderSectionName);
					sectionHeader.Height = 2 * mFieldDepth; //One for header and One for summary
					area.Suppress = false;
				}
				else if (area.Kind == CRAreaKind.crGroupHeader)
				{
					if (area.Sections.Count > 0)
					{							
						area.EnableHierarchicalGroupSorting = true;
						if (instanceID != null && parentInstanceID != null)
						{
							area.SetInstanceIDField(instanceID);
							area.SetParentIDField(parentInstanceID);
						}

						sectionItem = area.Sections[1];
						sectionItem.Height = mFieldDepth;
						if (mReportProperty.PageBreak)
						{
							// Inserts a page break before each top-level group header
							// (ParentEntityID 0) except on the first record, so the first group
							// starts on the first page.
							string formula = string.Format("not(OnFirstRecord) and {{{0}.{1}}} = {2}", "GeneralProperty", 
								"ParentEntityID", 0);
							sectionItem.set_ConditionFormula(CRSectionAreaFormatConditionFormulaType.crSectionAreaNewPageBeforeConditionFormulaType, formula);
						}
						
						// Group headers are shown only for rows with TypeID 1; a row of any other
						// type suppresses the header.
						string conditionFormula = string.Format("{{{0}.{1}}} <> {2}", "GeneralProperty",
							"TypeID", 1);
						sectionItem.set_ConditionFormula(CRSectionAreaFormatConditionFormulaType.crSectionAreaSuppressConditionFormulaType, conditionFormula);

					}
				}
				else if (area.Kind == CRAreaKind.crReportFooter)
				{
					sectionFooter = area.Sections[1];
					sectionFooter.Height = mFieldDepth;
					// The footer stays hidden unless column 14 is selected, which unsuppresses it
					// below.
					area.Suppress = true;
				}
				else if (area.Kind == CRAreaKind.crGroupFooter)
				{
					area.Suppress = true;
				}
			}

			if (sectionHeader != null && sectionData != null)
			{
				// Each selected column gets an integer share of the detail width; for example, a
				// 10000-wide section with 4 columns gives 2500 each.
				width = (sectionData.Width)/mReportProperty.SelectedColumns.Count;
				string formula = string.Empty;
				// Detail rows with TypeID 1 are hidden, since they appear as group headers
				// instead; for every style other than GroupItemsAndObjects, rows with TypeID 5 are
				// hidden as well.
				if (mReportProperty.ReportStyle == ReportStyle.GroupItemsAndObjects)
				{
					formula = string.Format("{{{0}.{1}}} = {2}", "GeneralProperty", "TypeID", 1);
				}
				else
				{
					formula = string.Format("{{{0}.{1}}} = {2} or {{{0}.{1}}} = {3}", "GeneralProperty", "TypeID", 1, 5);
				}
				sectionData.set_ConditionFormula(CRSectionAreaFormatConditionFormulaType.crSectionAreaSuppressConditionFormulaType, formula);

				
				int columnIndex = 0;
				foreach (ColumnInfo info in mReportProperty.SelectedColumns)
				{
					++columnIndex;
					// Columns whose group has no table name are skipped entirely and do not move
					// curPos forward, though columnIndex still counts them.
					string tableName = DataTableTranslater.Translate(info.GroupID);
					
					if (!string.IsNullOrEmpty(tableName))
					{
						string fieldInTableName = string.Format("{{{0}.{1}}}", tableName, info.ColumnName);

						//Summary fileds shoud be put into header section, and set the string length as the fields in header section. Otherwise the joined words should be shown.
						if (info.ColumnID == 8 || info.ColumnID == 6
							|| info.ColumnID == 10
							|| info.ColumnID == 12)
						{
							AddTextField(sectionHeader, ReportsUI.STR_COLUMN_UNITCOST, curPos, width, mFieldDepth, mFieldDepth);
						}
						else if (info.ColumnID == 24)
						{
							AddTextField(sectionHeader, ReportsUI.STR_COLUMN_UNITLABORHOURS, curPos, width, mFieldDepth, mFieldDepth);
						}
						else if (info.ColumnID == 9 ||
							info.ColumnID == 7 ||
							info.ColumnID == 11 ||
							info.ColumnID == 13)
						{
							// The title starts at curPos - width and spans two widths on the top
							// row, so it covers the previous column and this one, and the total
							// label goes beneath it on the second row.
							AddTextField(sectionHeader, info.ColumnName,
								curPos - width, 2 * width, 0, mFieldDepth);
							AddTextField(sectionHeader, ReportsUI.STR_COLUMN_TOTALCOST, curPos, width, mFieldDepth, mFieldDepth);
						}
						else if (info.ColumnID == 25)
						{
							AddTextField(sectionHeader, info.ColumnName,
								curPos - width, 2 * width, 0, mFieldDepth);
							AddTextField(sectionHeader, ReportsUI.STR_COLUMN_TOTAL, curPos, width, mFieldDepth, mFieldDepth);
						}
						else
						{
							// Plain columns put their title across both header rows (height 2 *
							// mFieldDepth), and column 1 is left aligned.
							TextObject titleObj = AddTextField(sectionHeader, info.ColumnName, curPos, width, 0, 2 * mFieldDepth);
							if (info.ColumnID == 1 && titleObj != null)
							{
								titleObj.HorAlignment = CRAlignment.crLeftAlign;
							}
						}

						// The kind of data field follows the column's ADO type: doubles become
						// cost fields, and wide-char columns become strings or quantities by
						// column ID. Columns of other types get a header but no data field.
						if (info.Type == DataTypeEnum.adDouble)
						{
							AddCostField(sectionData, fieldInTableName, curPos, width);
						}
						else if (info.Type == DataTypeEnum.adWChar)
						{
							if (info.ColumnID == 1 || info.ColumnID == 27)
							{
								FieldObject fieldObj = AddStringField(sectionData, fieldInTableName, curPos, width);
								if (fieldObj != null)
								{
									fieldObj.HorAlignment = CRAlignment.crLeftAlign;
								}
							}
							//For different report template width might be changed. If width is too small, string will be trucnated
							else if (info.ColumnID == 3 || info.ColumnID == 2)
							{
								AddStringField(sectionData, fieldInTableName, curPos, width);
							}
							else
							{
								AddQantityField(sectionData, fieldInTableName, curPos, width);
							}
						}

						if (info.ColumnID == 14)
						{
							if (sectionFooter != null)
							{
								sectionFooter.Parent.Suppress = false;
								// gap is this column's offset; for example, index 3 with width
								// 2000 gives 6000, so the label fills the footer to the left and
								// the total normally lands under its own column.
								int gap = mReportProperty.SelectedColumns.IndexOf(info) * width;
								TextObject titleObj = AddTextField(sectionFooter, info.ColumnName, 0, gap, 0, mFieldDepth);
								if (titleObj != null)
								{
									titleObj.HorAlignment = CRAlignment.crRightAlign;
								}

								RunningTotalFieldDefinition total = mReport.RunningTotalFields.Add("TotalCost");
								total.SetSummarizedField(fieldInTableName);
								total.SummaryType = CRSummaryType.crSTSum;
								// The running total adds only top-level rows (ParentEntityID 0);
								// nested rows do not add to it.
								total.EvaluateConditionFormula = string.Format("{{{0}.{1}}} = {2}", "GeneralProperty", "ParentEntityID", 0);
								FieldObject fieldTotal = sectionFooter.AddFieldObject(total, gap, 0);
								fieldTotal.Width = width;
								fieldTotal.Height = mFieldDepth;
								fieldTotal.CanGrow = false;
								fieldTotal.CurrencySymbol = mCurrecySymbol;
								fieldTotal.CurrencySymbolType = CRCurrencySymbolType.crCSTFloatingSymbol;
								fieldTotal.HorAlignment = CRAlignment.crRightAlign;
								fieldTotal.Font.Bold = true;
							}

							if (sectionItem != null)
							{
								FieldObject fieldTotal = sectionItem.AddFieldObject(fieldInTableName, curPos, 0);
								fieldTotal.Width = width;
								fieldTotal.Height = mFieldDepth;
								fieldTotal.CanGrow = false;

								// The currency symbol is forced only for top-level rows, and the
								// same doBold formula makes those rows bold.
								string formatCondition = string.Format("if({{{0}.{1}}} = 0) then \"{2}\"", "GeneralProperty", "ParentEntityID", mCurrecySymbol);
								fieldTotal.set_ConditionFormula(CRNumericFieldFormatConditionFormulaType.crNFFCurrencySymbolFixedString, formatCondition);

								fieldTotal.CurrencySymbolType = CRCurrencySymbolType.crCSTFloatingSymbol;
								fieldTotal.HorAlignment = CRAlignment.crRightAlign;

								fieldTotal.set_ConditionFormula(CRFontColorConditionFormulaType.crFontStyleConditionFormulaType, doBold);
							}
						}

						curPos += width;
						// After the second-to-last column the width drops by one, so the last
						// column is one unit narrower; for example, 4 columns of 2500 come out as
						// 2500, 2500, 2500, 2499.
						if (columnIndex == mReportProperty.SelectedColumns.Count-1)
						{
							--width;
						}
					}
				}
			}

			if (sectionItem != null)
			{
				string groupFileldName = string.Format("{{{0}.{1}}}", "GeneralProperty", ReportsUI.STR_COLUMN_WBS);
				FieldObject field = sectionItem.AddFieldObject(groupFileldName, 0, 0);
				field.Height = mFieldDepth;
				// The WBS field spans curPos, which is the total width of all columns placed on
				// the group-header row.
				field.Width = curPos;
				field.set_ConditionFormula(CRFontColorConditionFormulaType.crFontStyleConditionFormulaType, doBold);
				AddTextField(sectionItem, string.Empty, 0, sectionItem.Width, 0, sectionItem.Height);
			}

			return;
		}
	}
}
