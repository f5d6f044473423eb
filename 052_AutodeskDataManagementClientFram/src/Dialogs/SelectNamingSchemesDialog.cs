/*
 * Dialog that lists numbering schemes in a grid grouped by entity class, where the user marks
 * which schemes are selected and which is the copy design default. On load, the schemes are
 * fetched asynchronously from the SelectedNumberingSchemesModel and wrapped in
 * DataBoundNumberingScheme rows seeded with the model's current choices. On OK, they are written
 * back to the model and saved. Editor events keep three rules: a default is also selected, a
 * default cannot be unchecked directly, and each entity class has at most one default. Destroying
 * the window's handle cancels a load still in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Internal.TaskExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	internal class SelectNamingSchemesDialog : ThemedXtraForm
	{
		/// <summary>
		/// Row bound to the grid. The two bool properties are edited through the check boxes and
		/// read back on OK. The other properties come from the wrapped scheme.
		/// </summary>
		public class DataBoundNumberingScheme
		{
			private readonly Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme m_scheme;

			public string Name => NumberingScheme.Name;

			public Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme NumberingScheme => m_scheme;

			public EntityClass EntityClass => m_scheme.EntityClass;

			public string EntityClassName => EntityClass.DisplayName;

			public bool IsSelected { get; set; }

			public bool IsCopyDesignDefault { get; set; }

			public DataBoundNumberingScheme(Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme scheme)
			{
				m_scheme = scheme;
			}
		}

		private Connection m_conn;

		/// <summary>
		/// Cancelled in OnHandleDestroyed so an unfinished scheme fetch stops updating a destroyed
		/// form.
		/// </summary>
		private readonly CancellationTokenSource m_ctsHandleDestroyed;

		/// <summary>
		/// Field names of the two check box columns. Both columns share one check editor, so the
		/// editor handlers compare FocusedColumn.FieldName with these values to tell which column
		/// is being edited.
		/// </summary>
		private const string DefaultColumnSystemName = "IsCopyDesignDefault";

		private const string IsSelectedColumnSystemName = "IsSelected";

		private IEnumerable<DataBoundNumberingScheme> m_schemes;

		private SelectedNumberingSchemesModel m_model;

		private IContainer components;

		private DevExpress.XtraEditors.SimpleButton btnOK;

		private DevExpress.XtraGrid.GridControl gridControlNamingSchemes;

		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

		private DevExpress.XtraGrid.Columns.GridColumn gridColumnType;

		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;

		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;

		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;

		private DevExpress.XtraEditors.SimpleButton btnCancel;

		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;

		private StatusStrip statusStrip1;

		private ButtonToolStripItem m_helpButtonToolStripItem;

		/// <summary>
		/// Text drawn over the grid while it has no rows: the wait message during loading and the
		/// empty message afterwards.
		/// </summary>
		private string m_emptyGridMessage = string.Empty;

		public SelectNamingSchemesDialog(Connection conn, SelectedNumberingSchemesModel model)
		{
			InitializeComponent();
			m_ctsHandleDestroyed = new CancellationTokenSource();
			m_conn = conn;
			m_model = model;
			new XtraCommonDialogBehaviorAdapter(this, "SelectNamingSchemesDialog");
			if (WinFormsTheme.Instance.IsDefault)
			{
				GridCustomizationAdapter.SetCommonLookAndFeel(gridView1);
			}
			// Replaces the help image the designer code set in InitializeComponent.
			m_helpButtonToolStripItem.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Help);
		}

		private async void SelectNamingSchemesDialog_Load(object sender, EventArgs e)
		{
			m_emptyGridMessage = Resource.populateWaitMessage;
			// OK stays disabled until the schemes are loaded. If the fetch fails or is cancelled,
			// it stays disabled, because the catch returns without showing anything.
			btnOK.Enabled = false;
			Task<IEnumerable<Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme>> task = m_model.GetAllSchemesAsync();
			CancellationToken ct = m_ctsHandleDestroyed.Token;
			IEnumerable<Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme> schemes;
			try
			{
				schemes = await task.WithCancellation(ct);
			}
			catch
			{
				return;
			}
			// Checked again after the await, since the token can be cancelled once the task has
			// completed.
			if (ct.IsCancellationRequested)
			{
				return;
			}
			List<DataBoundNumberingScheme> list = new List<DataBoundNumberingScheme>();
			foreach (Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme item in schemes)
			{
				DataBoundNumberingScheme dataBoundNumberingScheme = new DataBoundNumberingScheme(item);
				dataBoundNumberingScheme.IsCopyDesignDefault = m_model.IsDefaultScheme(item);
				dataBoundNumberingScheme.IsSelected = m_model.IsSchemeSelected(item);
				list.Add(dataBoundNumberingScheme);
			}
			m_schemes = list;
			gridControlNamingSchemes.DataSource = m_schemes;
			// With a single entity class, the grouping column is ungrouped and hidden. Otherwise
			// all groups are expanded so every row shows.
			if (!m_model.SupportsMultipleEntityClasses)
			{
				gridColumnType.UnGroup();
				gridColumnType.Visible = false;
			}
			else
			{
				gridView1.ExpandAllGroups();
			}
			btnOK.Enabled = true;
			m_emptyGridMessage = Resource.emptyGridMessage;
			// Repaints so the empty-grid text switches from the wait message.
			gridControlNamingSchemes.Invalidate();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (m_schemes != null)
			{
				// Only rows whose boxes are checked are passed on. Save runs after both the
				// selected and the default sets are given to the model.
				IEnumerable<Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme> schemes = from s in m_schemes
					where s.IsSelected
					select s.NumberingScheme;
				m_model.SetSelectedSchemes(schemes);
				IEnumerable<Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme> schemes2 = from s in m_schemes
					where s.IsCopyDesignDefault
					select s.NumberingScheme;
				m_model.SetDefaultSchemes(schemes2);
			}
			else
			{
				IEnumerable<Autodesk.DataManagement.Client.Framework.Vault.Currency.NumberingScheme> schemes3 = from s in m_schemes
					where s.NumberingScheme.ID == -1
					select s.NumberingScheme;
				m_model.SetSelectedSchemes(schemes3);
				m_model.SetDefaultSchemes(schemes3);
			}
			m_model.Save();
		}

		private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
		{
			// The selection box of a default row cannot be edited, so a default is never left
			// unselected.
			if (gridView1.FocusedColumn.FieldName.Equals("IsSelected"))
			{
				DataBoundNumberingScheme dataBoundNumberingScheme = gridView1.GetRow(gridView1.FocusedRowHandle) as DataBoundNumberingScheme;
				if (dataBoundNumberingScheme != null && dataBoundNumberingScheme.IsCopyDesignDefault)
				{
					e.Cancel = true;
				}
			}
		}

		private void repositoryItemCheckEdit1_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			// Unchecking a default is refused. The default moves only when the box is checked on
			// another row, which EditValueChanged handles.
			if (gridView1.FocusedColumn.FieldName.Equals("IsCopyDesignDefault") && !Convert.ToBoolean(e.NewValue))
			{
				e.Cancel = true;
			}
		}

		private void repositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e)
		{
			if (gridView1.FocusedColumn.FieldName.Equals("IsCopyDesignDefault"))
			{
				DataBoundNumberingScheme dataBoundNumberingScheme = gridView1.GetRow(gridView1.FocusedRowHandle) as DataBoundNumberingScheme;
				if (dataBoundNumberingScheme != null)
				{
					// Checking a default also selects that row and clears the default on every
					// other row of the same entity class. Example: rows X and Y share a class and
					// X is the default; checking Y makes Y selected and X no longer a default.
					dataBoundNumberingScheme.IsSelected = true;
					foreach (DataBoundNumberingScheme item in m_schemes)
					{
						if (item.EntityClass == dataBoundNumberingScheme.EntityClass && item != dataBoundNumberingScheme)
						{
							item.IsCopyDesignDefault = false;
						}
					}
				}
				// Refreshes so the values changed on other rows show at once.
				gridView1.RefreshData();
			}
		}

		private void gridView1_CustomDrawEmptyForeground(object sender, DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs e)
		{
			GridCustomizationAdapter.DrawEmptyBackground(gridControlNamingSchemes, e, m_emptyGridMessage);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);
			// Cancels the token the Load handler awaits with.
			m_ctsHandleDestroyed.Cancel();
		}

		private void m_helpButtonToolStripItem_Click(object sender, EventArgs e)
		{
			// Help opens only when a custom help provider is configured. Otherwise the click does
			// nothing.
			if (ApplicationConfiguration.CustomHelpProvider != null)
			{
				ApplicationConfiguration.CustomHelpProvider.ShowHelp(m_model.HelpId, m_model.HelpContext as string);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the grid groups by entity class name (GroupCount 1) and sorts by class,
		/// then name. Both check columns use repositoryItemCheckEdit1, whose change events are
		/// wired here, and OK and Cancel close the dialog with their dialog results.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectNamingSchemesDialog));
			btnOK = new DevExpress.XtraEditors.SimpleButton();
			gridControlNamingSchemes = new DevExpress.XtraGrid.GridControl();
			gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			gridColumnType = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			btnCancel = new DevExpress.XtraEditors.SimpleButton();
			statusStrip1 = new StatusStrip();
			m_helpButtonToolStripItem = new ButtonToolStripItem();
			((ISupportInitialize)gridControlNamingSchemes).BeginInit();
			((ISupportInitialize)gridView1).BeginInit();
			((ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
			statusStrip1.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(btnOK, "btnOK");
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Name = "btnOK";
			btnOK.Click += btnOK_Click;
			resources.ApplyResources(gridControlNamingSchemes, "gridControlNamingSchemes");
			gridControlNamingSchemes.MainView = gridView1;
			gridControlNamingSchemes.Name = "gridControlNamingSchemes";
			gridControlNamingSchemes.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemCheckEdit1 });
			gridControlNamingSchemes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView1 });
			gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumnType, gridColumn2, gridColumn3, gridColumn1 });
			gridView1.GridControl = gridControlNamingSchemes;
			gridView1.GroupCount = 1;
			gridView1.Name = "gridView1";
			gridView1.OptionsCustomization.AllowColumnMoving = false;
			gridView1.OptionsCustomization.AllowFilter = false;
			gridView1.OptionsCustomization.AllowQuickHideColumns = false;
			gridView1.OptionsMenu.EnableColumnMenu = false;
			gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
			gridView1.OptionsView.ShowGroupPanel = false;
			gridView1.OptionsView.ShowIndicator = false;
			gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[]
			{
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(gridColumnType, DevExpress.Data.ColumnSortOrder.Ascending),
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(gridColumn2, DevExpress.Data.ColumnSortOrder.Ascending)
			});
			gridView1.CustomDrawEmptyForeground += gridView1_CustomDrawEmptyForeground;
			gridView1.ShowingEditor += gridView1_ShowingEditor;
			resources.ApplyResources(gridColumnType, "gridColumnType");
			gridColumnType.FieldName = "EntityClassName";
			gridColumnType.Name = "gridColumnType";
			gridColumnType.OptionsColumn.AllowFocus = false;
			resources.ApplyResources(gridColumn2, "gridColumn2");
			gridColumn2.FieldName = "Name";
			gridColumn2.Name = "gridColumn2";
			gridColumn2.OptionsColumn.AllowEdit = false;
			gridColumn2.OptionsColumn.AllowFocus = false;
			gridColumn2.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			gridColumn3.AppearanceHeader.Options.UseTextOptions = true;
			gridColumn3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(gridColumn3, "gridColumn3");
			gridColumn3.ColumnEdit = repositoryItemCheckEdit1;
			gridColumn3.FieldName = IsSelectedColumnSystemName;
			gridColumn3.Name = "gridColumn3";
			gridColumn3.OptionsColumn.FixedWidth = true;
			resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			repositoryItemCheckEdit1.EditValueChanged += repositoryItemCheckEdit1_EditValueChanged;
			repositoryItemCheckEdit1.EditValueChanging += repositoryItemCheckEdit1_EditValueChanging;
			gridColumn1.AppearanceHeader.Options.UseTextOptions = true;
			gridColumn1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(gridColumn1, "gridColumn1");
			gridColumn1.ColumnEdit = repositoryItemCheckEdit1;
			gridColumn1.FieldName = DefaultColumnSystemName;
			gridColumn1.Name = "gridColumn1";
			gridColumn1.OptionsColumn.FixedWidth = true;
			btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.Name = "btnCancel";
			btnCancel.TabStop = false;
			resources.ApplyResources(statusStrip1, "statusStrip1");
			statusStrip1.BackColor = System.Drawing.SystemColors.Control;
			statusStrip1.GripMargin = new Padding(0);
			statusStrip1.Items.AddRange(new ToolStripItem[] { m_helpButtonToolStripItem });
			statusStrip1.Name = "statusStrip1";
			statusStrip1.SizingGrip = false;
			statusStrip1.Stretch = false;
			m_helpButtonToolStripItem.Image = Resource.Help_16;
			m_helpButtonToolStripItem.Name = "m_helpButtonToolStripItem";
			resources.ApplyResources(m_helpButtonToolStripItem, "m_helpButtonToolStripItem");
			m_helpButtonToolStripItem.Click += m_helpButtonToolStripItem_Click;
			AcceptButton = btnOK;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			Controls.Add(statusStrip1);
			Controls.Add(btnCancel);
			Controls.Add(gridControlNamingSchemes);
			Controls.Add(btnOK);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SelectNamingSchemesDialog";
			ShowInTaskbar = false;
			Load += SelectNamingSchemesDialog_Load;
			((ISupportInitialize)gridControlNamingSchemes).EndInit();
			((ISupportInitialize)gridView1).EndInit();
			((ISupportInitialize)repositoryItemCheckEdit1).EndInit();
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
