using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.WasteWater.Forms;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;
using System;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	[StructureUpdateDocument(StructureUpdateDocumentType.MainDocument)]
	public class Version30004 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(3, 0, 4);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Resources.Version30004Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		/// <summary>
		/// Add the inspection editor control to the dialog of WW_SECTION.
		/// The first dialog of WW_SECTION is used, if there is none a new default dialog is created.
		/// The control is only added if the dialog does not contain it already.
		/// </summary>
		public override void UpdateStructure()
		{
			DialogList dialogList = TBConnection.DialogList;
			Dialog currentDialog = null;
			// The first dialog of WW_SECTION is used; when there is none, a new default dialog is
			// created.
			if (dialogList["WW_SECTION"] != null)
			{
				foreach (Dialog dialog in dialogList["WW_SECTION"])
				{
					currentDialog = dialog;
					break;
				}
			}
			if (currentDialog == null)
			{
				currentDialog = dialogList.CreateDialog("WW_SECTION", null);
			}
			// The check by name makes the step safe to run again, because the control is not added
			// a second time.
			if (currentDialog.Controls["$INSPECTIONEDITORCONTROL"] == null)
			{
				ApiControl inspectionControl = new ApiControl(currentDialog)
				{
					Name = "$INSPECTIONEDITORCONTROL",
					ControlAssemblyName = typeof(InspectionEditorControl).Module.Name,
					ControlClassNamespace = typeof(InspectionEditorControl).Namespace,
					ControlClassName = typeof(InspectionEditorControl).Name,
					Height = 768,
					Width = 1024,
					TabId = 2,
					Top = 5
				};
				long maxTopVisibleControl = 0;
				long heightMaxTopControl = 0;
				// tabNull stays true only when every control, hidden ones included, sits on tab 0,
				// that is, when the dialog has no tabs.
				bool tabNull = true;
				foreach (var control in currentDialog.Controls)
				{
					if (control.TabId != 0 & tabNull)
					{
						tabNull = false;
					}
					if (!control.IsVisible)
					{
						continue;
					}
					// Only visible controls on tab 0 are taken into account when placing the new
					// control.
					if (control.TabId == 0)
					{
						if (control.Top > maxTopVisibleControl)
						{
							maxTopVisibleControl = (long)control.Top;
							heightMaxTopControl = control.Height.GetValueOrDefault();
						}
					}
				}
				// A dialog without tabs gets all its controls moved to tab 1, so the inspection
				// control on tab 2 becomes a tab of its own.
				if (tabNull)
				{
					foreach (var control in currentDialog.Controls)
					{
						control.TabId = 1;
						control.Update();
					}
				}
				else
				{
					// Otherwise the control is placed 2 units below the lowest visible control on
					// tab 0; for example, with top 100 and height 20 it lands at 122.
					inspectionControl.Top = maxTopVisibleControl + heightMaxTopControl + 2;
				}
				// The tab name and the tab group separator are appended so that the new tab gets
				// its label.
				currentDialog.RegisterNames += Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.InspectionEditorTabName + ";";
				currentDialog.TabgroupSuspend += "|";
				currentDialog.Controls.Add(inspectionControl);
				currentDialog.Update();
			}
		}
	}
}
