using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms.FlyIns
{
    /// <summary>
    /// A fly-in of a dialog, on the desktop and in the web client (the search panel, the model
    /// panel of the basis dialogs). PlugInInit hands it the dialog and decides, from
    /// TB_GN_FLYIN_FILTER, whether the user's groups may see it; only an available fly-in is tied
    /// to the dialog's events, which it raises again to its own handlers. DialogDesktop places it
    /// beside the dialog.
    /// </summary>
    [ToolboxItem(false)]
    public class DialogFlyIn : Autodesk.Map.IM.Forms.Base.FlyInBase, IPlugIn
    {
        private Dialog mDialog;
        private string mClassName;
        private PlugIn mPlugIn;
        private bool mIsAvailable = true;

        public event EventHandler Load;
        public event EventHandler Unload;
        public event EventHandler InitComplete;

        /// <summary>
        /// Null until PlugInInit.
        /// </summary>
        public Dialog Dialog
        {
            get { return mDialog; }
        }

        public Document Document
        {
            get { return mDialog.Document; }
        }

        public override Application Application
        {
            get { return mDialog?.ApplicationObject; }
        }

        public string ClassName
        {
            get { return mClassName; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        public virtual bool IsAvailable
        {
            get { return mIsAvailable; }
        }

        public virtual bool LicenseAvailable()
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPlugInAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// The host must be a Dialog, or the cast throws. "UnKnown" skips the filter, as for the
        /// document fly-ins.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            mDialog = (Dialog)host;
            mClassName = className;
            mPlugIn = plugIn;
            Tools.SetPublicNames(this, mDialog.ApplicationObject);
            if (!string.Equals(className, "UnKnown", StringComparison.Ordinal))
            {
                mIsAvailable = DocumentFlyIn.IsAvailableFor(Document, plugIn);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInitEvents()
        {
            if (!mIsAvailable)
            {
                return;
            }
            mDialog.Load += OnLoad;
            mDialog.Unload += OnUnload;
            mDialog.InitComplete += OnInitComplete;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInDeregisterEvents()
        {
            if (mDialog == null)
            {
                return;
            }
            mDialog.Load -= OnLoad;
            mDialog.Unload -= OnUnload;
            mDialog.InitComplete -= OnInitComplete;
        }

        public virtual void OnLoad(object sender, EventArgs e)
        {
            Server.RaiseEv(Load, this, e);
        }

        public virtual void OnUnload(object sender, EventArgs e)
        {
            Server.RaiseEv(Unload, sender, e);
        }

        public virtual void OnInitComplete(object sender, EventArgs e)
        {
            Server.RaiseEv(InitComplete, sender, e);
        }
    }
}
