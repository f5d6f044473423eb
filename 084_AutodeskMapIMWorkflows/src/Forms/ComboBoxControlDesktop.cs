/*
 * Shows the items of a ComboBoxData in an owner-drawn drop-down list with a title label and an
 * optional tooltip, and writes the user's committed choice back to the data object. The
 * constructor restores settings and subscribes to the data events, while the list itself is filled
 * in the Load handler, which does nothing in the designer. Any later DataChanged updates the title
 * and refills the list from AvailableItems. Item colors come from the current theme of
 * AcMapThemeUtilMgd, with separate colors for a disabled box and for the highlighted entry of an
 * open list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Map.IM.ImageResources;

namespace Autodesk.Map.IM.Workflows.Forms
{
	/// <summary> 
	/// Desktop control to choose a value from a combo box.
	/// </summary>
	public class ComboBoxControlDesktop : WorkflowUserControlDesktop
	{
		#region construction and destruction

		/// <summary>
		/// Constructor of the user control
		/// </summary>
		/// <param name="data">The data object </param>
		public ComboBoxControlDesktop(ComboBoxData data)
			: base(data)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_data = data;
			// Settings are restored before DataChanged is subscribed, so their change notification
			// is not handled here; the Load handler fills the box afterwards.
			_data.RetrieveSettings();

			// Register the DataChanged-event
			_data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
			
			_data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
		}

	    private void ComboBoxControlDesktop_Load(Object sender, EventArgs e)
	    {
            if (DesignMode)
            {
                return;
            }
            if (_data.Title != null)
            {
                _lblTitle.Text = _data.Title;
            }

            // Sorting is left to the Windows Forms combo box and switched on before filling, so
            // items are placed in order as they are added.
            _cbValues.Sorted = _data.Sorted;

            FillComboBox();

            // The tooltip is set only for a non-empty description.
            if (_data.Description != null && _data.Description.Length != 0)
            {
                toolTip1.SetToolTip(_cbValues, _data.Description);
            }

            Enabled = _data.ControlEnabled;
        }

		#endregion
   
		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ComboBoxControlDesktop));
			this._lblTitle = new System.Windows.Forms.Label();
			this._cbValues = new System.Windows.Forms.ComboBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// _lblTitle
			// 
			resources.ApplyResources(this._lblTitle, "_lblTitle");
			this._lblTitle.Name = "_lblTitle";
			// 
			// _cbValues
			// 
			resources.ApplyResources(this._cbValues, "_cbValues");
			this._cbValues.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor;
			this._cbValues.DisplayMember = "Text";
			this._cbValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbValues.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._cbValues.Name = "_cbValues";
			this._cbValues.ValueMember = "Text";
			this._cbValues.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this._cbValues_DrawItem);
			this._cbValues.SelectionChangeCommitted += new System.EventHandler(this._cbValues_SelectionChangeCommitted);
			// 
			// ComboBoxControlDesktop
			// 
			this.Controls.Add(this._cbValues);
			this.Controls.Add(this._lblTitle);
			this.Name = "ComboBoxControlDesktop";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ComboBoxControlDesktop_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region event handling
		private void Data_DataChanged(WorkflowData data, EventArgs e)
		{
			if (_data.Title != null)
			{
				_lblTitle.Text = _data.Title;
			}
			
			FillComboBox();
		}

		private void Data_EnabledChanged(WorkflowData data, EventArgs e)
		{
			Enabled = _data.ControlEnabled;
		}

		private void _cbValues_SelectionChangeCommitted(Object sender, EventArgs e)
		{
			// Detaching for the duration of the assignment keeps any DataChanged it raises from
			// calling FillComboBox, which would clear and rebuild the list during the user's
			// commit; a new delegate for the same method removes the existing one because
			// delegates compare by target and method.
			_data.DataChanged -= new WorkflowData.DataChangedDelegate(this.Data_DataChanged);

			try
			{
				_data.SelectedItem = (ComboBoxData.DataItem)_cbValues.SelectedItem;
			}
			finally
			{
				// Done in finally so the control keeps receiving data changes even if the setter
				// throws.
				_data.DataChanged += new WorkflowData.DataChangedDelegate(this.Data_DataChanged);
			}
			
		}

		private void _cbValues_DrawItem(Object sender, DrawItemEventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;

			if (comboBox == null)
			{
				return;
			}

			// A negative index means there is no item to draw, as in an empty box.
			if(e.Index < 0)
			{
				return;
			}

			e.DrawBackground();

			// A disabled box draws every item with the theme's disabled background and text
			// colors.
			Color comboBoxBackgroundColor = comboBox.Enabled? 
				AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor :
				AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
			Color textColor = comboBox.Enabled? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : 
				AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;

			using (SolidBrush backgroundBrush = new SolidBrush(comboBoxBackgroundColor))
			{
				// we need to highlight the currently selected item
				//
				if( comboBox.DroppedDown && ((e.State & DrawItemState.Selected) == DrawItemState.Selected) )
				{
					// The hover color marks the highlighted entry only while the list is open; the
					// closed box draws its selected item on the normal background.
					backgroundBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
				}
			
				e.Graphics.FillRectangle( backgroundBrush, e.Bounds );
			}

			using (SolidBrush textBrush = new SolidBrush(textColor))
			{
				// draw the item text
				//
				ComboBoxData.DataItem text = comboBox.Items[e.Index] as ComboBoxData.DataItem;
				if (text != null)
				{
					e.Graphics.DrawString(text.Text, e.Font, textBrush, e.Bounds.X, e.Bounds.Y);
				}
			}

			e.DrawFocusRectangle();
		}

		private void FillComboBox()
		{
			// fill the combobox with the entries from the ComboBoxData object
			_cbValues.Items.Clear();
			foreach(ComboBoxData.DataItem item in _data.AvailableItems)
			{
				_cbValues.Items.Add(item);
			}

			// After Clear nothing is selected, so a null SelectedItem leaves the box empty.
			if (_data.SelectedItem != null)
			{
				_cbValues.SelectedItem = _data.SelectedItem;
			}
		}

		#endregion

		#region private fields

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label _lblTitle;
		private System.Windows.Forms.ComboBox _cbValues;
		private System.Windows.Forms.ToolTip toolTip1;
		private ComboBoxData _data;


		#endregion
	}
}
