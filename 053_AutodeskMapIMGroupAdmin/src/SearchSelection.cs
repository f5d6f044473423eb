/*
 * A modal picker that lists either the feature classes that have a geometry or the attributes of
 * one named feature class, read through a TBConnection, and stores the chosen name in a property.
 * The caller sets TBConnection, SearchType, MaxFieldLength and, for attribute search,
 * TopobaseFeatureClassName, then calls ShowDialog, which fills, sorts and preselects the list.
 * Picking a list entry copies its name into the editable text box. The Select button or a
 * double-click then writes the text box value to TopobaseFeatureClassName or
 * FeatureClassAttributeName, which the caller reads after DialogResult.OK.
 */
using Label = System.Windows.Forms.Label;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Util.Help;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.GroupAdmin;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
public class SearchSelection : Form
{
	/// <summary>
	/// FeatureClass starts at 1, so Attribute is 2 and the default value 0 matches neither; with 0,
	/// ShowDialog lists nothing, disables the list and the Select button, and adds no message.
	/// </summary>
	public enum SearchSelectionType
	{
		FeatureClass = 1,
		Attribute
	}

	/// <summary>
	/// Pairs a feature class with a display name; ToString returns that name, so a list control
	/// that holds the item shows the name.
	/// </summary>
	private class ComboBoxItemFeatureClass
	{
		private FeatureClass cbxItemfeatureClass;

		private string cbxItemfeatureClassName;

		public FeatureClass FeatureClass
		{
			get
			{
				return cbxItemfeatureClass;
			}
			set
			{
				cbxItemfeatureClass = value;
			}
		}

		public ComboBoxItemFeatureClass(FeatureClass featureClass, string featureClassName)
		{
			cbxItemfeatureClass = featureClass;
			cbxItemfeatureClassName = featureClassName;
		}

		public override string ToString()
		{
			return cbxItemfeatureClassName;
		}
	}

	/// <summary>
	/// Same pairing as ComboBoxItemFeatureClass, but for an attribute and its display name.
	/// </summary>
	private class ComboBoxItemAttribute
	{
		private Autodesk.Map.IM.Data.Attribute cbxItemAttribute;

		private string cbxItemAttributeName;

		public Autodesk.Map.IM.Data.Attribute Attribute
		{
			get
			{
				return cbxItemAttribute;
			}
			set
			{
				cbxItemAttribute = value;
			}
		}

		public ComboBoxItemAttribute(Autodesk.Map.IM.Data.Attribute attribute, string attributeName)
		{
			cbxItemAttribute = attribute;
			cbxItemAttributeName = attributeName;
		}

		public override string ToString()
		{
			return cbxItemAttributeName;
		}
	}

	private IContainer components;

	private TBConnection connection;

	private FeatureClass featureClass;

	private string featureClassName;

	private Autodesk.Map.IM.Data.Attribute attribute;

	private string attributeName;

	private SearchSelectionType currentSearchType;

	private int maximalFieldLength;

	[AccessedThroughProperty("lblFormTitle")]
	private Label _lblFormTitle;

	[AccessedThroughProperty("listBoxSearchSelection")]
	private ListBox _listBoxSearchSelection;

	[AccessedThroughProperty("btnHelp")]
	private Button _btnHelp;

	[AccessedThroughProperty("btnCancel")]
	private Button _btnCancel;

	[AccessedThroughProperty("btnSelect")]
	private Button _btnSelect;

	[AccessedThroughProperty("TextBoxSelection")]
	private TextBox _TextBoxSelection;

	internal virtual Label lblFormTitle
	{
		get
		{
			return _lblFormTitle;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_lblFormTitle = value;
		}
	}

	internal virtual ListBox listBoxSearchSelection
	{
		get
		{
			return _listBoxSearchSelection;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Handlers are removed from the old list box before the field is replaced and added to
			// the new one, so swapping the control never leaves events wired to both.
			EventHandler eventHandler = ListBox1_SelectedIndexChanged;
			EventHandler eventHandler2 = listBoxSearchSelection_DoubleClick;
			ListBox listBoxSearchSelection = _listBoxSearchSelection;
			if (listBoxSearchSelection != null)
			{
				listBoxSearchSelection.SelectedIndexChanged -= eventHandler;
				listBoxSearchSelection.DoubleClick -= eventHandler2;
			}
			_listBoxSearchSelection = value;
			listBoxSearchSelection = _listBoxSearchSelection;
			if (listBoxSearchSelection != null)
			{
				listBoxSearchSelection.SelectedIndexChanged += eventHandler;
				listBoxSearchSelection.DoubleClick += eventHandler2;
			}
		}
	}

	internal virtual Button btnHelp
	{
		get
		{
			return _btnHelp;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnHelp_Click;
			Button button = _btnHelp;
			if (button != null)
			{
				button.Click -= eventHandler;
			}
			_btnHelp = value;
			button = _btnHelp;
			if (button != null)
			{
				button.Click += eventHandler;
			}
		}
	}

	internal virtual Button btnCancel
	{
		get
		{
			return _btnCancel;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnCancel_Click;
			Button button = _btnCancel;
			if (button != null)
			{
				button.Click -= eventHandler;
			}
			_btnCancel = value;
			button = _btnCancel;
			if (button != null)
			{
				button.Click += eventHandler;
			}
		}
	}

	internal virtual Button btnSelect
	{
		get
		{
			return _btnSelect;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btnSelect_Click;
			Button button = _btnSelect;
			if (button != null)
			{
				button.Click -= eventHandler;
			}
			_btnSelect = value;
			button = _btnSelect;
			if (button != null)
			{
				button.Click += eventHandler;
			}
		}
	}

	internal virtual TextBox TextBoxSelection
	{
		get
		{
			return _TextBoxSelection;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_TextBoxSelection = value;
		}
	}

	/// <summary>
	/// Must be set before ShowDialog, since both search modes read FeatureClasses from it without a
	/// null check.
	/// </summary>
	public TBConnection TBConnection
	{
		get
		{
			return connection;
		}
		set
		{
			connection = value;
		}
	}

	public FeatureClass TopobaseFeatureClass
	{
		get
		{
			return featureClass;
		}
		set
		{
			featureClass = value;
		}
	}

	/// <summary>
	/// In attribute mode this is an input that names the class whose attributes are listed; in
	/// feature class mode it receives the selection.
	/// </summary>
	public string TopobaseFeatureClassName
	{
		get
		{
			return featureClassName;
		}
		set
		{
			featureClassName = value;
		}
	}

	public Autodesk.Map.IM.Data.Attribute FeatureClassAttribute
	{
		get
		{
			return attribute;
		}
		set
		{
			attribute = value;
		}
	}

	/// <summary>
	/// Receives the selection in attribute mode only.
	/// </summary>
	public string FeatureClassAttributeName
	{
		get
		{
			return attributeName;
		}
		set
		{
			attributeName = value;
		}
	}

	public SearchSelectionType SearchType
	{
		get
		{
			return currentSearchType;
		}
		set
		{
			currentSearchType = value;
		}
	}

	/// <summary>
	/// Copied to TextBox.MaxLength in ShowDialog; 0 there means the text box applies its own
	/// maximum, not a zero limit.
	/// </summary>
	public int MaxFieldLength
	{
		get
		{
			return maximalFieldLength;
		}
		set
		{
			maximalFieldLength = value;
		}
	}

	public SearchSelection()
	{
		InitializeComponent();
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.GroupAdmin.SearchSelection));
		lblFormTitle = new System.Windows.Forms.Label();
		listBoxSearchSelection = new System.Windows.Forms.ListBox();
		btnHelp = new System.Windows.Forms.Button();
		btnCancel = new System.Windows.Forms.Button();
		btnSelect = new System.Windows.Forms.Button();
		TextBoxSelection = new System.Windows.Forms.TextBox();
		SuspendLayout();
		resources.ApplyResources(lblFormTitle, "lblFormTitle");
		lblFormTitle.Name = "lblFormTitle";
		listBoxSearchSelection.FormattingEnabled = true;
		resources.ApplyResources(listBoxSearchSelection, "listBoxSearchSelection");
		listBoxSearchSelection.Name = "listBoxSearchSelection";
		resources.ApplyResources(btnHelp, "btnHelp");
		btnHelp.Name = "btnHelp";
		btnHelp.UseVisualStyleBackColor = true;
		resources.ApplyResources(btnCancel, "btnCancel");
		btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		btnCancel.Name = "btnCancel";
		btnCancel.UseVisualStyleBackColor = true;
		resources.ApplyResources(btnSelect, "btnSelect");
		btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
		btnSelect.Name = "btnSelect";
		btnSelect.UseVisualStyleBackColor = true;
		resources.ApplyResources(TextBoxSelection, "TextBoxSelection");
		TextBoxSelection.Name = "TextBoxSelection";
		AcceptButton = btnSelect;
		resources.ApplyResources(this, "$this");
		AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		Controls.Add(TextBoxSelection);
		Controls.Add(btnSelect);
		Controls.Add(btnCancel);
		Controls.Add(btnHelp);
		Controls.Add(listBoxSearchSelection);
		Controls.Add(lblFormTitle);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "SearchSelection";
		ShowIcon = false;
		ResumeLayout(false);
		PerformLayout();
	}

	/// <summary>
	/// Declared with new, so it hides Form.ShowDialog: a call through a Form-typed reference skips
	/// the list filling below.
	/// </summary>
	public new DialogResult ShowDialog()
	{
		if (SearchType == SearchSelectionType.FeatureClass)
		{
			Text = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.SelectFeatureClass;
			lblFormTitle.Text = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.SelectAFeatureClass;
			foreach (FeatureClass featureClass in TBConnection.FeatureClasses)
			{
				// A feature class is offered only if its attributes include a geometry, so tables
				// without a geometry are left out.
				if (featureClass.Attributes.Geometry != null)
				{
					listBoxSearchSelection.Items.Add(featureClass.Name);
				}
			}
		}
		else if (SearchType == SearchSelectionType.Attribute)
		{
			Text = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.SelectAttribute;
			lblFormTitle.Text = Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.SelectAnAttribute;
			// A name that the indexer does not resolve leaves featureClass2 null, so the list
			// stays empty and the NoAttributeFound message is shown.
			FeatureClass featureClass2 = TBConnection.FeatureClasses[TopobaseFeatureClassName];
			if (featureClass2 != null)
			{
				foreach (Autodesk.Map.IM.Data.Attribute attribute in featureClass2.Attributes)
				{
					listBoxSearchSelection.Items.Add(attribute.Name);
				}
			}
		}
		TextBoxSelection.MaxLength = MaxFieldLength;
		if (listBoxSearchSelection.Items.Count > 0)
		{
			// Sorting happens after all names are added. Setting index 0 raises
			// SelectedIndexChanged, which puts the first sorted name into the text box, so Enter
			// selects it at once.
			listBoxSearchSelection.Sorted = true;
			listBoxSearchSelection.SelectedIndex = 0;
		}
		else
		{
			// The message is added after the count check, so it never counts as a result; the list
			// and Select are disabled, so it cannot be saved as a selection.
			listBoxSearchSelection.Enabled = false;
			btnSelect.Enabled = false;
			if (SearchType == SearchSelectionType.FeatureClass)
			{
				listBoxSearchSelection.Items.Add(Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.NoFeatureClassFound);
			}
			else if (SearchType == SearchSelectionType.Attribute)
			{
				listBoxSearchSelection.Items.Add(Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.NoAttributeFound);
			}
		}
		return base.ShowDialog();
	}

	private void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (SearchType == SearchSelectionType.FeatureClass)
		{
			if (listBoxSearchSelection.SelectedItem != null)
			{
				// The list holds plain name strings, so the conversion yields the name itself.
				TextBoxSelection.Text = Conversions.ToString(listBoxSearchSelection.SelectedItem);
			}
		}
		else if (SearchType == SearchSelectionType.Attribute && listBoxSearchSelection.SelectedItem != null)
		{
			TextBoxSelection.Text = Conversions.ToString(listBoxSearchSelection.SelectedItem);
		}
	}

	/// <summary>
	/// btnSelect has DialogResult.OK, so after this handler saves, the form closes and returns OK.
	/// </summary>
	private void btnSelect_Click(object sender, EventArgs e)
	{
		SaveSelection();
	}

	private void btnCancel_Click(object sender, EventArgs e)
	{
		// Closes without calling SaveSelection, so the name properties keep the values they had
		// before the dialog opened.
		Close();
	}

	private void btnHelp_Click(object sender, EventArgs e)
	{
		HelpUtility.ShowDesktopHelp(this, Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.help_SearchSelection);
	}

	/// <summary>
	/// A list box carries no DialogResult of its own, so OK is set explicitly before closing; this
	/// gives the same outcome as the Select button.
	/// </summary>
	private void listBoxSearchSelection_DoubleClick(object sender, EventArgs e)
	{
		SaveSelection();
		base.DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}

	/// <summary>
	/// The value is read from the text box, not from the list selection, so a name the user typed
	/// is stored even if it is not in the list, cut to MaxFieldLength characters.
	/// </summary>
	private void SaveSelection()
	{
		if (SearchType == SearchSelectionType.FeatureClass)
		{
			TopobaseFeatureClassName = TextBoxSelection.Text;
		}
		else if (SearchType == SearchSelectionType.Attribute)
		{
			FeatureClassAttributeName = TextBoxSelection.Text;
		}
	}
}
