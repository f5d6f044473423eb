/*
 * A dropdown that loads an entity's selectable revisions, or a file's versions, in the background
 * and lets the user pick one. LoadRevisions and LoadVersions first call Clear, then choose an
 * IVersionBehavior that supplies the columns, the load function and the way a selected row maps
 * back to an entity. LoadAsync sets the pending flag and shows loading text; the background result
 * then fills the lookup editor or, on failure, sets an error icon. The getters throw while a load
 * is pending, and Clear cancels any running load so that its result is dropped.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Forms.Controls.Designers;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using static Autodesk.DataManagement.Client.Framework.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
	[Designer(typeof(HorizontalResizeOnlyControlDesigner))]
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ClassicRevisionsDropdownControl : UserControl
	{
		/// <summary>
		/// True while the dropdown shows fixed text, or when the loaded list has at most one row.
		/// </summary>
		public bool IsReadOnly => lookUpEdit1.Properties.ReadOnly;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool AutoHeight
		{
			get
			{
				return lookUpEdit1.Properties.AutoHeight;
			}
			set 
			{
				lookUpEdit1.Properties.AutoHeight = value;
			}
		}

		public string ErrorMessage
		{
			get
			{
				// Reading while a load is pending throws rather than returning an error that may
				// still change.
				throwIfLoading();
				return errorProvider1.GetError(lookUpEdit1);
			}
		}

		/// <summary>
		/// Hides the difference between version rows and revision rows, so the control's own code
		/// never inspects row types.
		/// </summary>
		private interface IVersionBehavior
		{
			LookUpColumnInfo[] CreateColumnLookupInfo();
			Func<IList> GetLoadDataSourceFunc(Connection connection, IEntity entity, bool showLatest);
			IEntity GetEntityForDataRow(object dataRow);
			bool IsDataRowLatest(object dataRow);
		}

		private class VersionBasedBehavior : IVersionBehavior
		{
			public LookUpColumnInfo[] CreateColumnLookupInfo()
			{
				return new LookUpColumnInfo[] 
				{
					new LookUpColumnInfo("Version", Resource.Version)
				};
			}

			public Func<IList> GetLoadDataSourceFunc(Connection connection, IEntity entity, bool showLatest)
			{
				// The loader is deferred so that it runs on a worker thread in loadDataSourceAsync
				// rather than on the caller's thread.
				return () => LoadEntityVersions(connection, entity, showLatest);
			}

			public IEntity GetEntityForDataRow(object dataRow)
			{
				EntityVersion entityVersion = GetEntityVersionForDataRow(dataRow);
				if (entityVersion == null)
				{
					return null;
				}

				return entityVersion.Entity;
			}

			public bool IsDataRowLatest(object dataRow)
			{
				EntityVersion entityVersion = GetEntityVersionForDataRow(dataRow);
				if (entityVersion == null)
				{
					return false;
				}

				// The virtual top row is recognised only by its display text, so a real version
				// whose number renders as the same text would also count as latest.
				return entityVersion.Version.Equals(Resource.LatestRevisionDisplayName);
			}

			private EntityVersion GetEntityVersionForDataRow(object dataRow)
			{
				// A hard cast: a null row gives null, but a row of any other type throws.
				return (EntityVersion)dataRow;
			}

			private static List<EntityVersion> LoadEntityVersions(Connection connection, IEntity entity, bool showLatest)
			{
				// Non-file entities and files without versions yield null, which leaves the editor
				// empty and read-only.
				FileIteration file = entity as FileIteration;
				if (file == null)
				{
					return null;
				}

				var fileVersions = file.GetFileVersions(false);
				if (!fileVersions.Any())
				{
					return null;
				}

				// Reverses the order returned by GetFileVersions, so index 0 below is what
				// GetFileVersions listed last.
				List<EntityVersion> entityVersions = fileVersions
					.Reverse()
					.Select(f => new EntityVersion(f, f.VersionNumber.ToString()))
					.ToList();

				if (showLatest)
				{
					// The virtual "latest" row reuses the entity of the first real row, so
					// choosing it returns that same entity.
					EntityVersion virtualVersion = new EntityVersion(entityVersions[0].Entity, Resource.LatestRevisionDisplayName);
					entityVersions.Insert(0, virtualVersion);
				}

				return entityVersions;
			}
		}

		private class RevisionBasedBehavior : IVersionBehavior
		{
			public LookUpColumnInfo[] CreateColumnLookupInfo()
			{
				return new LookUpColumnInfo[]
				{
					new LookUpColumnInfo("RevisionName", Resource.Revision),
					new LookUpColumnInfo("LifecycleStateName", Resource.State)
				};
			}

			public Func<IList> GetLoadDataSourceFunc(Connection connection, IEntity entity, bool showLatest)
			{
				return () => LoadEntityRevisions(connection, entity, showLatest);
			}

			public IEntity GetEntityForDataRow(object dataRow)
			{
				EntityRevision entityRevision = GetEntityRevisionForDataRow(dataRow);
				if (entityRevision == null)
				{
					return null;
				}

				return entityRevision.Entity;
			}

			public bool IsDataRowLatest(object dataRow)
			{
				EntityRevision entityRevision = GetEntityRevisionForDataRow(dataRow);
				if (entityRevision == null)
				{
					return false;
				}

				return entityRevision.RevisionName.Equals(Resource.LatestRevisionDisplayName);
			}

			private EntityRevision GetEntityRevisionForDataRow(object dataRow)
			{
				return (EntityRevision)dataRow;
			}

			private static List<EntityRevision> LoadEntityRevisions(Connection connection, IEntity entity, bool showLatest)
			{
				IEnumerable<EntityRevision> entityRevisions = connection.EntityOperations.GetSelectableRevisions(entity);

				// An empty result is an error only for entity classes that support revisions; the
				// exception reaches loadDataSource_OnError and shows as the error icon.
				if (entityRevisions == null || !entityRevisions.Any())
				{
					if (entity.EntityClass.SupportsRevisions)
					{
						var ex = new Exception(Resource.RevisionDropDownErrorMessage);
						throw ex;
					}
					else 
					{
						return null;
					}
				}

				List<EntityRevision> entityRevisionsList = entityRevisions.ToList();

				if (showLatest)
				{
					EntityRevision entityRevision = entityRevisionsList[0];
					// Copies the first real revision's entity and lifecycle state under the
					// "latest" display name.
					EntityRevision virtualRevision = new EntityRevision(entityRevision.Entity, Resource.LatestRevisionDisplayName, entityRevision.LifecycleStateName);
					entityRevisionsList.Insert(0, virtualRevision);
				}

				return entityRevisionsList;
			}
		}

		/// <summary>
		/// The row type for version mode; ToString supplies the text that GetSelectedRevisionLabel
		/// returns.
		/// </summary>
		private class EntityVersion
		{
			public EntityVersion(IEntity entity, string version)
			{
				Version = version;
				Entity = entity;
			}

			public string Version { get; private set; }
			public IEntity Entity { get; private set; }

			public override string ToString()
			{
				return Version;
			}
		}

		public ClassicRevisionsDropdownControl()
		{
			this.InitializeComponent();

			// Keeps the designer padding so Clear can undo the extra left padding that
			// loadDataSource_OnError adds.
			m_padding = this.Padding;
		}

		public event EventHandler<EventArgs> SelectionChanged;

		public Task LoadRevisions(Connection vltConn, IEntity entity, bool showFloatingLatest, bool selectGetLatest=true)
		{
			this.Clear();

			m_versionBehavior = new RevisionBasedBehavior();

			// Any selectGetLatest value takes effect only when showFloatingLatest is true.
			return this.LoadAsync(vltConn, entity, showFloatingLatest, selectGetLatest);
		}

		public Task LoadVersions(Connection vltConn, FileIteration fileIteration, bool showFloatingLatest)
		{
			this.Clear();

			m_versionBehavior = new VersionBasedBehavior();

			return this.LoadAsync(vltConn, fileIteration, showFloatingLatest);
		}

		public void LoadHistoricalVersionReadOnly(FileIteration fileIteration)
		{
			string text = fileIteration.VersionNumber.ToString();
			InitializeReadOnlyWithText(text);
		}

		public void LoadHistoricalRevisionReadOnly(FileIteration fileIteration, bool dateBiased)
		{
			string lifecycleStateName = fileIteration.LifecycleInfo.StateName;
			// For example, label "B", dateBiased, version 7 and state "Released" give "B (7)
			// Released".
			string revisionLabel = fileIteration.RevisionInfo.IsNullRevision ? Resource.NullRevisionDisplayName : fileIteration.RevisionInfo.RevisionLabel;

			StringBuilder textBuilder = new StringBuilder();
			textBuilder.AppendFormat("{0}", revisionLabel);

			if (dateBiased)
			{
				textBuilder.AppendFormat(" ({0})", fileIteration.VersionNumber);
			}

			if (lifecycleStateName != null && lifecycleStateName.Length > 0)
			{
				textBuilder.AppendFormat("     {0}", lifecycleStateName);
			}

			InitializeReadOnlyWithText(textBuilder.ToString());
		}

		public void LoadReadOnly(bool showFloatingLatest)
		{
			string nullText = showFloatingLatest ? Resource.LatestRevisionDisplayName : string.Empty;
			InitializeReadOnlyWithText(nullText);
		}

		/// <summary>
		/// Clear also drops the behavior, so afterwards the getters return null.
		/// </summary>
		public void InitializeReadOnlyWithText(string text)
		{
			this.Clear();

			lookUpEdit1.Properties.NullText = text;
			lookUpEdit1.Properties.ReadOnly = true;
		}

		public void Clear()
		{
			// Cancelling does not stop a loader that is already running; it makes
			// loadDataSourceAsync skip the UI update when that loader finishes.
			if (m_cancellationTokenSource != null)
			{
				m_pendingLoad = false;
				m_cancellationTokenSource.Cancel();
			}

			m_versionBehavior = null;

			this.Padding = m_padding;
			// Passing null also makes the editor read-only.
			SetDataSource(null, false);
			ResetLookupEdit1();
			lookUpEdit1.Properties.Columns.Clear();
			errorProvider1.SetError(lookUpEdit1, null);
		}

		public IEntity GetSelectedEntity()
		{
			throwIfLoading();

			if (m_versionBehavior == null)
			{
				return null;
			}

			object selectedDataRow = GetSelectedDataRow();

			return m_versionBehavior.GetEntityForDataRow(selectedDataRow);
		}

		public bool IsLatestSelected()
		{
			throwIfLoading();

			if(!m_showLatest)
			{
				return false;
			}
			if (m_versionBehavior == null)
			{
				return false;
			}

			object selectedDataRow = GetSelectedDataRow();

			// The behavior's row cast runs only after the checks above.
			return m_versionBehavior.IsDataRowLatest(selectedDataRow);
		}

		public string GetSelectedRevisionLabel()
		{
			throwIfLoading();

			if (m_versionBehavior == null)
			{
				return null;
			}

			object selectedDataRow = GetSelectedDataRow();

			if (selectedDataRow != null)
			{
				// The row's ToString gives the text: the version string in version mode.
				return selectedDataRow.ToString();
			}
			return null;
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// The proposed size is ignored; the control always asks for the inner editor's current
			// size.
			return new Size(lookUpEdit1.Width, lookUpEdit1.Height);
		}

		private void lookUpEdit1_EditValueChanged(object sender, EventArgs e)
		{
			// Set while SetDataSource selects an item in code, so only user changes raise
			// SelectionChanged.
			if (m_bSuspendEvents)
			{
				return;
			}

			if (SelectionChanged != null)
			{
				SelectionChanged(this, EventArgs.Empty);
			}
		}

		private void throwIfLoading()
		{
			if (m_pendingLoad == true)
			{
				throw new Exception("Revision dropdown still loading. Data unavailable");
			}
		}

		private Task LoadAsync(Connection vltConn, IEntity entity, bool showFloatingLatest, bool selectGetLatest = true)
		{
			DisplayLoadingText();

			// Adds columns to those already present; the earlier Clear emptied them, so they are
			// not duplicated.
			InitializeColumnLookupInfos();

			m_showLatest = showFloatingLatest;
			m_cancellationTokenSource = new CancellationTokenSource();

			// Set before the task starts, so getters called during loading throw until the finally
			// block clears the flag.
			m_pendingLoad = true;

			var funcGetDataSource = m_versionBehavior.GetLoadDataSourceFunc(vltConn, entity, showFloatingLatest);

			return loadDataSourceAsync(funcGetDataSource, m_cancellationTokenSource.Token, showFloatingLatest ? selectGetLatest : false);
		}

		private async Task loadDataSourceAsync(Func<IList> funcGetDataSource, CancellationToken cancellationToken, bool selectGetLatest)
		{
			// The token only stops the loader if it has not started yet.
			var task = Task.Run(funcGetDataSource, cancellationToken);

			Exception loadDataSourceTaskException = null;
			IList result = null;

			// Exceptions are caught here and shown through the error provider, so the returned
			// Task completes without faulting.
			try
			{
				result = await task;
				return;
			}
			catch (Exception ex)
			{
				loadDataSourceTaskException = ex;
				return;
			}
			finally
			{
				// When called from the UI thread, the await resumes there, so these UI updates run
				// on that thread.
				if (!cancellationToken.IsCancellationRequested)
				{
					if (loadDataSourceTaskException != null)
					{
						loadDataSource_OnError(loadDataSourceTaskException);
					}
					else
					{
						loadDataSource_UpdateUI(result, selectGetLatest);
					}
				}

				m_pendingLoad = false;
			}
		}

		private void loadDataSource_OnError(Exception ex)
		{
			RemoveLoadingText();

			// Uses ExceptionParser's message and falls back to the raw exception text when that is
			// empty.
			string message = ExceptionParser.GetMessage(ex);
			if (string.IsNullOrEmpty(message))
			{
				message = ex.Message;
			}

			// Notify the error and adjust the padding so the error icon appears nicely in the parent UI.
			if (!string.IsNullOrEmpty(message))
			{
				errorProvider1.SetError(lookUpEdit1, message);
				Padding = new Padding(20, Padding.Top, Padding.Right, Padding.Bottom);
			}
		}

		private void loadDataSource_UpdateUI(IList dataSource, bool selectGetLatest)
		{
			// The data source is set before the loading text is removed, so the empty prompt does
			// not briefly show.
			SetDataSource(dataSource, selectGetLatest);

			RemoveLoadingText();
		}

		private void DisplayLoadingText()
		{
			lookUpEdit1.Properties.NullText = Resource.RevisionDropDownLoadingMessage;
			// Gray text marks the placeholder; ResetLookupEdit1 restores the normal text color.
			lookUpEdit1.Properties.Appearance.ForeColor = ThemeState.GrayTextColor;
		}

		private void RemoveLoadingText()
		{
			ResetLookupEdit1();
		}

		private void ResetLookupEdit1()
		{
			lookUpEdit1.Properties.NullText = string.Empty;
			lookUpEdit1.Properties.Appearance.ForeColor = ThemeState.WindowTextColor;
		}

		private void InitializeColumnLookupInfos()
		{
			// Needs m_versionBehavior, so it can only run after LoadRevisions or LoadVersions have
			// set it.
			LookUpColumnInfo[] columns = m_versionBehavior.CreateColumnLookupInfo();
			lookUpEdit1.Properties.Columns.AddRange(columns);
		}

		private void SetDataSource(IList dataSource, bool selectGetLatest)
		{
			lookUpEdit1.Properties.DataSource = dataSource;

			if (dataSource != null)
			{
				lookUpEdit1.Properties.ReadOnly = false;
				// Forces the editor to load rows now, so the ItemIndex set below applies to the
				// new data.
				lookUpEdit1.Properties.ForceInitialize();
				m_bSuspendEvents = true;
				if (selectGetLatest)
				{
					// Select the first revision in the list, which is "Get latest revision"
					lookUpEdit1.ItemIndex = 0;
				}
				else 
				{
					// Select the second revision in the list, which is the current iteration
					lookUpEdit1.ItemIndex = 1;
				}
				m_bSuspendEvents = false;
			}

			// Runs for null too; for example, one revision without the latest row gives Count 1
			// and a read-only editor, while adding the latest row gives Count 2 and an editable
			// one.
			lookUpEdit1.Properties.ReadOnly = dataSource == null || dataSource.Count <= 1;
		}

		private object GetSelectedDataRow()
		{
			// Returns the row object from the data source list, not a copy of the displayed text.
			return lookUpEdit1.GetSelectedDataRow();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes only container components; the editor and error provider are not added to
			// components in InitializeComponent.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code generated by the Windows Forms Designer
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set once in the constructor and restored on every Clear.
		/// </summary>
		private readonly System.Windows.Forms.Padding m_padding;
		private System.Threading.CancellationTokenSource m_cancellationTokenSource;
		private bool m_showLatest;

		private DevExpress.XtraEditors.LookUpEdit lookUpEdit1;
		private ErrorProvider errorProvider1;
		private IVersionBehavior m_versionBehavior;
		private bool m_bSuspendEvents;
        /// <summary>
        /// Shared by the getters, LoadAsync, Clear and the load's finally block.
        /// </summary>
        private bool m_pendingLoad;

		/// <summary>
		/// Layout, icon alignment and the button style come from the resource file; the only event
		/// wired is EditValueChanged.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassicRevisionsDropdownControl));
			this.lookUpEdit1 = new DevExpress.XtraEditors.LookUpEdit();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
			((System.ComponentModel.ISupportInitialize)(this.lookUpEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// lookUpEdit1
			// 
			resources.ApplyResources(this.lookUpEdit1, "lookUpEdit1");
			this.errorProvider1.SetIconAlignment(this.lookUpEdit1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lookUpEdit1.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.lookUpEdit1, ((int)(resources.GetObject("lookUpEdit1.IconPadding"))));
			this.lookUpEdit1.Name = "lookUpEdit1";
			this.lookUpEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEdit1.Properties.Buttons"))))});
			this.lookUpEdit1.Properties.NullText = resources.GetString("lookUpEdit1.Properties.NullText");
			this.lookUpEdit1.EditValueChanged += new System.EventHandler(this.lookUpEdit1_EditValueChanged);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// RevisionsDropdownControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.lookUpEdit1);
			this.DoubleBuffered = true;
			this.Name = "RevisionsDropdownControl";
			((System.ComponentModel.ISupportInitialize)(this.lookUpEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
