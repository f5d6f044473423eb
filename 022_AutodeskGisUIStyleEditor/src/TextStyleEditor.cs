/*
 * Presents text-style parameter overrides as tool-strip editors spread over two strips: four style
 * toggles, justification, line spacing and four colors. A caller sets Context and Unit, then calls
 * AddOverride for each parameter that IsPlainTextParameter accepts. AddOverride picks the matching
 * editor, enables it, loads the override's value and pairs the editor with the override in a
 * hashtable. When an editor raises ValueChanged, the handler looks up its override and writes the
 * new value back, so overrides are edited in place. Context must be set before color overrides are
 * added, because it is handed to a color editor only at that moment.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using HiDpi = Autodesk.Gis.Map.HiPPI.HiDpi;

namespace Autodesk.Gis.UI.StyleEditor
{
	/// <summary>
	/// Summary description for TextStyleEditor.
	/// </summary>
	public class TextStyleEditor : System.Windows.Forms.UserControl
	{
		private Autodesk.Gis.Forms.BorderlessToolStrip borderlessToolStrip1;

		private Autodesk.Gis.Forms.BorderlessToolStrip borderlessToolStrip2;

		/// <summary>
		/// The four style toggles share the BoldEditorSmall type; which style each one edits is
		/// decided only by the case in AddOverride that selects it.
		/// </summary>
		private BoldEditorSmall boldEditor;

		private BoldEditorSmall italicEditor;

		private BoldEditorSmall underlineEditor;

		private BoldEditorSmall overlineEditor;

        private ColorEditorSmall colorEditorGhost;

        private ColorEditorSmall colorEditorFill;

        private ColorEditorSmall colorEditorLine;

        private ColorEditorSmall colorEditorText;

        private LineSpacingEditor lineSpacingEditor;

        private JustificationEditor justificationEditor;

		/// <summary>
		/// Starts empty and takes the symbol name of the first override added; later overrides
		/// leave it unchanged.
		/// </summary>
		private string symbolName = "";

		/// <summary>
		/// Maps each enabled editor to the Override it writes into; its keys are also the set of
		/// editors that Unit updates.
		/// </summary>
		Hashtable overrides = new Hashtable();

		private IStyleEditorContext context;

		private Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit unit;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public TextStyleEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Scales the 16-pixel image size by the DPI factor; for example, a factor of 1.5 gives
			// 24 by 24.
			borderlessToolStrip1.ImageScalingSize = new Size((int)(16 * HiDpi.GetDpiScalingValue()), (int)(16 * HiDpi.GetDpiScalingValue()));
			borderlessToolStrip2.ImageScalingSize = new Size((int)(16 * HiDpi.GetDpiScalingValue()), (int)(16 * HiDpi.GetDpiScalingValue()));
			colorEditorGhost.AutoSize = true;
			colorEditorFill.AutoSize = true;
			colorEditorLine.AutoSize = true;
			colorEditorText.AutoSize = true;
			lineSpacingEditor.AutoSize = true;
			justificationEditor.AutoSize = true;
			// AutoSize is off so the fixed DPI-scaled size holds; at a factor of 1.5, 259 by 52
			// becomes 388 by 78 after the int casts truncate.
			this.AutoSize = false;
			this.Size = new Size((int)(259 * HiDpi.GetDpiScalingValue()), (int)(52 * HiDpi.GetDpiScalingValue()));
		}

		/// <summary>
		/// Write-only; it is read only when a color override is added, and setting it later does
		/// not reach color editors already enabled.
		/// </summary>
		public IStyleEditorContext Context
		{
			set { context = value; }
		}

		public string SymbolName
		{
			get { return symbolName; }
		}

		public Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit Unit
		{
			// Stores the unit for editors enabled later and pushes it at once to every editor
			// already in overrides.
			set
			{
				unit = value;
				foreach (ValueEditor editor in overrides.Keys)
				{
					editor.Unit = value;
				}
			}
		}

		/// <summary>
		/// True for exactly the ten data types that AddOverride has an editor for, so callers can
		/// use it to choose which parameters to pass there.
		/// </summary>
		public static bool IsPlainTextParameter(Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter param)
		{
			return param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextBold ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextItalic ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextUnderline ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextOverline ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextJustification ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextLineSpacing ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextGhostColor ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextLineColor ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextFillColor ||
				param.DataType == Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextTextColor;
		}

		public void AddOverride(Autodesk.Gis.ObjectModels.LayerDefinition.Override paramOverride,
			Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter param)
		{
			// Only the first override fills in the symbol name.
			if (symbolName == "")
			{
				symbolName = paramOverride.SymbolName;
			}

			ValueEditor editor = null;

			ColorEditorSmall colorEditor;
			switch (param.DataType)
			{
				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextBold:
					editor = boldEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextItalic:
					editor = italicEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextUnderline:
					editor = underlineEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextOverline:
					editor = overlineEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextJustification:
					editor = justificationEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextLineSpacing:
					editor = lineSpacingEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextGhostColor:
					colorEditor = colorEditorGhost;
					colorEditor.Context = context;
					editor = colorEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextLineColor:
					colorEditor = colorEditorLine;
					colorEditor.Context = context;
					editor = colorEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextFillColor:
					colorEditor = colorEditorFill;
					colorEditor.Context = context;
					editor = colorEditor;
					break;

				case Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.TextTextColor:
					colorEditor = colorEditorText;
					colorEditor.Context = context;
					editor = colorEditor;
					break;
			}
			(editor as System.Windows.Forms.ToolStripItem).Enabled = true;
			// Unit is set before Value, so the editor has its unit when it receives the value.
			editor.Unit = unit;
			editor.Value = paramOverride.ParameterValue;
			// Hashtable.Add rejects a key that is already present, so each data type can be added
			// at most once per control.
			overrides.Add(editor, paramOverride);

			// Subscribed after Value is loaded, so loading the initial value does not trigger this
			// handler.
			editor.ValueChanged += new ValueChangedDelegate(editor_ValueChanged);
		}

		private void editor_ValueChanged(object sender)
		{
			// Finds the override paired with the sending editor and copies the editor's string
			// value into it.
			ValueEditor editor = sender as ValueEditor;
			Autodesk.Gis.ObjectModels.LayerDefinition.Override paramOverride = overrides[editor] as Autodesk.Gis.ObjectModels.LayerDefinition.Override;
			paramOverride.ParameterValue = editor.Value;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextStyleEditor));
            this.borderlessToolStrip1 = new Autodesk.Gis.Forms.BorderlessToolStrip();
            this.borderlessToolStrip2 = new Autodesk.Gis.Forms.BorderlessToolStrip();
            this.colorEditorText = new ColorEditorSmall();
            this.colorEditorLine = new ColorEditorSmall();
            this.colorEditorFill = new ColorEditorSmall();
            this.colorEditorGhost = new ColorEditorSmall();
            this.lineSpacingEditor = new LineSpacingEditor();
            this.justificationEditor = new JustificationEditor();
            this.overlineEditor = new BoldEditorSmall();
            this.underlineEditor = new BoldEditorSmall();
            this.italicEditor = new BoldEditorSmall();
            this.boldEditor = new BoldEditorSmall();
            this.borderlessToolStrip1.SuspendLayout();
            this.borderlessToolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderlessToolStrip1
            // 
            this.borderlessToolStrip1.CanOverflow = false;
            this.borderlessToolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.borderlessToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.overlineEditor,
            this.underlineEditor,
            this.italicEditor,
            this.boldEditor});
            resources.ApplyResources(this.borderlessToolStrip1, "borderlessToolStrip1");
            this.borderlessToolStrip1.Name = "borderlessToolStrip1";
            this.borderlessToolStrip1.Stretch = true;
            this.borderlessToolStrip1.TabStop = true;
            // 
            // borderlessToolStrip2
            // 
            this.borderlessToolStrip2.CanOverflow = false;
            this.borderlessToolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.borderlessToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.colorEditorText,
            this.colorEditorLine,
            this.colorEditorFill,
            this.colorEditorGhost,
            this.lineSpacingEditor,
            this.justificationEditor});
            resources.ApplyResources(this.borderlessToolStrip2, "borderlessToolStrip2");
            this.borderlessToolStrip2.Name = "borderlessToolStrip2";
            this.borderlessToolStrip2.Stretch = true;
            this.borderlessToolStrip2.TabStop = true;
            // 
            // colorEditorText
            // 
            this.colorEditorText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorText, "colorEditorText");
            this.colorEditorText.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorText.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Font_Color_16x16;
            this.colorEditorText.Margin = new System.Windows.Forms.Padding(0, 1, 76, 2);
            this.colorEditorText.Name = "colorEditorText";
            this.colorEditorText.Value = "";
            // 
            // colorEditorLine
            // 
            this.colorEditorLine.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorLine, "colorEditorLine");
            this.colorEditorLine.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorLine.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Text_feature_box_outlinecolor_16x16;
            this.colorEditorLine.Name = "colorEditorLine";
            this.colorEditorLine.Value = "";
            // 
            // colorEditorFill
            // 
            this.colorEditorFill.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorFill, "colorEditorFill");
            this.colorEditorFill.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorFill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorFill.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Text_feature_box_fill_color_16x16;
            this.colorEditorFill.Name = "colorEditorFill";
            this.colorEditorFill.Value = "";
            // 
            // colorEditorGhost
            // 
            this.colorEditorGhost.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.colorEditorGhost, "colorEditorGhost");
            this.colorEditorGhost.BackColor = System.Drawing.SystemColors.Control;
            this.colorEditorGhost.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colorEditorGhost.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Ghosting_16x16;
            this.colorEditorGhost.Name = "colorEditorGhost";
            this.colorEditorGhost.Value = "";
            // 
            // lineSpacingEditor
            // 
            this.lineSpacingEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.lineSpacingEditor, "lineSpacingEditor");
            this.lineSpacingEditor.BackColor = System.Drawing.SystemColors.Control;
            this.lineSpacingEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lineSpacingEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.lineSpacing_16;
            this.lineSpacingEditor.Name = "lineSpacingEditor";
            this.lineSpacingEditor.Value = "NaN";
            // 
            // justificationEditor
            // 
            this.justificationEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.justificationEditor, "justificationEditor");
            this.justificationEditor.BackColor = System.Drawing.SystemColors.Control;
            this.justificationEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.justificationEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.alignJustifyt_16;
            this.justificationEditor.Name = "justificationEditor";
            this.justificationEditor.Value = "";
            // 
            // overlineEditor
            // 
            this.overlineEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.overlineEditor.BackColor = System.Drawing.SystemColors.Control;
            this.overlineEditor.CheckOnClick = true;
            this.overlineEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.overlineEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Overline_16x16;
            resources.ApplyResources(this.overlineEditor, "overlineEditor");
            this.overlineEditor.Margin = new System.Windows.Forms.Padding(0, 1, 76, 2);
            this.overlineEditor.Name = "overlineEditor";
            this.overlineEditor.Value = "false";
            // 
            // underlineEditor
            // 
            this.underlineEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.underlineEditor.BackColor = System.Drawing.SystemColors.Control;
            this.underlineEditor.CheckOnClick = true;
            this.underlineEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.underlineEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Underline_16x16;
            resources.ApplyResources(this.underlineEditor, "underlineEditor");
            this.underlineEditor.Name = "underlineEditor";
            this.underlineEditor.Value = "false";
            // 
            // italicEditor
            // 
            this.italicEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.italicEditor.BackColor = System.Drawing.SystemColors.Control;
            this.italicEditor.CheckOnClick = true;
            this.italicEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.italicEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Italic_16x16;
            resources.ApplyResources(this.italicEditor, "italicEditor");
            this.italicEditor.Name = "italicEditor";
            this.italicEditor.Value = "false";
            // 
            // boldEditor
            // 
            this.boldEditor.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.boldEditor.BackColor = System.Drawing.SystemColors.Control;
            this.boldEditor.CheckOnClick = true;
            this.boldEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.boldEditor.Image = global::Autodesk.Gis.UI.StyleEditor.Properties.Resources.Bold_16x16;
            resources.ApplyResources(this.boldEditor, "boldEditor");
            this.boldEditor.Name = "boldEditor";
            this.boldEditor.Value = "false";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.borderlessToolStrip2);
            this.Controls.Add(this.borderlessToolStrip1);
            this.MinimumSize = new System.Drawing.Size(0, 50);
            this.Name = "TextStyleEditor";
            this.borderlessToolStrip1.ResumeLayout(false);
            this.borderlessToolStrip1.PerformLayout();
            this.borderlessToolStrip2.ResumeLayout(false);
            this.borderlessToolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
