using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.Desktop
{
    [ToolboxItem(false)]
    public class DocumentOptionPage : UserControl, Interfaces.IPlugIn, Interfaces.IOptionPage
    {
        #region "Private Declarations"
        private Document mDocument = null;
        private Application mApplication = null;
        private PlugIn mPlugIn = null;
        private TreeNode mTreeNode = null;
        private TreeView mTree = null;
        private bool mShowReopenHint = false;
        #endregion

        #region "Public Members"
        public DocumentOptionPage()
        {
            base.Load += DocumentOptionPage_Load;
            mMenuItemText = "";
            mHelpContext = "";
            mHelpFilename = "";
            mHelpUrl = "";
        }
        
        private void DocumentOptionPage_Load(object sender, EventArgs e)
        {
            bool designMode = DesignMode;
        }
        #endregion

        #region "Public Methods and Events"
        public new event EventHandler Load;
        public virtual void OnLoad(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Forms.Server.RaiseEv(Load, sender, e);
        }

        public event Autodesk.Map.IM.Forms.Events.UnloadEventHandler Unload;
        public virtual void OnUnload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            Autodesk.Map.IM.Forms.Server.RaiseEv(Unload, sender, e);
        }

        public event Autodesk.Map.IM.Forms.Events.CancelEventHandler Closing;
        public virtual void OnClosing(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            Autodesk.Map.IM.Forms.Server.RaiseEv(Closing, sender, e);
        }

        public event EventHandler ActivatedFirstTime;
        public virtual void OnActivatedFirstTime(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Forms.Server.RaiseEv(ActivatedFirstTime, sender, e);
        }

        public event EventHandler Reset;
        public virtual void OnReset(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Forms.Server.RaiseEv(Reset, sender, e);
        }

        public event Autodesk.Map.IM.Forms.Events.TreeNodeEventHandler TreeNodeClicked;
        public virtual void OnTreeNodeClicked(object sender, Autodesk.Map.IM.Forms.Events.TreeNodeEventArgs e)
        {
            Autodesk.Map.IM.Forms.Server.RaiseEv(TreeNodeClicked, sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(Autodesk.Map.IM.Forms.Interfaces.IPlugInHost host, string className, PlugIn plugInDefinition)
        {
            mDocument = (Document) host;
            mApplication = mDocument.ApplicationObject;
            mPlugIn = plugInDefinition;
        }

        public void PlugInInitEvents()
        { }

        public void PlugInDeregisterEvents()
        { }
        
        public virtual bool LicenseAvailable()
        {
            return true;
        }

        public virtual bool IsPlugInAvailable
        {
            get { return true; }
        }

        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        [Browsable(false)]
        public Application Application
        {
            get { return mApplication; }
        }
        
        [Browsable(false)]
        public Document Document
        {
            get { return mDocument; }
        }
        
        public override string Text { get => base.Text; set => base.Text = value; }

        private string mMenuItemText;
        public string MenuItemText
        {
            get
            {
                return string.IsNullOrEmpty(mMenuItemText) ? Text : mMenuItemText;
            }
            set { mMenuItemText = value; }
        }
        
        public System.Windows.Forms.Control Desktop
        {
            get { return this; }
        }
        
        public TreeNode TreeNode
        {
            get { return mTreeNode; }
            set { mTreeNode = value; }
        }
        
        public TreeView Tree
        {
            get { return mTree; }
            set { mTree = value; }
        }

        private string mHelpContext;
        public string HelpContext
        {
            get { return mHelpContext; }
            set { mHelpContext = value; }
        }
        
        private string mHelpFilename;
        public string HelpFilename
        {
            get { return mHelpFilename; }
            set { mHelpFilename = value;}
        }

        private string mHelpUrl;
        public string HelpUrl
        {
            get { return mHelpUrl; }
            set { mHelpUrl = value; }
        }

        public void ActivateReopenHint()
        {
            mShowReopenHint = true;
        }

        public bool ShowReopenHint
        {
            get { return mShowReopenHint ; }
        }
        #endregion

        #region "Windows Form Designer generated code"
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // DocumentOptionPage
            // 
            Name = "DocumentOptionPage";
            ResumeLayout(false);
        }
        #endregion
    }
}
