/*
 * Publishes the project to a DWF file chosen in a save dialog. The dialog starts in the folder
 * kept in the settings, which defaults to the Personal folder. After a file is chosen, every lazy
 * section of the geometry processor is marked for visiting. If sheet visiting is then pending, the
 * content browser walks all sheets and is given the target file name; otherwise it publishes
 * straight to the file. The whole run is timed with a MonitorItemTimer pushed onto the
 * MetricMonitor.
 */
using System;
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Diagnostics;

using Autodesk.Takeoff.Core.Commands.Resources;

namespace Autodesk.Takeoff.Core.Commands
{
	/// <summary>
	/// Command to publish the project to a DWF file.
	/// </summary>
	internal class PublishToDWFCommand : ACommand
	{
		/// <summary>
		/// Constructor to create a new instance
		/// </summary>
		/// <param name="takeoffInstance">The core takeoffInstance which represnets the takeoff application.</param>
		public PublishToDWFCommand(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
			base.Enabled = false;
		}

		/// <summary>
		/// Asks for a file name and publishes the project to it.
		/// </summary>
		[DataOperation]
		public override void DoExecute()
		{	
			// The timer is pushed here, but it is popped only at the end of the publish branch
			// below.
			using(MonitorItemTimer lMonitorItemTimer = new MonitorItemTimer("PublishToDWF: "))
			{
                MetricMonitor.Instance.Push(lMonitorItemTimer);

                // Starts true so the save dialog is always shown. Cancelling sets it false, which
                // skips the whole publish step.
                bool shoulddodecide = true;
                string fileName = string.Empty;

                if (shoulddodecide)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    // An empty setting is replaced by the Personal folder and kept. The folder of
                    // the chosen file is not written back, so later runs start from the same
                    // place.
                    if (string.IsNullOrEmpty(base.TakeoffInstance.TakeoffSettings.PublishToDWFPath))
                    {
                        base.TakeoffInstance.TakeoffSettings.PublishToDWFPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }
                    saveFileDialog.InitialDirectory = base.TakeoffInstance.TakeoffSettings.PublishToDWFPath;
                    saveFileDialog.Title = Resources.Commands.STR_PUBLISHTODWFSAVE_CAPTION;
                    saveFileDialog.Filter = Resources.Commands.STR_PUBLISHTODWFSAVE_FILTER;
                    // The user must confirm before an existing file is overwritten.
                    saveFileDialog.OverwritePrompt = true;
                    // Shown with the main form as owner, so the dialog is modal to the application
                    // window.
                    System.Windows.Forms.DialogResult dlgResult = saveFileDialog.ShowDialog(base.TakeoffInstance.TakeoffForm.Form);
                    if (dlgResult == System.Windows.Forms.DialogResult.OK)
                    {
                        fileName = saveFileDialog.FileName;
                    }
                    else //Cancel pressed, so no need to publish 
                    {
                        shoulddodecide = false;
                    }
                }

                if (shoulddodecide)
                {
                    //Update all sheets if necessary
                    if (null != base.TakeoffInstance && null != base.TakeoffInstance.TakeoffCore)
                    {
                        IGeometryProcessor lGeometryProcessor = base.TakeoffInstance.TakeoffCore.GeometryProcessor;
                        if (null != lGeometryProcessor)
                        {
                            // Every lazy section's sheet is marked as needing a visit before the
                            // pending-visiting check below.
                            foreach (string secName in lGeometryProcessor.LazySections)
                            {
                                base.TakeoffInstance.TakeoffCore.SetSheetVisitingDirty(secName, true);
                            }
                        }

                        IHContentBrowser lHContentBrowser = base.TakeoffInstance.TakeoffForm.HContentBrowser;

                        // 如果有未完成的遍历操作
                        if (base.TakeoffInstance.TakeoffCore.HasPendingVisiting() && lHContentBrowser != null)
                        {
                            // Records whether the project was clean. The dirty flag is forced on
                            // only for the duration of the visit, and cleared afterwards only if
                            // it was off before, so a clean project stays clean after publishing.
                            bool lOriginalDirty = this.mTakeoffInstance.ActiveProject.IsDirty;
                            if (!lOriginalDirty)
                            {
                                this.mTakeoffInstance.ActiveProject.IsDirty = true;
                            }
                            // The target file name travels with this visiting call. The separate
                            // PublishToDWF call below is used only when no visiting is pending.
                            lHContentBrowser.VisitingAllSheets(Resources.Commands.STR_PUBLISHTODWF_TITLE, Resources.Commands.STR_PUBLISHTODWF_INSTRUCTION, true, true, fileName, true);
                            if (!lOriginalDirty)
                            {
                                this.mTakeoffInstance.ActiveProject.IsDirty = false;
                            }
                        }
                        else if (lHContentBrowser != null) //Do it directly
                        {
                            // Runs only when no visiting is pending and a content browser exists.
                            // With no content browser, neither branch publishes anything.
                            lHContentBrowser.PublishToDWF(base.TakeoffInstance, fileName);
                        }
                    }

                    // Pops the timer pushed at the start of the method.
                    MetricMonitor.Instance.Pop();
                }
			}
		}
	}
}
