/*
 * Holds a size as either a numeric constant or an expression string, behind one combo box. The
 * Value setter classifies its input and only flags a reload; the Application.Idle handler then
 * rebuilds the item list and text, with change handling switched off meanwhile. Picking the
 * expression-editor entry or the remembered expression opens a lazily built expression editor for
 * the Layer. Validated typing and other picks go through SetValue, which stores the value and
 * raises ValueChanged. Layer must be set before the expression editor is opened.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using Autodesk.Gis.Utility;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs
{
	[System.ComponentModel.ToolboxItem(false)]
	public class SizeComboBox : System.Windows.Forms.UserControl
	{

		private ComboBox comboBox;
		/// <summary>
		/// Set to false while Application_Idle rebuilds the list, so its own changes to Items and
		/// Text are not treated as user choices.
		/// </summary>
		private bool reactToChanges = true;
		private System.ComponentModel.Container components;
		private VectorLayerDefinition layer;
		private ExpressionEditorUI expressionEditor;
		/// <summary>
		/// Both the last constant and the last expression are kept, so switching kinds can restore
		/// the other one; sizeIsConstant picks which one Value returns.
		/// </summary>
		private bool sizeIsConstant = true;
		private string lastExpression = "";
		private string lastConstant = "";
		/// <summary>
		/// Point sizes offered in the list only when ShowPoints is true.
		/// </summary>
		private int[] points = new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
		private Control topParent;
		/// <summary>
		/// Starts true, so the first Idle after construction fills the list.
		/// </summary>
		private bool reloadComboBox = true;
		private bool showPoints = false;
		/// <summary>
		/// The parsed form of lastConstant, used to redisplay the constant in the current culture.
		/// </summary>
		private double lastConstantValue;
		private ToolTip toolTip = new ToolTip();


		/// <summary>
		/// Application.Idle is a static event, so the subscription keeps this control alive until
		/// Dispose removes it.
		/// </summary>
		public SizeComboBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			//Let us refresh the combo when attached to the active form
			Application.Idle += new EventHandler(this.Application_Idle);
		}

		#region Private Methods

		private EventHandler ValueChangedEvent;
		public event EventHandler ValueChanged {
			add { ValueChangedEvent += value; }
			remove { ValueChangedEvent -= value; }
		}


		/// <summary>
		/// The Tooltip for the combobox
		/// </summary>
		[System.ComponentModel.Description( "Specifies the tooltip that is displayed for this control" )] 
		public string Tooltip
		{
			get 
			{
				return toolTip.GetToolTip( this.comboBox ); 
			}
			set 
			{ 
				toolTip.SetToolTip( this.comboBox, value );
			}
		}

		public bool ShowPoints
		{
			get { return showPoints; }
			// The new setting takes effect at the next Idle rebuild.
			set { showPoints = value; reloadComboBox = true; }
		}

		[System.ComponentModel.Browsable( false)] 
		public VectorLayerDefinition Layer
		{
			set { layer = value; }
		}

		[System.ComponentModel.Browsable( false)] 
		public string Value
		{
			set 
			{
				double val=0;
				// The value is parsed with the invariant culture and Float style, which has no
				// thousands separator. So "12.5" is a constant with value 12.5, "" is a constant
				// with value 0 that is displayed empty, and "12,5" fails to parse and becomes an
				// expression.
				sizeIsConstant = value == "" || Double.TryParse(
						 value
						,NumberStyles.Float
						,NumberFormatInfo.InvariantInfo
						,out val );
				if (sizeIsConstant)
				{
					lastConstant = value;
					lastConstantValue = val;
				}
				else
					lastExpression = value;

				// Setting Value does not raise ValueChanged; only SetValue does.
				reloadComboBox = true; 
			}
			get 
			{
				if (sizeIsConstant)
					return lastConstant;

				return lastExpression;
			}
		}

		[System.ComponentModel.Browsable( false)] 
		public bool ValueIsConstant
		{
			get { return sizeIsConstant; }
		}

		protected override void OnLoad(EventArgs e)
		{
			// Walks up the Parent chain to the nearest enclosing Form; topParent ends up null if
			// there is none.
			Control topLevel = this;
			while (topLevel != null)
			{
				if (topLevel is Form)
			{
				break;
			}
				topLevel = topLevel.Parent;
			}
			topParent = topLevel;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Removes the static Idle subscription made in the constructor.
				Application.Idle -= new EventHandler(this.Application_Idle);
				if (expressionEditor!=null)
					expressionEditor.Dispose();	
				toolTip.Dispose();
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// This method is called when we are about to set 
		/// a constant or an expression as a value
		/// </summary>
		/// <param name="val">The new value that will be set</param>
		void SetValue(string val)
		{
			// Value is stored before the event is raised, so handlers that read Value see the new
			// one.
			Value = val;
			if (ValueChangedEvent!=null)
				ValueChangedEvent(this,System.EventArgs.Empty);
		}

		private void comboBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double val;
			// Typed text is parsed in the current culture and stored in invariant form. Under a
			// culture with a comma decimal separator, "12,5" becomes "12.5". Zero, negative or
			// unparsable text leaves Value unchanged, and validation is never cancelled.
			if (double.TryParse(comboBox.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out val) && val > 0)
				SetValue(val.ToString( NumberFormatInfo.InvariantInfo ));
		}

		private void EditExpression(string expression)
		{
			// Built only once, from the layer's resource id and feature name, with a wait cursor
			// shown during construction; later calls reuse it with a new expression.
			if (expressionEditor == null)
			{
				this.TopLevelControl.Cursor = Cursors.WaitCursor;
				FeatureSourceHelper	 fs = new FeatureSourceHelper(((BaseLayerDefinition)layer).ResourceId, layer.FeatureName);
				EvaluatorContextImp ctx = new EvaluatorContextImp(fs, layer.FeatureName);
				ctx.UIOptions = OptionsInterfaceType.None;
				ctx.ExpectedResultType = ExpectedResultType.Text;

				expressionEditor = new ExpressionEditorUI(ctx);
				this.TopLevelControl.Cursor = Cursors.Arrow;
			}

			expressionEditor.ExpressionValue = expression;
			// On cancel, a reload is flagged so the next Idle restores the text to the stored
			// value instead of the chosen menu entry.
			if (FormsUtilities.SetupDialog(expressionEditor) == DialogResult.OK)
				SetValue(expressionEditor.ExpressionValue);
			else
				reloadComboBox = true;
		}

		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!reactToChanges)
				return;

			// Checked in order: the editor entry, the remembered expression, then the "enter
			// value" entry, which clears to an empty constant. Any other text, such as a point
			// size, is taken as a value.
			if (comboBox.Text == LocalizedStrings.GetString( "StartExpressionEditor"))
				EditExpression("");
			else if (comboBox.Text == lastExpression)
				EditExpression(lastExpression);
			else if (comboBox.Text == LocalizedStrings.GetString( "EnterValue"))
				SetValue("");
			else
				SetValue(comboBox.Text);
		}

		private void Application_Idle(object sender, System.EventArgs e)
		{
			if (reloadComboBox)
			{
				reactToChanges = false;
				// An editable DropDown is used for constants. Expressions get DropDownList, so the
				// expression text can only change through the editor.
				if (sizeIsConstant)
					comboBox.DropDownStyle = ComboBoxStyle.DropDown;
				else
					comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				comboBox.Items.Clear();
				// The list is ordered as the editor entry, the last expression if any, the "enter
				// value" entry in expression mode, then the point sizes.
				comboBox.Items.Add(LocalizedStrings.GetString( "StartExpressionEditor"));
				if (lastExpression != "")
					comboBox.Items.Add(lastExpression);
				if (!sizeIsConstant)
					comboBox.Items.Add(LocalizedStrings.GetString( "EnterValue"));
				if (showPoints)
				{
					foreach(int point in points)
					{
						comboBox.Items.Add(point.ToString( NumberFormatInfo.CurrentInfo));
					}
				}
				if (sizeIsConstant)
				{
					if (lastConstant=="")
					{
						comboBox.Text = "";
					}
					else
					{
						// A stored "12.5" is shown in the current culture, for example as "12,5"
						// under a comma-decimal culture.
						comboBox.Text = lastConstantValue.ToString( NumberFormatInfo.CurrentInfo);
					}
				}
				else
					comboBox.Text = lastExpression;
				reactToChanges = true;
				// Cleared after the rebuild, so each Value or ShowPoints change causes exactly one
				// rebuild.
				reloadComboBox = false;
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof(SizeComboBox) );
			this.comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox
			// 
			this.comboBox.AccessibleDescription = resources.GetString("comboBox.AccessibleDescription");
			this.comboBox.AccessibleName = resources.GetString("comboBox.AccessibleName");
			this.comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBox.Anchor")));
			this.comboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBox.BackgroundImage")));
			this.comboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBox.Dock")));
			this.comboBox.Enabled = ((bool)(resources.GetObject("comboBox.Enabled")));
			this.comboBox.Font = ((System.Drawing.Font)(resources.GetObject("comboBox.Font")));
			this.comboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBox.ImeMode")));
			this.comboBox.IntegralHeight = ((bool)(resources.GetObject("comboBox.IntegralHeight")));
			this.comboBox.ItemHeight = ((int)(resources.GetObject("comboBox.ItemHeight")));
			this.comboBox.Location = ((System.Drawing.Point)(resources.GetObject("comboBox.Location")));
			this.comboBox.MaxDropDownItems = ((int)(resources.GetObject("comboBox.MaxDropDownItems")));
			this.comboBox.MaxLength = ((int)(resources.GetObject("comboBox.MaxLength")));
			this.comboBox.Name = "comboBox";
			this.comboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBox.RightToLeft")));
			this.comboBox.Size = ((System.Drawing.Size)(resources.GetObject("comboBox.Size")));
			this.comboBox.TabIndex = ((int)(resources.GetObject("comboBox.TabIndex")));
			this.comboBox.Text = resources.GetString("comboBox.Text");
			this.comboBox.Visible = ((bool)(resources.GetObject("comboBox.Visible")));
			this.comboBox.Validating += new System.ComponentModel.CancelEventHandler(this.comboBox_Validating);
			this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// SizeComboBox
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.comboBox);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "SizeComboBox";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
		#endregion
	}
}
