/*
 * Provides an option page, built as a WinForms user control, that a host loads as a plug-in.
 * PlugInInit stores the host as Application along with the plug-in definition, and the Application
 * and PlugIn properties return them. The host raises the page's lifecycle events through the
 * public On* methods, each of which forwards to Server.RaiseEv. The tree attachment, menu text,
 * help settings and reopen hint are stored values that the host sets and reads.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms.Desktop
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ApplicationOptionPage : System.Windows.Forms.UserControl, IPlugIn, IOptionPage
    {
        private Application mApplication;

        private PlugIn mPlugIn;

        private TreeNode mTreeNode;

        private TreeView mTree;

        private bool mShowReopenHint;

        private string mMenuItemText;
        private string mHelpContext;
        private string mHelpFilename;
        private string mHelpUrl;
        /// <summary>
        /// Hooks the base UserControl Load event to the private handler and starts each text field
        /// as "", so the getters return an empty string rather than null until a setter runs.
        /// </summary>
        public ApplicationOptionPage()
            : base()
        {
            base.Load += new System.EventHandler(ApplicationOptionPage_Load);

            mShowReopenHint = false;
            mMenuItemText = "";
            mHelpContext = "";
            mHelpFilename = "";
            mHelpUrl = "";
        }

        #region base handlers
        private void ApplicationOptionPage_Load(System.Object sender, System.EventArgs e)
        {
            _ = DesignMode;
        }
        #endregion

        #region events
        /// <summary>
        /// Declared with new, so it hides UserControl.Load: subscribers here are notified only when
        /// OnLoad is called, while the WinForms load goes to ApplicationOptionPage_Load.
        /// </summary>
        public new event EventHandler Load;

        public virtual void OnLoad(System.Object sender, System.EventArgs e)
        {
            Server.RaiseEv(Load, sender, e);
        }

        public event UnloadEventHandler Unload;

        /// <summary>
        /// The caller keeps its reference to e and can check Cancel after Server.RaiseEv returns.
        /// </summary>
        public virtual void OnUnload(System.Object sender, CancelEventArgs e)
        {
            Server.RaiseEv(Unload, sender, e);
        }

        public event CancelEventHandler Closing;

        public virtual void OnClosing(System.Object sender, CancelEventArgs e)
        {
            Server.RaiseEv(Closing, sender, e);
        }

        public event EventHandler ActivatedFirstTime;

        public virtual void OnActivatedFirstTime(System.Object sender, System.EventArgs e)
        {
            Server.RaiseEv(ActivatedFirstTime, sender, e);
        }

        public event EventHandler Reset;

        public virtual void OnReset(System.Object sender, System.EventArgs e)
        {
            Server.RaiseEv(Reset, sender, e);
        }

        public event TreeNodeEventHandler TreeNodeClicked;

        public virtual void OnTreeNodeClicked(System.Object sender, TreeNodeEventArgs e)
        {
            Server.RaiseEv(TreeNodeClicked, sender, e);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The host is cast directly to Application, so a host of any other type throws
        /// InvalidCastException. Application and PlugIn stay null until this runs.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public void PlugInInit(global::Autodesk.Map.IM.Forms.Interfaces.IPlugInHost host, string className, global::Autodesk.Map.IM.Forms.PlugIn plugInDefinition)
        {
            mApplication = (global::Autodesk.Map.IM.Forms.Application)host;
            mPlugIn = plugInDefinition;
        }

        /// <summary>
        /// Both event hooks are empty, so registering or deregistering has no effect for this page.
        /// </summary>
        public void PlugInInitEvents()
        {
        }

        public void PlugInDeregisterEvents()
        {
        }

        /// <summary>
        /// Returns true here; it is virtual, so a derived page can report that no licence is
        /// available.
        /// </summary>
        public virtual bool LicenseAvailable()
        {
            bool result = true;
            return result;
        }
        #endregion

        #region Properties       
        public virtual bool IsPlugInAvailable
        {
            get
            {
                bool result = true;
                return result;
            }
        }
        public PlugIn PlugIn
        {
            get
            {
                PlugIn result = mPlugIn;
                return result;
            }
        }
        [global::System.ComponentModel.Browsable(false)]
        public Application Application
        {
            get
            {
                Application result = mApplication;
                return result;
            }
        }
        /// <summary>
        /// Returns the page itself, so the page's desktop control is this user control.
        /// </summary>
        public global::System.Windows.Forms.Control Desktop
        {
            get
            {
                global::System.Windows.Forms.Control result = this;
                return result;
            }
        }
        /// <summary>
        /// Only forwards to base.Text; it matters because MenuItemText falls back to it.
        /// </summary>
        public override string Text
        {
            get
            {
                string result = base.Text;
                return result;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Falls back to Text while no menu text is set. For example, with Text "Layers" and
        /// mMenuItemText "", the getter returns "Layers"; after "Layer options" is set, it returns
        /// that instead. The comparison is binary, so it is case-sensitive.
        /// </summary>
        public string MenuItemText
        {
            get
            {
                return Microsoft.VisualBasic.CompilerServices.Operators.CompareString(mMenuItemText, "", false) == 0 ? Text : mMenuItemText;
            }
            set
            {
                mMenuItemText = value;
            }
        }

        /// <summary>
        /// Holds whatever node and tree the host assigns; nothing in this class reads them.
        /// </summary>
        public TreeNode TreeNode
        {
            get
            {
                var ret = mTreeNode;
                return ret;
            }
            set
            {
                mTreeNode = value;
            }
        }

        public TreeView Tree
        {
            get
            {
                var ret = mTree;
                return ret;
            }
            set
            {
                mTree = value;
            }
        }

        /// <summary>
        /// Stored as given with no checks, so a null that is set here is returned as null.
        /// </summary>
        public string HelpContext
        {
            get
            {
                string result = mHelpContext;
                return result;
            }
            set
            {
                mHelpContext = value;
            }
        }

        public string HelpFilename
        {
            get
            {
                string result = mHelpFilename;
                return result;
            }
            set
            {
                mHelpFilename = value;
            }
        }

        public string HelpUrl
        {
            get
            {
                string result = mHelpUrl;
                return result;
            }
            set
            {
                mHelpUrl = value;
            }
        }

        /// <summary>
        /// Marks that the hint about reopening the session should be shown.
        /// </summary>
        public void ActivateReopenHint()
        {
            // The flag only ever changes to true: nothing in the class resets it, so
            // ShowReopenHint stays true once activated.
            mShowReopenHint = true;
        }

        /// <summary>
        /// returns whether the reopen hint has been activated
        /// </summary>
        public bool ShowReopenHint
        {
            get
            {
                bool result = mShowReopenHint;
                return result;
            }
        }
        #endregion

        #region Initialisation
        /// <summary>
        /// Calls ResumeLayout(false), so resuming after the Name assignment forces no layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            base.SuspendLayout();
            Name = "ApplicationOptionPage";
            ResumeLayout(false);
        }
        #endregion
    }
}
