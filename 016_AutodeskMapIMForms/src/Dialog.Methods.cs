using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Forms.Events;
using log4net;

namespace Autodesk.Map.IM.Forms
{
	public partial class Dialog
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(Dialog));

		#region Building

		/// <summary>
		/// Builds the form from its stored definition: the definition of the given layout (or,
		/// with <paramref name="useDefaultIfNotExist"/>, the one without a layout when that layout
		/// has none), the user's window settings, the tab pages, the record, the controls, the
		/// detail forms and the plug-ins. False when no definition is found or the table can't be
		/// opened; with <paramref name="showErrors"/> a failure to build is shown.
		/// </summary>
		internal bool InitDialog(string name, string dialogLayoutName, bool useDefaultIfNotExist, bool showErrors)
		{
			mName = name.Trim().ToUpper();
			Autodesk.Map.IM.Data.Doc.Forms.Dialog definition = FindDefinition(mName, dialogLayoutName, useDefaultIfNotExist);
			if (definition == null)
			{
				logger.Warn(string.Format("The form '{0}' has no definition for the layout '{1}'.", mName, dialogLayoutName));
				return false;
			}
			mInitMode = true;
			try
			{
				mDefinition = definition;
				mDialogLayoutName = definition.DialogLayoutName;
				mMasterFieldName = definition.MasterFieldname ?? "";
				mDetailFieldName = definition.DetailFieldname ?? "";
				LoadUserSettings();
				mTabPages.SetData(definition.RegisterNames ?? "", definition.TabgroupSuspend);
				mRecord.Init();
				mRecord.OrderBy = definition.DefaultOrderBy ?? "";
				mControls.Load();
				InitDetails(showErrors);
				InitPlugIns();
				InitMenu?.Invoke(this, new MenuEventArgs { Menu = mMenu });
				InitContextMenu?.Invoke(this, new MenuEventArgs { Menu = mContextMenu });
				InitToolbar?.Invoke(this, new ToolBarEventArgs { ToolBar = mToolBar });
				mControls.OnControlInit();
				mMode = (DialogMode)DefaultMode;
				PreLoad?.Invoke(this, EventArgs.Empty);
				Load?.Invoke(this, EventArgs.Empty);
				InitComplete?.Invoke(this, EventArgs.Empty);
			}
			catch (System.Exception ex)
			{
				logger.Error(string.Format("The form '{0}' could not be built.", mName), ex);
				if (showErrors)
				{
					ApplicationObject.ShowErrorMessage(ex, Caption, ex.Message);
				}
				return false;
			}
			finally
			{
				mInitMode = false;
			}
			return true;
		}

		private Autodesk.Map.IM.Data.Doc.Forms.Dialog FindDefinition(string name, string dialogLayoutName, bool useDefaultIfNotExist)
		{
			ICollection<Autodesk.Map.IM.Data.Doc.Forms.Dialog> candidates = Connection.DialogList[name];
			if (candidates == null)
			{
				return null;
			}
			foreach (Autodesk.Map.IM.Data.Doc.Forms.Dialog candidate in candidates)
			{
				if (string.Equals(candidate.DialogLayoutName ?? "", dialogLayoutName ?? "", StringComparison.OrdinalIgnoreCase))
				{
					return candidate;
				}
			}
			if (useDefaultIfNotExist)
			{
				foreach (Autodesk.Map.IM.Data.Doc.Forms.Dialog candidate in candidates)
				{
					if (string.IsNullOrEmpty(candidate.DialogLayoutName))
					{
						return candidate;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The user's own settings of this form (TB_GN_DIALOG_USER, TB_GN_DIALOG_MACHINE_USER),
		/// over the definition's defaults.
		/// </summary>
		private void LoadUserSettings()
		{
			mWidth = (int)(mDefinition.DefaultWidth ?? 0);
			mHeight = (int)(mDefinition.DefaultHeight ?? 0);
			mLeft = (int)(mDefinition.DefaultLeft ?? 0);
			mTop = (int)(mDefinition.DefaultTop ?? 0);
			mIsDocked = mDefinition.DefaultIsDocked ?? false;
			mDetailHeight = (int)(mDefinition.DetailHeight ?? 0);
			mTabPages.DefaultIndex = (int)mDefinition.DefaultTab;
			Autodesk.Map.IM.Data.Doc.Forms.DialogUser user = UserSettings(create: false);
			if (user != null)
			{
				mIsDocked = user.IsDocked ?? mIsDocked;
				mDetailHeight = (int)(user.DetailHeight ?? mDetailHeight);
				mGridColWidths = user.ColWidths ?? "";
				if (user.ActiveTab.HasValue)
				{
					mTabPages.DefaultIndex = (int)user.ActiveTab.Value;
				}
			}
			Autodesk.Map.IM.Data.Doc.Forms.DialogMachineUser machineUser = MachineUserSettings(create: false);
			if (machineUser != null)
			{
				mWidth = (int)(machineUser.Width ?? mWidth);
				mHeight = (int)(machineUser.Height ?? mHeight);
				mLeft = (int)(machineUser.Left ?? mLeft);
				mTop = (int)(machineUser.Top ?? mTop);
			}
		}

		private Autodesk.Map.IM.Data.Doc.Forms.DialogUser UserSettings(bool create)
		{
			string userId = ApplicationObject.UserId;
			foreach (Autodesk.Map.IM.Data.Doc.Forms.DialogUser user in mDefinition.DialogUsers)
			{
				if (string.Equals(user.UserId, userId, StringComparison.OrdinalIgnoreCase))
				{
					return user;
				}
			}
			if (!create)
			{
				return null;
			}
			var created = new Autodesk.Map.IM.Data.Doc.Forms.DialogUser(mDefinition) { UserId = userId };
			mDefinition.DialogUsers.Add(created);
			return created;
		}

		private Autodesk.Map.IM.Data.Doc.Forms.DialogMachineUser MachineUserSettings(bool create)
		{
			string userId = ApplicationObject.UserId;
			string clientIdentity = ApplicationObject.ClientIdentity;
			foreach (Autodesk.Map.IM.Data.Doc.Forms.DialogMachineUser machineUser in mDefinition.DialogMachineUsers)
			{
				if (string.Equals(machineUser.UserId, userId, StringComparison.OrdinalIgnoreCase) && string.Equals(machineUser.ClientIdentity, clientIdentity, StringComparison.OrdinalIgnoreCase))
				{
					return machineUser;
				}
			}
			if (!create)
			{
				return null;
			}
			var created = new Autodesk.Map.IM.Data.Doc.Forms.DialogMachineUser(mDefinition) { UserId = userId, ClientIdentity = clientIdentity };
			mDefinition.DialogMachineUsers.Add(created);
			return created;
		}

		/// <summary>
		/// The visible detail forms of the definition, in tab order. A detail is named
		/// MASTER#DETAIL and filtered on its detail field by the master's current row.
		/// </summary>
		private void InitDetails(bool showErrors)
		{
			foreach (Autodesk.Map.IM.Data.Doc.Forms.DialogDetail detail in mDefinition.DialogDetails.Where(d => d.Visible ?? true).OrderBy(d => d.TabOrder ?? 0))
			{
				var detailDialog = new Dialog(mDialogs);
				detailDialog.mParentDialog = this;
				if (detailDialog.InitDialog(detail.DetailDialogName, mDialogLayoutName, true, showErrors))
				{
					detailDialog.mName = mName + "#" + detailDialog.mName;
					mDetailDialogs.Add(detailDialog);
				}
			}
		}

		/// <summary>
		/// A copy of each dialog plug-in and dialog fly-in the application loaded, started with
		/// this form as host.
		/// </summary>
		private void InitPlugIns()
		{
			mPlugIns.Clear();
			foreach (PlugIn plugIn in ApplicationObject.AllPlugIns)
			{
				// as on the document: a module's plug-in is for the documents that hold the module's data model
				string dataModelCode = plugIn.PlugInDefinition?.GetAttribute("DataModelCode");
				if (!string.IsNullOrEmpty(dataModelCode) && !Document.DataModeCodeExists(dataModelCode))
					continue;
				if (plugIn.PlugInType == Autodesk.Map.IM.TbpReader.PlugInType.DialogPlugIn || plugIn.PlugInType == Autodesk.Map.IM.TbpReader.PlugInType.DialogFlyIn)
				{
					mPlugIns.Add(plugIn.Clone());
				}
			}
			mPlugIns.Init();
		}

		/// <summary>
		/// Rebuilds the controls from the stored definition (after the designer changed it).
		/// </summary>
		public void RefreshLayout()
		{
			mInitMode = true;
			try
			{
				mControls.Load();
				mControls.OnControlInit();
			}
			finally
			{
				mInitMode = false;
			}
			if (IsDesktop && mDesktop != null)
			{
				mDesktop.RefreshLayout();
			}
			LayoutRefreshed?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Showing and closing

		public void Show()
		{
			Show((string)null);
		}

		/// <summary>
		/// Shows the form; a filter, when given, is set first (which queries the records). A form
		/// shown for the first time without one queries its records.
		/// </summary>
		public void Show(string filter)
		{
			if (filter != null)
			{
				mRecord.Filter = filter;
			}
			else if (mRecord.IsFirstRequery)
			{
				mRecord.Requery();
			}
			// The window raises Opened when it comes up.
			if (IsDesktop)
			{
				Desktop.Show();
			}
		}

		/// <summary>
		/// Shows the form with the records of the given feature ids.
		/// </summary>
		public void Show(long[] fids)
		{
			Show(fids.Length == 0 ? "1=0" : mRecord.KeyColumnName + " in (" + string.Join(",", fids) + ")");
		}

		/// <summary>
		/// Takes the form's window away without closing the form.
		/// </summary>
		public void Hide()
		{
			if (IsDesktop && mDesktop != null)
			{
				mDesktop.Hide();
			}
		}

		public void Activate()
		{
			if (IsDesktop)
			{
				Desktop.Activate();
			}
		}

		public void Close()
		{
			Close(noQuestion: false);
		}

		/// <summary>
		/// Closes the form. A record still being edited or added is asked about first (update
		/// and close, or drop the changes); with <paramref name="noQuestion"/> the changes are
		/// dropped. A failed update keeps the form open.
		/// </summary>
		public void Close(bool noQuestion)
		{
			if (mMode == DialogMode.Edit || mMode == DialogMode.AddNew)
			{
				if (!noQuestion && ApplicationObject.ConfirmBox(My.Resources.Resources.UpdateAndClose, Caption))
				{
					if (!mRecord.Update())
					{
						return;
					}
				}
				else
				{
					mRecord.CancelUpdate();
				}
			}
			// The window raises Closing as it closes.
			if (IsDesktop && mDesktop != null)
			{
				mDesktop.Close();
			}
			mWeb?.SetInvisible();
		}

		/// <summary>
		/// What is left when the window is gone: the user's window settings are stored, and the
		/// form leaves filter mode.
		/// </summary>
		internal void SetToUnvisibleState()
		{
			if (mMode == DialogMode.Filter)
			{
				mMode = mRecord.Count > 0 ? DialogMode.View : DialogMode.NoRecord;
			}
			mIsFilterDialog = false;
			SaveUserSettings();
		}

		private DialogControls.Reference mFilterOpener;

		/// <summary>
		/// Shows the form in filter mode to build a filter for a reference control of another form;
		/// confirming it hands the filter (and its readable form) to that control.
		/// </summary>
		public void ShowAsFilterDialog(DialogControls.Reference opener)
		{
			mFilterOpener = opener;
			mIsFilterDialog = true;
			Show();
			Mode = DialogMode.Filter;
		}

		/// <summary>
		/// Closes a form opened to build a filter. When the filter was confirmed (the data source
		/// is unchanged), the opener gets the filter of the controls.
		/// </summary>
		public void CloseFilterDialog(bool FilterSimpleDataSourceChanged)
		{
			if (!FilterSimpleDataSourceChanged && mOpener != null)
			{
				mOpener.Filter = mControls.GetFilter();
			}
			if (!FilterSimpleDataSourceChanged && mFilterOpener != null)
			{
				mFilterOpener.SetFilterValue(mControls.GetFilter(), mControls.GetDisplayFilter());
			}
			mFilterOpener = null;
			mIsFilterDialog = false;
			Close(noQuestion: true);
		}

		/// <summary>
		/// Stores the user's settings of the form, and the form's definition with its controls.
		/// </summary>
		public void Save()
		{
			if (mDefinition == null)
			{
				return;
			}
			mDefinition.MasterFieldname = mMasterFieldName;
			mDefinition.DetailFieldname = mDetailFieldName;
			mControls.Save();
			mDefinition.Update();
		}

		private void SaveUserSettings()
		{
			if (mDefinition == null || mParentDialog != null)
			{
				return;
			}
			try
			{
				Autodesk.Map.IM.Data.Doc.Forms.DialogUser user = UserSettings(create: true);
				user.IsDocked = mIsDocked;
				user.DetailHeight = mDetailHeight;
				user.ActiveTab = mTabPages.SelectedIndex;
				user.ColWidths = mGridColWidths;
				user.Update();
				Autodesk.Map.IM.Data.Doc.Forms.DialogMachineUser machineUser = MachineUserSettings(create: true);
				machineUser.Width = mWidth;
				machineUser.Height = mHeight;
				machineUser.Left = mLeft;
				machineUser.Top = mTop;
				machineUser.Update();
			}
			catch (System.Exception ex)
			{
				logger.Warn(string.Format("The settings of the form '{0}' could not be stored.", mName), ex);
			}
		}

		/// <summary>
		/// Ends the form: its plug-ins deregister, the Unload event is raised.
		/// </summary>
		public void Done()
		{
			mPlugIns.Unload();
			Unload?.Invoke(this, EventArgs.Empty);
			foreach (Dialog detail in mDetailDialogs)
			{
				detail.Done();
			}
		}

		public bool IsDisposed => mDisposed;

		public void Dispose()
		{
			if (mDisposed)
			{
				return;
			}
			mDisposed = true;
			foreach (Dialog detail in mDetailDialogs)
			{
				detail.Dispose();
			}
			mPlugIns.Reset();
			mMenu.Dispose();
			mContextMenu.Dispose();
			mToolBar.Dispose();
			if (mDesktop != null)
			{
				mDesktop.Dispose();
				mDesktop = null;
			}
		}

		#endregion

		#region Records

		/// <summary>
		/// Stores the record being edited or added; false when there is none or it fails its checks.
		/// </summary>
		public bool Update()
		{
			if (mMode != DialogMode.Edit && mMode != DialogMode.AddNew)
			{
				return false;
			}
			return mRecord.Update();
		}

		public void Requery()
		{
			Requery(false);
		}

		/// <summary>
		/// Reads the records again with the current filter; optionally stays on the same record.
		/// </summary>
		public void Requery(bool keepRecordIndex)
		{
			mRecord.Requery(keepRecordIndex);
		}

		/// <summary>
		/// Shows the current record's values again.
		/// </summary>
		public void Refresh()
		{
			mRecord.Refresh();
		}

		/// <summary>
		/// Filters each detail form on its detail field by the master field of the current row.
		/// </summary>
		internal void RefreshDetails()
		{
			foreach (Dialog detail in mDetailDialogs)
			{
				if (string.IsNullOrEmpty(detail.MasterFieldName) || string.IsNullOrEmpty(detail.DetailFieldName))
				{
					continue;
				}
				if (mMode == DialogMode.NoRecord || mRecord.Row == null)
				{
					detail.Filter = "1=0";
				}
				else
				{
					detail.Filter = Tools.ReplaceSqlParameter(detail.DetailFieldName + "={" + detail.MasterFieldName + "}", mRecord.Row);
				}
			}
		}

		internal void RefreshStatusDisplay()
		{
			if (IsDesktop && mDesktop != null)
			{
				mDesktop.RefreshStatusDisplay();
			}
		}

		/// <summary>
		/// Runs the filter the controls hold in filter mode, combined with the current filter as
		/// the mode says (replace, and, or).
		/// </summary>
		public void ExecuteFilter(FilterMode filterMode, FilterExecutionSource filterExecutionSource)
		{
			string filter = mControls.GetFilter();
			string current = mRecord.Filter ?? "";
			if (filterMode == FilterMode.AndFilter && current.Length > 0 && filter.Length > 0)
			{
				filter = "(" + current + ") AND (" + filter + ")";
			}
			else if (filterMode == FilterMode.OrFilter && current.Length > 0 && filter.Length > 0)
			{
				filter = "(" + current + ") OR (" + filter + ")";
			}
			mRecord.SetFilterExecutionSource(filterExecutionSource, filterMode);
			mMode = DialogMode.View;
			mRecord.Filter = filter;
		}

		/// <summary>
		/// Writes the values changed in global-update mode to every record of the form.
		/// </summary>
		public void ExecuteGlobalUpdate()
		{
			var values = new Dictionary<string, object>();
			foreach (DialogControls.Control control in mControls)
			{
				if (control.ValueChanged && !string.IsNullOrEmpty(control.ColumnName))
				{
					values[control.ColumnName] = control.Value;
				}
			}
			var cancel = new Events.CancelEventArgs();
			OnRecordGlobalUpdating(cancel);
			if (cancel.Cancel)
			{
				RecordGlobalUpdatingCanceled?.Invoke(this, EventArgs.Empty);
				return;
			}
			mRecord.GlobalUpdate(values);
			Mode = DialogMode.View;
			mRecord.Requery(keepRecordIndex: true);
			RecordGlobalUpdated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shows the documents linked to the current record.
		/// </summary>
		public void ShowDocumentManager()
		{
			Document.DocumentManager.ShowDialog(mRecord.Fid());
		}

		/// <summary>
		/// Opens the report list of the form, to print the current or all filtered records.
		/// </summary>
		public void Print()
		{
			var reportDialog = new ReportDialog(ApplicationObject);
			reportDialog.Init(this, false);
			reportDialog.Show();
		}

		/// <summary>
		/// Drops the values the controls keep buffered (lists of combo boxes, SQL labels), so they
		/// are read again.
		/// </summary>
		public void ResetBuffers()
		{
			mControls.OnTBResetBuffers();
		}

		/// <summary>
		/// Fills the {COLUMN} parameters of an SQL text from the current record.
		/// </summary>
		public string ReplaceParameters(string value)
		{
			return Tools.ReplaceSqlParameter(value, mRecord);
		}

		/// <summary>
		/// True when a record of the filtered set is locked by another job (the form's feature
		/// class in a job-enabled model).
		/// </summary>
		public bool IsAnyRecordReadOnly
		{
			get
			{
				if (FeatureClass == null || !Connection.IsJobEnabled || mRecord.Count == 0)
				{
					return false;
				}
				return FeatureClass.CheckFeaturesLocked(Connection.Jobs.Selected.ID, mRecord.Fids, out IDictionary<long, long> locked) && locked != null && locked.Count > 0;
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Runs the handler on the thread of the form's window.
		/// </summary>
		public void Synchronize(SimpleEventHandler handler)
		{
			if (IsDesktop && mDesktop != null && mDesktop.InvokeRequired)
			{
				mDesktop.Invoke(handler);
			}
			else
			{
				handler();
			}
		}

		/// <summary>
		/// True when the tab page the control sits on is suspended for the user's groups.
		/// </summary>
		public bool IsTabPageGroupSuspended(DialogControls.Control control)
		{
			if (control.TabId < 1 || control.TabId > mTabPages.Count)
			{
				return false;
			}
			DialogTabPage page = mTabPages.Item(control.TabId);
			return page != null && page.IsSuspendedForCurrentUser;
		}

		public string GetEmptyIfNothing(string value)
		{
			return value ?? "";
		}

		public override string ToString()
		{
			return mName;
		}

		#endregion
	}
}
