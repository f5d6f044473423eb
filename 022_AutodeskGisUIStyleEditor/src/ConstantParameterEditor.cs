/*
 * Edits one string property of an object through reflection, showing either a type-specific value
 * editor or, when the stored text is not a plain constant for its data type, a read-only label
 * holding the expression text. SetContents binds the object, property and data type, builds the
 * matching value editor, puts it into the strip and calls AcceptNewValue to choose which view is
 * shown. Edits made in the value editor are written back through Value, and the view is then
 * refreshed. The expression button either resets an existing expression to the default value or
 * opens the expression editor dialog, each optionally preceded by a confirmation dialog. The "ask
 * again" choice for those dialogs lives in static fields shared by every instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.MisaLor.Studio.Fdo;

using LayerDefinition = Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.UI.StyleEditor
{
	internal class ConstantParameterEditor : Autodesk.Gis.Forms.BorderlessToolStrip
	{
		/// <summary>
		/// The target object and the reflected property that Value reads and writes; both are bound
		/// in SetContents, and Value cannot be used before that.
		/// </summary>
		private object instance;
		private PropertyInfo propertyInfo;
		/// <summary>
		/// Selects the value editor in SetContents, the constant test in ValueIsExpression and the
		/// expected result type in ExpressionEditor.
		/// </summary>
		private DataType dataType;
		/// <summary>
		/// Replaced on every SetContents call; the previous editor is taken out of Items at
		/// EDITOR_INDEX.
		/// </summary>
		private ValueEditor editor;
		private IStyleEditorContext context;
		/// <summary>
		/// Built lazily by the ExpressionEditor property and cleared in SetContents, so a rebind
		/// builds a new one from the new context.
		/// </summary>
		private ExpressionEditorUI expressionEditor;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolStripLabel toolStripLabelExp;
		private Autodesk.Gis.Forms.ThreeDToolStripButton threeDToolStripButtonExpression;
		private System.Windows.Forms.ToolStripLabel toolStripLabelExpression;
		private ToolStripStretchingLabel toolStripLabelName;

		/// <summary>
		/// Written to the property when the user confirms deleting an expression.
		/// </summary>
		private string defaultValue = "";
		private int imageSize = 16;
		/// <summary>
		/// Base widths that the constructor multiplies by the DPI scaling factor; at a scaling of
		/// 1.5, 122 becomes 183 and 20 becomes 30.
		/// </summary>
		private int EDITOR_WIDTH = 122;
		private int MIN_DISPLAY_WIDTH = 20;

		/// <summary>
		/// Static, so they are shared by all editors; they are only ever assigned from a dialog's
		/// KeepNagging, so once a user ticks the box, that dialog is not shown again while the
		/// process runs.
		/// </summary>
		private static bool nagDelete = true;
		private static bool nagEdit = true;

		public ConstantParameterEditor()
		{
			InitializeComponent();

			double scaling = Gis.Map.HiPPI.HiDpi.GetDpiScalingValue();
			EDITOR_WIDTH = Convert.ToInt32(EDITOR_WIDTH * scaling);
			MIN_DISPLAY_WIDTH = Convert.ToInt32(MIN_DISPLAY_WIDTH * scaling);
			// The image size is scaled from the literal 16, and the expression button is sized to
			// match.
			imageSize = Convert.ToInt32(16 * scaling);

			this.ImageScalingSize = new Size(imageSize, imageSize);

			this.threeDToolStripButtonExpression.AutoSize = true;
			this.threeDToolStripButtonExpression.ImageScaling = ToolStripItemImageScaling.SizeToFit;
			this.threeDToolStripButtonExpression.Width = imageSize;
		}

		public LayerDefinition.LengthUnit Unit
		{
			set
			{
				// Before SetContents there is no editor and the unit is dropped; SetContents
				// passes its own unit to each new editor.
				if (this.editor != null)
				{
					this.editor.Unit = value;
				}
			}
		}

		public string DefaultValue
		{
			set
			{
				this.defaultValue = value;
			}
		}

		private bool isAnnotation = false;

		public bool IsAnnotation
		{
			set
			{
				this.isAnnotation = value;
			}
		}

		/// <summary>
		/// Switches between expression mode (expression label shown, editor hidden, button offers
		/// deletion) and constant mode (editor shown and loaded with the value, button offers the
		/// expression builder).
		/// </summary>
		public void AcceptNewValue()
		{
			// Guards against re-entry: if assigning editor.Value raises ValueChanged,
			// OnValueChanged's nested call returns here without redoing the switch.
			if (!alreadyAccepting)
			{
				alreadyAccepting = true;

				if (ValueIsExpression())
				{
					this.toolStripLabelExpression.Text = this.Value;
					this.toolStripLabelExp.Visible = true;
					this.toolStripLabelExpression.Visible = true;
					(this.editor as ToolStripItem).Visible = false;
					this.threeDToolStripButtonExpression.Image = HiDpi.StretchBitmap(global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Remove_expression_16x16, this.imageSize, this.imageSize);
					this.threeDToolStripButtonExpression.ToolTipText = LocalizedStrings.GetString("ConstantParameterEditor.DeleteExpression");
				}
				else
				{
					this.editor.Value = this.Value;

					this.toolStripLabelExp.Visible = false;
					this.toolStripLabelExpression.Visible = false;
					(this.editor as ToolStripItem).Visible = true;
					this.threeDToolStripButtonExpression.Image = HiDpi.StretchBitmap(global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Expression_Builder_16x16, this.imageSize, this.imageSize);
					this.threeDToolStripButtonExpression.ToolTipText = LocalizedStrings.GetString("ConstantParameterEditor.EditExpression");
				}

				alreadyAccepting = false;
			}
		}

		/// <summary>
		/// Reads and writes the bound property by reflection; the getter casts the result to
		/// string, so the property has to be string-typed.
		/// </summary>
		private string Value
		{
			get 
			{ 
				return (string)(propertyInfo.GetValue(instance, null)); 
			}
			set 
			{ 
				propertyInfo.SetValue(instance, value, null); 
			}
		}

		private void OnValueChanged(object sender)
		{
			// Writes the edited text back first, so that AcceptNewValue classifies the new value;
			// text the editor produces that fails the constant test moves the row into expression
			// mode.
			Value = editor.Value;

			AcceptNewValue();
		}

		public void SetContents(IStyleEditorContext context, object instance, string property, string name, DataType dataType, string description, LayerDefinition.LengthUnit unit)
		{
			expressionEditor = null;
			this.context = context;

			this.instance = instance;
			// Looked up by name on the runtime type of the instance; the name has to match a
			// public instance property.
			propertyInfo = instance.GetType().GetProperty(property);
			this.dataType = dataType;

			this.toolStripLabelName.Text = name;
			// Ampersands are removed from the tooltip because in tool strip text they mark
			// mnemonics rather than display as characters.
			this.toolStripLabelName.ToolTipText = name.Replace("&", "");

			// Each data type picks a value editor; any type not listed, such as String, Bold or
			// Content, falls through to StringEditor.
			if (dataType == DataType.Color ||
				dataType == DataType.FillColor ||
				dataType == DataType.LineColor)
			{
				ColorEditor colorEditor = new ColorEditor();
				colorEditor.Context = this.context;
				editor = colorEditor;
			}
			else if (dataType == DataType.LineWeight)
			{
				editor = new LineThicknessEditor();
			}
			else if (dataType == DataType.Angle)
			{
				editor = new RotationEditor();
			}
			else if (dataType == DataType.HorizontalAlignment)
			{
				editor = new HorizontalAlignmentEditor();
			}
			else if (dataType == DataType.VerticalAlignment)
			{
				editor = new VerticalAlignmentEditor();
			}
			else if (dataType == DataType.Markup)
			{
				editor = new MarkupEditor();
			}
			else if (dataType == DataType.ObliqueAngle ||
			    dataType == DataType.TrackSpacing)
			{
				editor = new RealEditor();
			}
			else if (dataType == DataType.Real ||
				dataType == DataType.StartOffset ||
				dataType == DataType.EndOffset ||
				dataType == DataType.RepeatX ||
				dataType == DataType.RepeatY)
			{
				editor = new MillimeterEditor();
			}
			else if (dataType == DataType.Integer)
			{
				editor = new IntegerEditor();
			}
			else if (dataType == DataType.Boolean)
			{
				editor = new BooleanEditor();
			}
			else if (dataType == DataType.FontName)
			{
				editor = new FontNameEditor();
			}
			else if (dataType == DataType.FontHeight)
			{
				editor = new FontHeightEditor();
			}
			else
			{
				editor = new StringEditor();
			}

			editor.Unit = unit;
			editor.ValueChanged += new ValueChangedDelegate(OnValueChanged);

			// The designer adds four items. After the first call the editor has been inserted,
			// making five, so later calls remove the previous editor before inserting the new one.
			if (Items.Count == NUM_ITEMS_WHEN_INITIALIZED)
			{
				Items.RemoveAt(EDITOR_INDEX);
			}

			ToolStripItem toolStripItem = editor as ToolStripItem;

			toolStripItem.Alignment = ToolStripItemAlignment.Right;
			toolStripItem.Margin = new Padding(0, 0, 6, 0);
			toolStripItem.AutoSize = false;
			toolStripItem.Width = EDITOR_WIDTH;
			toolStripItem.ToolTipText = name.Replace("&", "");
			
			// After the insert, the order is button 0, editor 1, toolStripLabelExpression 2 and
			// toolStripLabelExp 3, which the index constants rely on.
			Items.Insert(EDITOR_INDEX, editor as ToolStripItem);

			// Caps toolStripLabelExp so the expression label keeps at least MIN_DISPLAY_WIDTH; the
			// two then share the editor width. With 122 and 20, a 110-wide label is cut to 102,
			// leaving 20, while a 30-wide label leaves 92.
			if (Items[LABEL_INDEX].Width > EDITOR_WIDTH - MIN_DISPLAY_WIDTH)
			{
				Items[LABEL_INDEX].AutoSize = false;
				Items[LABEL_INDEX].Width = EDITOR_WIDTH - MIN_DISPLAY_WIDTH;
			}

			Items[DISPLAY_INDEX].Width = EDITOR_WIDTH - Items[LABEL_INDEX].Width;

			// Only editors that host a control get the Shift+Tab handler.
			if (editor is ToolStripControlHost)
			{
				(editor as ToolStripControlHost).Control.PreviewKeyDown += new PreviewKeyDownEventHandler(Control_PreviewKeyDown);
			}

			AcceptNewValue();
		}

		/// <summary>
		/// An empty value always counts as a constant; otherwise a value counts as an expression
		/// when it does not parse as a constant of the bound data type.
		/// </summary>
		private bool ValueIsExpression()
		{
			if (Value == "")
			{
				return false;
			}

			switch (dataType)
			{
			case DataType.Boolean:
			case DataType.Bold:
			case DataType.Italic:
			case DataType.Underlined:
			case DataType.Overlined:
				// The comparison is ordinal and case-sensitive, so only exact "true" or "false"
				// are constants; "True" counts as an expression.
				return string.Compare(Value, "true", StringComparison.Ordinal) != 0 && string.Compare(Value, "false", StringComparison.Ordinal) != 0;
			case DataType.Color:
			case DataType.FillColor:
			case DataType.LineColor:
			case DataType.TextColor:
			case DataType.GhostColor:
			case DataType.FrameLineColor:
			case DataType.FrameFillColor:
				// A value is treated as an expression when StringToColor returns Color.Empty for
				// it.
				return Utility.DataConversion.StringToColor(Value) == Color.Empty;
			case DataType.Integer:
				int i;
				// Invariant integer parsing without thousands separators: "12" is a constant,
				// while "1,2" or "1.5" counts as an expression.
				return !int.TryParse(Value, System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo, out i);
			case DataType.Real:
			case DataType.Angle:
			case DataType.LineWeight:
			case DataType.ObliqueAngle:
			case DataType.TrackSpacing:
			case DataType.FontHeight:
			case DataType.LineSpacing:
			case DataType.StartOffset:
			case DataType.EndOffset:
			case DataType.RepeatX:
			case DataType.RepeatY:
				double d;
				// Invariant float parsing: "2.5" and "1e3" are constants, while "2,5" counts as an
				// expression.
				return !double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out d);
			case DataType.String:
			default:
				// Strings and any unlisted type leave the decision to the expression parser.
				return FdoExpressionParser.IsExpression(Value);
			}
		}

		/// <summary>
		/// Creates the dialog on first use and, on every access, sets its expected result type from
		/// the data type and rebuilds its interface. It shows the wait cursor on the top-level
		/// control meanwhile, so the strip has to be hosted in a form.
		/// </summary>
		private ExpressionEditorUI ExpressionEditor
		{
			get
			{
				this.TopLevelControl.Cursor = Cursors.WaitCursor;

				if (expressionEditor == null)
				{
					expressionEditor = new ExpressionEditorUI(context.ExpressionEditorContext);
				}

				switch (dataType)
				{
				case DataType.Boolean:
				case DataType.Bold:
				case DataType.Italic:
				case DataType.Underlined:
				case DataType.Overlined:
					expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Filter;
					expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;
					break;
				case DataType.Integer:
				case DataType.Real:
				case DataType.Color:
				case DataType.Angle:
				case DataType.FillColor:
				case DataType.LineColor:
				case DataType.LineWeight:
				case DataType.ObliqueAngle:
				case DataType.TrackSpacing:
				case DataType.FontHeight:
				case DataType.LineSpacing:
				case DataType.TextColor:
				case DataType.GhostColor:
				case DataType.FrameLineColor:
				case DataType.FrameFillColor:
				case DataType.StartOffset:
				case DataType.EndOffset:
				case DataType.RepeatX:
				case DataType.RepeatY:
					expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Number;
					expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;
					break;
				case DataType.String:
				case DataType.Markup:
				case DataType.FontName:
				case DataType.HorizontalAlignment:
				case DataType.VerticalAlignment:
				case DataType.Justification:
					expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Text;
					expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;
					break;
				case DataType.Content:
					expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Expression;
					expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.HideFilterInterface | OptionsInterfaceType.HideGetValueInterface;
					break;
				}

				expressionEditor.ForceRebuildUserInterface();

				this.TopLevelControl.Cursor = Cursors.Arrow;

				return expressionEditor;
			}
		}

		/// <summary>
		/// Set for the duration of AcceptNewValue to block nested calls.
		/// </summary>
		private bool alreadyAccepting = false;
		private const int EDITOR_INDEX = 1;
		private const int DISPLAY_INDEX = 2;
		private const int LABEL_INDEX = 3;
		private const int NUM_ITEMS_WHEN_INITIALIZED = 5;
		
		/// <summary>
		/// A click on the button while the value is an expression deletes it; otherwise the button,
		/// or a click on the expression label, opens the expression editor.
		/// </summary>
		private void ConstantParameterEditor_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == threeDToolStripButtonExpression && ValueIsExpression())
			{
				// Defaults to Yes, so when the confirmation is suppressed the deletion goes ahead.
				DialogResult result = DialogResult.Yes;

				if (nagDelete)
				{
					DeleteExpression deleteExpr = new DeleteExpression();
					deleteExpr.IsAnnotation = this.isAnnotation;
					result = deleteExpr.ShowDialog();

					nagDelete = deleteExpr.KeepNagging;
				}

				if (result == DialogResult.Yes)
				{
					Value = defaultValue;

					AcceptNewValue();
				}
			}
			else if (e.ClickedItem == threeDToolStripButtonExpression || e.ClickedItem == toolStripLabelExpression)
			{
				DialogResult result = DialogResult.Yes;

				// The edit confirmation is offered only for annotation rows whose value is already
				// an expression.
				if (isAnnotation && ValueIsExpression() && nagEdit)
				{
					EditAnnotationExpression editAnnotationExpr = new EditAnnotationExpression();
					result = editAnnotationExpr.ShowDialog();

					nagEdit = editAnnotationExpr.KeepNagging;
				}

				if (result == DialogResult.Yes)
				{
					ExpressionEditorUI expressionEditor = this.ExpressionEditor;
					// Seeded with the current value, which may be a constant.
					expressionEditor.ExpressionValue = Value;

					if (expressionEditor.ShowDialog() == DialogResult.OK)
					{
						// Only an OK result writes back; AcceptNewValue then decides which view
						// the new text gets.
						Value = expressionEditor.ExpressionValue;

						AcceptNewValue();
					}
				}
			}
		}

		private void ConstantParameterEditor_Enter(object sender, EventArgs e)
		{
			// TabStop stays off while focus is inside the strip and comes back on when it leaves.
			this.TabStop = false;
		}

		private void ConstantParameterEditor_Leave(object sender, EventArgs e)
		{
			this.TabStop = true;
		}

		private void ConstantParameterEditor_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Tab without Shift turns TabStop back on.
			if (e.KeyValue == (int)Keys.Tab && !e.Shift)
			{
				this.TabStop = true;
			}
		}

		private void Control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Shift+Tab inside the hosted control turns TabStop on and moves focus to the strip
			// itself.
			if (e.KeyValue == (int)Keys.Tab && e.Shift)
			{
				this.TabStop = true;

				this.Focus();
			}
		}

		#region Win Form Designer code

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
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantParameterEditor));
			this.toolStripLabelExp = new System.Windows.Forms.ToolStripLabel();
			this.threeDToolStripButtonExpression = new Autodesk.Gis.Forms.ThreeDToolStripButton();
			this.toolStripLabelExpression = new System.Windows.Forms.ToolStripLabel();
			this.toolStripLabelName = new ToolStripStretchingLabel();
			this.SuspendLayout();
			// 
			// toolStripLabelExp
			// 
			this.toolStripLabelExp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripLabelExp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolStripLabelExp, "toolStripLabelExp");
			this.toolStripLabelExp.Name = "toolStripLabelExp";
			// 
			// threeDToolStripButtonExpression
			// 
			this.threeDToolStripButtonExpression.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.threeDToolStripButtonExpression.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.threeDToolStripButtonExpression, "threeDToolStripButtonExpression");
			this.threeDToolStripButtonExpression.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Expression_Builder_16x16;
			this.threeDToolStripButtonExpression.Margin = new System.Windows.Forms.Padding(0, 1, 47, 2);
			this.threeDToolStripButtonExpression.Name = "threeDToolStripButtonExpression";
			// 
			// toolStripLabelExpression
			// 
			this.toolStripLabelExpression.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			resources.ApplyResources(this.toolStripLabelExpression, "toolStripLabelExpression");
			this.toolStripLabelExpression.BackColor = System.Drawing.SystemColors.ControlDark;
			this.toolStripLabelExpression.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripLabelExpression.Margin = new System.Windows.Forms.Padding(0, 1, 6, 2);
			this.toolStripLabelExpression.Name = "toolStripLabelExpression";
			// 
			// toolStripLabelName
			// 
			this.toolStripLabelName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolStripLabelName, "toolStripLabelName");
			this.toolStripLabelName.Margin = new System.Windows.Forms.Padding(2, 1, 6, 2);
			this.toolStripLabelName.Name = "toolStripLabelName";
			this.toolStripLabelName.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			// 
			// ConstantParameterEditor
			// 
			this.AllowMerge = false;
			this.CanOverflow = false;
			this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.threeDToolStripButtonExpression,
            this.toolStripLabelExpression,
            this.toolStripLabelExp,
            this.toolStripLabelName});
			resources.ApplyResources(this, "$this");
			this.TabStop = true;
			this.Leave += new System.EventHandler(this.ConstantParameterEditor_Leave);
			this.Enter += new System.EventHandler(this.ConstantParameterEditor_Enter);
			this.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ConstantParameterEditor_ItemClicked);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ConstantParameterEditor_PreviewKeyDown);
			this.ResumeLayout(false);

		}

		
		#endregion

		#endregion
	}
}
