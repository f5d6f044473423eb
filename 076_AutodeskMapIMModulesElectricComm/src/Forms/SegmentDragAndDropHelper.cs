/*
 * Handles drops into a segment container, where dragged conductors and ducts are moved into the
 * target segments. No drag can start from this container, because OnDragStarting cancels it.
 * OnDragOver shows Move when the first dragged feature resolves as a conductor or duct, and None
 * otherwise. OnDragDrop resolves the target segments through the electric feature fetcher and
 * sorts them. It then moves each dragged conductor or duct into that collection inside one
 * transaction, and shows any exception in an error message box.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Common.API;
using Resources=Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Class that contains methods for the drag and drop into de segment container
    /// </summary>
    public class SegmentDragAndDropHelper : ContainerDragAndDropHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container"></param>
        public SegmentDragAndDropHelper(FeatureContainer container)
            : base(container)
        {}

        protected override void OnDragDrop(FeatureDragEventArgs e)
        {
            try
            {
                var electric = this.Container.Document.Connection.GetElectricHelper();
                var explorer = electric != null ? electric.ElectricExplorer : null;
                using (explorer != null
                    ? new ElectricExplorerCommand(explorer, @"Drag&Drop", true)
                    : null)
                using (Container.Document.Map.InitiateDrawBurst(true))
                {
                    // Here the base call runs inside the explorer command and draw burst scopes.
                    base.OnDragDrop(e);

                    if (e.DragFeatures.Count > 0 && e.TargetFeatures.Count > 0)
                    {
                        // The fetcher and the collection use the first target's feature class
                        // connection, while the transaction below is opened on the document
                        // connection.
                        var setConnection = e.TargetFeatures[0].FeatureClass.Connection;
                        var featureItemFetcher = FeatureItemFetcher.GetInstance(setConnection,
                                                                                 "ElectricFeatureFetcher");

                        // Targets that do not resolve as segments are left out, and the collection
                        // is sorted once, so every dragged item is moved into the same ordered
                        // segments.
                        var collection = new LineStringFeatureItemCollection<ISegment>(setConnection, e.TargetFeatures.Count);
                        foreach (var targetFeature in e.TargetFeatures)
                        {
                            var segment = featureItemFetcher.GetFeatureItem<ISegment>(targetFeature);
                            if (segment != null)
                            {
                                collection.Add(segment);
                            }
                        }
                        collection.Sort();

                        using (var tran = Container.Document.Connection.BeginTransaction())
                        {
                            // Each dragged feature is typed on its own: conductors and ducts are
                            // moved, other or unresolved features are skipped, and one Commit
                            // covers all moves.
                            foreach (var dragFeature in e.DragFeatures)
                            {
                                var item = featureItemFetcher.GetFeatureItem(dragFeature);
                                if (item != null)
                                {
                                    if (item is IConductor)
                                    {
                                        var c = ((IConductor)item);
                                        c.MoveTo(collection);
                                    }
                                    else if(item is IDuct)
                                    {
                                        var d = ((IDuct) item);
                                        d.MoveTo(collection);
                                    }
                                }
                            }
                            tran.Commit();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Container.Document.ApplicationObject.MessageBox(ex.Message,
                                                                  Resources.MessageBox_Title_Error);
            }
        }

        protected override void OnDragStarting(DynamicPropertyItemDragCancelEventArgs e)
        {
            // Cancelling here means no drag ever begins from this container; drops from elsewhere
            // are still handled.
            e.Cancel = true;
            return;
        }

        protected override void OnDragOver(FeatureDragEventArgs e)
        {
            // Starting from None means every early exit below refuses the drop, including no
            // targets or a first dragged feature the fetcher cannot resolve.
            e.Effect = System.Windows.Forms.DragDropEffects.None;

            if (e.DragFeatures.Count > 0 && e.TargetFeatures.Count > 0)
            {
                var setConnection = e.TargetFeatures[0].FeatureClass.Connection;
                var featureItemFetcher = FeatureItemFetcher.GetInstance(setConnection, "ElectricFeatureFetcher");

                var segments = new System.Collections.Generic.List<ISegment>(e.TargetFeatures.Count);
                foreach (var targetFeature in e.TargetFeatures)
                {
                    var segment = featureItemFetcher.GetFeatureItem<ISegment>(targetFeature);
                    if (segment != null)
                    {
                        segments.Add(segment);
                    }
                }

                // Only the first dragged feature is tested here, while OnDragDrop types every
                // dragged feature; a first conductor or duct gives Move and anything else keeps
                // None.
                var item = featureItemFetcher.GetFeatureItem(e.DragFeatures [0]);
                if ( item == null )
                    return;

                if ( item is IConductor )
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Move;
                    return;
                }
                if ( item is IDuct )
                {
                    e.Effect = System.Windows.Forms.DragDropEffects.Move;
                    return;
                }
            }
        }
    }
}
