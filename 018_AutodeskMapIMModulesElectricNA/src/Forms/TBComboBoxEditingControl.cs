/*
 * Grid cell editor for a long key whose display text comes from a parent-value lookup: a label
 * shows the text and a small flat button opens a key/value drop-down. When editing starts,
 * PrepareEditingControlForEdit reads the raw attribute value of the current column from the bound
 * FeaturePropertyItem, along with its display text. Clicking the button builds the drop-down from
 * the item's parent values, and when it closes without Cancel the chosen key and text are stored
 * and the grid cell is marked dirty. A key with no text is shown as "(key)" in gray italics, and
 * long.MinValue stands for no key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
#pragma warning disable 618

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
	public class TBComboBoxEditingControl : Panel, IDataGridViewEditingControl
	{
		#region Fields

		/// <summary>
		/// True while initDataSource is loading; it blocks re-entry and makes OnEnter skip its base
		/// handling.
		/// </summary>
		private bool initData;
		private KeyValueDataDropDownList<long> dropDownList;
		private Button btnDropDown;
		private Label lblText;
		private DataGridViewCellStyle dataGridViewCellStyle;
		private DataGridView editingControlDataGridView;
		private object editingControlValue;
		private int editingControlRowIndex;
		private bool editingControlValueChanged;

		#endregion

		#region Constructors

		public TBComboBoxEditingControl()
		{
			this.InitializeComponent();

			// Draws the drop-down arrow: the path runs (0,0) to (7,0) to (8,0) to (4,4), and
			// FillPath closes it into an 8 by 4 downward triangle.
			var i = new Bitmap(8, 4);
			Graphics g = Graphics.FromImage(i);

			GraphicsPath p = new GraphicsPath();
			p.AddLine(new Point(0, 0), new Point(7, 0));
			p.AddLine(new Point(8, 0), new Point(4, 4));

			g.FillPath(Brushes.Black, p);

			this.btnDropDown.BackgroundImage = i;
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Gets a value indicating the DataGridView the editing control belongs to.
		/// </summary>
		internal DataGridView DataGridView
		{
			get { return this.EditingControlDataGridView; }
		}

		/// <summary>
		/// Gets the data bound item for the rwo being edited.
		/// </summary>
		public FeaturePropertyItem DataBoundItem
		{
			get
			{
				DataGridView dataGridView = this.DataGridView;

				// A row index of -1 means no row is being edited, so null is returned.
				if (dataGridView != null && this.EditingControlRowIndex > -1)
				{
					return dataGridView.Rows[this.EditingControlRowIndex].DataBoundItem as FeaturePropertyItem;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the name of the property being edited.
		/// </summary>
		public string PropertyName
		{
			get
			{
				DataGridView dataGridView = this.DataGridView;

				if (dataGridView == null)
				{
					return null;
				}

				// The current cell's column name doubles as the attribute name read in
				// PrepareEditingControlForEdit.
				return dataGridView.CurrentCell.OwningColumn.Name;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Initializes the data source for the TB Combo Box.
		/// </summary>
		private void initDataSource()
		{
			if (this.initData)
			{
				return;
			}

			// Keeps the label's text, font and colour so the finally block can restore them after
			// the placeholder, even if loading throws.
			string strType = this.EditingControlFormattedValue as string;
			Font fontType = this.lblText.Font;
			Color colorType = this.lblText.ForeColor;

			try
			{
				this.initData = true;
				this.lblText.Text = "Loading data";
				this.lblText.Font = new Font(this.Font, FontStyle.Italic);
				this.lblText.ForeColor = SystemColors.GrayText;
				// Refresh repaints at once, so the placeholder is visible while the parent values
				// load.
				this.Refresh();

				// A fresh drop-down is built on each call; disposing the old one first leaves only
				// one live list with a Deactivate subscription.
				if (this.dropDownList != null)
				{
					this.dropDownList.Dispose();
					this.dropDownList = null;
				}

				this.dropDownList = new KeyValueDataDropDownList<long>(this.Parent);
				this.dropDownList.Deactivate += new EventHandler(dropDownList_Deactivate);

                var domain = (List<KeyValuePair<long, string>>)(object)this.DataBoundItem.GetParentValues(this.PropertyName);


				// long.MinValue is the key used when the cell holds null or DBNull.
				long iKey = long.MinValue;

				if (this.EditingControlValue != null && DBNull.Value.Equals(this.EditingControlValue) == false)
				{
					iKey = (long)this.EditingControlValue;
				}
                this.dropDownList.DataSource = domain;
				this.dropDownList.SelectedKey = iKey;
			}
			finally
			{
				this.initData = false;
				this.lblText.Text = strType;
				this.lblText.ForeColor = colorType;
				this.lblText.Font = fontType;
				this.Refresh();
			}
		}

		/// <summary>
		/// Changes the EditingControlValueChanged property to true and notifys the containing DataGridView that an 
		/// edit operation is taking place.
		/// </summary>
		private void NotifyDataGridViewOfValueChange()
		{
			this.editingControlValueChanged = true;
			DataGridView.NotifyCurrentCellDirty(true);
		}

		/// <summary>
		/// Raised when the drop down is deactivated in order to handle the value.
		/// </summary>
		private void dropDownList_Deactivate(object sender, EventArgs e)
		{
			if (this.dropDownList.DialogResult != DialogResult.Cancel)
			{
				KeyValuePair<long, string> item = this.dropDownList.SelectedItem;

				this.EditingControlFormattedValue = item.Value;
				this.EditingControlValue = item.Key;
				this.NotifyDataGridViewOfValueChange();

				// Example: picking key 42 whose text is empty gives the label "(42)" in gray
				// italics, while key long.MinValue gives an empty label.
				if (string.IsNullOrEmpty(this.EditingControlFormattedValue as string) && this.EditingControlValue != null && DBNull.Value.Equals(this.EditingControlValue) == false)
				{
					if ((long)this.EditingControlValue == long.MinValue)
					{
						this.EditingControlFormattedValue = null;
					}
					else
					{
						this.EditingControlFormattedValue = string.Format("({0})", this.EditingControlValue);
						this.lblText.ForeColor = SystemColors.GrayText;
						this.lblText.Font = new Font(this.lblText.Font, FontStyle.Italic);
					}
				}
				else
				{
					// Re-applying the stored cell style undoes any gray italic look left from an
					// earlier keyless value.
					this.ApplyCellStyleToEditingControl(this.dataGridViewCellStyle);
				}
			}
			else
			{
				// On Cancel the value and text stay as they were, and the control reports no
				// change.
				this.editingControlValueChanged = false;
			}
		}

		#endregion

		#region Overridden Methods

		protected override void OnEnter(EventArgs e)
		{
			if (this.initData == false)
			{
				base.OnEnter(e);
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			this.lblText.BackColor = dataGridViewCellStyle.BackColor;
			this.lblText.ForeColor = dataGridViewCellStyle.ForeColor;
			this.lblText.Font = dataGridViewCellStyle.Font;

			// Stored so the Deactivate handler can restore the grid's look after a value change.
			this.dataGridViewCellStyle = dataGridViewCellStyle;
		}

		public DataGridView EditingControlDataGridView
		{
			get { return this.editingControlDataGridView; }
			set { this.editingControlDataGridView = value; }
		}

		public object EditingControlFormattedValue
		{
			get { return this.lblText.Text; }
			set { this.lblText.Text = value == null ? string.Empty : value.ToString(); }
		}

		public object EditingControlValue
		{
			get { return this.editingControlValue; }
			set { this.editingControlValue = value; }
		}

		public int EditingControlRowIndex
		{
			get { return this.editingControlRowIndex; }
			set { this.editingControlRowIndex = value; }
		}

		public bool EditingControlValueChanged
		{
			get { return this.editingControlValueChanged; }
			set { this.editingControlValueChanged = value; }
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// Returning false leaves every key to the grid.
			return false;
		}

		public Cursor EditingPanelCursor
		{
			get { return this.Cursor; }
		}

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		/// <summary>
		/// Called by the containing DataGridView to prepare teh editing control for editing.
		/// </summary>
		/// <param name="selectAll"></param>
		public void PrepareEditingControlForEdit(bool selectAll)
		{
			FeaturePropertyItem item = this.DataBoundItem;
			if (item == null)
			{
				return;
			}

			string propertyName = this.PropertyName;
			this.EditingControlValue = item.Feature.Attributes.Get(propertyName).Value;
			// The raw value is the stored key; the formatted value is its parent text, which may
			// be empty.
			this.EditingControlFormattedValue = item.GetParentValue(this.PropertyName);

			if (string.IsNullOrEmpty(this.EditingControlFormattedValue as string) && this.EditingControlValue != null && DBNull.Value.Equals(this.EditingControlValue) == false)
			{
				this.EditingControlFormattedValue = string.Format("({0})", this.EditingControlValue);
				this.lblText.ForeColor = SystemColors.GrayText;
				this.lblText.Font = new Font(this.lblText.Font, FontStyle.Italic);
			}
		}

		void dropDownButton_Click(object sender, EventArgs e)
		{
			this.initDataSource();

			if (this.EditingControlValue != null && DBNull.Value.Equals(this.EditingControlValue) == false)
			{
				// Selecting the key again after initDataSource points the list at the current
				// value before Show(this) opens it.
				this.dropDownList.SelectedKey = (long)this.EditingControlValue;
			}

			this.dropDownList.Show(this);
		}

		/// <summary>
		/// Gets the formatted value for editing data.
		/// </summary>
		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			// Returns the drop-down's selected key rather than the label text, and null until the
			// drop-down has been opened once.
			if (this.dropDownList == null)
			{
				return null;
			}

			return this.dropDownList.SelectedKey;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

		#endregion

		#region Windows Forms Designer generated code

		private void InitializeComponent()
		{
			this.btnDropDown = new Button();
			this.lblText = new Label();
			this.SuspendLayout();
			this.btnDropDown.BackgroundImageLayout = ImageLayout.Center;
			this.btnDropDown.Dock = DockStyle.Right;
			this.btnDropDown.FlatAppearance.BorderSize = 0;
			this.btnDropDown.FlatAppearance.MouseDownBackColor = SystemColors.MenuHighlight;
			this.btnDropDown.FlatAppearance.MouseOverBackColor = SystemColors.ActiveCaption;
			this.btnDropDown.FlatStyle = FlatStyle.Flat;
			this.btnDropDown.Location = new Point(185, 0);
			this.btnDropDown.Name = "btnDropDown";
			this.btnDropDown.Size = new Size(15, 100);
			this.btnDropDown.TabIndex = 0;
			this.btnDropDown.TextImageRelation = TextImageRelation.ImageAboveText;
			this.btnDropDown.UseVisualStyleBackColor = false;
			this.btnDropDown.Click += new EventHandler(this.dropDownButton_Click);
			this.lblText.Cursor = Cursors.Default;
			this.lblText.Dock = DockStyle.Fill;
			this.lblText.FlatStyle = FlatStyle.Flat;
			this.lblText.Location = new Point(0, 0);
			this.lblText.Name = "lblText";
			this.lblText.Size = new Size(200, 100);
			this.lblText.TabIndex = 0;
			this.lblText.TextAlign = ContentAlignment.MiddleLeft;
			this.Controls.Add(this.btnDropDown);
			this.Controls.Add(this.lblText);
			this.ResumeLayout(false);
		}

		#endregion
	}


}
