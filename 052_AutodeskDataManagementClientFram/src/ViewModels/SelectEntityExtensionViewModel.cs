/*
 * Links a SelectEntityFromVaultDialog and its navigation model to outside listeners. The
 * constructor subscribes to the dialog's FormClosing event and to the model's
 * SelectedContentChanged event, and raises them again as DialogClosing and
 * SelectedEntitiesChanged. The public On methods pass on requests for more content, sort changes
 * and filter changes, with this object as sender. The selection is read from the dialog when each
 * event is raised, not stored here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
    public class SelectEntityExtensionViewModel
    {
		/// <summary>
		/// Subscribes straight away, so both dialog and navModel must be non-null or the
		/// constructor throws.
		/// </summary>
		internal SelectEntityExtensionViewModel(SelectEntityFromVaultDialog dlg, BrowseVaultNavigationModel navModel)
		{
			m_dlg = dlg;
			m_dlg.FormClosing += new FormClosingEventHandler(dialog_FormClosing);
			NavigationModel = navModel;
			NavigationModel.SelectedContentChanged += NavigationModel_SelectedContentChanged;
		}

		public BrowseVaultNavigationModel NavigationModel { get; private set; }

		public IEnumerable<IEntity> GetSelectedEntities()
		{
			return m_dlg.getSelectedEntities();
		}

		public void OnMoreContentRequested()
		{
			if (MoreContentRequested != null)
				MoreContentRequested(this, EventArgs.Empty);
		}

		/// <summary>
		/// The incoming sender is ignored; listeners get this view model as sender and the same
		/// arguments.
		/// </summary>
		public void OnServerFilterConditionChanged(object sender, ServerFilterConditionArgs e)
		{
			if (ServerFilterConditionChanged != null)
				ServerFilterConditionChanged(this, e);
		}

		public void OnServerSortChanged(object sender, ServerSortDataArgs e)
		{
			if (ServerSortChanged != null)
				ServerSortChanged(this, e);
		}

		private void fireSelectedEntitiesChanges()
		{
			if (SelectedEntitiesChanged != null)
			{
				// The selection is read again from the dialog every time the event is raised.
				SelectedEntitiesChanged(this, new SelectionChangedEventArgs(this, GetSelectedEntities()));
			}
		}

        #region Events

        public event EventHandler<SelectionChangedEventArgs> SelectedEntitiesChanged;
        public event EventHandler MoreContentRequested;
        public event EventHandler<ServerSortDataArgs> ServerSortChanged;
        public event EventHandler<ServerFilterConditionArgs> ServerFilterConditionChanged;

        public event System.EventHandler DialogClosing;

		// note this is a work around.  the dialog should not be calling this method.  it is a special case
		// for handing revision cahnges so fix this class to only take a ISelectEntityExtensionProvider in
		// future rev
		internal void OnRevisionChanged()
		{
			fireSelectedEntitiesChanges();
		}

        private void NavigationModel_SelectedContentChanged(object sender, SelectionChangedEventArgs e)
        {
            // BeginInvoke queues the call on the dialog's UI thread and returns at once, so
            // listeners run later and see the selection as it is when the queued call runs.
            m_dlg.BeginInvoke(new MethodInvoker(() =>
            {
                fireSelectedEntitiesChanges();
            }));
        }

        #endregion

        #region Private Methods

		void dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Invoke runs the handler on the UI thread and waits for it, so DialogClosing handlers
            // finish before the form goes on closing.
            if (m_dlg.InvokeRequired)
			{
				m_dlg.Invoke(new Action(OnDialogClosing));
				return;
			}
			OnDialogClosing();
		}

		void OnDialogClosing()
		{
            // The local copy keeps the check and the call on the same delegate, even if a handler
            // is removed in between.
            var evt = DialogClosing;
            if (evt != null)
                evt.Invoke(this, EventArgs.Empty);
		}

        #endregion

        #region Private Data


		SelectEntityFromVaultDialog m_dlg;

        #endregion
    }
}
