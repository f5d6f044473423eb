/*
 * Connects a plug-in object to one dialog and relays that dialog's events to code written against
 * the plug-in. The calls have to come in a fixed order. PlugInInit stores the host dialog, the
 * class name and the PlugIn record in three fields. PlugInInitEvents then subscribes each virtual
 * On* method to the dialog event of the same purpose. PlugInDeregisterEvents removes those
 * subscriptions again. A subclass can either handle the plug-in's public events or override an On*
 * method; both routes receive the sender and args that the dialog sent.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using CancelEventArgs = Autodesk.Map.IM.Forms.Events.CancelEventArgs;
using CancelEventHandler = Autodesk.Map.IM.Forms.Events.CancelEventHandler;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Base of the plug-ins that a dialog starts (tbp type DialogPlugIn). Dialog, Document,
    /// Application, ClassName and PlugIn stay null until PlugInInit has run; PlugInInitEvents ties
    /// the On* methods to the dialog's events (the same events a dialog fly-in passes on), and each
    /// On* method raises the plug-in's own event.
    /// </summary>
    public class DialogPlugIn : IDialogEvents, IPlugIn
    {
        /// <summary>
        /// Set only by PlugInInit and never cleared, not even by PlugInDeregisterEvents. Dialog,
        /// Document and Application therefore keep working after events are removed, as long as the
        /// dialog object is still around.
        /// </summary>
        private Dialog mDialog;
        /// <summary>
        /// Stored exactly as PlugInInit received it, for the ClassName property; this class never
        /// reads it itself.
        /// </summary>
        private string mClassName;
        /// <summary>
        /// Kept only to hand back through the PlugIn property.
        /// </summary>
        private PlugIn mPlugIn;

        /// <summary>
        /// Subscribers see the dialog's sender, not this plug-in, because OnClosing forwards its
        /// own sender argument unchanged.
        /// </summary>
        public event EventHandler Closing;

        /// <summary>
        /// Virtual, so an override that does not call the base method stops the Closing event from
        /// reaching the plug-in's subscribers. The same holds for every On* method below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnClosing(object sender, EventArgs e)
        {
            // With no subscriber the null-conditional call does nothing. It reads the delegate
            // field once, so a handler removed between the check and the call is still invoked.
            Closing?.Invoke(sender, e);
        }

        public event EventHandler InitComplete;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitComplete(object sender, EventArgs e)
        {
            InitComplete?.Invoke(sender, e);
        }

        /// <summary>
        /// Handlers receive the dialog's MenuEventArgs object itself, so menu items they change
        /// through it are the dialog's own.
        /// </summary>
        public event MenuEventHandler InitContextMenu;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitContextMenu(object sender, MenuEventArgs e)
        {
            InitContextMenu?.Invoke(sender, e);
        }

        public event MenuEventHandler InitMenu;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitMenu(object sender, MenuEventArgs e)
        {
            InitMenu?.Invoke(sender, e);
        }

        /// <summary>
        /// The event is named InitToolbar while its raiser is OnInitToolBar; PlugInInitEvents pairs
        /// the two under these exact names.
        /// </summary>
        public event ToolBarEventHandler InitToolbar;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitToolBar(object sender, ToolBarEventArgs e)
        {
            InitToolbar?.Invoke(sender, e);
        }

        public event EventHandler Load;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnLoad(object sender, EventArgs e)
        {
            Load?.Invoke(sender, e);
        }

        public event EventHandler ModeChanging;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnModeChanging(object sender, EventArgs e)
        {
            ModeChanging?.Invoke(sender, e);
        }

        public event EventHandler ModeChanged;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnModeChanged(object sender, EventArgs e)
        {
            ModeChanged?.Invoke(sender, e);
        }

        public event EventHandler Opened;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnOpened(object sender, EventArgs e)
        {
            Opened?.Invoke(sender, e);
        }

        public event WebPageLoadEventHandler PageLoad;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPageLoad(object sender, WebPageLoadEventArgs e)
        {
            PageLoad?.Invoke(sender, e);
        }

        public event RecordModifyEventHandler RecordDeleted;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordDeleted(object sender, RecordModifyEventArgs e)
        {
            RecordDeleted?.Invoke(sender, e);
        }

        /// <summary>
        /// One of the cancellable record events. The plug-in handler gets the dialog's args as they
        /// came, so a cancel it sets there is seen by the dialog once OnRecordDeleting returns.
        /// </summary>
        public event RecordModifyCancelEventHandler RecordDeleting;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordDeleting(object sender, RecordModifyCancelEventArgs e)
        {
            // No new args object is made here. Every subscriber gets the same e in turn, and a
            // later handler can see, or reset, what an earlier one set.
            RecordDeleting?.Invoke(sender, e);
        }

        public event RecordModifyEventHandler RecordDeletingCanceled;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordDeletingCanceled(object sender, RecordModifyEventArgs e)
        {
            RecordDeletingCanceled?.Invoke(sender, e);
        }

        public event EventHandler RecordGlobalUpdated;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalUpdated(object sender, EventArgs e)
        {
            RecordGlobalUpdated?.Invoke(sender, e);
        }

        /// <summary>
        /// Uses the Forms.Events CancelEventHandler picked by the alias at the top of the file, not
        /// the one in System.ComponentModel.
        /// </summary>
        public event CancelEventHandler RecordGlobalUpdating;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalUpdating(object sender, CancelEventArgs e)
        {
            RecordGlobalUpdating?.Invoke(sender, e);
        }

        public event EventHandler RecordGlobalUpdatingCanceled;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalUpdatingCanceled(object sender, EventArgs e)
        {
            RecordGlobalUpdatingCanceled?.Invoke(sender, e);
        }

        public event EventHandler RecordGlobalDeleted;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalDeleted(object sender, EventArgs e)
        {
            RecordGlobalDeleted?.Invoke(sender, e);
        }

        public event CancelEventHandler RecordGlobalDeleting;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalDeleting(object sender, CancelEventArgs e)
        {
            RecordGlobalDeleting?.Invoke(sender, e);
        }

        public event EventHandler RecordGlobalDeletingCanceled;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordGlobalDeletingCanceled(object sender, EventArgs e)
        {
            RecordGlobalDeletingCanceled?.Invoke(sender, e);
        }

        public event RecordModifyEventHandler RecordInserted;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordInserted(object sender, RecordModifyEventArgs e)
        {
            RecordInserted?.Invoke(sender, e);
        }

        public event RecordModifyCancelEventHandler RecordInserting;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordInserting(object sender, RecordModifyCancelEventArgs e)
        {
            RecordInserting?.Invoke(sender, e);
        }

        public event RecordModifyEventHandler RecordInsertingCanceled;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordInsertingCanceled(object sender, RecordModifyEventArgs e)
        {
            RecordInsertingCanceled?.Invoke(sender, e);
        }

        public event RecordModifyEventHandler RecordUpdated;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordUpdated(object sender, RecordModifyEventArgs e)
        {
            RecordUpdated?.Invoke(sender, e);
        }

        public event RecordModifyCancelEventHandler RecordUpdating;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordUpdating(object sender, RecordModifyCancelEventArgs e)
        {
            RecordUpdating?.Invoke(sender, e);
        }

        public event RecordModifyEventHandler RecordUpdatingCanceled;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordUpdatingCanceled(object sender, RecordModifyEventArgs e)
        {
            RecordUpdatingCanceled?.Invoke(sender, e);
        }

        public event RecordMovedEventHandler RecordMoved;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordMoved(object sender, RecordMovedEventArgs e)
        {
            RecordMoved?.Invoke(sender, e);
        }

        public event RecordFilteringEventHandler Requeried;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRequeried(object sender, RecordFilteringEventArgs e)
        {
            Requeried?.Invoke(sender, e);
        }

        public event RecordFilteringEventHandler Requerying;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRequerying(object sender, RecordFilteringEventArgs e)
        {
            Requerying?.Invoke(sender, e);
        }

        public event EventHandler Unload;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnUnload(object sender, EventArgs e)
        {
            Unload?.Invoke(sender, e);
        }

        public event EventHandler RecordCopied;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordCopied(object sender, EventArgs e)
        {
            RecordCopied?.Invoke(sender, e);
        }

        public event EventHandler RecordPasted;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordPasted(object sender, EventArgs e)
        {
            RecordPasted?.Invoke(sender, e);
        }

        public event EventHandler RecordPasting;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordPasting(object sender, EventArgs e)
        {
            RecordPasting?.Invoke(sender, e);
        }

        /// <summary>
        /// Handlers get the dialog's RecordCheckingEventArgs unchanged, so whatever they record on
        /// it goes back to the dialog.
        /// </summary>
        public event RecordCheckingEventHandler RecordChecking;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnRecordChecking(object sender, RecordCheckingEventArgs e)
        {
            RecordChecking?.Invoke(sender, e);
        }

        public event EventHandler PreLoad;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPreLoad(object sender, EventArgs e)
        {
            PreLoad?.Invoke(sender, e);
        }

        /// <summary>
        /// The base class always reports a licence. Subclasses override this to restrict it.
        /// </summary>
        public virtual bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Virtual like LicenseAvailable. The base returns true, and a subclass narrows it by
        /// overriding the getter.
        /// </summary>
        public virtual bool IsPlugInAvailable
        {
            get { return true; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            // The host must be a Dialog, or this cast throws InvalidCastException.
            mDialog = (Dialog)host;
            // Replaces any earlier value if PlugInInit runs a second time; mDialog is replaced the
            // same way.
            mClassName = className;
            mPlugIn = plugIn;
        }

        /// <summary>
        /// Ties the On* methods to the dialog's events. PlugIns calls this only for a plug-in whose
        /// licence is available.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInitEvents()
        {
            // Throws NullReferenceException if PlugInInit has not run yet, because mDialog is
            // still null. Each call adds another subscription. Calling this twice makes every On*
            // method, and with it every plug-in event, run twice for each dialog event.
            mDialog.Closing += OnClosing;
            mDialog.InitComplete += OnInitComplete;
            mDialog.InitContextMenu += OnInitContextMenu;
            mDialog.InitMenu += OnInitMenu;
            mDialog.InitToolbar += OnInitToolBar;
            mDialog.Load += OnLoad;
            mDialog.ModeChanging += OnModeChanging;
            mDialog.ModeChanged += OnModeChanged;
            mDialog.Opened += OnOpened;
            mDialog.PageLoad += OnPageLoad;
            mDialog.RecordDeleted += OnRecordDeleted;
            mDialog.RecordDeleting += OnRecordDeleting;
            mDialog.RecordDeletingCanceled += OnRecordDeletingCanceled;
            mDialog.RecordGlobalUpdated += OnRecordGlobalUpdated;
            mDialog.RecordGlobalUpdating += OnRecordGlobalUpdating;
            mDialog.RecordGlobalUpdatingCanceled += OnRecordGlobalUpdatingCanceled;
            mDialog.RecordGlobalDeleted += OnRecordGlobalDeleted;
            mDialog.RecordGlobalDeleting += OnRecordGlobalDeleting;
            mDialog.RecordGlobalDeletingCanceled += OnRecordGlobalDeletingCanceled;
            mDialog.RecordInserted += OnRecordInserted;
            mDialog.RecordInserting += OnRecordInserting;
            mDialog.RecordInsertingCanceled += OnRecordInsertingCanceled;
            mDialog.RecordUpdated += OnRecordUpdated;
            mDialog.RecordUpdating += OnRecordUpdating;
            mDialog.RecordUpdatingCanceled += OnRecordUpdatingCanceled;
            mDialog.RecordMoved += OnRecordMoved;
            mDialog.Requeried += OnRequeried;
            mDialog.Requerying += OnRequerying;
            mDialog.Unload += OnUnload;
            mDialog.RecordCopied += OnRecordCopied;
            mDialog.RecordPasted += OnRecordPasted;
            mDialog.RecordPasting += OnRecordPasting;
            mDialog.RecordChecking += OnRecordChecking;
            // All 34 dialog events are wired here, in the same order PlugInDeregisterEvents
            // unwires them. Keep the two lists in step whenever an event is added.
            mDialog.PreLoad += OnPreLoad;
        }

        /// <summary>
        /// Removes the handlers that PlugInInitEvents registered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInDeregisterEvents()
        {
            // Before PlugInInit this method does nothing. If PlugInInit has since been given
            // another dialog, only that dialog is unsubscribed, and handlers added to the earlier
            // dialog stay attached to it.
            if (mDialog != null)
            {
                // Removing a handler that was never added is a no-op for C# events, so this method
                // can run even when PlugInInitEvents was not called. Each run removes only one
                // subscription per event.
                mDialog.Closing -= OnClosing;
                mDialog.InitComplete -= OnInitComplete;
                mDialog.InitContextMenu -= OnInitContextMenu;
                mDialog.InitMenu -= OnInitMenu;
                mDialog.InitToolbar -= OnInitToolBar;
                mDialog.Load -= OnLoad;
                mDialog.ModeChanging -= OnModeChanging;
                mDialog.ModeChanged -= OnModeChanged;
                mDialog.Opened -= OnOpened;
                mDialog.PageLoad -= OnPageLoad;
                mDialog.RecordDeleted -= OnRecordDeleted;
                mDialog.RecordDeleting -= OnRecordDeleting;
                mDialog.RecordDeletingCanceled -= OnRecordDeletingCanceled;
                mDialog.RecordGlobalUpdated -= OnRecordGlobalUpdated;
                mDialog.RecordGlobalUpdating -= OnRecordGlobalUpdating;
                mDialog.RecordGlobalUpdatingCanceled -= OnRecordGlobalUpdatingCanceled;
                mDialog.RecordGlobalDeleted -= OnRecordGlobalDeleted;
                mDialog.RecordGlobalDeleting -= OnRecordGlobalDeleting;
                mDialog.RecordGlobalDeletingCanceled -= OnRecordGlobalDeletingCanceled;
                mDialog.RecordInserted -= OnRecordInserted;
                mDialog.RecordInserting -= OnRecordInserting;
                mDialog.RecordInsertingCanceled -= OnRecordInsertingCanceled;
                mDialog.RecordUpdated -= OnRecordUpdated;
                mDialog.RecordUpdating -= OnRecordUpdating;
                mDialog.RecordUpdatingCanceled -= OnRecordUpdatingCanceled;
                mDialog.RecordMoved -= OnRecordMoved;
                mDialog.Requeried -= OnRequeried;
                mDialog.Requerying -= OnRequerying;
                mDialog.Unload -= OnUnload;
                mDialog.RecordCopied -= OnRecordCopied;
                mDialog.RecordPasted -= OnRecordPasted;
                mDialog.RecordPasting -= OnRecordPasting;
                mDialog.RecordChecking -= OnRecordChecking;
                mDialog.PreLoad -= OnPreLoad;
            }
        }

        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        public string ClassName
        {
            get { return mClassName; }
        }

        /// <summary>
        /// Holds the host that PlugInInit cast to Dialog; it is null only before that call.
        /// </summary>
        public Dialog Dialog
        {
            get { return mDialog; }
        }

        public Document Document
        {
            // Read through the dialog on every access rather than stored, so it follows whatever
            // Document the dialog reports at that moment.
            get { return mDialog?.Document; }
        }

        public Application Application
        {
            // Like Document, this returns null before PlugInInit instead of throwing, because of
            // the null-conditional access on mDialog.
            get { return mDialog?.ApplicationObject; }
        }
    }
}
