/*
 * Handles drops onto a device in a feature container, with two outcomes. If the first dragged
 * feature is a circuit, the user confirms and the circuit is assigned to the target devices inside
 * one transaction. Otherwise the dragged features are treated as conductors to link to the target
 * device, which must have an ExternalStructureFID. After confirmation, each conductor that has no
 * ExternalStructureFID is connected to that device. OnDragOver applies the same rules to choose
 * Link or None, and errors in the drop are shown in a message box.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Settings;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{	public class InternalDevicesDragAndDropHelper : ContainerDragAndDropHelper
	{
		public InternalDevicesDragAndDropHelper(FeatureContainer container)
			: base(container)
		{
		}
		protected override void OnDragStarting(DynamicPropertyItemDragCancelEventArgs e)
		{
			base.OnDragStarting(e);
			e.DragDropEffects = DragDropEffects.Link;
		}
		protected override void OnDragDrop(FeatureDragEventArgs e)
		{
			base.OnDragDrop(e);
			try
			{
				var helper = Container.Document.Connection.GetElectricHelper();
				IElectricExplorer explorer = null;
				if (helper != null)
				{
					explorer = helper.ElectricExplorer;
				}
				using (explorer != null ? new ElectricExplorerCommand(explorer, "Drag&Drop", true) : null)
				using (Container.Document.Map.InitiateDrawBurst(true))
				{
					if (e.TargetFeatures.Count != 1 || e.DragFeatures.Count == 0)
						return;
					//Case 1 : Assign CircuitFID to Devices.
					var circuit = Circuit.Get(e.DragFeatures[0]);
					// Only the first dragged feature decides this case, and any other dragged
					// features are ignored.
					if (circuit != null)
					{
						if (!helper.ShowConfirmMessageBox(
								string.Format(Resources.Confirm_AssignCircuitToDevice, circuit.FID, e.TargetFeatures[0].FID)))
						{
							return;
						}
						// Commit is reached only after every device update has succeeded.
						using (var trans = (circuit.Connection as Connection).BeginTransaction())
						{
							// Targets that do not resolve to a device are skipped.
							foreach (var feature in e.TargetFeatures)
							{
								var device = Device.Get(feature);
								if (device != null)
								{
									device.Circuit = circuit;
									device.Update();
								}
							}
							trans.Commit();
						}
						return;
					}
					//Case 2 : Connect Devices with Conductors
					var device2 = Device.Get(e.TargetFeatures[0]);
					if (device2 == null || !device2.ExternalStructureFID.HasValue)
					{
						return;
					}
					//Add topology.
					var conductors = e.DragFeatures;
					// The prompt is formatted with the number of dragged conductors and a target
					// count of 1.
					if (!Container.Document.ApplicationObject.ConfirmBox(
							string.Format(Resources.Confirm_AddTopology, conductors.Count, 1),
							Resources.DialogTitleConnectDeviceWithConductor))
					{
						return;
					}
					foreach (var conductor in conductors)
					{
						// Dragged items that do not resolve to a Conductor are skipped without a
						// message. Conductors that already have an ExternalStructureFID are left
						// unchanged.
						var electricConductor = Conductor.Get(conductor) as Conductor;
						if (electricConductor != null)
						{
							if (!electricConductor.ExternalStructureFID.HasValue)
							{
								ElectricFeature.ConnectInternalDeviceWithExternalConductor(electricConductor, device2);
							}
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				Container.Document.ApplicationObject.MessageBox(ex.Message, Resources.MessageBox_Title_Error);
			}
		}
		protected override void OnDragOver(FeatureDragEventArgs e)
		{
			base.OnDragOver(e);
			// The effect starts at None, so any return before a Link assignment rejects the drop.
			e.Effect = DragDropEffects.None;
			if (e.DragFeatures.Count > 0 && e.TargetFeatures.Count == 1)
			{
				foreach (var item in e.DragFeatures)
				{
					// The first circuit found accepts the drop at once and skips the target check,
					// but only if every earlier item was a valid conductor. For example,
					// [conductor without ExternalStructureFID, circuit] gives Link, while [item of
					// another class, circuit] gives None.
					if (Circuit.IsValidFeature(item))
					{
						e.Effect = DragDropEffects.Link;
						return;
					}
					else if (!string.Equals(item.FeatureClass.Name, "EL_CONDUCTOR"))
					{
						// Any non-circuit item whose feature class name is not "EL_CONDUCTOR"
						// rejects the drag.
						return;
					}
					else
					{
						var conductor = ElectricFeature.Get(item) as ElectricFeature;
						// A conductor that already has an ExternalStructureFID rejects the drag,
						// which matches the drop path where such conductors are left alone.
						if (conductor != null && !conductor.ExternalStructureFID.HasValue)
						{
							continue;
						}
						else
						{
							return;
						}
					}
				}
				// This is reached only when all dragged items are conductors without an
				// ExternalStructureFID. The target must then be a device that has one.
				var targetfeature = e.TargetFeatures[0];
				var device = Device.Get(targetfeature);
				if (device == null || !device.ExternalStructureFID.HasValue)
				{
					return;
				}
				e.Effect = DragDropEffects.Link;
			}
		}
	}
}
