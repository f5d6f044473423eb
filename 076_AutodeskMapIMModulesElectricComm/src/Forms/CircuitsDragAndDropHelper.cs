/*
 * Lets conductors and devices dragged in a feature container be dropped onto a circuit so that
 * they become part of it. Dragging offers only a link effect, and OnDragOver shows Link only when
 * every dragged feature is a conductor or device and the single target resolves to a circuit. On
 * drop, the user confirms, and then each resolved feature gets the circuit and is updated. The
 * work runs inside a map draw burst, and also inside an explorer command when an electric explorer
 * exists; any exception is shown in an error message box.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
	public class CircuitsDragAndDropHelper : ContainerDragAndDropHelper
	{	public CircuitsDragAndDropHelper(FeatureContainer container)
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
				// A using statement with a null resource is allowed in C# and disposes nothing, so
				// the drop still runs when no explorer is available.
				using (explorer != null ? new ElectricExplorerCommand(explorer, "Drag&Drop", true) : null)
				using (Container.Document.Map.InitiateDrawBurst(true))
				{
					// The drop path repeats the count checks from OnDragOver before it changes
					// anything.
					if (e.TargetFeatures.Count != 1 || e.DragFeatures.Count == 0)
						return;
					var circuit = Circuit.Get(e.TargetFeatures[0]);
					if (circuit == null)
						return;
					var feteatureFetcher = FeatureItemFetcher.GetInstance(circuit.Connection, "ElectricFeatureFetcher");
					// The count in the prompt is the number of features the named fetcher resolves
					// to IElectricFeature, which can differ from the number of dragged items.
					var fetures = ExtendFeature.GetFeatureItems<IElectricFeature>(e.DragFeatures, feteatureFetcher);
					if (!helper.ShowConfirmMessageBox(string.Format("Do you want to add the selected Conductors/Devices ({0}) to the Circuit {1}?", fetures.Count, circuit.FID)))
					{
						return;
					}
					foreach (IElectricFeature feature in fetures)
					{
						// Features already on this circuit are skipped, so they are not updated
						// again.
						if (circuit.FID != feature.CircuitFID)
						{
							feature.Circuit = circuit;
							feature.Update();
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
			// The effect starts at None, so every early return below rejects the drop.
			e.Effect = DragDropEffects.None;
			if (e.DragFeatures.Count > 0 && e.TargetFeatures.Count == 1)
			{
				foreach (var item in e.DragFeatures)
				{
					// One dragged feature that is neither a conductor nor a device rejects the
					// whole drag.
					if (!Conductor.IsValidFeature(item) && !Device.IsValidFeature(item))
					{
						return;
					}
				}
				var targetfeature = e.TargetFeatures[0];
				var circuit = Circuit.Get(targetfeature);
				if (circuit == null)
				{
					return;
				}
				e.Effect = DragDropEffects.Link;
			}
		}
	}
}
