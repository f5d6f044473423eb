/*
 * Keeps the takeoff selection set and the viewer's markup pick list in step, in both directions.
 * When the selection set changes, the matching markups on the current section are picked in the
 * viewer. When the viewer reports a native selection, each picked instance is resolved to an
 * observable and the selection set is replaced. Two lock flags stop each direction from
 * re-entering the other while it applies its own change. The processor also clears the selection
 * when the project closes and opens properties for an instance when the viewer asks.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events.Markups;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Selection
{
    // Inside Autodesk.Takeoff.Core, 'Utilities' would name the core's own Utilities namespace.
    using Utilities = Autodesk.Takeoff.Utilities;

    /// <summary>
    /// Event subscriptions are made in the constructor, so the processor starts syncing as soon as
    /// it is created.
    /// </summary>
    public class TakeoffSelectionProcessor
    {
        #region Fields

        private ITakeoffInstance mApplicationInstance;
        private CompositeViewer mCompositeViewer;

        private TakeoffEntityMediator mInteropMediator;

        private ITakeoffSelectionSet mTakeoffSelectionSet;

        /// <summary>
        /// mbLockNativetoManage is set while a viewer selection is pushed into the selection set,
        /// and mbLockManagetoNative while the selection set is pushed into the viewer. Each handler
        /// returns at once while the other handler's flag is set.
        /// </summary>
        private bool mbLockNativetoManage;
        private bool mbLockManagetoNative;

        #endregion

        #region Constructor

        /// <summary>
        /// Both arguments must be non-null, and the viewer must already have its
        /// TakeoffEntityMediator, because the constructor dereferences it immediately.
        /// </summary>
        public TakeoffSelectionProcessor(ITakeoffInstance appInstance, CompositeViewer compositeViewer)
        {
            mApplicationInstance = appInstance;
            mCompositeViewer = compositeViewer;

            mInteropMediator = mCompositeViewer.TakeoffEntityMediator;

            mInteropMediator.OnTakeoffInstanceSelectionChanged += new EventHandler<TakeoffInstanceSelectionChangedEventArgs>(mInteropMediator_OnTakeoffInstanceSelectionChanged);
            mInteropMediator.OnShowProperty += new EventHandler<TakeoffInstanceShowPropertyEventArgs>(mInteropMediator_OnShowProperty);

            mApplicationInstance.TakeoffCore.ProjectEventManager.Closing += new EventHandler<ProjectCancelEventArgs>(ProjectEventManager_Closing);

            mTakeoffSelectionSet = mApplicationInstance.TakeoffCore.SelectionSet;
            mTakeoffSelectionSet.SelectionChanged += new EventHandler<ObservablesSelectedEventArgs>(mTakeoffSelectionSet_SelectionChanged);
        }

        #region Event Handler
        void ProjectEventManager_Closing(object sender, ProjectCancelEventArgs e)
        {
            // Clearing here means the next project does not start with entities left selected from
            // the closing one.
            mTakeoffSelectionSet.ClearSelection();
        }

        #endregion // Event Handler

        #endregion
  
        //Object Browser
        void mInteropMediator_OnShowProperty(object sender, TakeoffInstanceShowPropertyEventArgs e)
        {
            // The instance is resolved by node id plus URI. If no takeoff object matches, for
            // example a legend or a plain markup, nothing is shown.
            ITakeoffObject takeoffObject;
            MTakeoffMarkupInstance inst = e.Instance;
            mApplicationInstance.TakeoffCore.TakeoffEntityDbHelper.QuickGetTakeoffObject(inst.NodeID, inst.URI, out takeoffObject);
            if (takeoffObject != null)
            {
                mApplicationInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.ShowPropertiesCmd, new TakeoffEntityContext(takeoffObject));
            }
        }

        //Compoiste Data Folder Browser
        void mTakeoffSelectionSet_SelectionChanged(object sender, ObservablesSelectedEventArgs e)
        {
            // This change came from the viewer handler below, so pushing it back to the viewer is
            // skipped.
            if (mbLockNativetoManage)
            {
                return;
            }
            // Set before touching the editor, so that a selection event raised by Pick is ignored
            // by the viewer-side handler.
            mbLockManagetoNative = true;
            
            ITakeoffInstanceEditor editor = mApplicationInstance.TakeoffCore.TakeoffInstanceEditor;
            if (editor == null)
            {
                // The lock must be released on this early exit too; otherwise every later viewer
                // selection would be ignored.
                mbLockManagetoNative = false;
                return;
            }
            MetricMonitor.Instance.WriteInfo(@"SelectionChanged", @"Count:" + e.SelectedItems.Count);
            // The pick list is rebuilt from scratch, so an empty selection leaves nothing picked
            // once Pick runs.
            editor.ClearPickList();
            foreach (Observable observable in e.SelectedItems)
            {
                // Only takeoff objects carry markups. Zones, legends and other observables in the
                // selection are not sent to the viewer.
                ITakeoffObject takeoffObj = observable as ITakeoffObject;
                if (takeoffObj != null)
                {
                    foreach (Markup markup in takeoffObj.MarkupInstanceBrokerList)
                    {
                        // Markups on other sections are skipped. An object drawn on sections A and
                        // B, viewed on A, picks only its A markup.
                        if (markup.URI != mCompositeViewer.CurrentSectionHref)
                        {
                            continue;
                        }
                        editor.AddMarkupToPickList(markup);
                    }
                }
            }
            editor.Pick();

            mbLockManagetoNative = false;
        }

        void mInteropMediator_OnTakeoffInstanceSelectionChanged(object sender, TakeoffInstanceSelectionChangedEventArgs e)
        {
            if (mbLockManagetoNative)
            {
                return;
            }
            mbLockNativetoManage = true;
            List<Observable> selectedObservables = new List<Observable>();
            // Each viewer instance becomes at most one observable. A stored takeoff object is
            // preferred. Otherwise the instance type decides between a new ADR markup, legend or
            // native object, or a zone lookup. Unknown types and zones not found add nothing.
            foreach (MTakeoffMarkupInstance markupInst in e.MTakeoffInstanceSelectedList)
            {
                Observable observable = null;
                ITakeoffObject takeoffObject;
                mApplicationInstance.TakeoffCore.TakeoffEntityDbHelper.QuickGetTakeoffObject(markupInst.NodeID, markupInst.URI, out takeoffObject);
                if (takeoffObject != null)
                {
                    mTakeoffSelectionSet.Provider.ProvideObservable<ITakeoffEntity>(takeoffObject, ref observable);
                }
                else if (markupInst.Type == Utilities.Types.SelectionType.Type_ADRmarkup)
                {
                    IADRMarkup adrMarkup = new ADRMarkup();
                    adrMarkup.Href = markupInst.URI;
                    adrMarkup.MarkupID = markupInst.NodeID;
                    observable = adrMarkup as Observable;
                }
                else if (markupInst.Type == Utilities.Types.SelectionType.Type_Legend)
                {
                    ILegend legend = new LegendObject();
                    legend.ID = markupInst.NodeID;
                    legend.Href = markupInst.URI;
                    observable = legend as Observable;
                }
                else if (markupInst.Type == Utilities.Types.SelectionType.Type_NativeObject)
                {
                    var nativeObject = new NativeObject();
                    nativeObject.ID = markupInst.NodeID;
                    nativeObject.Href = markupInst.URI;
                    observable = nativeObject as Observable;
                }
                else if (markupInst.Type == Utilities.Types.SelectionType.Type_Zone)
                {
                    IZone zone = mApplicationInstance.TakeoffCore.ZoneProcessor.GetZone(markupInst.URI, markupInst.NodeID);
                    observable = zone as Observable;
                }

                if (observable != null)
                {
                    selectedObservables.Add(observable);
                }
            }

            // The focused entity is captured before Select, because Select may change the focus.
            ITakeoffEntity lastFocused = mTakeoffSelectionSet.FocusedEntity;
            mTakeoffSelectionSet.Select(selectedObservables);

            // For the dimension, link, zone and invalid-info tools, LastFocusedEntity is set back
            // to the entity focused before this selection.
            if (mCompositeViewer.CurrentViewerTool == Utilities.Common.ViewerTool.Dimension ||
                mCompositeViewer.CurrentViewerTool == Utilities.Common.ViewerTool.Link	||
                mCompositeViewer.CurrentViewerTool == Utilities.Common.ViewerTool.Zone	||
                mCompositeViewer.CurrentViewerTool == Utilities.Common.ViewerTool.InvalidInfo
                )
            {
                mTakeoffSelectionSet.LastFocusedEntity = lastFocused;
            }
            mbLockNativetoManage = false;
        }
    }
}
