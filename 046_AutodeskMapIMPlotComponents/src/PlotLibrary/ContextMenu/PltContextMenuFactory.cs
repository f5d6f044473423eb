/*
 * Hands out one shared context menu per kind of library item, keyed by the interface the item
 * implements. GetMenuForNode and GetMenuForLibraryType both reduce a concrete type to one of four
 * interfaces through VerifyLibraryType. GetMenuForType then returns the cached menu, or builds it
 * with CreateMenuStrip, stores it and hooks its ItemClicked to the library's handler. Because
 * every node of one kind receives the same instance, anything that depends on the clicked node
 * must be decided when the menu opens, not when it is built. Dispose unhooks and disposes every
 * cached menu on the library's UI thread.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms.Basis;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.ContextMenu
{
    public class PltContextMenuFactory : IDisposable
    {
        /// <summary>
        /// Set by the first Dispose so that later calls do nothing.
        /// </summary>
        private bool disposed;
        private PltPlotLibrary library;
        /// <summary>
        /// Cache of built menus; its keys can only be the four interface types VerifyLibraryType
        /// yields, so it holds at most four menus.
        /// </summary>
        private HashMap<Type, PltCommonContextMenuStrip> menus = new HashMap<Type, PltCommonContextMenuStrip>();

        internal PltContextMenuFactory(PltPlotLibrary library)
        {
            if (library == null) throw new ArgumentNullException("library");
            this.library = library;
        }

        /// <summary>
        ///     Retrieves a <see cref="PltCommonContextMenuStrip" />-derived context menu strip for the given <see cref="TreeNode" />
        /// </summary>
        /// <param name="pltTreeNode">The <see cref="TreeNode" /> to retrieve the menu for</param>
        /// <exception cref="ArgumentNullException">When<paramref name="pltTreeNode" /> is <c>null</c></exception>
        /// <exception cref="ArgumentException"><paramref name="pltTreeNode" /> doesn't
        /// point to a properly stored library item</exception>
        /// <returns>
        ///     The corresponding <see cref="PltCommonContextMenuStrip" />-derived context menu strip for the given
        ///     <c>TreeNode</c> object
        /// </returns>
        public PltCommonContextMenuStrip GetMenuForNode(TreeNode pltTreeNode)
        {
            if (pltTreeNode == null) throw new ArgumentNullException("pltTreeNode");

            // A node that is not yet in any tree (TreeView is null) passes this check; only a node
            // that sits in a different tree is rejected.
            if (pltTreeNode.TreeView != null && pltTreeNode.TreeView != PlotLibrary.PlotTree) throw new ArgumentException("The TreeNode hasn't been retrieved from this factory's PltPlotLibrary's TreeView control", "pltTreeNode");

            var tag = pltTreeNode.Tag as PltTreeNodeTag;

            if (tag == null) throw new ArgumentException("PltContextMenuFactory only supports TreeNodes with PltTreeNodeTag objects in the Tag property", "pltTreeNode");

            // The runtime type of the node's item, for example a concrete plot class, is reduced
            // below to the library interface it implements.
            Type nodeType = tag.NodeItem.GetType();

            Type interfaceType;
            
            if(!VerifyLibraryType(nodeType, out interfaceType)) throw new ArgumentException(String.Format("A context menu cannot be created for the type '{0}'", nodeType.Name), "pltTreeNode");

            return GetMenuForType(interfaceType);
        }
        
        public PltCommonContextMenuStrip GetMenuForLibraryType(Type libraryItemType)
        {
            if (null == libraryItemType) throw new ArgumentNullException("libraryItemType");

            Type interfaceType;

            if (!VerifyLibraryType(libraryItemType, out interfaceType)) throw new ArgumentException(String.Format("A context menu cannot be created for the type '{0}'", libraryItemType.Name), "libraryItemType");

            return GetMenuForType(interfaceType);
        }

        public PltPlotLibrary PlotLibrary
        {
            get { return library; }
        }

        private PltCommonContextMenuStrip GetMenuForType(Type interfaceLibraryType)
        {
            PltCommonContextMenuStrip menu;

            // Lazy creation: the first request for typeof(IPlot) builds and stores a
            // PltPlotContextMenu, and every later request for any plot node returns that same
            // instance.
            if (!menus.TryGetValue(interfaceLibraryType, out menu))
            {
                menu = CreateMenuStrip(interfaceLibraryType);
                menus.Add(interfaceLibraryType, menu);
                // Subscribed only once, when the menu is created, so a cached menu never calls the
                // handler twice per click; Reset removes this same subscription.
                menu.ItemClicked += library.ContextMenuHandler;
            }

            return menu;
        }

        private void ResetMenus()
        {
            // Controls must be disposed on the thread that owns the library control, so a call
            // from another thread is marshalled with Invoke, which blocks until Reset has
            // finished.
            if (library.InvokeRequired)
            {
                library.Invoke(new MethodInvoker(() => Reset()));
                return;
            }

            Reset();
        }

        private void Reset()
        {
            foreach (PltCommonContextMenuStrip cms in menus.Values)
            {
                cms.ItemClicked -= library.ContextMenuHandler;
                cms.Dispose();
            }
            // Cleared so that a later request builds fresh menus instead of returning disposed
            // ones.
            menus.Clear();
        }

        private PltCommonContextMenuStrip CreateMenuStrip(Type interfaceLibraryType)
        {
            if (typeof(IPlot) == interfaceLibraryType)
            {
                return new PltPlotContextMenu(library);
            }
            
            if (typeof(IPlotTemplate) == interfaceLibraryType)
            {
                return new PltTemplateContextMenu(library);
            }

            if (typeof(IPlotGroup) == interfaceLibraryType)
            {
                return new PltPlotGroupContextMenu(library);
            }

            if (typeof(IPlotTemplateGroup) == interfaceLibraryType)
            {
                return new PltTemplateGroupContextMenu(library);
            }

            // The public methods pass only types that VerifyLibraryType accepted, so they do not
            // reach this line.
            throw new NotImplementedException(String.Format("The type {0} is not supported", interfaceLibraryType.Name));
        }

        /// <summary>
        /// The tests run in this order and the first match wins, so a type implementing both IPlot
        /// and IPlotGroup maps to IPlot.
        /// </summary>
        private bool VerifyLibraryType(Type libraryItemType, out Type interfaceLibraryType)
        {
            if (typeof(IPlot).IsAssignableFrom(libraryItemType))
            {
                interfaceLibraryType = typeof(IPlot);
                return true;
            }

            if (typeof(IPlotTemplate).IsAssignableFrom(libraryItemType))
            {
                interfaceLibraryType = typeof(IPlotTemplate);
                return true;
            }

            if (typeof(IPlotGroup).IsAssignableFrom(libraryItemType))
            {
                interfaceLibraryType = typeof(IPlotGroup);
                return true;
            }

            if (typeof(IPlotTemplateGroup).IsAssignableFrom(libraryItemType))
            {
                interfaceLibraryType = typeof(IPlotTemplateGroup);
                return true;
            }

            interfaceLibraryType = null;
            return false;
        }
        
        public void Dispose()
        {
            // Repeated calls return here; only the first one resets the menus.
            if(disposed) return;
            ResetMenus();
            disposed = true;
        }
    }
}
