/*
 * Builds a database settings form at run time and reads it back. BuildDatabaseSettingsControl gets
 * the settings object for a connection from the provider factory. For each setting property it
 * adds a caption row and an input row (a TextBox or ComboBox named after the property) to
 * contentTable. Those control names tie the rest together: CreateDatabaseSettings clones the
 * stored settings and writes each control's value into the public property of the same name by
 * reflection, and LoadDatabaseSettings pushes stored string values back into the controls.
 * BuildDatabaseSettingsControl must run first, because CreateDatabaseSettings and SetValue throw
 * while databaseSettings is null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Administrator.Properties;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
	/// <summary>
	/// Summary description for DatabaseSettingsControl.
	/// </summary>
	internal class DatabaseSettingsControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Created in the constructor, not the designer; holds the generated caption and input rows
		/// in one column and sits in cell (1,1) of paddingTable.
		/// </summary>
		readonly TableLayoutPanel contentTable;

		/// <summary>
		/// Null until BuildDatabaseSettingsControl runs; it is then the template cloned by
		/// CreateDatabaseSettings and the guard checked by SetValue.
		/// </summary>
		IDatabaseSettings databaseSettings = null;
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel paddingTable;
		private TableLayoutPanel headerTable;
		private Panel panel4;
		private Panel panel1;
		private Label dbSettingLabel;

		public DatabaseSettingsControl()
		{
			// Must come first, since paddingTable, used below, is created here.
			InitializeComponent();

			// create table for content
			contentTable = new TableLayoutPanel();
			contentTable.Dock = DockStyle.Fill;
			contentTable.Padding = new Padding(0);
			contentTable.Margin = new Padding(0);
			// Resize the tablePanel automatically when controls are added or removed.
			contentTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			// A single column takes the full width; every row added later gets an absolute height.
			contentTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f));
			paddingTable.Controls.Add(contentTable, 1, 1);
		}

		public IDatabaseSettings BuildDatabaseSettingsControl(ConnectionIdentifier targetConnectionIdentifier, Connection connection)
		{
			// Layout is suspended on all three containers so that adding many controls does not
			// lay out after each one; it is resumed after the loop.
			contentTable.SuspendLayout();
			paddingTable.SuspendLayout();
			SuspendLayout();

			// Clearing controls and row styles lets the form be rebuilt for another connection
			// instead of appending to the old rows.
			contentTable.Controls.Clear();
			contentTable.RowStyles.Clear();

			contentTable.RowCount = 0;

			databaseSettings = Factory.GetInstance(targetConnectionIdentifier).CreateDatabaseSettings(connection);
			// create controls for each attribute property
			IList<DatabaseSettingProperty> settingProperties = databaseSettings.GetDatabaseSettingProperties();
			// Property i gets its caption in row 2i and its input in row 2i+1; for example the
			// third property (i = 2) uses rows 4 and 5.
			int rowIndex = 0;
			for (int i = 0, l = settingProperties.Count; i < l; i++)
			{
				DatabaseSettingProperty settingProperty = settingProperties[i];

				Label label = new Label();
				label.Text = settingProperty.Attributes.Caption;
				label.AutoSize = true;
				label.Padding = new Padding(0, 5, 0, 0);
				label.Margin = new Padding(0);
				label.Dock = DockStyle.Bottom;

				// one row for label
				// one row for control
				contentTable.RowCount += 2;
				// add a new row for the label
				contentTable.RowStyles.Add(new RowStyle(SizeType.Absolute, label.PreferredHeight));
				// add label to the row which was added before
				contentTable.Controls.Add(label, 0, rowIndex);

				// The control's Name is the property name; SetControlValueByName and
				// GetControlValueByName find inputs only by this name.
				Control control = CreateAttributeControl(databaseSettings, settingProperty);
				
				control.AutoSize = true;
				control.Dock = DockStyle.Left;
				control.Width = contentTable.Width - 20;

				// add new row for the control
				contentTable.RowStyles.Add(new RowStyle(SizeType.Absolute, control.PreferredSize.Height));
				contentTable.Controls.Add(control, 0, rowIndex + 1);
				
				rowIndex += 2;
			}

			paddingTable.ResumeLayout();
			contentTable.ResumeLayout();
			ResumeLayout();
			PerformLayout();
			this.Refresh();
			// The control's own height becomes the sum of all absolute rows, truncated to int.
			this.Height = (int)CalculateHeight();
			
			return databaseSettings;
		}

		/// <summary>
		/// Adds the Height of every Absolute RowStyle in headerTable, paddingTable and
		/// contentTable; rows of other size types add nothing. Two properties with 18-pixel caption
		/// rows and 20-pixel input rows add 76 to the header and padding rows.
		/// </summary>
		float CalculateHeight()
		{
			float height = 0.0f;

			foreach (RowStyle rowStyle in headerTable.RowStyles)
				if (rowStyle.SizeType == SizeType.Absolute)
					height += rowStyle.Height;

			foreach (RowStyle rowStyle in paddingTable.RowStyles)
				if (rowStyle.SizeType == SizeType.Absolute)
					height += rowStyle.Height;

			foreach (RowStyle rowStyle in contentTable.RowStyles)
				if (rowStyle.SizeType == SizeType.Absolute)
					height += rowStyle.Height;

			return height;
		}
	
		public IDatabaseSettings CreateDatabaseSettings()
		{
			if (databaseSettings == null)
				throw new ArgumentException("BuildDatabaseSettingsControl(Connection connection) must be called first");
            
			// Control values are written into the object Clone returns, not into databaseSettings
			// itself.
			IDatabaseSettings result = (IDatabaseSettings)databaseSettings.Clone();

			// set DatabaseSettingProperties
			Type databaseSettingsType = result.GetType();
			IList<DatabaseSettingProperty> databaseSettingPropertyValueList = result.GetDatabaseSettingProperties();

			foreach (DatabaseSettingProperty databaseSettingProperty in databaseSettingPropertyValueList)
			{
				string databaseSettingPropertyName = databaseSettingProperty.Name;
				// A setting whose Name matches no public property of the settings type is skipped.
				PropertyInfo existingPropertyInfo = databaseSettingsType.GetProperty(databaseSettingPropertyName);

				// The control value is a string, null for a ComboBox with no selection, or
				// string.Empty when no input has that name. Convert.ChangeType then uses the
				// current culture, so "5" becomes int 5, and text that does not parse as the
				// property type throws.
				if (existingPropertyInfo != null)
				{
					// there is an instance property
					// retrieve value out of the corresponding control
					object value = GetControlValueByName(databaseSettingPropertyName);
					// convert the property value if necessary
					object convertedValue = Convert.ChangeType(value, existingPropertyInfo.PropertyType, CultureInfo.CurrentCulture);
					// set the instance property
					existingPropertyInfo.SetValue(result, convertedValue, null);
				}
			}

			return result;
		}

		public void LoadDatabaseSettings(TBConnection tbConnection)
		{
			// Values come from the connection's default document settings, not from
			// databaseSettings; a value that is not a string arrives as null through 'as'.
			IDatabaseSettings settings = tbConnection.DefaultDocumentSettings.DatabaseSettings;

			foreach (DatabaseSettingProperty property in settings.GetDatabaseSettingProperties())
			{
				SetValue(property, property.Value as string);
			}
		}

		private void SetValue(DatabaseSettingProperty settingProperty, string value)
		{
			if (databaseSettings == null)
				throw new ArgumentException("BuildDatabaseSettingsControl(Connection connection) must be called first");

			SetControlValueByName(settingProperty.Name, value);
		}

		/// <summary>
		/// Sets a control value
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		private void SetControlValueByName(string name, string value)
		{
			// Every TextBox or ComboBox with the matching name is set, not just the first one; a
			// TextBox gets the text and a ComboBox gets it as SelectedItem.
			foreach (Control control in contentTable.Controls)
			{
				if (control.Name == name)
				{
					if (control is TextBox)
					{
						TextBox textBox = (TextBox)control;
						textBox.Text = value;
					}

					if (control is ComboBox)
					{
						ComboBox comboBox = (ComboBox)control;
						comboBox.SelectedItem = value;
					}
				}
			}
		}

		/// <summary>
		/// Get's a controls value.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		private object GetControlValueByName(string name)
		{
			// Returns the value of the first matching input; a ComboBox item is formatted with the
			// invariant culture.
			foreach (Control control in contentTable.Controls)
			{
				if (control.Name == name)
				{
					if (control is TextBox)
					{
						TextBox textBox = (TextBox)control;
						return textBox.Text;
					}

					if (control is ComboBox)
					{
						ComboBox comboBox = (ComboBox)control;
						Object item = comboBox.SelectedItem;
						if (item == null) return null;
						return string.Format(CultureInfo.InvariantCulture, "{0}", item);
					}
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Create a control for the given DatabaseSettingProperty.
		/// </summary>
		/// <param name="databaseSettings"></param>
		/// <param name="dbSettingProperty"></param>
		/// <returns></returns>
		private Control CreateAttributeControl(IDatabaseSettings databaseSettings, DatabaseSettingProperty dbSettingProperty)
		{
			// Starts as a plain Control, so any other GuiRepresentation still returns a named,
			// docked control; GetControlValueByName yields string.Empty for it.
			Control control = new Control();

			IList<object> valueList;
			// GetDefaultValue supplies the initial value and, through valueList, the items a
			// ComboBox offers.
			object value = databaseSettings.GetDefaultValue(dbSettingProperty.Name, out valueList);

			switch (dbSettingProperty.Attributes.GuiRepresentation)
			{
				case DatabaseSettingProperty.UiType.TextBox:
					control = new TextBox();
					control.Text = value == null ? string.Empty : value.ToString();
					break;
				case DatabaseSettingProperty.UiType.ComboBox:
					ComboBox combo = new ComboBox();

					combo.DropDownStyle = ComboBoxStyle.DropDownList;
					// Each item is cast to string by the foreach, so an item that is not a string
					// throws InvalidCastException.
					foreach (string item in valueList)
					{
						combo.Items.Add(item);
					}

					combo.SelectedItem = value;
					// When the default is not among the items, the first item is selected; an
					// empty list leaves nothing selected.
					if (combo.SelectedIndex == -1 && combo.Items.Count != 0)
					{
						combo.SelectedIndex = 0;
					}

					control = combo;
					break;
			}

			control.Name = dbSettingProperty.Name;
			// The caller later sets Dock to Left, which overrides this Fill.
			control.Dock = DockStyle.Fill;
			control.Padding = new Padding(0);
			control.Margin = new Padding(0);

			return control;
		}

		/// <summary>
		/// Inputs are disabled when documentExists is true and enabled otherwise; captions are
		/// never changed.
		/// </summary>
		internal void DisableControls(bool documentExists)
		{
			foreach (Control control in contentTable.Controls)
			{
				if (control is TextBox || control is ComboBox)
				{
					control.Enabled = !documentExists;
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSettingsControl));
			this.paddingTable = new TableLayoutPanel();
			this.headerTable = new TableLayoutPanel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dbSettingLabel = new System.Windows.Forms.Label();
			this.headerTable.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// paddingTable
			// 
			resources.ApplyResources(this.paddingTable, "paddingTable");
			this.paddingTable.MinimumSize = new System.Drawing.Size(340, 0);
			this.paddingTable.Name = "paddingTable";
			// 
			// headerTable
			// 
			resources.ApplyResources(this.headerTable, "headerTable");
			this.headerTable.Controls.Add(this.panel1, 0, 0);
			this.headerTable.Controls.Add(this.paddingTable, 0, 1);
			this.headerTable.Name = "headerTable";
			// 
			// panel4
			// 
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.BackColor = System.Drawing.Color.Gray;
			this.panel4.Name = "panel4";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.dbSettingLabel);
			this.panel1.Controls.Add(this.panel4);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// dbSettingLabel
			// 
			resources.ApplyResources(this.dbSettingLabel, "dbSettingLabel");
			this.dbSettingLabel.Name = "dbSettingLabel";
			// 
			// DatabaseSettingsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIX, Autodesk.Map.IM.Forms.ControlHiPPIHelper.StandardDPIY);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.headerTable);
			this.Name = "DatabaseSettingsControl";
			this.headerTable.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
