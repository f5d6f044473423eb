/*
 * Handles drops into a duct container, where the kind of the first dragged feature picks the
 * action. That kind is resolved through the electric feature fetcher on the first target's
 * connection. Dragged conductors are moved into the sorted target ducts in one transaction, and
 * afterwards any moved conductor with fewer than two connected devices is listed in a warning.
 * Dragged ducts have their geometry cleared and are moved into each target duct in turn.
 * OnDragOver makes the same choice, offering Link for conductors and Move for a duct that is not
 * its own target and has no duct area.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Common.Utils;
using Resources=Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Class that contains methods for the drag and drop into the container of a duct
    /// </summary>
    public class DuctDragAndDropHelper : ContainerDragAndDropHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container"></param>
        public DuctDragAndDropHelper(FeatureContainer container)
            : base(container)
        {
        }

        protected override void OnDragStarting(DynamicPropertyItemDragCancelEventArgs e)
        {
            base.OnDragStarting(e);
            // Drags started from this container offer only Move.
            e.DragDropEffects = System.Windows.Forms.DragDropEffects.Move;
        }

        protected override void OnDragDrop(FeatureDragEventArgs e)
        {
            base.OnDragDrop(e);

            try
            {
                var electric = this.Container.Document.Connection.GetElectricHelper();
                var explorer = electric != null ? electric.ElectricExplorer : null;
                // Using a null expression is legal and disposes nothing, so without an electric
                // explorer only the draw burst scope is held for the drop.
                using (explorer != null
                           ? new ElectricExplorerCommand(explorer, @"Drag&Drop", true)
                           : null)
                using (Container.Document.Map.InitiateDrawBurst(true))
                {
                    // Each read of these properties rebuilds a list of just the items that carry a
                    // feature, so both counts reflect usable features only.
                    if (e.TargetFeatures.Count > 0 && e.DragFeatures.Count > 0)
                    {
                        // The fetcher is looked up through the first target's feature class
                        // connection, and that one fetcher resolves every dragged and target
                        // feature below.
                        var setConnection = e.TargetFeatures[0].FeatureClass.Connection;
                        
                        var featureItemFetcher = FeatureItemFetcher.GetInstance(setConnection,
                                                                                 "ElectricFeatureFetcher");
                        var item = featureItemFetcher.GetFeatureItem(e.DragFeatures[0]);
                        // Only the first dragged feature decides the branch; later dragged
                        // features are fetched with the branch's type and skipped when that
                        // returns null. If the first is neither a conductor nor a duct, the drop
                        // changes nothing.
                        if (item is IConductor)
                        {
                            // Targets that do not resolve as ducts are left out, so the collection
                            // may hold fewer items than its starting capacity.
                            var collection = new LineStringFeatureItemCollection<IDuct>(Container.Document.Connection,
                                                                                          e.TargetFeatures.Count);
                            foreach (var targetFeature in e.TargetFeatures)
                            {
                                var duct = featureItemFetcher.GetFeatureItem<IDuct>(targetFeature);
                                if (duct != null)
                                {
                                    collection.Add(duct);
                                }
                            }

                            // Sorted once before any move, so every dragged conductor is handed
                            // the same ordered duct collection.
                            collection.Sort();

                            var conductors = new System.Collections.Generic.List<IConductor>(e.DragFeatures.Count);
                            using (var tran = Container.Document.Connection.BeginTransaction())
                            {
                                foreach (var dragFeature in e.DragFeatures)
                                {
                                    var conductor = featureItemFetcher.GetFeatureItem<IConductor>(dragFeature);
                                    if (conductor != null)
                                    {
                                        conductor.MoveTo(collection);
                                        // Remembered so the check after the commit visits exactly
                                        // the conductors that were moved.
                                        conductors.Add(conductor);
                                    }
                                }
                                tran.Commit();
                            }
                            // Runs after the commit, so it reads the stored connections. Each
                            // conductor with zero or one connected device adds one formatted line,
                            // and two such conductors give a two-line warning.
                            var incorrectlyConnectedConductors = new System.Collections.Generic.List<string>(conductors.Count);
                            foreach (var conductor in conductors)
                            {
                                if (conductor.GetConnectedDevices().Count < 2)
                                {
                                    incorrectlyConnectedConductors.Add(
                                        string.Format(Resources.ConductorIsNotConnectedToTwoDevices, conductor.FID));
                                }
                            }
                            // The warning appears only if some conductor failed the check; the
                            // moves are committed either way.
                            if (incorrectlyConnectedConductors.Count > 0)
                            {
                                Container.Document.ApplicationObject.MessageBox(
                                    Autodesk.Map.IM.Modules.Common.Utils.StringUtils.Join(System.Environment.NewLine,incorrectlyConnectedConductors), Resources.msgtitle_Warning);
                            }
                        }
                        else if (item is IDuct)
                        {
                            // Unlike the conductor branch, this duct collection is not sorted
                            // before use.
                            var collection = new LineStringFeatureItemCollection<IDuct>(Container.Document.Connection,
                                                                                          e.TargetFeatures.Count);
                            foreach (var targetFeature in e.TargetFeatures)
                            {
                                var duct = featureItemFetcher.GetFeatureItem<IDuct>(targetFeature);
                                if (duct != null)
                                {
                                    collection.Add(duct);
                                }
                            }

                            using (var tran = Container.Document.Connection.BeginTransaction())
                            {
                                // The nested loops call MoveTo once per target duct for each
                                // dragged duct, clearing its geometry before each call. With two
                                // target ducts, every dragged duct is moved into the first and
                                // then into the second.
                                foreach (IDuct duct in collection)
                                {
                                    foreach (var dragFeature in e.DragFeatures)
                                    {
                                        // Despite its name, this variable holds a dragged feature
                                        // fetched as IDuct; features that do not resolve as ducts
                                        // are skipped.
                                        var conductor = featureItemFetcher.GetFeatureItem<IDuct>(dragFeature);
                                        if (conductor != null)
                                        {
                                            conductor.Geometry = null;
                                            conductor.MoveTo(new[] { duct });
                                        }
                                    }
                                }
                                tran.Commit();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from fetching, moving or committing ends the drop here and only
                // its message is shown.
                Container.Document.ApplicationObject.MessageBox(ex.Message,
                                                                  Resources.MessageBox_Title_Error);
            }
        }

        protected override void OnDragOver(FeatureDragEventArgs e)
        {
            base.OnDragOver(e);
            if (e.TargetFeatures.Count > 0 && e.DragFeatures.Count > 0)
            {
                var setConnection = e.TargetFeatures[0].FeatureClass.Connection;
                var featureItemFetcher = FeatureItemFetcher.GetInstance(setConnection, "ElectricFeatureFetcher");
                // Uses the same fetcher lookup and first-dragged-feature rule as OnDragDrop, so
                // the effect shown matches the branch a drop would take.
                var item = featureItemFetcher.GetFeatureItem(e.DragFeatures[0]);
                
                if (item is IConductor)
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Link;
                    return;
                }

                if (item is IDuct)
                {
                    // Comparing the FIDs of the first target and the first dragged feature refuses
                    // a duct dropped onto itself, e.g. dragging duct 42 over duct 42 gives None.
                    if (e.TargetFeatures.Count > 0 && (e.TargetFeatures[0].FID != e.DragFeatures[0].FID))
                    {
                        var duct = (IDuct) item;
                        // A dragged duct for which HasDuctArea is true is refused even over a
                        // different duct.
                        if (duct.HasDuctArea())
                        {
                            e.Effect = System.Windows.Forms.DragDropEffects.None;
                            return;
                        }
                        
                        e.Effect = System.Windows.Forms.DragDropEffects.Move;
                        return;
                    }
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                    return;
                }

                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }
            // With no target or no dragged feature under the cursor, the effect is None.
            e.Effect = System.Windows.Forms.DragDropEffects.None;
        }
    }
}
