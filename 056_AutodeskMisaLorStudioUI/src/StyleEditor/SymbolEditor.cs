/*
 * A WinForms user control edits a Symbol in place: its size context, length unit, width, height,
 * rotation, maintain-aspect flag and insertion point. The Layer setter passes the layer on to the
 * rotation and size combo boxes. The Symbol setter loads the symbol into the controls with
 * reactToChanges cleared, and then each event handler writes the user's edit straight back into
 * currentSymbol. Because the handlers dereference currentSymbol, Symbol must be assigned before
 * the user edits anything. Sizes and insertion points are stored as invariant-culture strings. The
 * insertion-point dialog sets a wait cursor, which an Application.Idle handler resets.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ADTSizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using Autodesk.Gis.Utility;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
	/// <summary>
	/// This is the symbol meta editor that is used by multiple feature styles. 
	/// This user control can either be in a dialog box or embedded in another page as it is here.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class SymbolEditor : System.Windows.Forms.UserControl
	{
		private Label labelRotation;
		private Label labelWidth;
		private ComboBox comboBoxContext;
		private UnitComboBox comboBoxUnits;
		private Label labelContext;
		private Label labelUnits;
		private Label labelHeight;
		private SizeComboBox comboBoxHeight;
		private SizeComboBox comboBoxWidth;
		private RotationComboBox comboBoxRotation;
		private HelpProvider helpProvider;
		private Label labelReferencePoint;
		private CheckBox checkBoxMaintainAspect;
		private VectorLayerDefinition layer;
		private Symbol currentSymbol;
		/// <summary>
		/// While false, the value-changed handlers ignore events, so controls can be set from code
		/// without writing back into the symbol or running the aspect logic.
		/// </summary>
		private bool reactToChanges = true;
		/// <summary>
		/// True when the matching size string parses as an invariant-culture number;
		/// maintain-aspect is only enabled while both are true.
		/// </summary>
		private bool widthIsConstant = true, heightIsConstant = true;
		private Label labelX;
		private TextBox textBoxX;
		private TextBox textBoxY;
		private Label labelY;
		private Button buttonEditReferencePoint;
		private InsertionPointEditor insertionPointEditor;
		/// <summary>
		/// Set when the insertion-point button shows the wait cursor, so the idle handler resets
		/// the cursor only once afterwards.
		/// </summary>
		private bool waitCursorSet;

		/// <summary>
		/// Initializes the symbol editor
		/// </summary>
		public SymbolEditor()
		{
			InitializeComponent();

			// The display values are registered before the combo items are built from them. The
			// item order (index 0 for MapUnits, 1 for DeviceUnits) is relied on by the Symbol
			// setter and the context handler.
			EnumLocalizer.SetDisplayValue(SizeContext.MapUnits, LocalizedStrings.GetString("SizeContext.MappingUnits"));
			EnumLocalizer.SetDisplayValue(SizeContext.DeviceUnits, LocalizedStrings.GetString("SizeContext.DeviceUnits"));

			comboBoxContext.Items.AddRange(new object[] {
				EnumLocalizer.GetDisplayValue(SizeContext.MapUnits),
				EnumLocalizer.GetDisplayValue(SizeContext.DeviceUnits)});

			// When the user is in this TabPage the cursor should be an arrow.
			// This unwanted situation is consistent on various machines.
			// The Application.Idle handler determines that the Window has
			// stopped processing and sets the cursor back.
			Application.Idle += new EventHandler(Application_Idle);
		}

		/// <summary>
		/// The layer that is edited with this element
		/// </summary>
		public VectorLayerDefinition Layer
		{
			set
			{
				layer = value;
				comboBoxRotation.Layer = layer;
				comboBoxWidth.Layer = layer;
				comboBoxHeight.Layer = layer;
			}
		}

		/// <summary>
		/// The shapestyle edited in this control.
		/// </summary>
		public Symbol Symbol
		{
			set
			{
				currentSymbol = value;

				// Suppresses every guarded handler while the controls are filled from the new
				// symbol.
				reactToChanges = false;

				comboBoxContext.SelectedIndex = currentSymbol.SizeContext == SizeContext.MapUnits ? 0 : 1;
				comboBoxUnits.SelectedItem = currentSymbol.Unit;
				comboBoxWidth.Value = currentSymbol.SizeX;
				comboBoxHeight.Value = currentSymbol.SizeY;

				// Width is disabled for font symbols because the height handler copies the height
				// into the width for them.
				bool enabled = currentSymbol != null && !(currentSymbol is FontSymbol);
				labelWidth.Enabled = enabled;
				comboBoxWidth.Enabled = enabled;

				double dummy;

				widthIsConstant = Double.TryParse(currentSymbol.SizeX, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out dummy);
				heightIsConstant = Double.TryParse(currentSymbol.SizeY, NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out dummy);

				checkBoxMaintainAspect.Checked = currentSymbol.MaintainAspect;
				// The aspect check box is enabled only when both sizes are plain numbers and the
				// symbol is not a FontSymbol.
				checkBoxMaintainAspect.Enabled = !widthIsConstant || !heightIsConstant ? false : enabled;

				// If parsing fails, dummy is 0, so the box shows 0. A stored value of "0.5" is
				// displayed as "0,5" under a comma-decimal culture.
				Double.TryParse(currentSymbol.InsertionPointX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dummy);
				textBoxX.Text = dummy.ToString(NumberFormatInfo.CurrentInfo);
				Double.TryParse(currentSymbol.InsertionPointY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dummy);
				textBoxY.Text = dummy.ToString(NumberFormatInfo.CurrentInfo);

				comboBoxRotation.Rotation = currentSymbol.Rotation;

				// Nothing in this setter triggers the handlers again, so re-enabling here is safe.
				reactToChanges = true;
			}
		}

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolEditor));
            this.labelRotation = new System.Windows.Forms.Label();
            this.labelWidth = new System.Windows.Forms.Label();
            this.comboBoxContext = new System.Windows.Forms.ComboBox();
            this.comboBoxWidth = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
            this.comboBoxUnits = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.labelContext = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.labelHeight = new System.Windows.Forms.Label();
            this.comboBoxHeight = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
            this.comboBoxRotation = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.labelReferencePoint = new System.Windows.Forms.Label();
            this.checkBoxMaintainAspect = new System.Windows.Forms.CheckBox();
            this.labelX = new System.Windows.Forms.Label();
            this.textBoxY = new System.Windows.Forms.TextBox();
            this.labelY = new System.Windows.Forms.Label();
            this.textBoxX = new System.Windows.Forms.TextBox();
            this.buttonEditReferencePoint = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelRotation
            // 
            resources.ApplyResources(this.labelRotation, "labelRotation");
            this.labelRotation.Name = "labelRotation";
            this.helpProvider.SetShowHelp(this.labelRotation, ((bool)(resources.GetObject("labelRotation.ShowHelp"))));
            // 
            // labelWidth
            // 
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            this.helpProvider.SetShowHelp(this.labelWidth, ((bool)(resources.GetObject("labelWidth.ShowHelp"))));
            // 
            // comboBoxContext
            // 
            resources.ApplyResources(this.comboBoxContext, "comboBoxContext");
            this.comboBoxContext.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContext.Name = "comboBoxContext";
            this.helpProvider.SetShowHelp(this.comboBoxContext, ((bool)(resources.GetObject("comboBoxContext.ShowHelp"))));
            this.comboBoxContext.SelectedIndexChanged += new System.EventHandler(this.comboBoxContext_SelectedIndexChanged);
            // 
            // comboBoxWidth
            // 
            resources.ApplyResources(this.comboBoxWidth, "comboBoxWidth");
            this.comboBoxWidth.Name = "comboBoxWidth";
            this.helpProvider.SetShowHelp(this.comboBoxWidth, ((bool)(resources.GetObject("comboBoxWidth.ShowHelp"))));
            this.comboBoxWidth.ShowPoints = false;
            this.comboBoxWidth.Tooltip = "";
            this.comboBoxWidth.Value = "";
            this.comboBoxWidth.ValueChanged += new System.EventHandler(this.comboBoxWidth_ValueChanged);
            // 
            // comboBoxUnits
            // 
            resources.ApplyResources(this.comboBoxUnits, "comboBoxUnits");
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Inches;
            this.helpProvider.SetShowHelp(this.comboBoxUnits, ((bool)(resources.GetObject("comboBoxUnits.ShowHelp"))));
            this.comboBoxUnits.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.comboBoxUnits.Tooltip = "";
            this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
            // 
            // labelContext
            // 
            resources.ApplyResources(this.labelContext, "labelContext");
            this.labelContext.Name = "labelContext";
            this.helpProvider.SetShowHelp(this.labelContext, ((bool)(resources.GetObject("labelContext.ShowHelp"))));
            // 
            // labelUnits
            // 
            resources.ApplyResources(this.labelUnits, "labelUnits");
            this.labelUnits.Name = "labelUnits";
            this.helpProvider.SetShowHelp(this.labelUnits, ((bool)(resources.GetObject("labelUnits.ShowHelp"))));
            // 
            // labelHeight
            // 
            resources.ApplyResources(this.labelHeight, "labelHeight");
            this.labelHeight.Name = "labelHeight";
            this.helpProvider.SetShowHelp(this.labelHeight, ((bool)(resources.GetObject("labelHeight.ShowHelp"))));
            // 
            // comboBoxHeight
            // 
            resources.ApplyResources(this.comboBoxHeight, "comboBoxHeight");
            this.comboBoxHeight.Name = "comboBoxHeight";
            this.helpProvider.SetShowHelp(this.comboBoxHeight, ((bool)(resources.GetObject("comboBoxHeight.ShowHelp"))));
            this.comboBoxHeight.ShowPoints = false;
            this.comboBoxHeight.Tooltip = "";
            this.comboBoxHeight.Value = "";
            this.comboBoxHeight.ValueChanged += new System.EventHandler(this.comboBoxHeight_ValueChanged);
            // 
            // comboBoxRotation
            // 
            resources.ApplyResources(this.comboBoxRotation, "comboBoxRotation");
            this.comboBoxRotation.Name = "comboBoxRotation";
            this.comboBoxRotation.Rotation = "";
            this.helpProvider.SetShowHelp(this.comboBoxRotation, ((bool)(resources.GetObject("comboBoxRotation.ShowHelp"))));
            this.comboBoxRotation.Tooltip = "";
            this.comboBoxRotation.RotationChanged += new System.EventHandler(this.comboBoxRotation_RotationChanged);
            // 
            // labelReferencePoint
            // 
            resources.ApplyResources(this.labelReferencePoint, "labelReferencePoint");
            this.labelReferencePoint.Name = "labelReferencePoint";
            this.helpProvider.SetShowHelp(this.labelReferencePoint, ((bool)(resources.GetObject("labelReferencePoint.ShowHelp"))));
            // 
            // checkBoxMaintainAspect
            // 
            resources.ApplyResources(this.checkBoxMaintainAspect, "checkBoxMaintainAspect");
            this.checkBoxMaintainAspect.Name = "checkBoxMaintainAspect";
            this.helpProvider.SetShowHelp(this.checkBoxMaintainAspect, ((bool)(resources.GetObject("checkBoxMaintainAspect.ShowHelp"))));
            this.checkBoxMaintainAspect.CheckedChanged += new System.EventHandler(this.checkBoxAspect_CheckedChanged);
            // 
            // labelX
            // 
            resources.ApplyResources(this.labelX, "labelX");
            this.labelX.Name = "labelX";
            this.helpProvider.SetShowHelp(this.labelX, ((bool)(resources.GetObject("labelX.ShowHelp"))));
            // 
            // textBoxY
            // 
            resources.ApplyResources(this.textBoxY, "textBoxY");
            this.textBoxY.Name = "textBoxY";
            this.helpProvider.SetShowHelp(this.textBoxY, ((bool)(resources.GetObject("textBoxY.ShowHelp"))));
            this.textBoxY.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxY_Validating);
            // 
            // labelY
            // 
            resources.ApplyResources(this.labelY, "labelY");
            this.labelY.Name = "labelY";
            this.helpProvider.SetShowHelp(this.labelY, ((bool)(resources.GetObject("labelY.ShowHelp"))));
            // 
            // textBoxX
            // 
            resources.ApplyResources(this.textBoxX, "textBoxX");
            this.textBoxX.Name = "textBoxX";
            this.textBoxX.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxX_Validating);
            // 
            // buttonEditReferencePoint
            // 
            resources.ApplyResources(this.buttonEditReferencePoint, "buttonEditReferencePoint");
            this.buttonEditReferencePoint.Name = "buttonEditReferencePoint";
            this.buttonEditReferencePoint.UseVisualStyleBackColor = true;
            this.buttonEditReferencePoint.Click += new System.EventHandler(this.buttonEditInsertionPoint_Click);
            // 
            // SymbolEditor
            // 
            this.Controls.Add(this.buttonEditReferencePoint);
            this.Controls.Add(this.textBoxY);
            this.Controls.Add(this.labelY);
            this.Controls.Add(this.textBoxX);
            this.Controls.Add(this.labelX);
            this.Controls.Add(this.comboBoxRotation);
            this.Controls.Add(this.checkBoxMaintainAspect);
            this.Controls.Add(this.labelHeight);
            this.Controls.Add(this.comboBoxHeight);
            this.Controls.Add(this.labelWidth);
            this.Controls.Add(this.comboBoxContext);
            this.Controls.Add(this.comboBoxWidth);
            this.Controls.Add(this.comboBoxUnits);
            this.Controls.Add(this.labelContext);
            this.Controls.Add(this.labelUnits);
            this.Controls.Add(this.labelReferencePoint);
            this.Controls.Add(this.labelRotation);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "SymbolEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		void comboBoxContext_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (reactToChanges)
			{
				// Maps the fixed item order back to the enum.
				SizeContext newContext = comboBoxContext.SelectedIndex == 0 ? SizeContext.MapUnits : SizeContext.DeviceUnits;
				if (currentSymbol.SizeContext != newContext)
				{
					currentSymbol.SizeContext = newContext;
					// Keeps the unit combo box's context in step with the symbol.
					comboBoxUnits.SizeContext = newContext;
				}
			}
		}

		void comboBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (reactToChanges)
			{
				LengthUnit lengthUnit = comboBoxUnits.SelectedItem;
				if (lengthUnit != currentSymbol.Unit)
				{
					comboBoxWidth.ShowPoints = (lengthUnit == LengthUnit.Points);
					comboBoxHeight.ShowPoints = (lengthUnit == LengthUnit.Points);

					// Stops the width and height handlers from reacting to the converted values
					// written below.
					reactToChanges = false;

					double val;
					if (Double.TryParse(currentSymbol.SizeX, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out val))
					{
						// The size is converted through meters, from the old unit to the new one.
						// With standard factors, 2 inches becomes 0.0508 m and then 144 points. A
						// size that does not parse is left unconverted.
						val = LengthConversion.UnitToMeters(currentSymbol.Unit, val);
						val = LengthConversion.MetersToUnit(lengthUnit, val);
						currentSymbol.SizeX = val.ToString(NumberFormatInfo.InvariantInfo);
						comboBoxWidth.Value = currentSymbol.SizeX;
					}

					if (Double.TryParse(currentSymbol.SizeY, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out val))
					{
						val = LengthConversion.UnitToMeters(currentSymbol.Unit, val);
						val = LengthConversion.MetersToUnit(lengthUnit, val);
						currentSymbol.SizeY = val.ToString(NumberFormatInfo.InvariantInfo);
						comboBoxHeight.Value = currentSymbol.SizeY;
					}

					// The unit is updated only after both conversions, because they read the old
					// unit from currentSymbol.
					currentSymbol.Unit = lengthUnit;

					reactToChanges = true;
				}
			}
		}

		void comboBoxWidth_ValueChanged(object sender, EventArgs e)
		{
			if (reactToChanges)
			{
				double dummy;
				// The parsed value is kept in dummy and is used only when validNumber is true.
				bool validNumber = Double.TryParse(comboBoxWidth.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dummy);

				if (checkBoxMaintainAspect.Enabled && checkBoxMaintainAspect.Checked && widthIsConstant && heightIsConstant)
				{
					if (validNumber)
					{
						double originalWidth;
						double originalHeight;
						// These are the stored sizes before SizeX is overwritten below. For
						// example, with 10 by 5 and a new width of 20, the height becomes 5 * 20 /
						// 10 = 10.
						Double.TryParse(currentSymbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out originalWidth);
						Double.TryParse(currentSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out originalHeight);
						// A zero stored width would divide by zero, so the height is then left
						// unchanged.
						if (originalWidth != 0.0)
						{
							double newValue = originalHeight * dummy / originalWidth;
							currentSymbol.SizeY = newValue.ToString(NumberFormatInfo.InvariantInfo);
							comboBoxHeight.Value = currentSymbol.SizeY;
						}
					}
				}
				// The text is stored as typed even when it is not a number, and widthIsConstant
				// then records that.
				currentSymbol.SizeX = comboBoxWidth.Value;
				widthIsConstant = validNumber;

				bool enabled = currentSymbol != null && !(currentSymbol is FontSymbol);
				checkBoxMaintainAspect.Enabled = !widthIsConstant || !heightIsConstant ? false : enabled;
			}
		}

		void comboBoxHeight_ValueChanged(object sender, EventArgs e)
		{
			if (reactToChanges)
			{
				double dummy;
				bool validNumber = Double.TryParse(comboBoxHeight.Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dummy);

				// This mirrors the width handler, with the roles of width and height swapped.
				if (checkBoxMaintainAspect.Enabled && checkBoxMaintainAspect.Checked && heightIsConstant && widthIsConstant && validNumber != false)
				{
					double originalWidth;
					double originalHeight;
					Double.TryParse(currentSymbol.SizeY, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out originalHeight);
					Double.TryParse(currentSymbol.SizeX, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out originalWidth);
					if (originalHeight != 0.0)
					{
						// With a stored 10 by 5 and a new height of 10, the width becomes 10 * 10
						// / 5 = 20.
						double newValue = dummy * originalWidth / originalHeight;
						currentSymbol.SizeX = newValue.ToString(NumberFormatInfo.InvariantInfo);
						comboBoxWidth.Value = currentSymbol.SizeX;
					}
				}
				else if (currentSymbol is FontSymbol)
				{
					// Font symbols keep their width equal to their height.
					currentSymbol.SizeX = comboBoxHeight.Value;
				}
				currentSymbol.SizeY = comboBoxHeight.Value;
				heightIsConstant = validNumber;

				bool enabled = currentSymbol != null && !(currentSymbol is FontSymbol);
				checkBoxMaintainAspect.Enabled = !heightIsConstant || !widthIsConstant ? false : enabled;
			}
		}

		void checkBoxAspect_CheckedChanged(object sender, EventArgs e)
		{
			// This is not guarded by reactToChanges, so it also runs when the Symbol setter sets
			// Checked, writing the same value back.
			currentSymbol.MaintainAspect = checkBoxMaintainAspect.Checked;
		}

		void comboBoxRotation_RotationChanged(object sender, EventArgs e)
		{
			if (reactToChanges)
			{
				// The rotation string is passed through unchanged.
				currentSymbol.Rotation = comboBoxRotation.Rotation;
			}
		}

		private void textBoxX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double dummy;
			// Input is read in the current culture and stored in invariant form. On failure the
			// text reverts to the stored value, and e.Cancel is not set, so focus still moves on.
			if (Double.TryParse(textBoxX.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out dummy))
			{
				currentSymbol.InsertionPointX = dummy.ToString(NumberFormatInfo.InvariantInfo);
			}
			else
			{
				textBoxX.Text = currentSymbol.InsertionPointX;
			}
		}

		private void textBoxY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double dummy;
			if (Double.TryParse(textBoxY.Text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out dummy))
			{
				currentSymbol.InsertionPointY = dummy.ToString(NumberFormatInfo.InvariantInfo);
			}
			else
			{
				textBoxY.Text = currentSymbol.InsertionPointY;
			}
		}

		private void buttonEditInsertionPoint_Click(object sender, System.EventArgs e)
		{
			// The cursor is reset by Application_Idle once message processing stops after the
			// dialog closes.
			this.TopLevelControl.Cursor = Cursors.WaitCursor;
			waitCursorSet = true;
			// One dialog instance is created lazily and then reused on each click.
			if (insertionPointEditor == null)
			{
				insertionPointEditor = new InsertionPointEditor();
			}
			insertionPointEditor.Symbol = currentSymbol;
			if (DialogResult.OK == insertionPointEditor.ShowDialog())
			{
				// The text boxes then show the invariant strings, which the Validating handlers
				// reparse in the current culture.
				currentSymbol.InsertionPointX = insertionPointEditor.XOffset.ToString(NumberFormatInfo.InvariantInfo);
				currentSymbol.InsertionPointY = insertionPointEditor.YOffset.ToString(NumberFormatInfo.InvariantInfo);
				textBoxX.Text = currentSymbol.InsertionPointX;
				textBoxY.Text = currentSymbol.InsertionPointY;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Application.Idle is static, so it keeps a reference to this control until the
				// handler is removed. A new delegate with the same target and method removes the
				// original one.
				Application.Idle -= new EventHandler(Application_Idle);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This handler is attached in the constructor to the static Application.Idle event and is
		/// detached in Dispose.
		/// </summary>
		void Application_Idle(object sender, EventArgs e)
		{
			// The flag limits the reset to once per click, so idle events do not override cursors
			// set elsewhere.
			if (waitCursorSet)
			{
				this.TopLevelControl.Cursor = Cursors.Arrow;
				waitCursorSet = false;
			}	
		}
	} // class
} // namespace
