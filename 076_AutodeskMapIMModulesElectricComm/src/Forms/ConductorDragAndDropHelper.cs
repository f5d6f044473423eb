/*
 * Handles drops into a conductor container, and the single dragged feature decides what happens.
 * While a drag moves over the container, OnDragOver refuses conductors, accepts circuits as Link,
 * and accepts electric features only when they carry an external structure FID. OnDragDrop then
 * does one of two things. It either assigns a dragged circuit to every target conductor inside one
 * transaction, or connects a dragged device that has an external structure to each target
 * conductor that has none. Both drop paths ask the user first and show any exception in an error
 * message box instead of letting it escape the drag event.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Resources=Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Class that contains methods for the implementation of the drag and drop into the container of the
    /// conductor
    /// </summary>
    public class ConductorDragAndDropHelper : ContainerDragAndDropHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container"></param>
        public ConductorDragAndDropHelper(FeatureContainer container) : base(container)
        {
        }

        protected override void OnDragStarting(DynamicPropertyItemDragCancelEventArgs e)
        {
            base.OnDragStarting(e);

            // Drags that start from this container offer both Move and Link.
            e.DragDropEffects = System.Windows.Forms.DragDropEffects.Move | System.Windows.Forms.DragDropEffects.Link;
        }

        protected override void OnDragDrop(FeatureDragEventArgs e)
        {
            base.OnDragDrop(e);

            try 
            {
                var electric = this.Container.Document.Connection.GetElectricHelper();
                var explorer = electric != null ? electric.ElectricExplorer : null;
                // A using on a null expression is legal in C# and disposes nothing, so without an
                // electric explorer only the draw burst scope is opened; both scopes are closed on
                // every return below.
                using (explorer != null
                    ? new ElectricExplorerCommand(explorer, @"Drag&Drop", true)
                    : null)
                using (Container.Document.Map.InitiateDrawBurst(true))
                {
                    // OnDragOver can accept several dragged features, but the drop acts only when
                    // exactly one feature is dragged and at least one target exists.
                    if (e.DragFeatures.Count != 1 || e.TargetFeatures.Count == 0)
                        return;

                    var circuit = API.Circuit.Get(e.DragFeatures[0]);
                    if (circuit != null)
                    {
                        // The confirmation text names only the first target's FID, while the
                        // assignment below covers every target that resolves as a conductor.
                        if (!electric.ShowConfirmMessageBox(string.Format(Resources.Confirm_AssignCircuitToConductor,
                            circuit.FID, 
                            e.TargetFeatures[0].FID)))
                        {
                            return;
                        }

                        // All target conductors are updated in one transaction; Commit is reached
                        // only after every Update has returned, so an exception in any Update
                        // skips it and lands in the catch.
                        using (var tran = circuit.Connection.BeginTransaction())
                        {
                            foreach (var targetFeature in e.TargetFeatures)
                            {
                                var conductor = API.Conductor.Get(targetFeature);
                                if (conductor != null)
                                {
                                    conductor.Circuit = circuit;
                                    conductor.Update();
                                }
                            }
                            tran.Commit();
                        }
                        return;
                    }

                    // Reached only when the dragged feature is not a circuit; it must be a device
                    // that already has an external structure FID, otherwise nothing changes.
                    var structure = API.Device.Get(e.DragFeatures[0]);
                    if (structure == null || structure.ExternalStructureFID == null)
                        return;

                    var items = e.TargetFeatures;
                    if (!Container.Document.ApplicationObject.ConfirmBox(string.Format(Resources.Confirm_AddTopology,items.Count,1),
                        Resources.DialogTitleConnectDeviceWithConductor))
                    {
                        return; 
                    }

                    // Target conductors that already have an external structure FID are skipped,
                    // so with three targets of which one has an FID, two connections are made.
                    foreach (var item in items)
                    {
                        var conductor = API.Conductor.Get(item) as API.Conductor;
                        if (conductor == null)
                            continue;
                        if (conductor.ExternalStructureFID != null)
                            continue;

                        API.ElectricFeature.ConnectInternalDeviceWithExternalConductor(conductor, structure);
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

            // Each read of DragFeatures or TargetFeatures rebuilds a list holding only items that
            // carry a feature, so rows without a feature count as absent.
            if ( e.DragFeatures.Count == 0)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }

            if (e.TargetFeatures.Count == 0)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }

            if (e.DragFeatures.Count == 0)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }

            // Every dragged feature is checked in order: a conductor refuses the whole drag, the
            // first circuit met accepts it at once, and any other feature must be an electric
            // feature with an external structure FID. Two devices that both have an FID reach the
            // final Link; a device without one returns None.
            foreach (var dragFeature in e.DragFeatures)
            {
                if (string.Equals(dragFeature.FeatureClass.Name, "EL_CONDUCTOR"))
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                    return;
                }
                if (API.Circuit.IsValidFeature(dragFeature))
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Link;
                    return;
                }
                var device = API.ElectricFeature.Get(dragFeature) as API.ElectricFeature;
                if (device != null)
                {
                    if (device.ExternalStructureFID != null)
                    {
                        continue;
                    }
                }
                
                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }

            e.Effect = System.Windows.Forms.DragDropEffects.Link;
        }
    }
}
