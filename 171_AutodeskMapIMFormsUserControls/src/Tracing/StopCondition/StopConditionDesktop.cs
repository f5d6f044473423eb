/*
 * Windows Forms user control that lists a tracing session's stop conditions and lets the user add,
 * edit and remove them. It is driven by a StopConditionData assigned through Data. The Data setter
 * subscribes to its PropertyChanged event, so each data change refreshes title, padding, list and
 * button state. The Load event fills the list and registers for theme changes, and Dispose
 * unregisters. Each button checks table privileges on the data object before opening the
 * create/edit dialog or removing conditions. Database errors are shown in a message box and other
 * exceptions are rethrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.ImageResources.Tiff;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
    using Label = System.Windows.Forms.Label;
    using Panel = System.Windows.Forms.Panel;
	public class StopConditionDesktop : UserControl, ITracingContainerControl, IThemeChange
	{
		private AbstractTracingData abstractTracingData;
		/// <summary>
		/// Stays false unless the constructor is called with true. OnThemeChanged uses it to reload
		/// button images in the matching style.
		/// </summary>
		private readonly bool isThemeSupportable = false;

		private System.ComponentModel.IContainer components;
		private ListView lvConditions;
		private ColumnHeader lvhFeatureClass;
		private ColumnHeader lvhAttribute;
		private ColumnHeader lvhStopConditionnName;
		private Label lblTitle;
		private Panel pnlControls;
		private Panel pnlForPadding;
		private ToolStrip toolStrip;
		private ToolStripButton btnAdd;
		private ToolStripButton btnRemove;
		private ToolStripButton btnEdit;

		/// <summary>
		/// Themed or plain child controls are chosen inside InitializeComponent from the parameter,
		/// so the choice cannot change after construction.
		/// </summary>
		public StopConditionDesktop(bool isThemeSupportable)
		{
			InitializeComponent(isThemeSupportable);

			if (isThemeSupportable)
			{
				this.isThemeSupportable = isThemeSupportable;
				AcMapThemeHelper.RefreshForTheme(this);
			}
		}

		public StopConditionDesktop()
			: this(false)
		{
		}

		/// <summary>
		/// Runs once the control is loaded. Data must already be set by then, because each step
		/// here reads StopConditionData and would throw on a null data object.
		/// </summary>
		private void AssembleStopConditionControlDesktop_Load(object sender, EventArgs e)
		{
			// In the designer no data object exists, so setup is skipped.
			if (DesignMode)
			{
				return;
			}
			SetPaddingAndTitle();

			FillListViewConditions();

			Register();
		}

		/// <summary>
		/// Rebuilds the list from scratch from the data's wrapper set, so it always matches the set
		/// after any change notification.
		/// </summary>
		private void FillListViewConditions()
		{
			lvConditions.Items.Clear();
			foreach (var stopCondition
				in StopConditionData.UserStopConditions)
			{
				lvConditions.Items.Add(
					StopConditionListViewItem.CreateInstance(stopCondition));
			}

			AutoSizeColumns();
		}

		private void AutoSizeColumns()
		{
			lvConditions.AutoResizeColumns(
				ColumnHeaderAutoResizeStyle.HeaderSize);
		}

		private void SetPaddingAndTitle()
		{
			lblTitle.Visible = StopConditionData.DisplayTitle;
			if (lblTitle.Visible)
			{
				lblTitle.Text = StopConditionData.Title;
			}
			pnlForPadding.Padding = StopConditionData.Padding;
		}

		/// <summary>
		/// Edit needs exactly one selected row, while remove works on one or more. With two rows
		/// selected, Edit is disabled and Remove is enabled.
		/// </summary>
		private void EnableDisableButtons()
		{
			btnEdit.Enabled = lvConditions.SelectedIndices.Count == 1;
			btnRemove.Enabled = lvConditions.SelectedIndices.Count > 0;
		}

		/// <summary>
		/// Images are fetched with the theme flag, so the same call serves initial setup and theme
		/// switches. The strip's image scaling then follows the Add image's size.
		/// </summary>
		private void AddButtonImages(bool isThemeSupportable = false)
		{
			btnAdd.Image = TiffFactory.GetImage(
				TiffNames.TiffImage24, true, isThemeSupportable);

			btnEdit.Image = TiffFactory.GetImage(
				TiffNames.TiffImage25, true, isThemeSupportable);

			btnRemove.Image = TiffFactory.GetImage(
				TiffNames.TiffImage26, true, isThemeSupportable);

			//scale images
			toolStrip.ImageScalingSize = btnAdd.Image.Size;
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponentImp(bool isThemeSupportable)
		{
			// Designer-style setup extended with a theme flag. Themed builds use theme-aware list
			// and tool strip types, drop the list's border and gridlines, and keep the default
			// strip renderer.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StopConditionDesktop));
			this.lblTitle = new System.Windows.Forms.Label();
			if (isThemeSupportable)
			{
				this.lvConditions = new AcMapThemedListView();
				this.toolStrip = new AcMapThemedToolStrip();
			}
			else
			{
				this.lvConditions = new ListView();
				this.toolStrip = new ToolStrip();
			}
			this.lvhStopConditionnName = new ColumnHeader();
			this.lvhFeatureClass = new ColumnHeader();
			this.lvhAttribute = new ColumnHeader();
			this.pnlControls = new Panel();
			this.btnAdd = new ToolStripButton();
			this.btnEdit = new ToolStripButton();
			this.btnRemove = new ToolStripButton();
			this.pnlForPadding = new Panel();
			// Layout is suspended while child controls are created and configured, then resumed at
			// the end, so the control does not lay out repeatedly during setup.
			this.pnlControls.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.pnlForPadding.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// lvConditions
			// 
			this.lvConditions.Columns.AddRange(new ColumnHeader[] {
            this.lvhStopConditionnName,
            this.lvhFeatureClass,
            this.lvhAttribute});
			resources.ApplyResources(this.lvConditions, "lvConditions");
			if (isThemeSupportable)
			{
				this.lvConditions.BorderStyle = BorderStyle.None;
				this.lvConditions.GridLines = false;

			}
			else
			{
				this.lvConditions.GridLines = true;
			}
			this.lvConditions.FullRowSelect = true;
			this.lvConditions.HideSelection = false;
			this.lvConditions.Name = "lvConditions";
			this.lvConditions.ShowItemToolTips = true;
			this.lvConditions.UseCompatibleStateImageBehavior = false;
			this.lvConditions.View = System.Windows.Forms.View.Details;
			this.lvConditions.SelectedIndexChanged += new System.EventHandler(this.lvConditions_SelectedIndexChanged);

			// 
			// lvhStopConditionnName
			// 
			resources.ApplyResources(this.lvhStopConditionnName, "lvhStopConditionnName");
			// 
			// lvhFeatureClass
			// 
			resources.ApplyResources(this.lvhFeatureClass, "lvhFeatureClass");
			// 
			// lvhAttribute
			// 
			resources.ApplyResources(this.lvhAttribute, "lvhAttribute");
			// 
			// pnlControls
			// 
			this.pnlControls.Controls.Add(this.toolStrip);
			resources.ApplyResources(this.pnlControls, "pnlControls");
			this.pnlControls.Name = "pnlControls";
			pnlControls.AutoSize = true;
			// 
			// toolStrip
			// 
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			// The no-border renderer is used only for the plain style. The themed strip keeps its
			// own rendering.
			if (!isThemeSupportable)
			{
				this.toolStrip.Renderer = new AcMapToolStripNoBorderRenderer();
			}
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.btnAdd,
            this.btnEdit,
            this.btnRemove});
			this.toolStrip.Name = "toolStrip";
			// 
			// btnAdd
			// 
			this.btnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// Button images are set after the buttons are configured from resources, so the
			// theme-aware images take the place of any image from the resource file.
			AddButtonImages(isThemeSupportable);

			// 
			// pnlForPadding
			// 
			this.pnlForPadding.Controls.Add(this.lvConditions);
			this.pnlForPadding.Controls.Add(this.pnlControls);
			this.pnlForPadding.Controls.Add(this.lblTitle);
			resources.ApplyResources(this.pnlForPadding, "pnlForPadding");
			this.pnlForPadding.Name = "pnlForPadding";
			// 
			// StopConditionDesktop
			// 
			this.Controls.Add(this.pnlForPadding);
			resources.ApplyResources(this, "$this");
			this.Name = "StopConditionDesktop";
			this.Tag = "";
			// Load, not the constructor, triggers data-driven setup, because Data is assigned
			// after construction.
			this.Load += new System.EventHandler(this.AssembleStopConditionControlDesktop_Load);
			this.pnlControls.ResumeLayout(false);
			this.pnlControls.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.pnlForPadding.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void InitializeComponent(bool isThemeSupportable = false)
		{
			InitializeComponentImp(isThemeSupportable);
		}

		#endregion

		/// <summary>
		/// This event is fired, when a property of the  <see cref="AbstractTracingData"/> has changed.
		/// </summary>
		/// <param name="sender">The object from which the event is fired.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> with event parameters.</param>
		private void AbstractTracingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SetPaddingAndTitle();

			FillListViewConditions();
			EnableDisableButtons();
		}

		/// <summary>
		/// Creating a condition writes it to the database through ToDatabase before it is added to
		/// the data object. Adding then raises StopConditions, which refills the list through the
		/// PropertyChanged handler.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			try
			{
				string message;

				// A missing right shows the returned reason as a warning, and the dialog is never
				// opened.
				if (StopConditionData.HasSearchConditionTableSufficientPrivileges(out message))
				{
					var createDlg = new CreateStopConditionFormDesktop(
							StopConditionData.Document,
							StopConditionData.LogicalTopology,
							StopConditionData.FeatureClassesToShow,
							StopConditionData.StopConditions);

					// The dialog is given the existing conditions, and its result is used only
					// when it closes with OK.
					if (DialogResult.OK == createDlg.ShowDialog())
					{
						var stopCond = createDlg.StopCondition;
						stopCond.ToDatabase();
						StopConditionData.AddStopCondition(stopCond);
					}
				}
				else
				{
					MessageBox.Show(message, Resources.TRMessageBoxTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
			}
			catch (IndustryModelException ex)
			{
				if (IndustryModelException.IsDatabaseOperationException(ex))
				{
					MessageBox.Show(ex.Message, Resources.TRMessageBoxTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				else
				{
					throw;
				}
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			try
			{
				// Exactly one selected item is required, which matches the Edit button's enabled
				// rule.
				if (lvConditions.SelectedItems.Count != 1)
				{
					return;
				}

				StopConditionListViewItem selectedItem =
					lvConditions.SelectedItems[0] as StopConditionListViewItem;

				if (selectedItem == null)
				{
					return;
				}
				string message;

				if (StopConditionData.HasSearchConditionTableSufficientPrivileges(out message))
				{
					// The edit dialog is opened on the selected condition itself, without the list
					// of existing conditions that the add path passes.
					var createDlg = new CreateStopConditionFormDesktop(
							   StopConditionData.Document,
							   selectedItem.StopCondition,
							   StopConditionData.FeatureClassesToShow);

					if (DialogResult.OK == createDlg.ShowDialog())
					{
						var stopCond = createDlg.StopCondition;
						stopCond.ToDatabase();
						// there is no "Replace" functionality provided by the model
						lvConditions.Items.Remove(selectedItem);
						// The new item is added after the old one is removed, so an edited
						// condition moves to the end of the list. StopConditionData's set is not
						// changed here.
						lvConditions.Items.Add(
							StopConditionListViewItem.CreateInstance(stopCond));
					}
				}
				else
				{
					MessageBox.Show(message, Resources.TRMessageBoxTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
			}
			catch (IndustryModelException ex)
			{
				if (IndustryModelException.IsDatabaseOperationException(ex))
				{
					MessageBox.Show(ex.Message, Resources.TRMessageBoxTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				else
				{
					throw;
				}
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			try
			{
				string message;

				if (StopConditionData.HasSearchConditionTableSufficientPrivileges(out message))
				{
					// Every selected item is removed from the data object. Each successful removal
					// raises StopConditions, which refills the list.
					foreach (StopConditionListViewItem selectedItem
					 in lvConditions.SelectedItems)
					{
						StopConditionData.RemoveStopCondition(selectedItem.StopCondition);
					}
				}
				else
				{
					MessageBox.Show(message, Resources.TRMessageBoxTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
			}
			catch (System.Exception ex)
			{
				// Unlike add and edit, any exception is caught here. The connection-aware handler
				// decides whether it becomes an error message box, and anything it does not handle
				// is rethrown.
				var handle =
						ex.CanHandleException(
							StopConditionData.Document.Connection);

				if (handle.Response.Test(
						Autodesk.Map.IM.Exception.Response.ShowMessageBox))
				{
					MessageBox.Show(handle.GetMessageFor(
						Autodesk.Map.IM.Exception.Response.ShowMessageBox),
						Resources.TRMessageBoxTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				else
				{
					throw;
				}
			}
		}

		private void lvConditions_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableDisableButtons();
		}


		#region ITracingContainerControl Members

		/// <summary>
		/// See <see cref="ITracingContainerControl.ID"/>.
		/// </summary>
		public string ID
		{
			get;
			set;
		}

		/// <summary>
		/// See <see cref="ITracingContainerControl.Data"/>.
		/// </summary>
		public AbstractTracingData Data
		{
			get
			{
				return abstractTracingData;
			}
			set
			{
				// The handler is removed from the old data object before the field is replaced, so
				// a control whose data is swapped stops reacting to the old object. A new delegate
				// for the same method and target removes the earlier one.
				if (abstractTracingData != null)
				{
					abstractTracingData.PropertyChanged -=
						new PropertyChangedEventHandler(
							AbstractTracingData_PropertyChanged);
				}

				abstractTracingData = value;
				if (abstractTracingData != null)
				{
					abstractTracingData.PropertyChanged +=
						new PropertyChangedEventHandler(
							AbstractTracingData_PropertyChanged);
				}
			}
		}

		/// <summary>
		/// See <see cref="ITracingContainerControl.IsTracingControlVisible"/>.
		/// </summary>
		public bool IsTracingControlVisible
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// See <see cref="ITracingContainerControl.IsTracingControlEnabled"/>.
		/// </summary>
		public bool IsTracingControlEnabled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// See <see cref="ITracingContainerControl.Register"/>.
		/// </summary>
		public void Register()
		{
			// Subscribes this control to the shared theme reactor, so OnThemeChanged is called
			// when the theme changes. Dispose calls Unregister to remove the subscription.
			AcMapThemeSingleton<AcMapThemeReactor>.Instance.
				AddSubscriber(this);
		}

		/// <summary>
		/// See <see cref="ITracingContainerControl.Unregister"/>.
		/// </summary>
		public void Unregister()
		{
			AcMapThemeSingleton<AcMapThemeReactor>.Instance.
				RemoveSubscriber(this);
		}

		/// <summary>
		/// Only the button images are reloaded on a theme change. The rest of the control keeps the
		/// style chosen at construction.
		/// </summary>
		public void OnThemeChanged()
		{
			AddButtonImages(isThemeSupportable);
		}

		#endregion

		#region Private Proeprties
		/// <summary>
		/// Yields null when Data holds a different tracing data type, and every member that uses
		/// this property expects a StopConditionData.
		/// </summary>
		private StopConditionData StopConditionData
		{
			get
			{
				return abstractTracingData as StopConditionData;
			}
		}
		#endregion

		/// <summary>
		/// List row that carries its wrapper condition, so edit and remove can get the condition
		/// back from the selection.
		/// </summary>
		private class StopConditionListViewItem : ListViewItem
		{
			private string toolTipText;
			internal readonly UserCreatedStopCondition StopCondition;

			/// <summary>
			/// Rows for conditions with details show name, feature class caption and attribute
			/// caption. Rows for other conditions fill only the name column.
			/// </summary>
			internal static StopConditionListViewItem CreateInstance(
				UserCreatedStopCondition stopCondition)
			{
				if (stopCondition.DetailsAvailable)
				{
					return new StopConditionListViewItem(
						stopCondition,
						stopCondition.Name,
						stopCondition.AttrFeatureClass.Caption,
						stopCondition.Attribute.Caption);

				}
				else
				{
					return new StopConditionListViewItem(
						stopCondition,
						stopCondition.Name);
				}
			}

			private StopConditionListViewItem(
				UserCreatedStopCondition stopCondition,
				params string[] columnValues)
				: base(columnValues)
			{
				StopCondition = stopCondition;
				// The tooltip is computed once here at construction, and the cached text is used
				// from then on.
				ToolTipText = StopConditionToolTipText;
			}

			private string StopConditionToolTipText
			{
				get
				{
					// A condition with a parent domain shows a header line and then one prefixed
					// line per entry, or a no-values message. A condition without a parent domain
					// shows an attribute header and its condition text on the next line.
					if (toolTipText == null)
					{
						if (StopCondition.ParentDomain != null)
						{
							StringBuilder text = new StringBuilder();
							text.AppendLine(
								Resources.TRStopConditionToolTipHeaderForDomain);

							if (StopCondition.DomainEntries.Count > 0)
							{
								foreach (DomainEntry domainEntry in StopCondition.DomainEntries)
								{
									text.Append(
										Resources.TRStopConditionToolTipListItemPrefix).
										AppendLine(domainEntry.Value);
								}
								// Removes the newline that AppendLine added after the last entry.
								// With two entries the text ends with the second entry's value and
								// has no trailing line break.
								text.Length -= Environment.NewLine.Length;
							}
							else
							{
								text.Append(
									Resources.TRStopConditionToolTipNoValues);
							}

							toolTipText = text.ToString();
						}
						else
						{
							toolTipText = Resources.TRStopConditionToolTipHeaderForAttribute
								+ Environment.NewLine
								+ StopCondition.AttrCondition;
						}
					}
					return toolTipText;
				}
			}
		}

		#region Disposal

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Unregistering from the theme reactor happens only on explicit disposal, together
			// with releasing designer components.
			if (disposing)
			{
				Unregister();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
