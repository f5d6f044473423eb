/*
 * Keeps 2D markup geometry and model segment colors in the viewer in step with takeoff data, and
 * decides for each markup whether to act now or later. Create, modify, delete and paste requests
 * compare the markup's URI with the section now shown. Matches go straight to the geometry editor,
 * or recolor model segments for markups on a model section, while other markups are queued in
 * LazyCache by href and SyncParam. ExecuteLazyActions runs the queued work when a section finishes
 * loading, when the model instance tree becomes available, or right after a project loads. The
 * queue is written to the database on save and read back on load, and the geometry editor, color
 * cache and loaded-section list are created by the mediator's project-begin-load event, so that
 * event must fire before any drawing call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Tools.Hatch;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.TakeoffGeometry
{
    /// <summary>
    /// Keeps the vector annotation data of the markups in step with the viewer.
    /// </summary>
    public class TakeoffGeometryProcessor :IGeometryProcessor
    {
        #region
        /// <summary>
        /// Compared with LoadItemEventArgs.ItemType, so that only the end of a section load, and
        /// not of other items, runs that section's queued actions.
        /// </summary>
        private const string mSectionStr = "SECTION";
        private const string mDocumentStr = "DOCUMENT";
       
        #endregion /// region

        #region private member variable

        /// <summary>
        /// The constructor accepts null here and then hooks no viewer events, but the drawing,
        /// coloring and auto-takeoff paths call into the viewer without checking.
        /// </summary>
        private CompositeViewer mCompositeViewer;
        private ITakeoffInstance mApplicationInstance;     
        /// <summary>
        /// Source of the project-begin-load event, which hands over the geometry editor.
        /// </summary>
        private TakeoffEntityMediator mInteropMediator;
        /// <summary>
        /// Assigned only in mInteropMediator_OnProjectBeginLoad, and most drawing calls use it
        /// without a null check, so it must not be used before a project begins loading.
        /// </summary>
        private TakeoffGeometryEditor mGeometryEditor;
        /// <summary>
        /// Matches the signature of CompositeViewer.CreateAutoTakeoffInstance, so that call can be
        /// marshalled through Control.Invoke, which needs a delegate type.
        /// </summary>
        public delegate bool CreateMarkupInvoker(string sectionName, long nodeID, long color, bool visible, bool locked, string strLabel, string tempFileName, ref long instanceID);

        /// <summary>
        /// Created on the first cross-thread call and reused afterwards.
        /// </summary>
        private CreateMarkupInvoker mInvoker;
        /// <summary>
        /// Backing field for LazyActions. It is set to null on project close and rebuilt on the
        /// next access, so queued actions do not carry over to the next project.
        /// </summary>
        private LazyCache mLazyActions;
        /// <summary>
        /// Any section href that contains this text is treated as a model section, whose markups
        /// recolor model segments instead of getting 2D draw objects.
        /// </summary>
        private const string mModelSectionStr="com.autodesk.dwf.eModel";

        //The dictionary's key is sectionStr, the value is another dictionary's key is objectID, the value is Color.
        private Dictionary<string, Dictionary<long, string>> mTakeoffModelColorCache;
        /// <summary>
        /// Model-section hrefs whose visible markups have already been applied as colors. Created
        /// on project begin-load and set to null on close.
        /// </summary>
        private List<string> mLoadedSections;
        /// <summary>
        /// Copied from the takeoff settings in the constructor and again at each project
        /// begin-load, so a settings change takes effect only at the next load.
        /// </summary>
        private bool mTakeoffModelColorEnabled;
       
        #endregion /// region

        /// <summary>
        /// TakeoffGeometryProcessor constractor.
        /// </summary>
        public TakeoffGeometryProcessor(CompositeViewer compositeViewer, ITakeoffInstance appInstance)
        {
            mCompositeViewer = compositeViewer;
            mTakeoffModelColorEnabled = false;
            // Without an application instance, no project or takeoff events are hooked and model
            // coloring stays off.
            if (appInstance != null)
            {
                mApplicationInstance = appInstance;
                // Project saving, closing and loading drive the saving and rebuilding of the lazy
                // queue, while moves, pastes and item changes push the new parent's draw
                // properties onto the markups they affect.
                mApplicationInstance.TakeoffCore.ProjectEventManager.Saving += new EventHandler<ProjectCancelEventArgs>(ProjectEventManager_Saving);
                mApplicationInstance.TakeoffCore.ProjectEventManager.Closed += new EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);
                mApplicationInstance.TakeoffCore.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
                mApplicationInstance.TakeoffCore.TakeoffEventManager.OnEntityMoved += new EventHandler<MoveEntityEventArgs>(TakeoffEventManager_OnEntityMoved);
                mApplicationInstance.TakeoffCore.TakeoffEventManager.EntityPasting += new EventHandler<PasteEntityEventArgs>(TakeoffEventManager_EntityPasting);
                mApplicationInstance.TakeoffCore.TakeoffEventManager.EntitiesChanged += new EventHandler<EntitiesChangedEventArgs>(TakeoffEventManager_EntitiesChanged);
                mTakeoffModelColorEnabled = mApplicationInstance.TakeoffSettings.TakeoffModelColorEnabled;
            }

            if (mCompositeViewer != null)
            {
                mInteropMediator = mCompositeViewer.TakeoffEntityMediator;
                // If the viewer has no mediator, the begin-load handler is never hooked and the
                // geometry editor is never assigned.
                if (mInteropMediator != null)
                {
                    mInteropMediator.OnProjectBeginLoad += new EventHandler<TakeoffGeometryEditorEventArgs>(mInteropMediator_OnProjectBeginLoad);
                }
                // The end of a section load runs queued 2D work, and the UI update signal for the
                // instance tree runs model-section coloring.
                mCompositeViewer.OnEndLoadItem += new EventHandler<LoadItemEventArgs>(mCompositeViewer_OnEndLoadItem);
                mCompositeViewer.OnUpdateUiItem += new EventHandler<UIItemEventArgs>(mCompositeViewer_OnUpdateUiItem);
            }

        }

        /// <summary>
        /// Modifies a geometry node.
        /// </summary>
        public void ModifyGeomData(Autodesk.Takeoff.Common.Data.Markup markupNode, bool updateCanvas)
        {
            // When updateCanvas is false, nothing is done and nothing is queued. A markup on the
            // shown section is redrawn at once, any other is queued as Modify, and model-section
            // markups are not filtered here.
            if (updateCanvas)
            {
                string url = markupNode.URI;
                if (url.Equals(CurrentSectionHref))
                {
                    mGeometryEditor.ModifyDrawobject(markupNode);
                }
                else
                {
                    LazyActions.AddNode(markupNode, SyncParam.Modify);
                }
            }
        }

        /// <summary>
        /// Creates a node of geometry data.
        /// </summary>
        public void CreateGeometryData(Autodesk.Takeoff.Common.Data.Markup markupNode, bool updateCanvas)
        {
            if (updateCanvas)
            {
                string url = markupNode.URI;
                // Markups on a model section get no 2D draw object, so they are dropped here
                // rather than queued, before the section check.
                if (markupNode.IsOnModelSection)
                {
                    return;
                }
                else if (url.Equals(CurrentSectionHref))
                {
                    mGeometryEditor.CreateDrawobject(markupNode);
                }
                else
                {
                    LazyActions.AddNode(markupNode, SyncParam.Create);
                }
            }
        }

        /// <summary>
        /// Creates a list of mark-up nodes of geometry data.
        /// </summary>
        public void CreateGeometryData(IList<Autodesk.Takeoff.Common.Data.Markup> markupNodes, bool updateCanvas)
        {
            // A null or empty list returns before updateCanvas is even checked.
            if ((markupNodes == null) || markupNodes.Count <= 0)
            {
                return;
            }
            if (updateCanvas)
            {
                // Markups for the shown section are gathered so the editor gets one batched create
                // call. Unlike the single-markup overload, model-section markups are not filtered
                // here.
                List<Autodesk.Takeoff.Common.Data.Markup> tempNodes = new List<Autodesk.Takeoff.Common.Data.Markup>();
                string url = string.Empty;
                foreach (Autodesk.Takeoff.Common.Data.Markup node in markupNodes)
                {
                    url = node.URI;
                    if (url.Equals(CurrentSectionHref))
                    {
                        tempNodes.Add(node);
                    }
                    else
                    {
                        LazyActions.AddNode(node, SyncParam.Create);
                    }
                }

                if (tempNodes.Count > 0)
                {
                    mGeometryEditor.CreateDrawobject(tempNodes);
                }
            }
        }

        /// <summary>
        /// Creates the geometry of auto take-off markups.
        /// </summary>
        public void CreateAutoGeometryData(IList<Autodesk.Takeoff.Common.Data.Markup> markupNodes)
        {
            // Set once any viewer instance is created, so the canvas is refreshed a single time
            // after the loop.
            bool isCreatedTakeoff = false;
            string tempDir = string.Empty;
            string tempFile = string.Empty;
            // Counts files made in the current temp directory. It starts at 1, and a fresh
            // directory is requested when none exists yet or when the count passes 65000.
            int creationCount = 1;
            // Maps a markup's database id to its new node id for each saved markup whose id the
            // viewer changed, so all changes are written in one SetMarkupNodeIds call. Database
            // ids must be distinct among the nodes, because Dictionary.Add throws on a repeated
            // key.
            IDictionary<int, int> nodeIdCache = new Dictionary<int, int>();
            IList<IMarkup> modifyColorModelMarkupList = new List<IMarkup>();
            string url;
            foreach (Autodesk.Takeoff.Common.Data.Markup node in markupNodes)
            {
                if (node != null)
                {                   
                    url = node.URI;
                    if (url.Equals(CurrentSectionHref))
                    {
                        // On the shown section, model-section markups only recolor model segments,
                        // and only when model coloring is enabled; otherwise they are skipped
                        // without being queued.
                        if (node.IsOnModelSection)
                        {
                            if (this.TakeoffModelColorEnabled)
                            {
                                modifyColorModelMarkupList.Add(node);
                            }
                        }
                        else
                        {
                            long oldNodeID = node.NodeID;
                            long newNodeID = node.NodeID;

                            try
                            {
                                // Example: after 65000 successful creations creationCount is
                                // 65001, so the next markup starts a new directory and the count
                                // goes back to 1.
                                if (string.IsNullOrEmpty(tempDir) || (creationCount > 65000))
                                {
                                    creationCount = 1;
                                    DirectoryInfo dirInfo = Autodesk.Takeoff.Utilities.Common.TempFileManager.CreateQTOTempDirectory();
                                    // A missing temp directory, an IO or access error, or an empty
                                    // temp file name ends the whole loop. Any remaining markups
                                    // are neither created nor queued, but the model color, canvas
                                    // and node id steps below still run for the work already done.
                                    if ((dirInfo == null) || (string.IsNullOrEmpty(dirInfo.Name)))
                                    {
                                        break;
                                    }
                                    tempDir = dirInfo.FullName;
                                }

                                tempFile = Autodesk.Takeoff.Utilities.Common.TempFileManager.GetTempFileName(tempDir);                               
                            }
                            catch (IOException)
                            {
                                break;
                            }
                            catch (UnauthorizedAccessException)
                            {
                                break;
                            }
                            if (string.IsNullOrEmpty(tempFile))
                            {
                                break;
                            }

                            // The viewer reports the instance id it created through newNodeID, and
                            // a markup counts as created only when that id is positive.
                            if (CreateAutoTakeoffObject(node, tempFile, ref newNodeID))
                            {
                                // The new id is stored on the markup. For markups already saved
                                // (DataBaseId above zero), it is also recorded for the database
                                // update.
                                if (oldNodeID != newNodeID)
                                {
                                    // Node ids are kept as int, so the viewer's long id is
                                    // narrowed here.
                                    node.NodeID = (int)newNodeID;
                                    if (node.DataBaseId > 0)
                                    {
                                        nodeIdCache.Add(node.DataBaseId, node.NodeID);
                                    }
                                }
                                isCreatedTakeoff = true;
                                ++creationCount;
                            }
                        }
                        
                    }
                    else
                    {
                        // Markups for other sections, model-section ones included, are queued as
                        // Create.
                        LazyActions.AddNode(node, SyncParam.Create);
                    }
                }
            }

            // Model colors are applied and the model view refreshed before the 2D canvas update.
            if (modifyColorModelMarkupList.Count > 0)
            {
                this.SetModelColor(modifyColorModelMarkupList);
                this.UpdateModelSection();
            }
           
            if (isCreatedTakeoff)
            {
                mGeometryEditor.UpdateCanvas();
            }

            if (nodeIdCache.Count > 0)
            {
                // Writes all changed node ids to the active project's database in one call.
                GeometryDataInterface.SetMarkupNodeIds(mApplicationInstance.ActiveProject.ActiveDbConnection, nodeIdCache);
            }
        }

        /// <summary>
        /// Creates compare geometry data.
        /// </summary>
        public void CreateCompareGeometryData(IComparisonResult result)
        {
            if (result == null)
            {
                return;
            }

            // The first markup's URI decides for the whole result, so all markups of a comparison
            // result are taken to share one section, and the result must hold at least one markup.
            IMarkup mark = result.Markups[0];
            if (mark != null)
            {
                string url = mark.URI;

                if (url.Equals(CurrentSectionHref))
                {
                    mApplicationInstance.TakeoffCore.CompareProcessor.CreateCompareGeometry(result.Markups);
                }
                else
                {
                    // For a section that is not shown, each markup is queued as Create and its
                    // resource GUID is collected, so the compare processor can defer its own work
                    // for that href. Every markup must be a DifferenceItem for the GUID lookup.
                    IList<string> guids = new List<string>();
                    DifferenceItem diff = null;
                    foreach (IMarkup node in result.Markups)
                    {
                        LazyActions.AddNode(node, SyncParam.Create);

                        diff = node as DifferenceItem;
                        guids.Add(diff.ResourceGUID);
                    }

                    mApplicationInstance.TakeoffCore.CompareProcessor.LazyCreateCompare(guids, mark.URI);
                }
            }
        }

        /// <summary>
        /// Deletes geometry data.
        /// </summary>
        public void DeleteGeometryData(IMarkup markupNode, bool bUpdateCanvas)
        {
            // Null and model-section markups are ignored. On the shown section, only markups with
            // a positive NodeID have a draw object to delete, and any others are left alone;
            // deletes for other sections are queued.
            if ((markupNode != null) && !markupNode.IsOnModelSection)
            {
                string url = markupNode.URI;
                if (bUpdateCanvas)
                {
                    if (url.Equals(CurrentSectionHref))
                    {
                        if (markupNode.NodeID > 0)
                        {
                            mGeometryEditor.DeleteDrawobject(markupNode);
                        }
                    }
                    else
                    {
                        LazyActions.AddNode(markupNode, SyncParam.Delete);
                    }
                }    
            }
        }

        /// <summary>
        /// Deletes geometry data.
        /// </summary>
        public void DeleteGeometryData(IList<Autodesk.Takeoff.Common.Data.Markup> markupNodes, bool bUpdateCanvas)
        {
            if ((markupNodes == null) || (markupNodes.Count <= 0))
            {
                return;
            }

            if (bUpdateCanvas)
            {
                IList<IMarkup> removeNodes = new List<IMarkup>();
                // Shown-section markups without a positive NodeID have no 2D draw object. They go
                // to the model color traversal as deletions, which restores the segment's original
                // color unless another visible markup still colors it.
                IList<IMarkup> manualNodes = new List<IMarkup>();
                string url;
                foreach (IMarkup node in markupNodes)
                {
                    url = node.URI;
                    if (url.Equals(CurrentSectionHref))
                    {
                        if (node.NodeID >0)
                        {
                            removeNodes.Add(node);
                        }
                        else
                        {
                            manualNodes.Add(node);
                        }
                    }
                    else
                    {
                        LazyActions.AddNode(node, SyncParam.Delete);
                    }
                }
                if (removeNodes.Count > 0)
                {
                    mGeometryEditor.DeleteDrawobject(removeNodes);
                }
                if (manualNodes.Count > 0)
                {
                    UpdateModelColorByTraverseCurSection(null, manualNodes);
                    this.UpdateModelSection();
                }
            }
        }

        /// <summary>
        /// Updates the draw properties of the geometry.
        /// </summary>
        public void UpdateGeometryDrawProperties(IList<IMarkup> propertyChangingList)
        {
            if ((propertyChangingList == null) || (propertyChangingList.Count == 0))
            {
                return;
            }

            // Three batches are built: editor property updates for the shown section, database
            // draw-property writes for area markups, and model segment recolors.
            IList<IMarkup> porpertyChangedList = new List<IMarkup>();
            IList<IMarkup> visibleChangedList = new List<IMarkup>();
            IList<IMarkup> modifyColorModelMarkupList = new List<IMarkup>();

            string url;
            foreach (IMarkup node in propertyChangingList)
            {
                url = node.URI;
                if (url.Equals(CurrentSectionHref))
                {
                    // Every shown-section markup, model ones included, goes to the editor. Model
                    // ones also recolor their segment when model coloring is on.
                    porpertyChangedList.Add(node);

                    if (this.TakeoffModelColorEnabled && node.IsOnModelSection)
                    {
                        modifyColorModelMarkupList.Add(node);
                    }
                }
                else
                {
                    LazyActions.AddNode(node, SyncParam.Modify);
                }

                // Area markups that are not auto-takeoff have their draw properties written to the
                // database whatever their section.
                if (IsAreaMarkup(node) && !node.IsAutoTakeoff)
                {
                    visibleChangedList.Add(node);
                }
            }

            if (visibleChangedList.Count > 0)
            {
                mGeometryEditor.UpdateDbDrawProperties(visibleChangedList);
            }

            if (porpertyChangedList.Count > 0)
            {
                mGeometryEditor.UpdateGeometryDrawProperties(porpertyChangedList);
            }

            // Model colors are applied last, and the model view is refreshed once for the batch.
            if (modifyColorModelMarkupList.Count > 0)
            {
                this.UpdateModelGeometryDrawProperties(modifyColorModelMarkupList);
                this.UpdateModelSection();
            }
        }

        /// <summary>
        /// Updates the mark-up geometry properties.
        /// </summary>
        public void UpdateMarkupGeometryProperties(ICollection<IMarkup> propertyChangingList)
        {
            // Passes straight to the editor with no section check and no queuing.
            mGeometryEditor.UpdateMarkupDrawProperties(propertyChangingList);
        }

        /// <summary>
        /// Updates the draw properties of the geometry.
        /// </summary>
        public void UpdateGeometryDrawProperties(ITakeoffItem item)
        {
            // The item is both the entity whose takeoff objects are found and the parent whose
            // properties are copied.
            this.UpdateGeometryDrawProperties(item, item);
        }

        /// <summary>
        /// Updates the draw properties of the geometry.
        /// </summary>
        public void UpdateGeometryDrawProperties(ITakeoffEntity entity, ITakeoffItem newParent)
        {
            if ((entity == null) || (newParent == null))
            {
                return;
            }
            // Each markup of the entity's takeoff objects is overwritten with all of newParent's
            // draw properties and marked changed, and the whole list then goes through the
            // section-aware update above.
            IList<ITakeoffObject> takeoffObjectList = mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(entity);
            if ((takeoffObjectList == null) || (takeoffObjectList.Count == 0))
            {
                return;
            }

            IList<IMarkup> markupNodeList = new List<IMarkup>();
            foreach (ITakeoffObject takeoffObject in takeoffObjectList)
            {
                foreach (Autodesk.Takeoff.Common.Data.Markup node in takeoffObject.MarkupInstanceBrokerList)
                {
                    UpdateMarkupProperties(node, newParent);
                    markupNodeList.Add(node);
                }
            }
            this.UpdateGeometryDrawProperties(markupNodeList);
        }

        /// <summary>
        /// Copies geometry data for a markup node.
        /// </summary>
        public object CopyGeometryData(Autodesk.Takeoff.Common.Data.Markup node)
        {
            if (node == null)
            {
                return null;
            }

            // Reads the stored geometry for the markup's node id and URI from the database.
            // PasteGeometryData casts its argument back to this type.
            TakeoffGeomData geomData = GeometryFactory.Build(mApplicationInstance.ActiveProject.ActiveDbConnection, node.NodeID, node.URI, eMarkupType.Unknown);
            return geomData;
            
        }

        /// <summary>
        /// Pastes geometry data.
        /// </summary>
        public bool PasteGeometryData(object geomData, Autodesk.Takeoff.Common.Data.Markup node)
        {
            // A negative DataBaseId or a missing editor makes the paste fail before anything
            // changes.
            if ((geomData == null) || (node == null) || (node.DataBaseId < 0) || (mGeometryEditor == null))
            {
                return false;
            }
            // The argument must be a TakeoffGeomData such as CopyGeometryData returns, since the
            // cast throws for any other type.
            TakeoffGeomData tempData = (TakeoffGeomData)geomData;
            if (tempData == null)
            {
                return false;
            }


            tempData.Href = node.URI;
            string url = tempData.Href;
            // The pasted geometry is retargeted to the destination markup's section and given the
            // next free markup id there, and the markup takes the same id.
            int nextID = mGeometryEditor.GetNextMarkupId(url);
            tempData.MarkupId = nextID;
            node.NodeID = nextID;

            IDbConnection conn = mApplicationInstance.ActiveProject.ActiveDbConnection;
            IDictionary<int, int> nodeIdCache = new Dictionary<int, int>();
            nodeIdCache.Add(node.DataBaseId, nextID);
            // The id mapping is saved before the geometry. If saving it fails, false is returned
            // with node.NodeID already holding the new id and no geometry stored.
            bool bRet = GeometryDataInterface.SetMarkupNodeIds(conn, nodeIdCache);
            if (!bRet)
            {
                return false;
            }
            // Storing the geometry and updating database draw properties happen whatever the
            // section; only the drawing is deferred for sections not shown.
            tempData.Store(conn);

            IList<IMarkup> updateNodeList = new List<IMarkup>();
            updateNodeList.Add(node);
            mGeometryEditor.UpdateDbDrawProperties(updateNodeList);
            if (url.Equals(CurrentSectionHref))
            {
                mGeometryEditor.CreateDrawobject(node);
            }
            else
            {
                LazyActions.AddNode(node, SyncParam.Create);
            }
            return true;
        }

        /// <summary>
        /// Pastes auto take-off objects.
        /// </summary>
        public bool PasteAutoTakeoffObject(Autodesk.Takeoff.Common.Data.Markup node)
        {
            if (node == null)
            {
                return false;
            }
            // Wraps the markup in a one-item list for CreateAutoGeometryData. True is returned
            // whether or not the viewer created an instance.
            IList<Autodesk.Takeoff.Common.Data.Markup> markupNodes = new List<Autodesk.Takeoff.Common.Data.Markup>();
            markupNodes.Add(node);
            this.CreateAutoGeometryData(markupNodes);
            return true;
        }

        /// <summary>
        /// Duplicates mark-up nodes.
        /// </summary>
        public bool DuplicateGeometryData(IList<Autodesk.Takeoff.Common.Data.Markup> markupNodes, bool isRedo)
        {
            IDbConnection conn = mApplicationInstance.ActiveProject.ActiveDbConnection;
            List<Autodesk.Takeoff.Common.Data.Markup> tempNodes = new List<Autodesk.Takeoff.Common.Data.Markup>();
            List<Autodesk.Takeoff.Common.Data.Markup> autoTempNodes = new List<Autodesk.Takeoff.Common.Data.Markup>();

            string url;
            int nextID;
            foreach (Autodesk.Takeoff.Common.Data.Markup node in markupNodes)
            {
                // Model-section markups are not duplicated here.
                if (node.IsOnModelSection)
                {
                    continue;
                }
                // Auto-takeoff markups get NodeID 0 and are recreated through
                // CreateAutoGeometryData, which asks the viewer for a new instance id.
                if (node.IsAutoTakeoff)
                {
                    node.NodeID = 0;
                    autoTempNodes.Add(node);
                    continue;
                }

                url = node.URI;
                // Stored geometry is copied under the next free markup id unless isRedo is set, in
                // which case the NodeID the markup already carries is kept.
                if (!isRedo)
                {
                    nextID = mGeometryEditor.GetNextMarkupId(url);
                    GeometryDataInterface.DuplicateGeometryData(mApplicationInstance.ActiveProject.ActiveDbConnection, url, node.NodeID, node.DataBaseId, nextID);
                    node.NodeID = nextID;
                }
                if (url.Equals(CurrentSectionHref))
                {                                  
                    tempNodes.Add(node);
                }
                else
                {
                    LazyActions.AddNode(node, SyncParam.Create);
                }
           
            }
            

            // Manual duplicates on the shown section are drawn in one batch before the
            // auto-takeoff ones are created. The method always returns true.
            if (tempNodes.Count > 0)
            {
                mGeometryEditor.CreateDrawobject(tempNodes);
            }

            if (autoTempNodes.Count > 0)
            {
               this.CreateAutoGeometryData(autoTempNodes);
            }
            return true;
        }

        /// <summary>
        /// Updates the take-off measurement.
        /// </summary>
        public void UpdateTakeoffMeasurement(IList<IMarkup> markupNodes)
        {
            // Collects, per node id, the measurement text to show for auto-takeoff markups on the
            // shown section, then sends it all to the viewer in one call.
            Dictionary<int, string> nodeIDText = new Dictionary<int, string>();
            UnitOfMeasurement uom = mApplicationInstance.ActiveProject.DocumentManager.DisplayUnit;
            string url;
            string text;
            Autodesk.Takeoff.Common.Data.Markup markup;
            ITakeoffObject to;
            IValue val;
            foreach (IMarkup node in markupNodes)
            {
                // Only auto-takeoff markups are handled; all others, including those on other
                // sections, are skipped.
                if ((node == null) || !node.IsAutoTakeoff)
                {
                    continue;
                }
                url = node.URI;
                // Markups for other sections are queued as Modify and get no text now.
                if (!url.Equals(CurrentSectionHref))
                {
                    LazyActions.AddNode(node, SyncParam.Modify);
                    continue;
                }
                text = string.Empty;
                markup = node as Autodesk.Takeoff.Common.Data.Markup;
                if (markup != null)
                {
                    to = markup.TakeoffObject;
                    // Undefined and count objects keep an empty label. Others use the object's
                    // default dimension, converted from its own unit to the project's display unit
                    // with a unit type derived from the object type.
                    if ((to != null) && !(to is IUndefinedTakeoffObject) && !(to is ICountTakeoffObject))
                    {
                        if ((val = to.DefaultDimensionValue) != null)
                        {
                            text = Utilities.FormatOutputMeasurement.GetFormatedMeasurement(val.Value, val.UOM, uom, Utilities.FormatOutputMeasurement.EntityTypeToUnitType(to.Type));
                        }
                    }
                    // When two markups share a node id, the first one's text is kept.
                    if (!nodeIDText.ContainsKey(node.NodeID))
                    {
                        nodeIDText.Add(node.NodeID, text);
                    }
                }
            }

            if ((nodeIDText.Count > 0) && (mCompositeViewer != null))
            {
                mCompositeViewer.UpdateTakeoffObjMeasurement(nodeIDText);
            }
        }

        /// <summary>
        /// Retrive from the db the list of sections that need to be lazy loaded
        /// </summary>
        public IEnumerable<string> LazySections
        {
            get
            {
                // Forwards to the lazy queue, and reading it creates the queue if none exists.
                return LazyActions.LazySections();
            }
        }
       

        #region Private/Internal functions

        void mCompositeViewer_OnEndLoadItem(object sender, LoadItemEventArgs e)
        {
            // Section loads that happen before the editor is assigned do nothing, and their queued
            // actions stay queued.
            if (mGeometryEditor == null)
            {
                return;
            }
            MetricMonitor.Instance.Push(new MonitorItemTimer("Create Markups when load section: "));
            // Model sections are not handled here; their queue runs from LoadCurSectionModelColor
            // once the instance tree is available. Otherwise the queue for the shown href is
            // executed and then removed.
            if (e.ItemType.Equals(mSectionStr) && !CurrentSectionHref.Contains(mModelSectionStr))
            {
                Dictionary<IMarkup, SyncParam> tempNodes = LazyActions.GetLazyNodesByHref(CurrentSectionHref);
                if ((tempNodes != null) && (tempNodes.Count > 0))
                {
                    ExecuteLazyActions(tempNodes);
                    LazyActions.Remove(CurrentSectionHref);
                }
            }
            MetricMonitor.Instance.Pop();
        }

        void mCompositeViewer_OnUpdateUiItem(object sender, UIItemEventArgs e)
        {
            // Reacts only to the instance-tree-available signal. Before the project reaches the
            // Loaded state, model coloring is left to ProjectEventManager_Loaded.
            if((e.ItemName!=null)&&e.ItemName.ToString()=="INSTANCETREEAVAILABLE")
            {
                MetricMonitor.Instance.Push(new MonitorItemTimer("Set model color when instance tree is available"));
                if (mApplicationInstance.ActiveProject.State != TakeoffProjectState.Loaded)
                {
                    // The timer pushed above is popped on this early exit too, so pushes and pops
                    // on MetricMonitor stay paired.
                    MetricMonitor.Instance.Pop();
                    return;
                }
                
                this.LoadCurSectionModelColor();
                this.UpdateModelSection();
                MetricMonitor.Instance.Pop();
            }
        }
        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("Load Lazy: "));
            // A failed load only closes the timer.
            if (e.Failed)
            {
                MetricMonitor.Instance.Pop();
                return;
            }
            IDbConnection conn = mApplicationInstance.ActiveProject.ActiveDbConnection;
            // The editor must already exist from the begin-load event, and here it gets the loaded
            // project's connection.
            mGeometryEditor.DbConnection = conn;
            // Lazy markups are read back from the database one SyncParam at a time, in the order
            // Create, Modify, Delete, and each one found is put back into the queue.
            IList<SyncParam> list=new List<SyncParam>();
            list.Add(SyncParam.Create);
            list.Add(SyncParam.Modify);
            list.Add(SyncParam.Delete);
            IMarkup markup = null;
            
            ICollection<MarkupInfo>infos;
            foreach (SyncParam param in list)
            {
                infos=new Collection<MarkupInfo>();
                // The SyncParam value is passed as an int to select which stored actions to read.
                GeometryDataInterface.LoadLazyMarkups(conn, (int)param, ref infos);
                foreach (MarkupInfo info in infos)
                {
                    // Entries that no longer resolve to a markup come back null and are dropped.
                    markup = GetMarkup(info.DatabaseID, info.MarkupType, info.ObjectDbID, info.Href);
                    if (markup != null)
                    {
                        //for load project, the Create state is none,we should modify the markup, to reset the whole properties.
                        if (param == SyncParam.Modify)
                        {
                            // All four change flags are set, so the editor reapplies color, line
                            // width, lock and visibility when the queued Modify runs.
                            markup.Property.IsColorChanged = true;
                            markup.Property.IsLineWidthChanged = true;
                            markup.Property.IsLockChanged = true;
                            markup.Property.IsVisibleChanged = true;
                        }
                      
                        LazyActions.Load(markup, param);
                    }                   
                }
            }
            

            // The section shown at load time has its queue run at once, unless it is a model
            // section, which waits for the instance tree.
            if (!string.IsNullOrEmpty(CurrentSectionHref) && !CurrentSectionHref.Contains(mModelSectionStr))
            {
                Dictionary<IMarkup, SyncParam> tempNodes = LazyActions.GetLazyNodesByHref(CurrentSectionHref);
                if ((tempNodes != null) && (tempNodes.Count > 0))
                {
                    ExecuteLazyActions(tempNodes);
                    LazyActions.Remove(CurrentSectionHref);
                }
            }

            //clear the dangling data after pre-load
            MetricMonitor.Instance.PushTimer("delete entities");
            GeometryDataInterface.ClearDangledData(conn);
            MetricMonitor.Instance.Pop();

            MetricMonitor.Instance.PushTimer("delete object properties");
            // Drops the object properties table from the project database once the lazy data has
            // been loaded.
            SectionHandleInterface.DeleteObjectPropertiesTable(conn);            
            MetricMonitor.Instance.Pop();

            MetricMonitor.Instance.PushTimer("Update the canvas for locked or hidden markups");
            //make sure the take-off objects' graphs are shown correctly after loading the project
            IList<IMarkup> markupList = GetLockedAndHiddenMarkups();
            if (markupList.Count > 0)
            {
                UpdateGeometryDrawProperties(markupList);
            }
            MetricMonitor.Instance.Pop();

            MetricMonitor.Instance.PushTimer("update model color");
            // Model colors for the shown section come last, and only take effect when it is a
            // model section. The final Pop closes the outer timer pushed at the top.
            LoadCurSectionModelColor();
            this.UpdateModelSection();
            MetricMonitor.Instance.Pop();
            MetricMonitor.Instance.Pop();
        }

        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            // Dropping the queue, the loaded-section list and the color cache makes the next
            // project start empty. LazyActions rebuilds the queue on demand and the begin-load
            // event rebuilds the other two; the original colors held in the cache are not written
            // back to the segments here.
            mLazyActions = null;
            mLoadedSections.Clear();
            mLoadedSections = null;
            mTakeoffModelColorCache.Clear();
            mTakeoffModelColorCache = null;
        }

        void ProjectEventManager_Saving(object sender, ProjectCancelEventArgs e)
        {
            IDbConnection conn = mApplicationInstance.ActiveProject.ActiveDbConnection;
            // The stored lazy table is emptied before the in-memory queue is written, so the
            // database holds the queue as it is at save time.
            GeometryDataInterface.ClearLazyTable(conn);
            LazyActions.Save(conn);           
        }
        private void TakeoffEventManager_OnEntityMoved(object sender, MoveEntityEventArgs args)
        {

            // Only the old parent of the first moved entity is used, so all moved entities are
            // taken to share one old parent.
            if ((args == null) || (args.OldParent.Count == 0))
            {
                return;
            }
            ITakeoffItem newParent = args.NewParent as ITakeoffItem;
            ITakeoffItem oldParent = args.OldParent[args.MovedEntities[0]] as ITakeoffItem;
            if ((oldParent == null) || (newParent == null))
            {
                return;
            }

            // Only properties that differ between the old and new parent are copied, and markups
            // with no change flag set are left out of the update.
            IList<ITakeoffObject> takeoffObjectList = mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(args.MovedEntities);
            IList<IMarkup> markupNodeList = new List<IMarkup>();
            foreach (ITakeoffObject takeoffObject in takeoffObjectList)
            {
                foreach (Autodesk.Takeoff.Common.Data.Markup node in takeoffObject.MarkupInstanceBrokerList)
                {
                    if (ChangeMarkupProperties(node, newParent, oldParent))
                    {
                        markupNodeList.Add(node);
                    }
                }
            }

           
            this.UpdateGeometryDrawProperties(markupNodeList);

        }

        private void TakeoffEventManager_EntityPasting(object sender, PasteEntityEventArgs e)
        {
            ITakeoffItem newParent = e.NewParent as ITakeoffItem;
            ITakeoffObject past = e.PastedEntity as ITakeoffObject;
            if ((newParent == null) || (past == null))
            {
                return;
            }
            // Each pasted markup takes those of newParent's draw properties that differ from its
            // own. The result is not used, and no draw update is issued here.
            foreach (Autodesk.Takeoff.Common.Data.Markup node in past.MarkupInstanceBrokerList)
            {
                ChangeMarkupProperties(node, newParent);
            }
        }

        void TakeoffEventManager_EntitiesChanged(object sender, EntitiesChangedEventArgs e)
        {
            IList<ITakeoffEntity> changedList = e.ChangedEntities;
            if ((changedList == null) || (changedList.Count == 0))
            {
                return;
            }

            ITakeoffItem item;
            foreach (ITakeoffEntity entity in changedList)
            {
                // Only items are handled. For each one, the item's own properties are pushed onto
                // all markups of its takeoff objects.
                item = entity as ITakeoffItem;
                if (item != null)
                {
                    this.UpdateGeometryDrawProperties(item);
                }
            }
        }

        //change all mark-up properties with given takeoff item
        private bool ChangeMarkupProperties(Autodesk.Takeoff.Common.Data.Markup node, ITakeoffItem newParent)
        {
            // Each property is compared with the markup's current value and copied only when
            // different, setting the matching change flag. Colors are compared as ARGB ints.
            if (newParent.Color.ToArgb() != node.Property.Color)
            {
                node.Property.Color = newParent.Color.ToArgb();
                node.Property.IsColorChanged = true;
            }
            // Symbol type is copied only for count items, and symbol size only when the parent is
            // also a takeoff object.
            if ((newParent is ICountTakeoffItem) && (newParent.Symbol != node.Property.SymbolType))
            {
                node.Property.SymbolType = newParent.Symbol;
                node.Property.IsSymbolTypeChanged = true;
            }
            if ((newParent is ITakeoffObject) && (newParent.SymbolSize != node.Property.SymbolSize))
            {

                node.Property.SymbolSize = newParent.SymbolSize;
                node.Property.IsSymbolSizeChanged = true;
            }
            if (newParent.LineWidth != node.Property.LineWidth)
            {
                node.Property.LineWidth = newParent.LineWidth;
                node.Property.IsLineWidthChanged = true;
            }
            IAreaTakeoffItem areaItem = newParent as IAreaTakeoffItem;
            if (areaItem != null)
            {
                // An area parent makes sure the markup has a hatch, starting from no data, angle 0
                // and scale 1, before the parts are compared.
                if (node.Property.Hatch == null)
                {
                    node.Property.Hatch = new TakeoffHatch(null, 0d, 1d);
                }
                // A parent without a hatch leaves the markup's hatch as it is.
                if (areaItem.Hatch != null)
                {
                    if (areaItem.Hatch.Data != node.Property.Hatch.Data)
                    {
                        node.Property.Hatch.Data = areaItem.Hatch.Data;
                        node.Property.IsHatchChanged = true;
                    }
                    if (areaItem.Hatch.Angle != node.Property.Hatch.Angle)
                    {
                        node.Property.Hatch.Angle = areaItem.Hatch.Angle;
                        node.Property.IsHatchChanged = true;
                    }
                    if (areaItem.Hatch.Scale != node.Property.Hatch.Scale)
                    {
                        node.Property.Hatch.Scale = areaItem.Hatch.Scale;
                        node.Property.IsHatchChanged = true;
                    }
                }
            }

            // The result also reflects change flags set before this call, because this method only
            // sets flags and never clears them.
            bool hasChanged = (node.Property.IsColorChanged || node.Property.IsSymbolSizeChanged || node.Property.IsSymbolTypeChanged
                || node.Property.IsSymbolSizeChanged || node.Property.IsLineWidthChanged || node.Property.IsHatchChanged);
            return hasChanged;
        }

        //change all mark-up properties with given takeoff item
        private bool ChangeMarkupProperties(Autodesk.Takeoff.Common.Data.Markup node, ITakeoffItem newParent, ITakeoffItem oldParent)
        {


            // Properties are compared between the two parents rather than with the markup, so a
            // markup keeps a value of its own unless the parents differ in that property. Unlike
            // the two-argument form, symbol type and size are copied for any item kind.
            if (newParent.Color != oldParent.Color)
            {
                node.Property.Color = newParent.Color.ToArgb();
                node.Property.IsColorChanged = true;
            }
            if (newParent.Symbol != oldParent.Symbol)
            {
                node.Property.SymbolType = newParent.Symbol;
                node.Property.IsSymbolTypeChanged = true;
            }
            if (newParent.SymbolSize != oldParent.SymbolSize)
            {

                node.Property.SymbolSize = newParent.SymbolSize;
                node.Property.IsSymbolSizeChanged = true;
            }
            if (newParent.LineWidth != oldParent.LineWidth)
            {
                node.Property.LineWidth = newParent.LineWidth;
                node.Property.IsLineWidthChanged = true;
            }
            IAreaTakeoffItem newArea = newParent as IAreaTakeoffItem;
            IAreaTakeoffItem oldArea = oldParent as IAreaTakeoffItem;
            // The hatch is copied only when both parents are area items with hatches.
            if ((newArea != null) && (oldArea != null))
            {
                if (node.Property.Hatch == null)
                {
                    node.Property.Hatch = new TakeoffHatch(null, 0d, 1d);
                }
                if ((newArea.Hatch != null) && (oldArea.Hatch != null))
                {
                    if (newArea.Hatch.Data != oldArea.Hatch.Data)
                    {
                        node.Property.Hatch.Data = newArea.Hatch.Data;
                        node.Property.IsHatchChanged = true;
                    }
                    if (newArea.Hatch.Angle != oldArea.Hatch.Angle)
                    {
                        node.Property.Hatch.Angle = newArea.Hatch.Angle;
                        node.Property.IsHatchChanged = true;
                    }
                    if (newArea.Hatch.Scale != oldArea.Hatch.Scale)
                    {
                        node.Property.Hatch.Scale = newArea.Hatch.Scale;
                        node.Property.IsHatchChanged = true;
                    }
                }
            }

            bool hasChanged = (node.Property.IsColorChanged || node.Property.IsSymbolSizeChanged || node.Property.IsSymbolTypeChanged
                || node.Property.IsSymbolSizeChanged || node.Property.IsLineWidthChanged || node.Property.IsHatchChanged);
            return hasChanged;
        }
        //update all mark-up properties with given takeoff item
        private bool UpdateMarkupProperties(Autodesk.Takeoff.Common.Data.Markup node, ITakeoffItem newParent)
        {
            // Color and line width are copied and flagged unconditionally, so the result is always
            // true.
            node.Property.Color = newParent.Color.ToArgb();
            node.Property.IsColorChanged = true;
            // Symbol type and size are copied only for count items.
            if (newParent is ICountTakeoffItem)
            {
                node.Property.SymbolType = newParent.Symbol;
                node.Property.IsSymbolTypeChanged = true;
                node.Property.SymbolSize = newParent.SymbolSize;
                node.Property.IsSymbolSizeChanged = true;

            }
            node.Property.LineWidth = newParent.LineWidth;
            node.Property.IsLineWidthChanged = true;
            IAreaTakeoffItem area = newParent as IAreaTakeoffItem;
            if (area != null)
            {
                if (node.Property.Hatch == null)
                {
                    node.Property.Hatch = new TakeoffHatch(null, 0d, 1d);
                }
                // Hatch data, angle and scale are copied together when the area item has a hatch.
                if (area.Hatch != null)
                {
                    node.Property.Hatch.Data = area.Hatch.Data;
                    node.Property.IsHatchChanged = true;
                    node.Property.Hatch.Angle = area.Hatch.Angle;
                    node.Property.IsHatchChanged = true;
                    node.Property.Hatch.Scale = area.Hatch.Scale;
                    node.Property.IsHatchChanged = true;
                }

            }
            bool hasChanged = (node.Property.IsColorChanged || node.Property.IsSymbolSizeChanged || node.Property.IsSymbolTypeChanged
                || node.Property.IsSymbolSizeChanged || node.Property.IsLineWidthChanged || node.Property.IsHatchChanged);
            return hasChanged;
        }

        private void mInteropMediator_OnProjectBeginLoad(object sender, TakeoffGeometryEditorEventArgs e)
        {
            // The editor comes from the mediator at the start of each project load and replaces
            // any earlier one.
            mGeometryEditor = e.GeometryEditor;
            if (mApplicationInstance != null)
            {
                // The model color setting is re-read here, so each load uses the current settings.
                mTakeoffModelColorEnabled = mApplicationInstance.TakeoffSettings.TakeoffModelColorEnabled;
            }
            // The cache and the loaded-section list are created only if missing. After a close
            // they were set to null, so they are rebuilt here.
            if (mTakeoffModelColorCache == null)
            {
                mTakeoffModelColorCache = new Dictionary<string, Dictionary<long, string>>();
            }

            if (mLoadedSections == null)
            {
                mLoadedSections = new List<string>();
            }
        }

        private bool CreateAutoTakeoffObject(Autodesk.Takeoff.Common.Data.Markup node, string tempFileName, ref long instanceId)
        {
            string sectionName = node.URI;
            // The viewer instance is created for the takeoff object's node id in the markup's
            // section, and the label passed is always empty.
            long nodeId = node.ObjectNodeID;
            long color = node.Property.Color;
            // Reverses the byte order of the stored color. Example: 0xFF112233 held as a negative
            // long becomes 0x332211FF, because the sign-extended high bits fall outside the masks
            // and only the four low bytes move.
            long colorArgb = ((color & 0xFF) << 24) | ((color << 8 ) & 0xFF0000L) | ((color >> 8) & 0xFF00L) | ((color >> 24) & 0xFFL);
            string strLabel = string.Empty;
            bool visible = node.Property.Visible;
            bool locked = node.Property.Locked;
           
            ITakeoffObject taObj = node.TakeoffObject;
            // CreateAutoTakeoffInstance must run on the viewer's thread. From another thread it is
            // called synchronously through Invoke, and the id written to the ref parameter is read
            // back from args[7], the element passed for it.
            if (mCompositeViewer.InvokeRequired)
            {
                if (mInvoker == null)
                {
                    mInvoker = new CreateMarkupInvoker(mCompositeViewer.CreateAutoTakeoffInstance);
                }
                object[] args = new object[] { sectionName, nodeId, colorArgb, visible, locked, strLabel, tempFileName, instanceId };
                mCompositeViewer.Invoke(mInvoker, args);
                instanceId = (long)args[7];
            }
            else
            {
                mCompositeViewer.CreateAutoTakeoffInstance(sectionName, nodeId, colorArgb, visible, locked, strLabel, tempFileName, ref instanceId);
            }

            // A positive instance id is the only success signal; zero or negative means no
            // instance was created.
            if (instanceId > 0)
            {
                return true;
            }
            return false;

        }

        private void ExecuteLazyActions(Dictionary<IMarkup,SyncParam> nodes)
        {
            // Sorts the queued actions for one section into buckets, then runs them in a fixed
            // order: deletes, manual creates, comparison creates, auto-takeoff creates, property
            // modifications, and finally model color changes.
            MetricMonitor.Instance.WriteInfo("Lazy node count:"+nodes.Count);
            // The queue is a dictionary keyed by markup, so each markup brings exactly one action.
            Dictionary<IMarkup, SyncParam>.Enumerator it = nodes.GetEnumerator();
            IList<IMarkup> deleteDatas = new List<IMarkup>();
            IList<Autodesk.Takeoff.Common.Data.Markup> createRelatedDatas = new List<Autodesk.Takeoff.Common.Data.Markup>();
            IList<Autodesk.Takeoff.Common.Data.Markup> createNoneRelatedDatas = new List<Autodesk.Takeoff.Common.Data.Markup>();
            IList<IMarkup> createCompareDatas = new List<IMarkup>();
            IList<IMarkup> modifyDataProperties = new List<IMarkup>();
            IList<Autodesk.Takeoff.Common.Data.Markup> modifyData = new List<Autodesk.Takeoff.Common.Data.Markup>();
            IList<IMarkup> deleteModelColorDatas = new List<IMarkup>();
            IList<IMarkup> modifyModelColorDatas = new List<IMarkup>();
            Autodesk.Takeoff.Common.Data.Markup temp;

            while (it.MoveNext())
            {
                KeyValuePair<IMarkup, SyncParam> item = it.Current;
                if (item.Equals(null))
                {
                    return;
                }

                if (item.Value.Equals(SyncParam.Create))
                {
                    // Creates are split three ways: sheet comparison markups go to the compare
                    // processor, auto-takeoff markups to CreateAutoGeometryData, and all others to
                    // the editor.
                    if (item.Key.MarkupType == MarkupType.SheetCompare)
                    {
                        createCompareDatas.Add(item.Key);
                    }
                    else
                    {
                        temp = item.Key as Autodesk.Takeoff.Common.Data.Markup;
                        if (item.Key.IsAutoTakeoff)
                        {
                            createRelatedDatas.Add(temp);
                        }
                        else
                        {
                            createNoneRelatedDatas.Add(temp);
                        }
                    }
                }
                else if (item.Value.Equals(SyncParam.Delete))
                {
                    // Deletes of model-section markups become color restores when model coloring
                    // is on, and are dropped otherwise.
                    if (!item.Key.IsOnModelSection)
                    {
                        deleteDatas.Add(item.Key);
                    }
                    else if (this.TakeoffModelColorEnabled)
                    {
                        deleteModelColorDatas.Add(item.Key);
                    }
                }
                else if (item.Value.Equals(SyncParam.Modify))
                {
                    if (item.Key.MarkupType == MarkupType.SheetCompare)
                    {
                        // For sheet comparison markups the visibility flag is cleared, so the
                        // modify does not reapply their visibility.
                        item.Key.Property.IsVisibleChanged = false;
                    }
                    if (!item.Key.IsOnModelSection)
                    {
                        modifyDataProperties.Add(item.Key);
                    }
                    else if (this.TakeoffModelColorEnabled)
                    {
                       temp= item.Key as Autodesk.Takeoff.Common.Data.Markup;
                       if (temp!=null)
                       {
                           modifyModelColorDatas.Add(item.Key);
                       }
                    }
                    // Area markups that are not auto-takeoff also go to ModifyDrawobject, but only
                    // when the property-modify list is non-empty.
                    if (IsAreaMarkup(item.Key) && !item.Key.IsAutoTakeoff)
                    {
                        Autodesk.Takeoff.Common.Data.Markup tempMarkup = item.Key as Autodesk.Takeoff.Common.Data.Markup;
                        modifyData.Add(tempMarkup);
                    }
                }
            }

            if (deleteDatas.Count > 0)
            {
                MetricMonitor.Instance.PushTimer("Delete 2d node count:" + deleteDatas.Count);
                mGeometryEditor.DeleteDrawobject(deleteDatas);
                MetricMonitor.Instance.Pop();
            }
            if (createNoneRelatedDatas.Count > 0)
            {
                MetricMonitor.Instance.PushTimer("Create manual node count:" + createNoneRelatedDatas.Count);
                mGeometryEditor.CreateDrawobject(createNoneRelatedDatas);
                MetricMonitor.Instance.Pop();
            }
            if (createCompareDatas.Count > 0)
            {
                MetricMonitor.Instance.PushTimer("Create compare node count:" + createCompareDatas.Count);
                mApplicationInstance.TakeoffCore.CompareProcessor.CreateCompareGeometry(createCompareDatas);
                MetricMonitor.Instance.Pop();
            }
            if (createRelatedDatas.Count > 0)
            {
                MetricMonitor.Instance.PushTimer("Create auto node count:" + createRelatedDatas.Count);
                this.CreateAutoGeometryData(createRelatedDatas);
                MetricMonitor.Instance.Pop();
            }
            if (modifyDataProperties.Count > 0)
            {
                MetricMonitor.Instance.PushTimer("Modify 2d Markup count:" + modifyDataProperties.Count);
                mGeometryEditor.UpdateGeometryDrawProperties(modifyDataProperties);
                if (modifyData.Count > 0)
                {
                    mGeometryEditor.ModifyDrawobject(modifyData);
                }
                MetricMonitor.Instance.Pop();
            }

            // Model-section modifies and deletes share one scan of the shown section, followed by
            // a single view update.
            if ((modifyModelColorDatas.Count > 0) || (deleteModelColorDatas.Count > 0))
            {
                this.UpdateModelColorByTraverseCurSection(modifyModelColorDatas, deleteModelColorDatas);
                this.UpdateModelSection();
            }
        }

        private IMarkup GetMarkup(int dbId, int markupType)
        {
            IDbConnection conn = mApplicationInstance.ActiveProject.ActiveDbConnection;
            int id = 0;
            int nodeId = 0;
            string href = null;

            // Reads the object id, node id and href for the database id first, then resolves them
            // as the four-argument overload does: type 0 searches the takeoff object's markups,
            // type 1 the comparison result's markups, each matched by database id.
            if (!GeometryDataInterface.GetMarkupInfoByDbId(conn, dbId, markupType, ref id, ref nodeId, ref href))
            {
                return null;
            }
            if (markupType == 0)
            {
                ITakeoffEntity entity = mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(id);
                ITakeoffObject entityObj = entity as ITakeoffObject;
                if (entityObj != null)
                {
                    foreach (Autodesk.Takeoff.Common.Data.Markup itemForCheck in entityObj.MarkupInstanceBrokerList)
                    {
                        if (itemForCheck.DataBaseId == dbId)
                        {
                         
                            return itemForCheck;
                        }
                    }
                }
                else
                {
                    // When the id names no takeoff object, a new standalone Markup is built from
                    // the database values.
                    return new Autodesk.Takeoff.Common.Data.Markup(null, href, nodeId, id);
                }
                
            }
            else if (markupType == 1)
            {
                IComparisonResult result = mApplicationInstance.TakeoffCore.CompareProcessor.GetResult(href, id);
                if (result != null)
                {
                    foreach (IMarkup itemForCheck in result.Markups)
                    {
                        if (itemForCheck.DataBaseId == dbId)
                        {
                            
                            return itemForCheck;
                        }
                    }
                }
                else
                {
                    return new Autodesk.Takeoff.Common.Data.Markup(null, href, nodeId, 0);
                }
            }

            return null;
        }

        private IMarkup GetMarkup(int dbId, int markupType, int objectId, string href)
        {
            // Type 0 markups belong to a takeoff object and are found among its markups by
            // database id. If the object exists but no markup matches, null is returned.
            if (markupType == 0)
            {
                ITakeoffEntity entity = mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(objectId);
                ITakeoffObject entityObj = entity as ITakeoffObject;
                if (entityObj != null)
                {
                    foreach (Autodesk.Takeoff.Common.Data.Markup itemForCheck in entityObj.MarkupInstanceBrokerList)
                    {
                        if (itemForCheck.DataBaseId == dbId)
                        {

                            return itemForCheck;
                        }
                    }
                }
                else
                {
                    // When objectId names no takeoff object, the node id and href are read from
                    // the database and a new Markup is built from them; the stored href is used,
                    // not the href argument.
                    int id = 0;
                    int nodeId = 0;
                    string markupHref = null;
                    if (!GeometryDataInterface.GetMarkupInfoByDbId(mApplicationInstance.ActiveProject.ActiveDbConnection, dbId, markupType, ref id, ref nodeId, ref markupHref))
                    {
                        return null;
                    }
                    return new Autodesk.Takeoff.Common.Data.Markup(null, markupHref, nodeId, objectId);
                }

            }
            else if (markupType == 1)
            {
                // Type 1 markups belong to a comparison result looked up by href and object id.
                // Without such a result, a new Markup with object id 0 is built from the database
                // values.
                IComparisonResult result = mApplicationInstance.TakeoffCore.CompareProcessor.GetResult(href, objectId);
                if (result != null)
                {
                    foreach (IMarkup itemForCheck in result.Markups)
                    {
                        if (itemForCheck.DataBaseId == dbId)
                        {

                            return itemForCheck;
                        }
                    }
                }
                else
                {
                    int id = 0;
                    int nodeId = 0;
                    string markupHref = null;
                    if (!GeometryDataInterface.GetMarkupInfoByDbId(mApplicationInstance.ActiveProject.ActiveDbConnection, dbId, markupType, ref id, ref nodeId, ref markupHref))
                    {
                        return null;
                    }
                    return new Autodesk.Takeoff.Common.Data.Markup(null, markupHref, nodeId, 0);
                }
            }

            // Any other markup type resolves to null.
            return null;
        }

        /// <summary>
        /// Get all locked and hidden mark-ups in all sections.
        /// </summary>
        private IList<IMarkup> GetLockedAndHiddenMarkups()
        {
            IList<IMarkup> ret = new List<IMarkup>();          
            // Starts from the root entity, so takeoff objects in every section are included.
            ITakeoffEntity parent = mApplicationInstance.ActiveProject.EntityProcessor.RootEntity;                        
            IList<ITakeoffObject> takeoffObjectList = mApplicationInstance.ActiveProject.EntityProcessor.GetLockedAndHiddenTakeoffObjects(parent);
            IList<Autodesk.Takeoff.Common.Data.Markup> markupNodeList;
            foreach (ITakeoffObject takeoffObject in takeoffObjectList)
            {
                markupNodeList = takeoffObject.MarkupInstanceBrokerList;
                foreach (Autodesk.Takeoff.Common.Data.Markup node in markupNodeList)
                {
                    // Lock and visibility flags are set from the owning object, and every markup
                    // of each returned object is added even when neither flag is set.
                    if (takeoffObject.Locked)
                    {
                        node.Property.IsLockChanged = true;
                    }
                    if (!takeoffObject.Visible)
                    {
                        node.Property.IsVisibleChanged = true;
                    }
                    ret.Add(node);
                }
            }

            return ret;
        }

        /// <summary>
        /// Whether the markup is an area object's: this version's markups name no area kind.
        /// </summary>
        private static bool IsAreaMarkup(IMarkup node)
        {
            Autodesk.Takeoff.Common.Data.Markup markup = node as Autodesk.Takeoff.Common.Data.Markup;
            return (markup != null) && (markup.TakeoffObject is IAreaTakeoffObject);
        }

        private bool IsSectionFirstLoaded(string sectionStr)
        {
          // True while the href is not in the loaded list. The list exists only between project
          // begin-load and close.
          return !mLoadedSections.Contains(sectionStr);                  
        }

        private string CurrentSectionHref
        {
            get
            {
                // Read from the instance editor on each access, so it follows section switches.
                return mApplicationInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            }
        }

        internal LazyCache LazyActions
        {
            get
            {
                // Created on first access, including after a project close has dropped the
                // previous queue.
                if (mLazyActions == null)
                {
                    mLazyActions = new LazyCache();
                }
                return mLazyActions;
            }
        }

        private bool TakeoffModelColorEnabled
        {
            get
            {
                return mTakeoffModelColorEnabled;
            }
        }

        private void LoadCurSectionModelColor()
        {
            // Acts only when the shown section is a model section and model coloring is enabled.
            if (CurrentSectionHref.Contains(mModelSectionStr))
            {
                if (this.TakeoffModelColorEnabled)
                {
                    // On the first visit to a section, each visible markup of its takeoff objects
                    // whose URI appears in the current href colors its segment. The href is
                    // recorded first, so later calls skip this pass.
                    if (this.IsSectionFirstLoaded(CurrentSectionHref))
                    {
                        mLoadedSections.Add(CurrentSectionHref);
                        IList<string> hrefList = new List<string>();
                        hrefList.Add(CurrentSectionHref);
                        IList<ITakeoffEntity> curSecTakeoffEnityList = new List<ITakeoffEntity>();
                        mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(hrefList, ref curSecTakeoffEnityList);
                        ITakeoffObject curSecTakeoffObject;
                        foreach (ITakeoffEntity entity in curSecTakeoffEnityList)
                        {
                            curSecTakeoffObject = entity as ITakeoffObject;
                            if (curSecTakeoffObject != null)
                            {
                                foreach (Autodesk.Takeoff.Common.Data.Markup node in curSecTakeoffObject.MarkupInstanceBrokerList)
                                {
                                    // Contains is a substring test: a markup matches when its URI
                                    // appears anywhere inside the current href.
                                    if (CurrentSectionHref.Contains(node.URI) && node.Property.Visible)
                                    {
                                        SetModelColor(node);
                                    }
                                }                             
                            }
                        }                        
                    }
                    // Queued model-section actions are run on every call, not only the first, and
                    // are then removed.
                    Dictionary<IMarkup, SyncParam> tempNodes = LazyActions.GetLazyNodesByHref(CurrentSectionHref);
                    if ((tempNodes != null) && (tempNodes.Count > 0))
                    {
                        ExecuteLazyActions(tempNodes);
                        LazyActions.Remove(CurrentSectionHref);
                    }
                }
            }
        }

        private void SetbackModelColor(int segmentID, string originalColorStr)
        {           
            // Writes back the color string that SetModelColor captured before the segment was
            // first recolored.
            mCompositeViewer.SetColorBySegmentID(segmentID, originalColorStr, false);
        }

        private void SetModelColor(Autodesk.Takeoff.Common.Data.Markup markup)
        {           
            // The per-section cache for the current href is created on first use.
            if (!mTakeoffModelColorCache.ContainsKey(CurrentSectionHref))
            {
                mTakeoffModelColorCache.Add(CurrentSectionHref, new Dictionary<long, string>());
            }
            // The takeoff object's node id names the model segment to recolor. It is narrowed to
            // int for the viewer call and used as the cache key.
            int takeoffObjNodeId = (int)(markup.ObjectNodeID);
            Dictionary<long, string> innerCache = mTakeoffModelColorCache[CurrentSectionHref];            
              
            // The segment's color is captured only the first time, so repeated recolors keep the
            // original for a later restore.
            if (!innerCache.ContainsKey(takeoffObjNodeId))
            {
                string originalColorStr = mCompositeViewer.GetColorBySegmentID(takeoffObjNodeId);             
                innerCache.Add(takeoffObjNodeId, originalColorStr);
            }

            // Hidden markups still get the original color recorded, but do not recolor the
            // segment.
            if (markup.Property.Visible)
            {
                mCompositeViewer.SetColorBySegmentID(takeoffObjNodeId, Color.FromArgb(markup.Property.Color), true);
            }                  
        }

        private void SetModelColor(IList<IMarkup> modifyColorModelMarkupList)
        {                      
            Autodesk.Takeoff.Common.Data.Markup markup;
            foreach (IMarkup node in modifyColorModelMarkupList)
            {
               
                // Entries that are not Markup instances are skipped.
                markup = node as Autodesk.Takeoff.Common.Data.Markup;
                if (markup != null)
                {
                    SetModelColor(markup);
                }
            }
        }

        private void UpdateModelSection()
        {           
            // From a non-UI thread, the view update is posted with BeginInvoke and this returns
            // before it runs; on the UI thread it runs at once.
            if (mApplicationInstance.TakeoffForm.Form.InvokeRequired)
            {
               MethodInvoker mi=new MethodInvoker(mCompositeViewer.UpdateView);
               mApplicationInstance.TakeoffForm.Form.BeginInvoke(mi, null);               
            }
            else
            {
                mCompositeViewer.UpdateView();
            }
        }

        private void UpdateModelGeometryDrawProperties(IList<IMarkup> markupNodes)
        {
            IList<IMarkup> deleteNodeList = new List<IMarkup>(); 
           
            // Visible markups recolor their segment. Hidden ones go to the scan, which recolors
            // the segment from another visible markup of the same object or restores its original
            // color.
            foreach (IMarkup node in markupNodes)
            {
                if (node.Property.Visible)
                {
                    Autodesk.Takeoff.Common.Data.Markup markup = node as Autodesk.Takeoff.Common.Data.Markup;
                    if (markup != null)
                    {
                        SetModelColor(markup);
                    }                   
                }
                else
                {
                    deleteNodeList.Add(node);
                }
            }

            if (deleteNodeList.Count > 0)
            {
                UpdateModelColorByTraverseCurSection(deleteNodeList, null);
            }
        }

        private void UpdateModelColorByTraverseCurSection(IList<IMarkup> modifyMarkupNodes, IList<IMarkup> deletingMarkupNodes)
        {
            // Recomputes the color of each model segment touched by the given markups. Each
            // affected object node id starts with no winner, a scan of the shown section's visible
            // markups picks one per id, ids with a winner are recolored, and ids without one get
            // their original color back and leave the cache.
            IList<IMarkup> deleteMarkupNodes = new List<IMarkup>();
            Dictionary<long, Autodesk.Takeoff.Common.Data.Markup> objectNodeIdCache = new Dictionary<long, Autodesk.Takeoff.Common.Data.Markup>();

            // Either list may be null.
            if(modifyMarkupNodes!=null)
            {
                Autodesk.Takeoff.Common.Data.Markup temp;
                foreach (IMarkup node in modifyMarkupNodes)
                {
                    temp = node as Autodesk.Takeoff.Common.Data.Markup;
                    if (temp!=null&&!objectNodeIdCache.ContainsKey(temp.ObjectNodeID))
                    {
                        objectNodeIdCache.Add(temp.ObjectNodeID, null);
                    }
                }

            }

            if(deletingMarkupNodes!=null)
            {
                Autodesk.Takeoff.Common.Data.Markup temp;
                foreach (IMarkup node in deletingMarkupNodes)
                {
                    temp = node as Autodesk.Takeoff.Common.Data.Markup;
                    if (temp != null)
                    {
                        // Visible markups being deleted are hidden during the scan, so they cannot
                        // count as still coloring their segment; they are made visible again
                        // afterwards.
                        if (node.Property.Visible)
                        {
                            node.Property.Visible = false;
                            deleteMarkupNodes.Add(node);                          
                        }
                        if (!objectNodeIdCache.ContainsKey(temp.ObjectNodeID))
                        {
                            objectNodeIdCache.Add(temp.ObjectNodeID, null);
                        }
                    }
                }
            }

           
             IList<string> hrefList = new List<string>();
             hrefList.Add(CurrentSectionHref);
             IList<ITakeoffEntity> curSecTakeoffEnityList = new List<ITakeoffEntity>();
             mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(hrefList, ref curSecTakeoffEnityList);       

             ITakeoffObject curSecTakeoffObject;
             foreach (ITakeoffEntity entity in curSecTakeoffEnityList)
             {
                 curSecTakeoffObject = entity as ITakeoffObject;
                 if (curSecTakeoffObject != null)
                 {
                     foreach (Autodesk.Takeoff.Common.Data.Markup node in curSecTakeoffObject.MarkupInstanceBrokerList)
                     {
                         // When several visible markups share an object node id, the last one
                         // found supplies the color. Example: markups A and B color object 7 and A
                         // is deleted, so A is hidden, B is found and object 7 takes B's color.
                         // Had B been hidden too, object 7 would get its cached original color
                         // back.
                         if (CurrentSectionHref.Contains(node.URI) && objectNodeIdCache.ContainsKey(node.ObjectNodeID) && node.Property.Visible)
                         {
                             objectNodeIdCache[node.ObjectNodeID] = node;
                         }
                     }                    
                 }
             }  

            // Visibility is restored whatever the outcome, so a deletion leaves the markup's own
            // Visible value unchanged.
            foreach (IMarkup node in deleteMarkupNodes)
            {
                node.Property.Visible = true;
            }

            Dictionary<long, string> innerCache = null;
            // The cache must exist. When it has no entry for the section, ids without a winner are
            // left unchanged.
            if (mTakeoffModelColorCache.ContainsKey(CurrentSectionHref))
            {
                innerCache = mTakeoffModelColorCache[CurrentSectionHref];
            }           
            foreach (long id in objectNodeIdCache.Keys)
            {
                if (objectNodeIdCache[id] == null)
                {
                    // A segment is restored only when its original color was captured. Removing
                    // the entry means a later recolor captures the color again.
                    if ((innerCache != null) && innerCache.ContainsKey(id))
                    {
                        SetbackModelColor((int)id, innerCache[id]);
                        innerCache.Remove(id);
                    }
                }
                else
                {
                    SetModelColor(objectNodeIdCache[id]);
                }
            }
        }
        #endregion // end region
    }
}
