/*
 * A web workflow panel that collects the settings for a snap point array, either rectangular
 * (rows, columns, row and column offset) or polar (item count and radius), plus an assigned or
 * unassigned choice. Values flow from the shared SnappointArrayData into the text boxes when that
 * data is complete. They flow back only after validation, when Create is pressed, and then
 * CreateSnappoints runs. Every button click is routed through Application.Interaction to a
 * handler. The pickup buttons ask the data object for a distance and write it, formatted, into the
 * matching text box, and closing raises Closed.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using Autodesk.Map.IM.ImageResources.Web;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
	/// <summary>
	/// Server-managed user control that edits one SnappointArrayData instance handed in by the
	/// workflow.
	/// </summary>
	internal class SnappointArrayCtrlWeb : Autodesk.Map.IM.Forms.UserControl
	{
		#region Private Fields

		/// <summary>
		/// Shared workflow state: the Retrieve methods read it, the Save methods write it, and it
		/// also performs offset picking and snap point creation.
		/// </summary>
		private readonly SnappointArrayData contextData;
		private Autodesk.Map.IM.Forms.Label labelTitle;
		private Autodesk.Map.IM.Forms.GroupBox groupBoxArraySetting;
		private Autodesk.Map.IM.Forms.Panel panelArrayStructure;
		private Autodesk.Map.IM.Forms.Label labelArrayStructure;
		private Autodesk.Map.IM.Forms.Panel panelArrayType;
		private Autodesk.Map.IM.Forms.Label labelArrayType;
		private Autodesk.Map.IM.Forms.Panel panelRectangular;
		private Autodesk.Map.IM.Forms.Label labelRows;
		private Autodesk.Map.IM.Forms.Label labelRowOffset;
		private Autodesk.Map.IM.Forms.Label labelColumns;
		private Autodesk.Map.IM.Forms.Label labelColumnOffset;
		private Autodesk.Map.IM.Forms.TextBox textBoxRowOffset;
		private Autodesk.Map.IM.Forms.TextBox textBoxColumnOffset;
		private Autodesk.Map.IM.Forms.TextBox textBoxRows;
		private Autodesk.Map.IM.Forms.TextBox textBoxColumns;
		private Autodesk.Map.IM.Forms.Button buttonRowOffset;
		private Autodesk.Map.IM.Forms.Button buttonColumnOffset;
		private Autodesk.Map.IM.Forms.GroupBox groupBoxPreview;
		private Autodesk.Map.IM.Forms.PictureBox pictureBoxPreview;
		private Autodesk.Map.IM.Forms.RadioButton radioButtonRectangular;
		private Autodesk.Map.IM.Forms.RadioButton radioButtonPolar;
		private Autodesk.Map.IM.Forms.RadioButton radioButtonAssigned;
		private Autodesk.Map.IM.Forms.RadioButton radioButtonUnassigned;
		private Autodesk.Map.IM.Forms.Panel panelPolar;
		private Autodesk.Map.IM.Forms.Label labelItems;
		private Autodesk.Map.IM.Forms.Label labelRadius;
		private Autodesk.Map.IM.Forms.TextBox textBoxItems;
		private Autodesk.Map.IM.Forms.TextBox textBoxRadius;
		private Autodesk.Map.IM.Forms.Button buttonRadius;
		private Autodesk.Map.IM.Forms.Button buttonCreate;
		private Autodesk.Map.IM.Forms.Button buttonClose;

		#endregion

		#region Constructor and Destructor

		/// <summary>
		/// Order matters here: controls must exist before they are marked server-managed, and
		/// RetrieveSettings sets the radio buttons before CheckedChanged is subscribed, so loading
		/// does not call ExchangePreviewPanel; it is called once explicitly at the end instead.
		/// </summary>
		public SnappointArrayCtrlWeb(SnappointArrayData workflowData)
		{
			contextData = workflowData;

			InitializeComponent();
			SetManagedByServer(this);
			RetrieveSettings();

			// register AllowCheckedChangedEvent
			radioButtonRectangular.AllowCheckedChangedEvent = true;
			radioButtonPolar.AllowCheckedChangedEvent = true;
			radioButtonAssigned.AllowCheckedChangedEvent = true;
			radioButtonUnassigned.AllowCheckedChangedEvent = true;

			// Only the rectangular button's change is handled; ExchangePreviewPanel reads
			// radioButtonRectangular.Checked to decide which panel to show.
			radioButtonRectangular.CheckedChanged += radioButtonPattern_CheckedChanged;
			buttonClose.Click += new System.EventHandler(buttonClose_Click);
			buttonCreate.Click += new System.EventHandler(buttonCreate_Click);
			buttonRowOffset.Click += new System.EventHandler(buttonPickup_Click);
			buttonColumnOffset.Click += new System.EventHandler(buttonPickup_Click);
			buttonRadius.Click += new System.EventHandler(buttonPickup_Click);

			// All three pickup buttons share one image.
			buttonRowOffset.PictureFile = buttonColumnOffset.PictureFile = buttonRadius.PictureFile = ImageNames.dimTrim + "";
			ExchangePreviewPanel();
		}

		#endregion

		#region Interaction

		private void buttonPickup_Click(object sender, EventArgs e)
		{
			// The clicked button is passed as interaction data so GetOffset_Interaction can tell
			// from e.Data which text box to fill.
			Application.Interaction(new InteractionEventHandler(GetOffset_Interaction), sender);
		}

		private void buttonCreate_Click(object sender, EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(DigitizeFeatures_Interaction));
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(Close_Interaction), sender);
		}

		private void radioButtonPattern_CheckedChanged(object sender, EventArgs e)
		{
			ExchangePreviewPanel();
		}

		#endregion

		#region Network Interaction

		private void DigitizeFeatures_Interaction(object sender, InteractionEventArgs e)
		{
			// Invalid input stops creation here; the failing check has already shown its warning.
			if (!SaveSettings()) { return; }
			contextData.CreateSnappoints(Resources.DigitizeSnappointArray);
		}

		private void Close_Interaction(object sender, InteractionEventArgs e)
		{
			OnClosed();
		}                                                                                

		/// <summary>
		/// Maps the clicking button to its text box and prompt text; an unrecognised source leaves
		/// tb null and nothing happens.
		/// </summary>
		private void GetOffset_Interaction(object sender, InteractionEventArgs e)
		{
			Autodesk.Map.IM.Forms.TextBox tb = null;
			string type = string.Empty;

			if (e.Data == buttonRadius)
			{
				tb = textBoxRadius;
				type = Resources.GetRadius;
			}
			else if (e.Data == buttonRowOffset)
			{
				tb = textBoxRowOffset;
				type = Resources.GetRowOffset;
			}
			else if (e.Data == buttonColumnOffset)
			{
				tb = textBoxColumnOffset;
				type = Resources.GetColumnOffset;
			}

			if (tb == null) { return; }

			double value = 0.0;
			// GetOffset fills value by reference and reports success; the text box changes only on
			// success.
			if (contextData.GetOffset(ref value, type))
			{
				tb.ManagedByServer = true;
				// Four decimals in the current culture, e.g. 2.5 becomes "2.5000" where '.' is the
				// decimal separator.
				tb.Text = FormatNumericValue(value);
				// Refreshes the enclosing fly-in so the new text is shown.
				RefreshCurrentPage();
			}
		}

		#endregion

		#region Helper Method

		private IElectricHelper Helper 
		{
			get
			{ 
				return ElectricHelper.GetInstance(contextData.Document.Connection);
			}
		}

		private string ImageRectangle
		{
			get
			{
				// The rectangular preview image depends on whether only unassigned snap points may
				// be created.
				return contextData.OnlyCreateUnassigned ?
					ImageNames.vi_web_structure_rectangle_unassign + "" : ImageNames.vi_web_structure_rectangle + "";
			}
		}

		/// <summary>
		/// Accepts non-empty text of at most 20 characters that parses in the current culture and
		/// is not negative; zero passes here and is checked against the count later.
		/// NumberStyles.Number allows group separators, so "1,000.5" is 1000.5 under en-US. On
		/// failure it shows errorMsg and returns false.
		/// </summary>
		private bool ValidateDouble(string value, string errorMsg)
		{
			double outputValue;
			if (string.IsNullOrEmpty(value) ||
				value.Length > 20 ||
				!double.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out outputValue) ||
				outputValue < 0.0)
			{
				Helper.ShowMessageBox(errorMsg, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Accepts text shorter than 20 characters that parses as an unsigned integer of at least
		/// 1, so "0" and "-2" both fail with errorMsg.
		/// </summary>
		private bool ValidateUInt32(string value, string errorMsg)
		{
			uint outputValue;
			if (string.IsNullOrEmpty(value) ||
				value.Length >= 20 ||
				!uint.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out outputValue) ||
				outputValue < 1)
			{
				Helper.ShowMessageBox(errorMsg, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Walks up the parent chain and refreshes only the first IWorkflowExplorerFlyIn found; if
		/// there is none, nothing is refreshed.
		/// </summary>
		private void RefreshCurrentPage()
		{
			for (Autodesk.Map.IM.Forms.Control control = Parent; control != null; control = control.Parent)
			{
				if (control is IWorkflowExplorerFlyIn)
				{
					control.Refresh();
					break;
				}
			}			
		}

		/// <summary>
		/// Swaps the visible panel and the preview image. When the data is complete, it reloads the
		/// newly shown panel from contextData, replacing any unsaved typing there.
		/// </summary>
		private void ExchangePreviewPanel()
		{
			if (radioButtonRectangular.Checked)
			{
				pictureBoxPreview.PictureFile = ImageRectangle;

				panelPolar.Visible = false;
				panelRectangular.Visible = true;

				if (contextData.DataComplete) { RetrieveRectangleSettings(); }
			}
			else
			{
				pictureBoxPreview.PictureFile = ImageNames.structure_sweep_fill + "";

				panelPolar.Visible = true;
				panelRectangular.Visible = false;

				if (contextData.DataComplete) { RetrievePolarSettings(); }
			}
		}

		/// <summary>
		/// Recursively marks every descendant control, but not the control passed in.
		/// </summary>
		private void SetManagedByServer(Autodesk.Map.IM.Forms.Control form)
		{
			    // set all children controls managedByServer
			    foreach (Autodesk.Map.IM.Forms.Control control in form.Controls)
			    {
				    control.ManagedByServer = true;

				    // process recursively
				    SetManagedByServer(control);
			    }
		}

		/// <summary>
		/// Saves only the mode currently selected; the stored values of the other mode stay as they
		/// were.
		/// </summary>
		private bool SaveSettings()
		{
			if (radioButtonPolar.Checked)
			{
				if (!SavePolarSettings())
				{
					return false;
				}
			}
			else
			{
				if (!SaveRectangleSettings())
				{
					return false;
				}
			}

			return true;
		}

		private void RetrieveSettings()
		{
			// Without complete data the designer defaults remain in place.
			if (!contextData.DataComplete)
			{
				return;
			}

			// When only unassigned creation is allowed, the assigned/unassigned choice is locked.
			panelArrayType.Enabled = !contextData.OnlyCreateUnassigned;

			radioButtonAssigned.Checked = contextData.IsAssigned.Value;
			radioButtonUnassigned.Checked = !contextData.IsAssigned.Value;
					
			radioButtonPolar.Checked = contextData.IsPolar.Value;
			radioButtonRectangular.Checked = !contextData.IsPolar.Value;

			if (radioButtonPolar.Checked)
			{
				RetrievePolarSettings();
			}
			else
			{
				RetrieveRectangleSettings();
			}
		}

		/// <summary>
		/// Reads the nullable values directly, so callers only call this when DataComplete is true.
		/// </summary>
		private void RetrievePolarSettings()
		{
			textBoxItems.Text = contextData.PolarItems.Value.ToString(CultureInfo.CurrentCulture);
			textBoxRadius.Text = contextData.Radius.Value.ToString(CultureInfo.CurrentCulture);
		}

		private void RetrieveRectangleSettings()
		{
			textBoxColumns.Text = contextData.Columns.Value.ToString(CultureInfo.CurrentCulture);
			textBoxRows.Text = contextData.Rows.Value.ToString(CultureInfo.CurrentCulture);

			textBoxRowOffset.Text = contextData.RowOffset.Value.ToString(CultureInfo.CurrentCulture);
			textBoxColumnOffset.Text = contextData.ColumnOffset.Value.ToString(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Each field is validated before it is parsed, so Parse cannot throw. The checks run in
		/// the order rows, columns, row offset, column offset, and the first failure stops the
		/// save.
		/// </summary>
		private bool SaveRectangleSettings()
		{
			if (!ValidateUInt32(textBoxRows.Text, Resources.InvalidRows))
			{
				return false;
			}

			uint rows = uint.Parse(textBoxRows.Text, NumberStyles.Number, CultureInfo.CurrentCulture);

			if (!ValidateUInt32(textBoxColumns.Text, Resources.InvalidColumns))
			{
				return false;
			}

			uint columns = uint.Parse(textBoxColumns.Text, NumberStyles.Number, CultureInfo.CurrentCulture);

			if (!ValidateDouble(textBoxRowOffset.Text, Resources.InvalidRowOffset))
			{
				return false;
			}

			double rowOffset = double.Parse(textBoxRowOffset.Text, NumberStyles.Number, CultureInfo.CurrentCulture);

			if (!ValidateDouble(textBoxColumnOffset.Text, Resources.InvalidColumnOffset))
			{
				return false;
			}

			double columnOffset = double.Parse(textBoxColumnOffset.Text, NumberStyles.Number, CultureInfo.CurrentCulture);

			// A zero offset is allowed only for a single row: rows=3 with rowOffset=0 is rejected,
			// rows=1 with rowOffset=0 is accepted.
			if (rows > 1 && rowOffset < double.Epsilon)
			{
				Helper.ShowMessageBox(Resources.errorMsg_RowOffsetOutOfRange, MessageBoxIcon.Warning);
				return false;
			}

			if (columns > 1 && columnOffset < double.Epsilon)
			{
				Helper.ShowMessageBox(Resources.errorMsg_ColumnOffsetOutOfRange, MessageBoxIcon.Warning);
				return false;
			}

			// contextData is written only after every check passes, so a failed save leaves it
			// unchanged.
			contextData.IsAssigned = radioButtonAssigned.Checked;
			contextData.IsPolar = false;

			contextData.Rows = rows;
			contextData.RowOffset = rowOffset;

			contextData.Columns = columns;
			contextData.ColumnOffset = columnOffset;

			return true;
		}

		/// <summary>
		/// Polar counterpart of SaveRectangleSettings: radius is checked first, then items, and
		/// contextData is written only if both pass.
		/// </summary>
		private bool SavePolarSettings()
		{
			if (!ValidateDouble(textBoxRadius.Text, Resources.InvalidRadius))
			{
				return false;
			}

			double radius = double.Parse(textBoxRadius.Text, NumberStyles.Number, CultureInfo.CurrentCulture);

			if (!ValidateUInt32(textBoxItems.Text, Resources.InvalidItems))
			{
				return false;
			}

			uint items = uint.Parse(textBoxItems.Text, NumberStyles.Number, CultureInfo.CurrentCulture);

			// More than one item needs a positive radius, e.g. items=4 with radius=0 is rejected.
			if (items > 1 && radius < double.Epsilon)
			{
				Helper.ShowMessageBox(Resources.errorMsg_ItemAndRadiusOutOfRange, MessageBoxIcon.Warning);
				return false;
			}

			contextData.IsAssigned = radioButtonAssigned.Checked;
			contextData.IsPolar = true;

			contextData.Radius = radius;
			contextData.PolarItems = items;

			return true;
		}

		private static string FormatNumericValue(double value)
		{
			return string.Format(CultureInfo.CurrentCulture, "{0:F4}", value);
		}

		#endregion
		
		#region Public Event Handlers

		/// <summary>
		/// Raised by OnClosed with null event arguments.
		/// </summary>
		public event EventHandler Closed;

		public void OnClosed()
		{
			if (Closed != null)
			{
				Closed(this, null);
			}
		}

		#endregion

		/// <summary>
		/// Builds the control tree: the rectangular, polar, structure and type panels sit inside
		/// groupBoxArraySetting, and text and layout come from the resource file. The radio
		/// buttons' AllowCheckedChangedEvent set to null here is switched to true by the
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnappointArrayCtrlWeb));
			this.labelTitle = new Autodesk.Map.IM.Forms.Label();
			this.groupBoxArraySetting = new Autodesk.Map.IM.Forms.GroupBox();
			this.panelRectangular = new Autodesk.Map.IM.Forms.Panel();
			this.labelRows = new Autodesk.Map.IM.Forms.Label();
			this.labelRowOffset = new Autodesk.Map.IM.Forms.Label();
			this.labelColumns = new Autodesk.Map.IM.Forms.Label();
			this.labelColumnOffset = new Autodesk.Map.IM.Forms.Label();
			this.textBoxRowOffset = new Autodesk.Map.IM.Forms.TextBox();
			this.textBoxColumnOffset = new Autodesk.Map.IM.Forms.TextBox();
			this.textBoxRows = new Autodesk.Map.IM.Forms.TextBox();
			this.textBoxColumns = new Autodesk.Map.IM.Forms.TextBox();
			this.buttonRowOffset = new Autodesk.Map.IM.Forms.Button();
			this.buttonColumnOffset = new Autodesk.Map.IM.Forms.Button();
			this.panelPolar = new Autodesk.Map.IM.Forms.Panel();
			this.labelItems = new Autodesk.Map.IM.Forms.Label();
			this.labelRadius = new Autodesk.Map.IM.Forms.Label();
			this.textBoxItems = new Autodesk.Map.IM.Forms.TextBox();
			this.textBoxRadius = new Autodesk.Map.IM.Forms.TextBox();
			this.buttonRadius = new Autodesk.Map.IM.Forms.Button();
			this.panelArrayStructure = new Autodesk.Map.IM.Forms.Panel();
			this.labelArrayStructure = new Autodesk.Map.IM.Forms.Label();
			this.radioButtonRectangular = new Autodesk.Map.IM.Forms.RadioButton();
			this.radioButtonPolar = new Autodesk.Map.IM.Forms.RadioButton();
			this.panelArrayType = new Autodesk.Map.IM.Forms.Panel();
			this.labelArrayType = new Autodesk.Map.IM.Forms.Label();
			this.radioButtonAssigned = new Autodesk.Map.IM.Forms.RadioButton();
			this.radioButtonUnassigned = new Autodesk.Map.IM.Forms.RadioButton();
			this.groupBoxPreview = new Autodesk.Map.IM.Forms.GroupBox();
			this.pictureBoxPreview = new Autodesk.Map.IM.Forms.PictureBox();
			this.buttonCreate = new Autodesk.Map.IM.Forms.Button();
			this.buttonClose = new Autodesk.Map.IM.Forms.Button();
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.TextAlignHorizontal = System.Windows.Forms.HorizontalAlignment.Center;
			this.groupBoxArraySetting.Controls.Add(this.panelRectangular);
			this.groupBoxArraySetting.Controls.Add(this.panelPolar);
			this.groupBoxArraySetting.Controls.Add(this.panelArrayStructure);
			this.groupBoxArraySetting.Controls.Add(this.panelArrayType);
			resources.ApplyResources(this.groupBoxArraySetting, "groupBoxArraySetting");
			this.panelRectangular.Controls.Add(this.labelRows);
			this.panelRectangular.Controls.Add(this.labelRowOffset);
			this.panelRectangular.Controls.Add(this.labelColumns);
			this.panelRectangular.Controls.Add(this.labelColumnOffset);
			this.panelRectangular.Controls.Add(this.textBoxRowOffset);
			this.panelRectangular.Controls.Add(this.textBoxColumnOffset);
			this.panelRectangular.Controls.Add(this.textBoxRows);
			this.panelRectangular.Controls.Add(this.textBoxColumns);
			this.panelRectangular.Controls.Add(this.buttonRowOffset);
			this.panelRectangular.Controls.Add(this.buttonColumnOffset);
			resources.ApplyResources(this.panelRectangular, "panelRectangular");
			resources.ApplyResources(this.labelRows, "labelRows");
			resources.ApplyResources(this.labelRowOffset, "labelRowOffset");
			resources.ApplyResources(this.labelColumns, "labelColumns");
			resources.ApplyResources(this.labelColumnOffset, "labelColumnOffset");
			this.textBoxRowOffset.AllowDoubleClickEvent = null;
			this.textBoxRowOffset.AllowEnterKeyPressedEvent = null;
			resources.ApplyResources(this.textBoxRowOffset, "textBoxRowOffset");
			this.textBoxColumnOffset.AllowDoubleClickEvent = null;
			this.textBoxColumnOffset.AllowEnterKeyPressedEvent = null;
			resources.ApplyResources(this.textBoxColumnOffset, "textBoxColumnOffset");
			this.textBoxRows.AllowDoubleClickEvent = null;
			this.textBoxRows.AllowEnterKeyPressedEvent = null;
			resources.ApplyResources(this.textBoxRows, "textBoxRows");
			this.textBoxColumns.AllowDoubleClickEvent = null;
			this.textBoxColumns.AllowEnterKeyPressedEvent = null;
			resources.ApplyResources(this.textBoxColumns, "textBoxColumns");
			resources.ApplyResources(this.buttonRowOffset, "buttonRowOffset");
			resources.ApplyResources(this.buttonColumnOffset, "buttonColumnOffset");
			this.panelPolar.Controls.Add(this.labelItems);
			this.panelPolar.Controls.Add(this.labelRadius);
			this.panelPolar.Controls.Add(this.textBoxItems);
			this.panelPolar.Controls.Add(this.textBoxRadius);
			this.panelPolar.Controls.Add(this.buttonRadius);
			resources.ApplyResources(this.panelPolar, "panelPolar");
			resources.ApplyResources(this.labelItems, "labelItems");
			resources.ApplyResources(this.labelRadius, "labelRadius");
			this.textBoxItems.AllowDoubleClickEvent = null;
			this.textBoxItems.AllowEnterKeyPressedEvent = null;
			resources.ApplyResources(this.textBoxItems, "textBoxItems");
			this.textBoxRadius.AllowDoubleClickEvent = null;
			this.textBoxRadius.AllowEnterKeyPressedEvent = null;
			resources.ApplyResources(this.textBoxRadius, "textBoxRadius");
			resources.ApplyResources(this.buttonRadius, "buttonRadius");
			this.panelArrayStructure.Controls.Add(this.labelArrayStructure);
			this.panelArrayStructure.Controls.Add(this.radioButtonRectangular);
			this.panelArrayStructure.Controls.Add(this.radioButtonPolar);
			resources.ApplyResources(this.panelArrayStructure, "panelArrayStructure");
			resources.ApplyResources(this.labelArrayStructure, "labelArrayStructure");
			this.radioButtonRectangular.AllowCheckedChangedEvent = null;
			this.radioButtonRectangular.AllowClickEvent = null;
			resources.ApplyResources(this.radioButtonRectangular, "radioButtonRectangular");
			this.radioButtonPolar.AllowCheckedChangedEvent = null;
			this.radioButtonPolar.AllowClickEvent = null;
			resources.ApplyResources(this.radioButtonPolar, "radioButtonPolar");
			this.panelArrayType.Controls.Add(this.labelArrayType);
			this.panelArrayType.Controls.Add(this.radioButtonAssigned);
			this.panelArrayType.Controls.Add(this.radioButtonUnassigned);
			resources.ApplyResources(this.panelArrayType, "panelArrayType");
			resources.ApplyResources(this.labelArrayType, "labelArrayType");
			this.radioButtonAssigned.AllowCheckedChangedEvent = null;
			this.radioButtonAssigned.AllowClickEvent = null;
			resources.ApplyResources(this.radioButtonAssigned, "radioButtonAssigned");
			this.radioButtonUnassigned.AllowCheckedChangedEvent = null;
			this.radioButtonUnassigned.AllowClickEvent = null;
			resources.ApplyResources(this.radioButtonUnassigned, "radioButtonUnassigned");
			this.groupBoxPreview.Controls.Add(this.pictureBoxPreview);
			resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
			this.pictureBoxPreview.IconSize = 16;
			resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
			this.pictureBoxPreview.PictureFile = null;
			resources.ApplyResources(this.buttonCreate, "buttonCreate");
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.ContainerName = "buttonClose";
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.groupBoxArraySetting);
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.groupBoxPreview);
			resources.ApplyResources(this, "$this");

		}
	}
}
