using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Services;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    /// <summary>
    /// Customization of one tree list: its quick list of columns is kept in the preferences under
    /// the context key, as a grid's is.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class TreeCustomizationAdapter : BaseCustomizationAdapter
    {
        protected readonly TreeList m_treeList;
        protected readonly Control m_containerControl;
        protected readonly BarAndDockingController m_barAndDockingController;

        public TreeCustomizationAdapter(TreeList treeList, IApplicationPreferencesService prefService, string contextKey,
                                        IEnumerable<string> initalQuickListColumns, Control containerControl, BarAndDockingController barAndDockingController = null)
            : base(prefService, contextKey, initalQuickListColumns)
        {
            m_treeList = treeList;
            m_containerControl = containerControl;
            m_barAndDockingController = barAndDockingController;

            reloadQuickList();
        }
    }
}
