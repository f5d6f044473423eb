using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Interop;

namespace Autodesk.Takeoff.Core.Documents
{
    /// <summary>
    /// Carries the viewer's document data changes over to the project: while it lives, a node that
    /// the viewer's content browser adds, deletes, moves or changes marks the active project as
    /// modified. The document manager makes one and disposes it with itself.
    /// </summary>
    internal class AdrDataChangeAdapter : IDisposable
    {
        private readonly ITakeoffCore mTakeoffCore;
        private HierarchicalContentBrowserMediator mMediator;

        public AdrDataChangeAdapter(ITakeoffCore takeoffCore)
        {
            mTakeoffCore = takeoffCore;
            CompositeViewer viewer = takeoffCore.ViewerControl as CompositeViewer;
            if (viewer != null)
            {
                mMediator = viewer.HierarchicalContentBrowserMediator;
                mMediator.OnHierarchicalContentAdded += OnDataChanged;
                mMediator.OnHierarchicalContentDeleted += OnDataChanged;
                mMediator.OnHierarchicalContentReordered += OnDataChanged;
                mMediator.OnHierarchicalContentPropertiesUpdated += OnDataChanged;
            }
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            ITakeoffProject project = mTakeoffCore.TakeoffInstance != null ? mTakeoffCore.TakeoffInstance.ActiveProject : null;
            if (project != null)
            {
                project.IsDirty = true;
            }
        }

        public void Dispose()
        {
            if (mMediator != null)
            {
                mMediator.OnHierarchicalContentAdded -= OnDataChanged;
                mMediator.OnHierarchicalContentDeleted -= OnDataChanged;
                mMediator.OnHierarchicalContentReordered -= OnDataChanged;
                mMediator.OnHierarchicalContentPropertiesUpdated -= OnDataChanged;
                mMediator = null;
            }
        }
    }
}
