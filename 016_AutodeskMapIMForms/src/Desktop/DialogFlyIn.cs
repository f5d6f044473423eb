/*
 * Hosts a user control as a plug-in on a dialog and relays the dialog's lifecycle, menu, toolbar,
 * page and record events through events of its own. The host must call PlugInInit first: it stores
 * the dialog, class name and plug-in, and it decides availability by counting filter rows for the
 * current user's groups. PlugInInitEvents then subscribes the On... methods to the matching dialog
 * events, but only if the fly-in is available, and PlugInDeregisterEvents removes them. The dialog
 * reference stored by PlugInInit is the shared state that Document, Application and both
 * subscription methods depend on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// A fly-in is a UserControl attached to a Dialog. Its handlers subscribe to this control's
    /// events, not to the dialog's, and they receive the sender and arguments the dialog raised,
    /// with the one exception of Load.
    /// </summary>
    public class DialogFlyIn : System.Windows.Forms.UserControl, IDialogEvents, IPlugIn
    {
        /// <summary>
        /// The new modifier hides Control.Load. Code that holds a DialogFlyIn reference subscribes
        /// to the dialog's load. Code that holds a UserControl or Control reference still gets the
        /// Windows Forms Load event.
        /// </summary>
        public new event System.EventHandler Load;
        public void OnLoad(object sender, System.EventArgs e)
        {
            // Unlike the other relays, this one passes the fly-in itself as sender, not the
            // forwarded sender. The event is handed over as a Delegate, so Server.RaiseEv is what
            // invokes the handlers.
            Autodesk.Map.IM.Forms.Server.RaiseEv((Delegate)Load, this, e);
        }
        public event System.EventHandler PreLoad;
        public void OnPreLoad(object sender, System.EventArgs e)
        {
            // Checking for null first avoids a NullReferenceException when nothing is subscribed.
            // Every relay below follows the same pattern.
            if (PreLoad != null) PreLoad(sender, e);
        }
        /// <summary>
        /// The dialog's Unload event is relayed, so handlers may still run after the control has
        /// been removed from view.
        /// </summary>
        public event System.EventHandler Unload;
        public void OnUnload(object sender, System.EventArgs e)
        {
            if (Unload != null) Unload(sender, e);
        }
        public event System.EventHandler Opened;
        /// <summary>
        /// The attribute hides the method from IntelliSense, but subclasses can still override it.
        /// An override that does not call the base method cuts Opened subscribers off from the
        /// dialog.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnOpened(object sender, System.EventArgs e)
        {
            if (Opened != null) Opened(sender, e);
        }
        public event System.EventHandler Closing;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnClosing(object sender, System.EventArgs e)
        {
            if (Closing != null) Closing(sender, e);
        }
        /// <summary>
        /// The MenuEventArgs object from the dialog reaches every handler unchanged, so items added
        /// by one handler are visible to the next.
        /// </summary>
        public event Autodesk.Map.IM.Forms.Events.MenuEventHandler InitMenu;
        /// <summary>
        /// Create dialog-specific menu items
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitMenu(object sender, Autodesk.Map.IM.Forms.Events.MenuEventArgs e)
        {
            if (InitMenu != null) InitMenu(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.MenuEventHandler InitContextMenu;
        /// <summary>
        /// Create dialog-specific context menu
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitContextMenu(object sender, Autodesk.Map.IM.Forms.Events.MenuEventArgs e)
        {
            if (InitContextMenu != null) InitContextMenu(sender, e);
        }
        /// <summary>
        /// A private delegate field backs the event because IDialogEvents.InitToolbar is
        /// implemented explicitly. Callers can subscribe only through an IDialogEvents reference,
        /// and OnInitToolBar invokes this field directly.
        /// </summary>
        private Autodesk.Map.IM.Forms.Events.ToolBarEventHandler InitToolBarEvent;
        event Autodesk.Map.IM.Forms.Events.ToolBarEventHandler IDialogEvents.InitToolbar
        {
            add { InitToolBarEvent += value; }
            remove { InitToolBarEvent -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitToolBar(object sender, Autodesk.Map.IM.Forms.Events.ToolBarEventArgs e)
        {
            // The casing differs between the interface event InitToolbar and this method and field
            // (ToolBar). Renaming either one must keep the wiring in PlugInInitEvents matching.
            if (InitToolBarEvent != null) InitToolBarEvent(sender, e);
        }
        public event System.EventHandler InitComplete;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitComplete(object sender, System.EventArgs e)
        {
            if (InitComplete != null) InitComplete(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.WebPageLoadEventHandler PageLoad;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPageLoad(object sender, Autodesk.Map.IM.Forms.Events.WebPageLoadEventArgs e)
        {
            if (PageLoad != null) PageLoad(sender, e);
        }
        /// <summary>
        /// This is the first of the cancelable record events. Nothing is read back from the args
        /// here: whatever the handlers set on them is left for the code that raised the dialog
        /// event.
        /// </summary>
        public event Autodesk.Map.IM.Forms.Events.RecordModifyCancelEventHandler RecordUpdating;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordUpdating(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyCancelEventArgs e)
        {
            if (RecordUpdating != null) RecordUpdating(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyEventHandler RecordUpdatingCanceled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordUpdatingCanceled(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyEventArgs e)
        {
            if (RecordUpdatingCanceled != null) RecordUpdatingCanceled(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyEventHandler RecordUpdated;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordUpdated(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyEventArgs e)
        {
            if (RecordUpdated != null) RecordUpdated(sender, e);
        }
        /// <summary>
        /// The global update and delete events use the library CancelEventArgs type rather than the
        /// record-specific args. Their Canceled and completed counterparts carry plain EventArgs.
        /// </summary>
        public event Autodesk.Map.IM.Forms.Events.CancelEventHandler RecordGlobalUpdating;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalUpdating(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            if (RecordGlobalUpdating != null) RecordGlobalUpdating(sender, e);
        }
        public event System.EventHandler RecordGlobalUpdatingCanceled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalUpdatingCanceled(object sender, System.EventArgs e)
        {
            if (RecordGlobalUpdatingCanceled != null) RecordGlobalUpdatingCanceled(sender, e);
        }
        public event System.EventHandler RecordGlobalUpdated;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalUpdated(object sender, System.EventArgs e)
        {
            if (RecordGlobalUpdated != null) RecordGlobalUpdated(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.CancelEventHandler RecordGlobalDeleting;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalDeleting(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            if (RecordGlobalDeleting != null) RecordGlobalDeleting(sender, e);
        }
        public event System.EventHandler RecordGlobalDeletingCanceled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalDeletingCanceled(object sender, System.EventArgs e)
        {
            if (RecordGlobalDeletingCanceled != null) RecordGlobalDeletingCanceled(sender, e);
        }
        public event System.EventHandler RecordGlobalDeleted;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalDeleted(object sender, System.EventArgs e)
        {
            if (RecordGlobalDeleted != null) RecordGlobalDeleted(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyCancelEventHandler RecordDeleting;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordDeleting(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyCancelEventArgs e)
        {
            if (RecordDeleting != null) RecordDeleting(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyEventHandler RecordDeletingCanceled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordDeletingCanceled(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyEventArgs e)
        {
            if (RecordDeletingCanceled != null) RecordDeletingCanceled(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyEventHandler RecordDeleted;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordDeleted(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyEventArgs e)
        {
            if (RecordDeleted != null) RecordDeleted(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyCancelEventHandler RecordInserting;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordInserting(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyCancelEventArgs e)
        {
            if (RecordInserting != null) RecordInserting(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyEventHandler RecordInsertingCanceled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordInsertingCanceled(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyEventArgs e)
        {
            if (RecordInsertingCanceled != null) RecordInsertingCanceled(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordModifyEventHandler RecordInserted;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordInserted(object sender, Autodesk.Map.IM.Forms.Events.RecordModifyEventArgs e)
        {
            if (RecordInserted != null) RecordInserted(sender, e);
        }
        /// <summary>
        /// Requerying and Requeried share RecordFilteringEventArgs. Each relays the args object the
        /// dialog passed for that raise.
        /// </summary>
        public event Autodesk.Map.IM.Forms.Events.RecordFilteringEventHandler Requerying;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRequerying(object sender, Autodesk.Map.IM.Forms.Events.RecordFilteringEventArgs e)
        {
            if (Requerying != null) Requerying(sender, e);
        }
        public event Autodesk.Map.IM.Forms.Events.RecordFilteringEventHandler Requeried;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRequeried(object sender, Autodesk.Map.IM.Forms.Events.RecordFilteringEventArgs e)
        {
            if (Requeried != null) Requeried(sender, e);
        }
        public event System.EventHandler ModeChanged;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnModeChanged(object sender, System.EventArgs e)
        {
            if (ModeChanged != null) ModeChanged(sender, e);
        }
        public event System.EventHandler ModeChanging;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnModeChanging(object sender, System.EventArgs e)
        {
            if (ModeChanging != null) ModeChanging(sender, e);
        }
        /// <summary>
        /// RecordMoved is the only navigation event relayed. It carries RecordMovedEventArgs as
        /// given by the dialog.
        /// </summary>
        public event Autodesk.Map.IM.Forms.Events.RecordMovedEventHandler RecordMoved;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordMoved(object sender, Autodesk.Map.IM.Forms.Events.RecordMovedEventArgs e)
        {
            if (RecordMoved != null) RecordMoved(sender, e);
        }
        /// <summary>
        /// The copy and paste relays carry plain EventArgs, so handlers get no record data from
        /// them.
        /// </summary>
        public event System.EventHandler RecordCopied;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordCopied(object sender, System.EventArgs e)
        {
            if (RecordCopied != null) RecordCopied(sender, e);
        }
        public event System.EventHandler RecordPasting;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordPasting(object sender, System.EventArgs e)
        {
            if (RecordPasting != null) RecordPasting(sender, e);
        }
        public event System.EventHandler RecordPasted;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordPasted(object sender, System.EventArgs e)
        {
            if (RecordPasted != null) RecordPasted(sender, e);
        }
        /// <summary>
        /// RecordChecking is the last relayed event. It is wired in PlugInInitEvents and unwired in
        /// PlugInDeregisterEvents like the others.
        /// </summary>
        public event Autodesk.Map.IM.Forms.Events.RecordCheckingEventHandler RecordChecking;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordChecking(object sender, Autodesk.Map.IM.Forms.Events.RecordCheckingEventArgs e)
        {
            if (RecordChecking != null) RecordChecking(sender, e);
        }
        /// <summary>
        /// Availability starts as true. A fly-in initialised with class name "UnKnown" never runs
        /// the filter query and therefore stays available.
        /// </summary>
        public DialogFlyIn()
        {
            mIsAvailable = true;

        }
        // IPlugIn Members

        public virtual bool LicenseAvailable()
        {
            return true;
        }


        /// <summary>
        /// This always returns true here and does not consult mIsAvailable. The filter result is
        /// exposed only through IsAvailable.
        /// </summary>
        public virtual bool IsPlugInAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// PlugInInit must run before PlugInInitEvents, Document, Application or UpdateData. Before
        /// it runs, mDialog is null and those members throw NullReferenceException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            // The cast throws InvalidCastException if the host is some IPlugInHost other than
            // Dialog.
            mDialog = (Dialog)host;
            mClassName = className;
            mPlugIn = plugIn;

            // This is passed the fly-in and the dialog's application object, which is only
            // available after mDialog has been set.
            Tools.SetPublicNames(this, mDialog.ApplicationObject);

            // The ordinal comparison is case-sensitive, so "unknown" still runs the query. The
            // fly-in is available only if no TB_GN_FLYIN_FILTER row matches its name for any of
            // the user's groups. The name is the upper-cased PlugIn.ClassNamespace and
            // PlugIn.ClassName joined by a dot. For example, namespace "My.Ns" and class "O'Fly"
            // give 'MY.NS.O''FLY', because single quotes are doubled inside the SQL literal.
            if (string.Equals(className, "UnKnown") == false)
                mIsAvailable = Document.ConnectionTools.LngValue("select count(*) from TB_GN_FLYIN_FILTER where name='" + PlugIn.ClassNamespace.ToUpper().Replace("'", "''") + "." + PlugIn.ClassName.ToUpper().Replace("'", "''") + "' and USERGROUP_ID in (" + Application.User.UserGroups.GetIds() + ")") == 0;
        }

        /// <summary>
        /// Because of the mIsAvailable check, a filtered fly-in gets no dialog events at all. Each
        /// call adds another subscription, so calling this twice makes each relay fire twice per
        /// dialog event.
        /// </summary>
        public void PlugInInitEvents()
        {
            if (mIsAvailable)
            {
                Dialog.Closing += OnClosing;
                Dialog.InitComplete += OnInitComplete;
                Dialog.InitContextMenu += OnInitContextMenu;
                Dialog.InitMenu += OnInitMenu;
                // The dialog's InitToolbar is hooked to OnInitToolBar, which invokes the private
                // field behind the explicit interface event.
                Dialog.InitToolbar += OnInitToolBar;
                // Load is hooked to OnLoad, the only relay that goes through Server.RaiseEv.
                Dialog.Load += OnLoad;
                Dialog.ModeChanging += OnModeChanging;
                Dialog.ModeChanged += OnModeChanged;
                Dialog.Opened += OnOpened;
                Dialog.PageLoad += OnPageLoad;
                Dialog.RecordDeleted += OnRecordDeleted;
                Dialog.RecordDeleting += OnRecordDeleting;
                Dialog.RecordDeletingCanceled += OnRecordDeletingCanceled;
                Dialog.RecordGlobalUpdated += OnRecordGlobalUpdated;
                Dialog.RecordGlobalUpdating += OnRecordGlobalUpdating;
                Dialog.RecordGlobalUpdatingCanceled += OnRecordGlobalUpdatingCanceled;
                Dialog.RecordGlobalDeleted += OnRecordGlobalDeleted;
                Dialog.RecordGlobalDeleting += OnRecordGlobalDeleting;
                Dialog.RecordGlobalDeletingCanceled += OnRecordGlobalDeletingCanceled;
                Dialog.RecordInserted += OnRecordInserted;
                Dialog.RecordInserting += OnRecordInserting;
                Dialog.RecordInsertingCanceled += OnRecordInsertingCanceled;
                Dialog.RecordUpdated += OnRecordUpdated;
                Dialog.RecordUpdating += OnRecordUpdating;
                Dialog.RecordUpdatingCanceled += OnRecordUpdatingCanceled;
                Dialog.RecordMoved += OnRecordMoved;
                Dialog.Requeried += OnRequeried;
                Dialog.Requerying += OnRequerying;
                Dialog.Unload += OnUnload;
                Dialog.RecordCopied += OnRecordCopied;
                Dialog.RecordPasted += OnRecordPasted;
                Dialog.RecordPasting += OnRecordPasting;
                Dialog.RecordChecking += OnRecordChecking;
            }
        }

        /// <summary>
        /// This unwires the same set of handlers that PlugInInitEvents wires. It does not check
        /// mIsAvailable, so it also runs for a fly-in whose handlers were never added.
        /// </summary>
        public void PlugInDeregisterEvents()
        {
            // Checking for null makes this a no-op when PlugInInit was never called.
            if (Dialog != null)
            {
                Dialog.Closing -= OnClosing;
                Dialog.InitComplete -= OnInitComplete;
                Dialog.InitContextMenu -= OnInitContextMenu;
                Dialog.InitMenu -= OnInitMenu;
                Dialog.InitToolbar -= OnInitToolBar;
                Dialog.Load -= OnLoad;
                Dialog.ModeChanging -= OnModeChanging;
                Dialog.ModeChanged -= OnModeChanged;
                Dialog.Opened -= OnOpened;
                Dialog.PageLoad -= OnPageLoad;
                Dialog.RecordDeleted -= OnRecordDeleted;
                Dialog.RecordDeleting -= OnRecordDeleting;
                Dialog.RecordDeletingCanceled -= OnRecordDeletingCanceled;
                Dialog.RecordGlobalUpdated -= OnRecordGlobalUpdated;
                Dialog.RecordGlobalUpdating -= OnRecordGlobalUpdating;
                Dialog.RecordGlobalUpdatingCanceled -= OnRecordGlobalUpdatingCanceled;
                Dialog.RecordGlobalDeleted -= OnRecordGlobalDeleted;
                Dialog.RecordGlobalDeleting -= OnRecordGlobalDeleting;
                Dialog.RecordGlobalDeletingCanceled -= OnRecordGlobalDeletingCanceled;
                Dialog.RecordInserted -= OnRecordInserted;
                Dialog.RecordInserting -= OnRecordInserting;
                Dialog.RecordInsertingCanceled -= OnRecordInsertingCanceled;
                Dialog.RecordUpdated -= OnRecordUpdated;
                Dialog.RecordUpdating -= OnRecordUpdating;
                Dialog.RecordUpdatingCanceled -= OnRecordUpdatingCanceled;
                Dialog.RecordMoved -= OnRecordMoved;
                Dialog.Requeried -= OnRequeried;
                Dialog.Requerying -= OnRequerying;
                Dialog.Unload -= OnUnload;
                Dialog.RecordCopied -= OnRecordCopied;
                Dialog.RecordPasted -= OnRecordPasted;
                Dialog.RecordPasting -= OnRecordPasting;
                Dialog.RecordChecking -= OnRecordChecking;
            }
        }
        /// <summary>
        /// This returns the PlugIn object given to PlugInInit, or null before that call.
        /// </summary>
        public PlugIn PlugIn
        {
            get
            {
                return mPlugIn;
            }
        }
        /// <summary>
        /// This holds the class name as passed to PlugInInit. UpdateData compares it against
        /// "UnKnown".
        /// </summary>
        public string ClassName
        {
            get
            {
                return mClassName;
            }
        }
        /// <summary>
        /// Document and Application read through mDialog on every access rather than caching, so
        /// they always reflect the dialog's current values.
        /// </summary>
        public Document Document
        {
            get
            {
                return mDialog.Document;
            }
        }
        public Application Application
        {
            get
            {
                return mDialog.ApplicationObject;
            }
        }
        /// <summary>
        /// Dialog is null until PlugInInit has run. PlugInDeregisterEvents tests it for that
        /// reason.
        /// </summary>
        public Dialog Dialog
        {
            get
            {
                return mDialog;
            }
        }
        /// <summary>
        /// This reflects the last filter result from PlugInInit or UpdateData. It is virtual, so
        /// subclasses can combine it with conditions of their own.
        /// </summary>
        public virtual bool IsAvailable
        {
            get
            {
                return mIsAvailable;
            }
        }

        /// <summary>
        /// This is virtual and depends on Document, PlugIn and Application, so it is valid only
        /// after PlugInInit. A subclass override replaces the filter query entirely unless it calls
        /// the base method.
        /// </summary>
        public virtual void UpdateData()
        {
            // This re-runs the filter for the current user's groups, matching the name column
            // against the same upper-cased namespace-qualified name as PlugInInit, with quotes
            // doubled. It only updates the flag: existing
            // event subscriptions are not added or removed.
            if (string.Equals(ClassName, "UnKnown") == false)
                mIsAvailable = Document.ConnectionTools.LngValue("select count(*) from TB_GN_FLYIN_FILTER where name='" + PlugIn.ClassNamespace.ToUpper().Replace("'", "''") + "." + PlugIn.ClassName.ToUpper().Replace("'", "''") + "' and USERGROUP_ID  in (" + Application.User.UserGroups.GetIds() + ")") == 0;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            //DialogFlyIn
            //
            this.Name = "DialogFlyIn";
            this.ResumeLayout(false);

        }
        #endregion

        
        /// <summary>
        /// Set only by PlugInInit.
        /// </summary>
        private string mClassName;
        /// <summary>
        /// Set only by PlugInInit. The filter query reads its namespace and class name through the
        /// PlugIn property.
        /// </summary>
        private Autodesk.Map.IM.Forms.PlugIn mPlugIn;
        /// <summary>
        /// The host dialog. It is the only source for Document and Application and the target of
        /// every event subscription.
        /// </summary>
        private Autodesk.Map.IM.Forms.Dialog mDialog;
        /// <summary>
        /// This is true after construction and false once a filter row matches. It decides whether
        /// PlugInInitEvents subscribes anything.
        /// </summary>
        private bool mIsAvailable;
    }
}
