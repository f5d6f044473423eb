/*
 * Builds a Crystal Reports document from the workbook view of a takeoff instance. BuildReport
 * first fills two lists. PopulateEntities walks the entity tree through AddChildren and the
 * recursive IsVisible filter, and PopulateColumns maps the workbook's visible summary or detail
 * columns to report column descriptors. Both lists then feed a report database and the report
 * settings, and a builder writes a report file that is loaded into the returned document. The
 * printAll flag decides whether every sheet or only the selected sheet is reported, and it also
 * turns on page breaks.
 */
using System;
using System.Collections.Generic;

using CrystalDecisions.CrystalReports.Engine;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Core.Reports.ReportBuilder;
using ColumnInfo = Autodesk.Takeoff.Core.Reports.Database.ColumnInfo;

namespace Autodesk.Takeoff.Core.Reports
{
    public class WorkbookReportBuilder
    {
        /// <summary>
        /// The processor is cached in the constructor from the instance's form. It supplies the
        /// selected sheet, the sorted sheets, the column layouts and the SheetOnly switch that the
        /// population and visibility methods read.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;
        private IWorkbookProcessor mWorkbookProcessor;
        /// <summary>
        /// PopulateEntities and PopulateColumns fill these two lists, and nothing clears them. A
        /// second BuildReport call on the same builder therefore appends to the entries left by the
        /// first call.
        /// </summary>
        private List<ITakeoffEntity> mSelectedEntities = new List<ITakeoffEntity>();
        private List<ColumnInfo> mSelectedColumns = new List<ColumnInfo>();
        /// <summary>
        /// Selects whole-workbook output in PopulateEntities and also becomes the report's
        /// PageBreak setting.
        /// </summary>
        private bool mPrintAll;
        private bool mIsLandscape;

        public WorkbookReportBuilder(ITakeoffInstance instance, bool printAll, bool isLandscape)
        {
            mTakeoffInstance = instance;
            // The constructor dereferences instance.TakeoffForm at once, so the instance must be
            // non-null and must already have its form.
            mWorkbookProcessor = mTakeoffInstance.TakeoffForm.WorkbookProcessor;
            mPrintAll = printAll;
            mIsLandscape = isLandscape;
        }

        /// <summary>
        /// Always returns a ReportDocument. If the database cannot be created, no builder is found,
        /// the database cannot be attached, or no report file path is produced, the document comes
        /// back with nothing loaded.
        /// </summary>
        public ReportDocument BuildReport()
        {
            ReportDocument report = new ReportDocument();

            // Both lists must be filled before the database is created, because database.Create
            // and the report settings read them.
            PopulateEntities();

            PopulateColumns();

            TakeoffCrystalReportDatabase database = new TakeoffCrystalReportDatabase(mTakeoffInstance);

            if (database.Create(mSelectedEntities, mSelectedColumns, 0, false))
            {
                TakeoffReportProperties reportSettings = new TakeoffReportProperties();

                reportSettings.Landscape = mIsLandscape;
                reportSettings.SelectedColumns.AddRange(mSelectedColumns);
                reportSettings.ReportStyle = ReportStyle.Workbook;
                reportSettings.PageBreak = mPrintAll;

                CrystalReportBuilder builder = ReportDocumentFactory.GetBuilder(reportSettings);

                if (builder != null)
                {
                    builder.CurrencySymbol = mTakeoffInstance.ActiveProject.Currency;

                    if (builder.SetDataBase(database.ConnectString, database.Tables))
                    {
                        builder.Create();

                        // Create can leave ReportFile empty, so the file is loaded only when a
                        // path was produced.
                        if (!String.IsNullOrEmpty(builder.ReportFile))
                        {
                            report.Load(builder.ReportFile);
                        }
                    }
                }
            }

            return report;
        }

        // populate the mSelectedEntities
        private void PopulateEntities()
        {
            // In print-all mode the root goes first, then its non-object descendants, then each
            // sorted sheet followed by its own non-object descendants. Objects are never included
            // on this path. The root and the sheets are added without the IsVisible and Contains
            // checks that AddChildren applies.
            if (mPrintAll)
            {
                ITakeoffRoot rootEntity = mTakeoffInstance.ActiveProject.EntityProcessor.RootEntity;

                mSelectedEntities.Add(rootEntity);
                AddChildren(rootEntity, false);

                foreach (ITakeoffGroup group in mWorkbookProcessor.GetSortedSheets())
                {
                    mSelectedEntities.Add(group);
                    AddChildren(group, false); 
                }
            }
            else
            {
                // Only an item sheet is itself listed, and it is expanded together with its
                // objects. For a group or root selection, only its non-object descendants are
                // listed and the sheet itself is not. A null selection adds nothing, because
                // AddChildren returns on null.
                ITakeoffEntity selectedEntity = mWorkbookProcessor.SelectedSheet;

                if (selectedEntity is ITakeoffItem)
                {
                    mSelectedEntities.Add(selectedEntity);
                    AddChildren(selectedEntity, true);
                }
                else
                {
                    AddChildren(selectedEntity, false);
                }
            }
        }

        /// <summary>
        /// Decides whether an entity belongs in the report. Null, hidden and root entities fail. A
        /// component passes when it is visible. An object passes unless the workbook is in
        /// SheetOnly mode, where it must lie on the editor's current section. Any other entity,
        /// such as a group or item, passes only when at least one of its visible children passes,
        /// checked recursively.
        /// </summary>
        private bool IsVisible(ITakeoffEntity entity)
        {
            if (entity == null || !entity.Visible || entity is ITakeoffRoot)
            {
                return false;
            }

            if (entity is ITakeoffComponent)
            {
                return entity.Visible;
            }
            else if (entity is ITakeoffObject)
            {
                ITakeoffObject takeoffObj = entity as ITakeoffObject;

                return !mWorkbookProcessor.SheetOnly || takeoffObj.IsOnSection(mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref);
            }
            else
            {
                // Example: with SheetOnly set, a group whose only child is an object off the
                // current section returns false, so that empty group is left out.
                foreach (ITakeoffEntity child in entity.GetVisibleChildren())
                {
                    if (IsVisible(child))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the tree depth first and appends each qualifying descendant before its own
        /// children. Objects are skipped unless includeObject is set. The Contains check keeps an
        /// entity from being listed twice. Recursion continues only below entities that pass
        /// IsVisible, so the subtree of a rejected entity is not reached from here.
        /// </summary>
        private void AddChildren(ITakeoffEntity parentEntity, bool includeObject)
        {
            if (parentEntity == null)
            {
                return;
            }

            foreach (ITakeoffEntity entity in parentEntity.Children)
            {
                if (!(entity is ITakeoffObject) || includeObject)
                {
                    if (!mSelectedEntities.Contains(entity))
                    {
                        if (IsVisible(entity))
                        {
                            mSelectedEntities.Add(entity);
                            AddChildren(entity, includeObject);
                        }
                    }  
                }
            }
        }

        // populate the mSelectedColumns
        private void PopulateColumns()
        {
            // The selected sheet's type picks the column layout: groups and the root use the
            // summary view, and items use the detail view. Any other selection, including null,
            // leaves the list empty.
            ITakeoffEntity selectedEntity = mWorkbookProcessor.SelectedSheet;

            if (selectedEntity is ITakeoffGroup || selectedEntity is ITakeoffRoot)
            {
                // Name column
                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(27));

                foreach (Autodesk.Takeoff.Common.Data.ColumnInfo column in mWorkbookProcessor.SummaryViewColumnsInfo)
                {
                    // Columns with VisibleIndex -1 are skipped. The rest are added after the Name
                    // column, in the order the processor lists them.
                    if (column.VisibleIndex != -1)
                    {
                        // Maps the summary view's column index to a report column descriptor.
                        // Indices without a case, such as 2, 4 and 7, add nothing even when they
                        // are visible.
                        switch (column.Index)
                        {
                            case 0: // Type
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(1));
                                break;
                            case 1: // Code
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(4));
                                break;
                            case 3: // Count
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(5));
                                break;
                            case 15: // TotalLength
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(13));
                                break;
                            case 14: // TotalArea
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(12));
                                break;
                            case 11: // LengthQuantity
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(9));
                                break;
                            case 10: // AreaQuantity
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(8));
                                break;
                            case 9: // PerimeterQuantity
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(7));
                                break;
                            case 8: // VolumeQuantity
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(6));
                                break;
                            case 17: // TotalCost
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(2));
                                break;
                            case 13: // DropHeight
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(11));
                                break;
                            case 12: // Height
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(10));
                                break;
                            case 5: // Unit
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(24));
                                break;
                            case 6: // CostEach
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(25));
                                break;
                            case 16: // Total
                                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(14));
                                break;
                        }
                    }
                }
            }
            else if (mWorkbookProcessor.SelectedSheet is ITakeoffItem)
            {
                // Name column
                mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(27));

                foreach (Autodesk.Takeoff.Common.Data.ColumnInfo column in mWorkbookProcessor.DetailViewColumnsInfo)
                {
                    // Property unit columns are dropped entirely, and property value columns
                    // bypass the index switch below.
                    if (column.VisibleIndex != -1 && !mWorkbookProcessor.IsPropertyUnitColumn(column))
                    {
                        if (mWorkbookProcessor.IsPropertyValueColumn(column))
                        {
                            // Every property value column uses descriptor 22. The columns are told
                            // apart only by ColumnName, which is set to the name of the column's
                            // parent.
                            ColumnInfo colInfo = TakeoffReportColumnsID.GetColumnInfo(22);
                            colInfo.ColumnName = column.Parent.Name;

                            mSelectedColumns.Add(colInfo);
                        }
                        else
                        {
                            // Detail indices map to different descriptors than the summary ones;
                            // for example, CostEach gives 16 here but 25 in the summary switch.
                            // Only the even indices from 0 to 20 have cases, so any other index
                            // adds nothing.
                            switch (column.Index)
                            {
                                case 8: // CostEach
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(16));
                                    break;
                                case 18: // Total
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(20));
                                    break;
                                case 0: // Type
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(1));
                                    break;
                                case 14: // TotalArea
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(19));
                                    break;
                                case 6: // DropHeight
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(15));
                                    break;
                                case 12: // AreaQuantity
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(18));
                                    break;
                                case 2: // Code
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(4));
                                    break;
                                case 4: // Unit
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(5));
                                    break;
                                case 20: // TotalCost
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(2));
                                    break;
                                case 16: // Height
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(21));
                                    break;
                                case 10: // VolumeQuantity
                                    mSelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(17));
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
