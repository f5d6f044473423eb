/*
 * Declares the Dialog's events and the internal methods that raise them. Each raiser invokes its
 * event synchronously with the dialog as sender and does nothing when no handler is attached.
 * Record update, delete and insert each come as three events: an -ing one with cancel args, then a
 * -Canceled one and an -ed one with modify args. Handlers get the caller's args object itself, so
 * whatever they set on it is there for the caller to read afterwards. Only OnRecordMoved does more
 * than raise its event.
 */
using System;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms
{
	/// <summary>
	/// The form's events (<see cref="Interfaces.IDialogEvents"/>) and the calls that raise them:
	/// the record navigator raises the record events, the window the opening and closing.
	/// </summary>
	public partial class Dialog
	{
		public event EventHandler PreLoad;
		public event EventHandler Load;
		public event WebPageLoadEventHandler PageLoad;
		public event EventHandler Unload;
		public event EventHandler Opened;
		public event EventHandler Closing;
		public event MenuEventHandler InitMenu;
		public event MenuEventHandler InitContextMenu;
		public event ToolBarEventHandler InitToolbar;
		public event EventHandler InitComplete;
		public event EventHandler LayoutRefreshed;
		/// <summary>
		/// Both filtering events share one handler type, so the same args class reaches handlers
		/// before and after the requery.
		/// </summary>
		public event RecordFilteringEventHandler Requerying;
		public event RecordFilteringEventHandler Requeried;
		public event EventHandler ModeChanged;
		public event EventHandler ModeChanging;
		public event RecordMovedEventHandler RecordMoved;
		public event RecordModifyCancelEventHandler RecordUpdating;
		public event RecordModifyEventHandler RecordUpdatingCanceled;
		public event RecordModifyEventHandler RecordUpdated;
		/// <summary>
		/// The global update and delete events carry no record args; their -ing events take the
		/// forms' own cancel args.
		/// </summary>
		public event CancelEventHandler RecordGlobalUpdating;
		public event EventHandler RecordGlobalUpdatingCanceled;
		public event EventHandler RecordGlobalUpdated;
		public event CancelEventHandler RecordGlobalDeleting;
		public event EventHandler RecordGlobalDeletingCanceled;
		public event EventHandler RecordGlobalDeleted;
		public event RecordModifyCancelEventHandler RecordDeleting;
		public event RecordModifyEventHandler RecordDeletingCanceled;
		public event RecordModifyEventHandler RecordDeleted;
		public event RecordModifyCancelEventHandler RecordInserting;
		public event RecordModifyEventHandler RecordInsertingCanceled;
		public event RecordModifyEventHandler RecordInserted;
		public event EventHandler RecordCopied;
		public event EventHandler RecordPasting;
		public event EventHandler RecordPasted;
		public event RecordCheckingEventHandler RecordChecking;

		internal void OnOpened()
		{
			Opened?.Invoke(this, EventArgs.Empty);
		}

		internal void OnClosing()
		{
			Closing?.Invoke(this, EventArgs.Empty);
		}

		internal void OnRequerying(RecordFilteringEventArgs e)
		{
			Requerying?.Invoke(this, e);
		}

		internal void OnRequeried(RecordFilteringEventArgs e)
		{
			Requeried?.Invoke(this, e);
		}

		/// <summary>
		/// The controls follow the new record before the event is raised.
		/// </summary>
		internal void OnRecordMoved(RecordMovedEventArgs e)
		{
			mControls.OnTBRecordMoved(e);
			RecordMoved?.Invoke(this, e);
		}

		/// <summary>
		/// Nothing here reads e after the handlers return; a cancel they set stays on e for the
		/// code that called this.
		/// </summary>
		internal void OnRecordUpdating(RecordModifyCancelEventArgs e)
		{
			RecordUpdating?.Invoke(this, e);
		}

		internal void OnRecordUpdatingCanceled(RecordModifyEventArgs e)
		{
			RecordUpdatingCanceled?.Invoke(this, e);
		}

		internal void OnRecordUpdated(RecordModifyEventArgs e)
		{
			RecordUpdated?.Invoke(this, e);
		}

		/// <summary>
		/// Events.CancelEventArgs is the forms' own type under Autodesk.Map.IM.Forms.Events, not
		/// the System.ComponentModel one.
		/// </summary>
		internal void OnRecordGlobalUpdating(Events.CancelEventArgs e)
		{
			RecordGlobalUpdating?.Invoke(this, e);
		}

		internal void OnRecordGlobalDeleting(Events.CancelEventArgs e)
		{
			RecordGlobalDeleting?.Invoke(this, e);
		}

		/// <summary>
		/// The outcomes of a global deletion carry no data, so EventArgs.Empty is passed rather
		/// than a new args object.
		/// </summary>
		internal void OnRecordGlobalDeletingCanceled()
		{
			RecordGlobalDeletingCanceled?.Invoke(this, EventArgs.Empty);
		}

		internal void OnRecordGlobalDeleted()
		{
			RecordGlobalDeleted?.Invoke(this, EventArgs.Empty);
		}

		internal void OnRecordDeleting(RecordModifyCancelEventArgs e)
		{
			RecordDeleting?.Invoke(this, e);
		}

		internal void OnRecordDeletingCanceled(RecordModifyEventArgs e)
		{
			RecordDeletingCanceled?.Invoke(this, e);
		}

		internal void OnRecordDeleted(RecordModifyEventArgs e)
		{
			RecordDeleted?.Invoke(this, e);
		}

		internal void OnRecordInserting(RecordModifyCancelEventArgs e)
		{
			RecordInserting?.Invoke(this, e);
		}

		internal void OnRecordInsertingCanceled(RecordModifyEventArgs e)
		{
			RecordInsertingCanceled?.Invoke(this, e);
		}

		internal void OnRecordInserted(RecordModifyEventArgs e)
		{
			RecordInserted?.Invoke(this, e);
		}

		/// <summary>
		/// The copy and paste events carry no record data; RecordPasting has no cancel args, so
		/// handlers cannot stop the paste through them.
		/// </summary>
		internal void OnRecordCopied()
		{
			RecordCopied?.Invoke(this, EventArgs.Empty);
		}

		internal void OnRecordPasting()
		{
			RecordPasting?.Invoke(this, EventArgs.Empty);
		}

		internal void OnRecordPasted()
		{
			RecordPasted?.Invoke(this, EventArgs.Empty);
		}

		internal void OnRecordChecking(RecordCheckingEventArgs e)
		{
			RecordChecking?.Invoke(this, e);
		}

		/// <summary>
		/// Raised by the web page of the form when it loads.
		/// </summary>
		internal void OnPageLoad(WebPageLoadEventArgs e)
		{
			// The page's load args are passed through unchanged, with the dialog, not the page, as
			// sender.
			PageLoad?.Invoke(this, e);
		}
	}
}
