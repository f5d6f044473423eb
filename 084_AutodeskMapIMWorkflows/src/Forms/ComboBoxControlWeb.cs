/*
 * Web counterpart of the combo box control: it shows ComboBoxData items with a title and tooltip
 * and writes the user's choice back to the data object. Everything, including the first fill,
 * happens in the constructor after settings are restored. Sorting is done in FillComboBox rather
 * than by the combo box. A commit detaches the DataChanged handler, assigns the selection and
 * reattaches the handler, so the user's change does not trigger a refill.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Workflows.Forms
{
	public class ComboBoxControlWeb : WorkflowUserControlWeb
	{
		#region construction and destruction

		public ComboBoxControlWeb(ComboBoxData data)
            : base((WorkflowData)data)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_data = data;
			_data.RetrieveSettings();

			// Register the DataChanged-event
			_data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
			
			_data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
            if (_data.Title != null)
            {
                _lblTitle.Text = _data.Title;
            }

            FillComboBox();

            // Assigned even when Description is null or empty, unlike the desktop control.
            _cbValues.ToolTipText = _data.Description;

            Enabled = _data.ControlEnabled;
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
			// Wired to SelectionChanged; DataChanged is detached so the assignment does not
			// trigger FillComboBox on this control.
			_data.DataChanged -= new WorkflowData.DataChangedDelegate(this.Data_DataChanged);

			try
			{
				_data.SelectedItem = (ComboBoxData.DataItem)_cbValues.Items.SelectedItem;
			}
			finally
			{
				_data.DataChanged += new WorkflowData.DataChangedDelegate(this.Data_DataChanged);
			}
			
		}

		#endregion

		#region private methods

		private void FillComboBox()
		{
			// fill the combobox with the entries from the ComboBoxData object
			_cbValues.Items.Clear();
			ComboBoxData.DataItem[] availableItems = _data.AvailableItems;

			if (_data.Sorted)
			{
				// Sorting a copy leaves the array from AvailableItems in its original order.
				List<ComboBoxData.DataItem> items = new List<ComboBoxData.DataItem>(availableItems);
				// Culture-aware comparison on Text: by character code "Banana" would precede
				// "apple" because 'B' (66) is below 'a' (97), while current-culture rules usually
				// put "apple" first.
				items.Sort(delegate( ComboBoxData.DataItem item1, ComboBoxData.DataItem item2)
				{
					return String.Compare(item1.Text, item2.Text, StringComparison.CurrentCulture);
				}
				);
				availableItems = items.ToArray();
			}

			foreach (ComboBoxData.DataItem item in availableItems)
			{
				_cbValues.Items.Add(item);
			}

			// Selection is restored only when the data object has one; otherwise no selection is
			// set here.
			if (_data.SelectedItem != null)
			{
				_cbValues.Items.SelectedItem = _data.SelectedItem;
			}
		}

		#endregion

		#region private fields
		private ComboBoxData _data;
		private Autodesk.Map.IM.Forms.Label _lblTitle;
		private Autodesk.Map.IM.Forms.ComboBox _cbValues;
		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComboBoxControlWeb));
			this._lblTitle = new Autodesk.Map.IM.Forms.Label();
			this._cbValues = new Autodesk.Map.IM.Forms.ComboBox();
			//
			// _lblTitle
			// 
			resources.ApplyResources(this._lblTitle, "_lblTitle");
			// 
			// _cbValues
			// 
			this._cbValues.AllowSelectionChangedEvent = true;
			resources.ApplyResources(this._cbValues, "_cbValues");
			this._cbValues.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this._cbValues_SelectionChangeCommitted);
			// 
			// ComboBoxControlWeb
			// 
#pragma warning disable CA1416 // This call site is reachable on all platforms. '$this.ContainerName' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			this.ContainerName = "ComboBoxControlWeb";
#pragma warning restore CA1416
			this.Controls.Add(this._cbValues);
			this.Controls.Add(this._lblTitle);
			resources.ApplyResources(this, "$this");
		}
		#endregion
	}
}
