using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Information container used to manage selected events.
    /// </summary>
    public class PltEditControllerCreatingEventArgs : EventArgs
    {
        /// <summary>
        /// Created lazily, so events without inspectors allocate no list.
        /// </summary>
        private List<InspectEditorActionsListHandler> actionsInspectorCallbacks;

        /// <summary>
        /// List of editor related actions
        /// </summary>
        [NotNull]
        public IList<KeyValuePair<int, UniversalAction>> EditorActions { get; private set; }

        /// <summary>
        /// Call this method to inspect the current editor actions list (read only).
        /// </summary>
        /// <param name="callback">Must not be NULL. Inspector callback.</param>
        public void AddEditorActionsInspector([NotNull] InspectEditorActionsListHandler callback)
        {
            if (callback == null)
            {
                // Null inspectors are rejected at registration so that InvokeInspectors can call
                // each one without checking.
                throw new ArgumentNullException("callback");
            }

            if (actionsInspectorCallbacks == null)
            {
                actionsInspectorCallbacks = new List<InspectEditorActionsListHandler>();
            }

            actionsInspectorCallbacks.Add(callback);
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PltEditControllerCreatingEventArgs()
        {
            EditorActions = new List<KeyValuePair<int, UniversalAction>>();
        }

        /// <summary>
        /// Use this method to append a new action to the default Editor Ribbon type.
        /// </summary>
        /// <param name="newAction">Must not be NULL. New Action.</param>
        public void AppendAction([NotNull] UniversalAction newAction)
        {
            if (newAction == null)
            {
                throw new ArgumentNullException("newAction");
            }
            // Position -1 marks an appended action; its placement is decided wherever
            // EditorActions is consumed.
            EditorActions.Add(new KeyValuePair<int, UniversalAction>(-1, newAction));
        }

        /// <summary>
        /// Use this method to insert a new action at the beginning of the default Editor Ribbon type.
        /// </summary>
        /// <param name="newAction">Must not be NULL. New Action.</param>
        public void InsertActionBeginning([NotNull] UniversalAction newAction)
        {
            if (newAction == null)
            {
                throw new ArgumentNullException("newAction");
            }
            // Position 0 marks an insert at the beginning; several such actions keep the order
            // they were added.
            EditorActions.Add(new KeyValuePair<int, UniversalAction>(0, newAction));
        }

        /// <summary>
        /// Inspectors run in registration order on the passed list; none are called if none were
        /// registered.
        /// </summary>
        internal void InvokeInspectors([NotNull] List<UniversalAction> currentActions)
        {
            if (currentActions == null)
            {
                throw new ArgumentNullException("currentActions");
            }
            if (actionsInspectorCallbacks == null)
            {
                return;
            }
            foreach (var inspectorCallback in actionsInspectorCallbacks)
            {
                inspectorCallback(currentActions);
            }
        }
    }
}
