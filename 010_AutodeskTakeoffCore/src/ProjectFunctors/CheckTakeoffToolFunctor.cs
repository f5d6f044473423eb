/*
 * Guards tool changes against sheets that are not set up for takeoff, and picks a suitable tool
 * again whenever a section is activated. ApplyTo stores the core and subscribes two handlers, and
 * ReleaseFrom removes them. ToolChanging runs CheckTakeoffEnabled, which may show the set-units
 * dialog and the section properties; on rejection it cancels the change and restores the check
 * mark of the last accepted tool. SectionActivated chooses between the current tool and the
 * viewer's default tool by the section's type.
 */
using Autodesk.Takeoff.Common.Interfaces;
using System;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Events.CoreEvents;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Framework.UI;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    // Inside Autodesk.Takeoff.Core, 'Utilities' would name the core's own Utilities namespace.
    using Utilities = Autodesk.Takeoff.Utilities;

    internal class CheckTakeoffToolFunctor : IFunctor<ITakeoffCore>
    {
        ITakeoffCore mTakeoffCore;
        /// <summary>
        /// Last tool whose change was allowed; starts as Select and is what the toolbar falls back
        /// to when a change is cancelled.
        /// </summary>
        Utilities.Common.ViewerTool mLastAvailableTool = ViewerTool.Select;
        private void CoreEventManager_ToolChanging(object sender, ChangingToolEventArgs e)
        {
            if (!CheckTakeoffEnabled(e.NewTool, e.OldTool))
            {
                // Unchecks and then rechecks the last accepted tool's command, so its button ends
                // checked while the rejected tool is not applied.
                mTakeoffCore.CheckCommand(ToolCommandConverter.EnumToCommandString(mLastAvailableTool), false);

                mTakeoffCore.CheckCommand(ToolCommandConverter.EnumToCommandString(mLastAvailableTool), true);

                e.Cancel = true;
                return;
            }
            // Only accepted changes update the fallback tool.
            mLastAvailableTool = e.NewTool;
        }

        /// <summary>
        /// Returns false only when the new tool is a takeoff tool on a sheet section with takeoff
        /// disabled, a takeoff form exists, and the user either dismisses the units dialog or
        /// leaves takeoff disabled afterwards. Activated sections that are not sheet sections,
        /// non-takeoff tools, Pin and HandNote all pass.
        /// </summary>
        private bool CheckTakeoffEnabled(ViewerTool newTool, ViewerTool previousTool)
        {
            ISheetSection section = mTakeoffCore.TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection as ISheetSection;
            if (section == null)
                return true;
            if (ToolUtilities.IsTakeoffTool(newTool) && !section.TakeoffEnabled)
            {
                if (newTool == ViewerTool.Pin || newTool == ViewerTool.HandNote)
                    return true;
                if (mTakeoffCore.TakeoffInstance != null && mTakeoffCore.TakeoffInstance.TakeoffForm != null)
                {
                    DialogResult res = SetUnitsMessageBox.ShowModelDialog(mTakeoffCore.TakeoffInstance.TakeoffForm.Form);
                    if (res == DialogResult.OK)
                    {
                        if (mTakeoffCore.TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection != null)
                        {
                            mTakeoffCore.TakeoffInstance.TakeoffForm.HContentBrowser.ShowProperties(mTakeoffCore.TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection, 1);
                        }

                        // TakeoffEnabled is read again after the dialog and properties display; if
                        // it is still off, the previous tool is reactivated by its command, with
                        // PAN used instead when the previous tool was itself a takeoff tool.
                        if (!section.TakeoffEnabled)
                        {
                            if (ToolUtilities.IsTakeoffTool(previousTool))
                            {
                                ACommand command = mTakeoffCore.GetCommandByIdentifier("PAN");
                                command.Execute();
                            }
                            else
                            {
                                string toolIdentify = ToolCommandConverter.EnumToCommandString(previousTool);
                                ACommand command = mTakeoffCore.GetCommandByIdentifier(toolIdentify);
                                command.Execute();
                            }

                            return false;
                        }
                    }
                    else
                    {
                        // Any dialog result other than OK rejects the tool without switching
                        // commands.
                        return false;
                    }
                }
            }
            // Also reached when no takeoff form exists, so the change is then allowed without a
            // dialog.
            return true;
        }

        private void DocumentEventManager_SectionActivated(object sender, SectionEventArgs e)
        {
            ISection section = e.Section as ISection;

            if ( section == null )
                return;

            // Tool selection needs the composite viewer's current and default tools; with any
            // other viewer control the handler does nothing.
            Interop.CompositeViewer viewer = mTakeoffCore.ViewerControl as Interop.CompositeViewer;
            if ( viewer == null )
                return;

            bool is3DSection = section.SectionType == SectionType.Model;
            bool is2DSection = section.SectionType == SectionType.Sheet;
            // Section types outside these three groups leave the active tool unchanged.
            bool is2d5Section = section.SectionType == SectionType.RichDwf || section.SectionType == SectionType.SheetSectionRich2d5;

            ViewerTool tool = viewer.CurrentViewerTool;
            // This flag also counts common tools.
            bool currentToolIs3DOnly = ToolUtilities.Is3DOnlyTool(tool) || ToolUtilities.IsCommonTool(tool);
            bool currentToolIsNot3DOnly = !ToolUtilities.Is3DOnlyTool(tool);
            bool currentToolIsRichSection = ToolUtilities.IsRichSectionTool(tool);

            ViewerTool defaultTool = viewer.DefaultViewerTool;
            if (is3DSection)
            {
                // Model sections always switch to SELECT.
                mTakeoffCore.ChangeActiveTool("SELECT");
            }
            else if (is2DSection)
            {
                // Sheet sections keep the current tool by applying it again, unless it is 3D-only,
                // in which case the viewer's default tool is used.
                if (currentToolIsNot3DOnly)
                {
                    mTakeoffCore.ChangeActiveTool(tool);
                }
                else
                {
                    mTakeoffCore.ChangeActiveTool(defaultTool);
                }
            }
            else if (is2d5Section)
            {
                bool isRichDwfSection = viewer.IsRichDWFSection(section.Href);
                // 2.5D sections fall back to the default tool when the current tool is 3D-only, or
                // when it is a rich-section tool and the viewer reports the section is not rich
                // DWF.
                if ((currentToolIsRichSection && !isRichDwfSection) || !currentToolIsNot3DOnly)
                {
                    mTakeoffCore.ChangeActiveTool(defaultTool);
                }
                else
                {
                    ISheetSection sectionSheet = section as ISheetSection;
                    // A takeoff tool on a sheet section whose drawing unit is still Undefined is
                    // replaced by the default tool before the set-units dialog is shown.
                    if (sectionSheet != null && sectionSheet.DrawingUnit == Utilities.UOM.UnitOfMeasurement.Undefined 
                        && ToolUtilities.IsTakeoffTool(tool))
                    {
                        mTakeoffCore.ChangeActiveTool(defaultTool);
                        new SetUnitsMessageBox().ShowDialog(mTakeoffCore.TakeoffInstance.TakeoffForm.Form);
                    }
                    else
                        mTakeoffCore.ChangeActiveTool(tool);
                }
            }
        }

        #region IFunctor<ITakeoffCore> Members

        public void ApplyTo(ITakeoffCore host)
        {
            if (host != null)
            {
                mTakeoffCore = host;

                host.CoreEventManager.ToolChanging += new EventHandler<ChangingToolEventArgs>(CoreEventManager_ToolChanging);

                host.DocumentEventManager.SectionActivated += new EventHandler<SectionEventArgs>(DocumentEventManager_SectionActivated);
            }
        }

        public void ReleaseFrom(ITakeoffCore host)
        {
            if (host != null)
            {
                // Removal with a new delegate works because delegates compare equal by target and
                // method.
                host.CoreEventManager.ToolChanging -= new EventHandler<ChangingToolEventArgs>(CoreEventManager_ToolChanging);
                host.DocumentEventManager.SectionActivated -= new EventHandler<SectionEventArgs>(DocumentEventManager_SectionActivated);
            }
        }

        #endregion
    }
}
