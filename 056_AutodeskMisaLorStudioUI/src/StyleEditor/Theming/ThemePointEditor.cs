/*
 * A fixed dialog that edits the point symbol of a theme's first and last rule and previews the
 * rules in between. SetRules clones the caller's two rules and fills a preview PointTypeStyle with
 * numRules copies. RuleInterpolator then spreads the symbol from first to last across those
 * copies. ModelChanged events on the two working symbolizations, the style combo box and the Reset
 * button each re-run that interpolation and set hasChanged. SetUpForSymbol shows the editor for
 * the current symbol type and resizes the form. OK copies clones of the working symbolizations
 * back into the caller's rules only if something changed; Cancel leaves them untouched.
 */
using System;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// SetRules must be called before the form loads, because OnLoad calls SetUpForSymbol, which
    /// reads firstSymbolization.
    /// </summary>
    public class ThemePointEditor : Form
    {
        private HelpProvider helpProvider;
        private StudioCaptionBar captionBarPreview;

        private SymbolizationPreview ftsPreview;

        private Button buttonCancel;
        private Button buttonReset;
        private Button buttonOK;

        private ThemeSymbolEditor symbolEditor;
        private ThemeW2DSymbolEditor w2DSymbolEditor;
        private ThemeMarkSymbolEditor markSymbolEditor;
        private ThemeFontSymbolEditor fontSymbolEditor;

        private Panel panelMiddle;
        private Panel panelTop;
        private Panel panelBottom;
        private StudioCaptionBar captionBarStyle;
        private Panel panelStyleType;
        private Gis.Forms.DividerComboBox comboBoxStyle;
        private Label labelSymbol;

        /// <summary>
        /// Preview style whose rules are rewritten by the interpolator after every change; it is
        /// created once and refilled by each SetRules call.
        /// </summary>
        private PointTypeStyle         fts;
        /// <summary>
        /// The old rules belong to the caller and are written only by OK; the new rules are working
        /// clones that every edit goes to.
        /// </summary>
        private PointRule              oldFirstRule, oldLastRule, newFirstRule, newLastRule;
        private int                    numRules;
        /// <summary>
        /// Symbolizations of the working rules; the ModelChanged handlers are attached to these
        /// objects, so they must be unhooked whenever they are replaced.
        /// </summary>
        private PointSymbolization2D   firstSymbolization, lastSymbolization;
        private SymbolPicker           symbolPicker;
        private FontSymbolPicker       fontSymbolPicker;
        private bool                   hasChanged;
        private int                    frameHeight;

        /// <summary>
        /// Cleared while the code itself sets the combo selection or swaps symbols, so the handlers
        /// skip those intermediate states.
        /// </summary>
        private bool reactToChanges = true;

        public ThemePointEditor()
        {
            InitializeComponent();

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace; ;

            this.fts = new PointTypeStyle();

            //Own style symbols first
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboSquareMark"));
            // The six mark entries sit at indices 0 to 5, and their order must match the numbering
            // of Shape, because the index is cast to Shape and back.
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboCircleMark"));
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboTriangleMark"));
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboStarMark"));
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboCrossMark"));
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboXMark"));

            //Now the "stock" symbols
            this.comboBoxStyle.AddDividerUnderIndex(5);
            // These two entries must stay last: the handlers find them as Count - 2 (font symbol)
            // and Count - 1 (symbol library).
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboFontSymbol"));
            this.comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboSymbolLibrary"));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Difference between window height and client height, i.e. the border and title bar,
            // used when sizing the form in SetUpForSymbol. It must be measured before SetUpForSymbol
            // runs.
            this.frameHeight = this.Size.Height - this.ClientRectangle.Height;
            this.SetUpForSymbol();
        }
        
        /// <summary>
        /// Write-only; the layer is passed only to the shared symbol editor.
        /// </summary>
        public VectorLayerDefinition Layer
        {
            set
            {
                this.symbolEditor.Layer = value;
            }
        }

        public void SetRules(PointRule firstRule, PointRule lastRule, int numRules)
        {
            this.oldFirstRule = firstRule;
            this.oldLastRule = lastRule;

            // A non-null newFirstRule shows that an earlier call attached handlers. Unhooking them
            // stops the discarded symbolizations from still driving the preview.
            if (this.newFirstRule != null)
                this.firstSymbolization.ModelChanged -= this.OnSymbolChanged;
            if (this.newLastRule != null)
                this.lastSymbolization.ModelChanged -= this.OnSymbolChanged;

            // Clones keep the caller's rules unchanged until OK is pressed.
            this.newFirstRule = this.oldFirstRule.Clone() as PointRule;
            this.newLastRule = this.oldLastRule.Clone() as PointRule;
            this.numRules = numRules;
            this.hasChanged = false;

            // Each preview rule is its own clone of the first rule, so fts holds numRules separate
            // rules for the interpolator to overwrite; with numRules 0 the preview is empty.
            this.fts.PointRules.Clear();
            for (int i = 0; i < this.numRules; i++)
            {
                this.fts.PointRules.Add(this.newFirstRule.Clone() as PointRule);
            }

            this.firstSymbolization = newFirstRule.PointSymbolization2D;
            this.lastSymbolization = newLastRule.PointSymbolization2D;

            // Sets the combo box before the type editors are laid out; reactToChanges is false
            // during this, so the combo handler does not open a picker.
            this.SelectCurrentSymbolType();
            this.SetUpForSymbol();

            RuleInterpolator.InterpolatePointSymbolization(firstRule, lastRule, this.fts);
            this.ftsPreview.Object = this.fts;

            // Handlers are attached only after setup and the first interpolation, so none of the
            // steps above reach OnSymbolChanged or set hasChanged.
            this.firstSymbolization.ModelChanged += this.OnSymbolChanged;
            this.lastSymbolization.ModelChanged += this.OnSymbolChanged;
        }

        /// <summary>
        /// Chooses the combo entry from the type of the first symbol only. For example, a
        /// MarkSymbol whose Shape casts to 3 selects index 3. A symbol of any other type leaves the
        /// selection unchanged.
        /// </summary>
        private void SelectCurrentSymbolType()
        {
            this.reactToChanges = false;

            if (this.firstSymbolization.Symbol is W2DSymbolX)
            {
                this.comboBoxStyle.SelectedIndex = this.comboBoxStyle.Items.Count - 1;
            }
            else if (this.firstSymbolization.Symbol is FontSymbol)
            {
                this.comboBoxStyle.SelectedIndex = this.comboBoxStyle.Items.Count - 2;
            }
            else if (this.firstSymbolization.Symbol is MarkSymbol)
            {
                this.comboBoxStyle.SelectedIndex = (int)(this.firstSymbolization.Symbol as MarkSymbol).Shape;
            }
            this.reactToChanges = true;
        }

        /// <summary>
        /// The symbol type is taken from the first symbolization. If it is none of the three types,
        /// editor visibility and the middle panel height stay as they were, but the bottom panel
        /// and form height are still recalculated.
        /// </summary>
        private void SetUpForSymbol()
        {
            this.symbolEditor.SetSymbols(
                this.firstSymbolization.Symbol, 
                this.lastSymbolization.Symbol);

            if (this.firstSymbolization.Symbol is MarkSymbol)
            {
                this.markSymbolEditor.SetSymbols(
                    this.firstSymbolization.Symbol as MarkSymbol,
                    this.lastSymbolization.Symbol as MarkSymbol);
                this.markSymbolEditor.Visible = true;
                this.fontSymbolEditor.Visible = false;
                this.w2DSymbolEditor.Visible = false;
                // Middle panel height is the style-type row height plus the common symbol editor plus the
                // editor for this type.
                this.panelMiddle.Height = this.panelStyleType.Height + this.symbolEditor.Height + this.markSymbolEditor.Height;
            }
            else if (this.firstSymbolization.Symbol is FontSymbol)
            {
                this.fontSymbolEditor.SetSymbols(
                    this.firstSymbolization.Symbol as FontSymbol,
                    this.lastSymbolization.Symbol as FontSymbol
                    );
                this.markSymbolEditor.Visible = false;
                this.fontSymbolEditor.Visible = true;
                this.w2DSymbolEditor.Visible = false;
                this.panelMiddle.Height = this.panelStyleType.Height + this.symbolEditor.Height + this.fontSymbolEditor.Height;
            }
            else if (this.firstSymbolization.Symbol is W2DSymbolX)
            {
                this.w2DSymbolEditor.SetSymbols(
                    this.firstSymbolization.Symbol as W2DSymbolX,
                    this.lastSymbolization.Symbol as W2DSymbolX
                    );
                this.markSymbolEditor.Visible = false;
                this.fontSymbolEditor.Visible = false;                
                this.w2DSymbolEditor.Visible = true;
                this.panelMiddle.Height = this.panelStyleType.Height + this.symbolEditor.Height + this.w2DSymbolEditor.Height;
            }
            this.panelBottom.Top = this.panelMiddle.Bottom;
            // For example, with a frame of 30 pixels and panelBottom ending at 400 in client
            // coordinates, the form becomes 430 pixels high.
            this.Height = this.frameHeight + this.panelBottom.Bottom;
        }

        /// <summary>
        /// Builds the layout from the form's resources and wires the button, combo box and
        /// caption-bar handlers; OK and Cancel also carry DialogResult values, so ShowDialog
        /// returns the matching result.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemePointEditor));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.panelStyleType = new System.Windows.Forms.Panel();
            this.labelSymbol = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.captionBarPreview = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.ftsPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.fontSymbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.ThemeFontSymbolEditor();
            this.markSymbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.ThemeMarkSymbolEditor();
            this.w2DSymbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.ThemeW2DSymbolEditor();
            this.symbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.ThemeSymbolEditor();
            this.comboBoxStyle = new Autodesk.Gis.Forms.DividerComboBox();
            this.captionBarStyle = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.panelBottom.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.panelStyleType.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.captionBarPreview);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.buttonReset);
            this.panelBottom.Controls.Add(this.ftsPreview);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            this.helpProvider.SetShowHelp(this.panelBottom, ((bool)(resources.GetObject("panelBottom.ShowHelp"))));
            this.panelBottom.TabStop = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.okButton_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.fontSymbolEditor);
            this.panelMiddle.Controls.Add(this.markSymbolEditor);
            this.panelMiddle.Controls.Add(this.w2DSymbolEditor);
            this.panelMiddle.Controls.Add(this.symbolEditor);
            this.panelMiddle.Controls.Add(this.panelStyleType);
            resources.ApplyResources(this.panelMiddle, "panelMiddle");
            this.panelMiddle.Name = "panelMiddle";
            this.helpProvider.SetShowHelp(this.panelMiddle, ((bool)(resources.GetObject("panelMiddle.ShowHelp"))));
            // 
            // panelStyleType
            // 
            this.panelStyleType.Controls.Add(this.comboBoxStyle);
            this.panelStyleType.Controls.Add(this.labelSymbol);
            resources.ApplyResources(this.panelStyleType, "panelStyleType");
            this.panelStyleType.Name = "panelStyleType";
            this.helpProvider.SetShowHelp(this.panelStyleType, ((bool)(resources.GetObject("panelStyleType.ShowHelp"))));
            this.panelStyleType.TabStop = true;
            // 
            // labelSymbol
            // 
            resources.ApplyResources(this.labelSymbol, "labelSymbol");
            this.labelSymbol.Name = "labelSymbol";
            this.helpProvider.SetShowHelp(this.labelSymbol, ((bool)(resources.GetObject("labelSymbol.ShowHelp"))));
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.captionBarStyle);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            this.helpProvider.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
            // 
            // captionBarPreview
            // 
            resources.ApplyResources(this.captionBarPreview, "captionBarPreview");
            this.captionBarPreview.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarPreview.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarPreview.Name = "captionBarPreview";
            this.helpProvider.SetShowHelp(this.captionBarPreview, ((bool)(resources.GetObject("captionBarPreview.ShowHelp"))));
            this.captionBarPreview.TabStop = false;
            // 
            // ftsPreview
            // 
            resources.ApplyResources(this.ftsPreview, "ftsPreview");
            this.ftsPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ftsPreview.Name = "ftsPreview";
            this.helpProvider.SetShowHelp(this.ftsPreview, ((bool)(resources.GetObject("ftsPreview.ShowHelp"))));
            // 
            // fontSymbolEditor
            // 
            resources.ApplyResources(this.fontSymbolEditor, "fontSymbolEditor");
            this.fontSymbolEditor.Name = "fontSymbolEditor";
            this.helpProvider.SetShowHelp(this.fontSymbolEditor, ((bool)(resources.GetObject("fontSymbolEditor.ShowHelp"))));
            // 
            // markSymbolEditor
            // 
            resources.ApplyResources(this.markSymbolEditor, "markSymbolEditor");
            this.markSymbolEditor.Name = "markSymbolEditor";
            this.helpProvider.SetShowHelp(this.markSymbolEditor, ((bool)(resources.GetObject("markSymbolEditor.ShowHelp"))));
            // 
            // w2DSymbolEditor
            // 
            resources.ApplyResources(this.w2DSymbolEditor, "w2DSymbolEditor");
            this.w2DSymbolEditor.Name = "w2DSymbolEditor";
            this.helpProvider.SetShowHelp(this.w2DSymbolEditor, ((bool)(resources.GetObject("w2DSymbolEditor.ShowHelp"))));
            // 
            // symbolEditor
            // 
            resources.ApplyResources(this.symbolEditor, "symbolEditor");
            this.symbolEditor.Name = "symbolEditor";
            this.helpProvider.SetShowHelp(this.symbolEditor, ((bool)(resources.GetObject("symbolEditor.ShowHelp"))));
            // 
            // comboBoxStyle
            // 
            this.comboBoxStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxStyle.DropDownHeight = 150;
            this.comboBoxStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStyle.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStyle, "comboBoxStyle");
            this.comboBoxStyle.Name = "comboBoxStyle";
            this.helpProvider.SetShowHelp(this.comboBoxStyle, ((bool)(resources.GetObject("comboBoxStyle.ShowHelp"))));
            this.comboBoxStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxStyle_SelectedIndexChanged);
            // 
            // captionBarStyle
            // 
            resources.ApplyResources(this.captionBarStyle, "captionBarStyle");
            this.captionBarStyle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarStyle.CheckBoxVisible = true;
            this.captionBarStyle.Checked = true;
            this.captionBarStyle.HelpButtonVisible = true;
            this.captionBarStyle.HelpKeyword = "HelpID_StyleEditor_Theming_ThemePointEditor.htm";
            this.captionBarStyle.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarStyle.Name = "captionBarStyle";
            this.helpProvider.SetShowHelp(this.captionBarStyle, ((bool)(resources.GetObject("captionBarStyle.ShowHelp"))));
            this.captionBarStyle.CheckedChanged += new System.EventHandler(this.captionBarStyle_CheckedChanged);
            // 
            // ThemePointEditor
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelTop);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThemePointEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelBottom.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.panelStyleType.ResumeLayout(false);
            this.panelStyleType.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhook event handlers to prevent memory leak
                if (this.newFirstRule != null)
                    this.firstSymbolization.ModelChanged -= this.OnSymbolChanged;
                if (this.newLastRule != null)
                    this.lastSymbolization.ModelChanged -= this.OnSymbolChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Unchecking disables the editors and removes only the first rule's symbolization.
        /// firstSymbolization is kept, so checking again restores the same edited object. The
        /// preview is not re-interpolated here.
        /// </summary>
        private void captionBarStyle_CheckedChanged(object sender, System.EventArgs e)
        {
            this.panelMiddle.Enabled = this.captionBarStyle.Checked;
            if (this.captionBarStyle.Checked)
                this.newFirstRule.PointSymbolization2D = this.firstSymbolization;
            else
                this.newFirstRule.PointSymbolization2D = null;
            this.hasChanged = true;
        }

        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            // Each symbolization is unhooked before being replaced, so the discarded object no
            // longer calls OnSymbolChanged. The new default is then assigned to its working rule
            // and hooked.
            this.firstSymbolization.ModelChanged -= this.OnSymbolChanged;
            this.firstSymbolization = DefaultSymbolizations.DefaultPointSymbolization2D();
            this.newFirstRule.PointSymbolization2D = this.firstSymbolization;
            this.firstSymbolization.ModelChanged += this.OnSymbolChanged;

            this.lastSymbolization.ModelChanged -= this.OnSymbolChanged;
            this.lastSymbolization = DefaultSymbolizations.DefaultPointSymbolization2D();
            this.newLastRule.PointSymbolization2D = this.lastSymbolization;
            this.lastSymbolization.ModelChanged += this.OnSymbolChanged;

            // The combo box and editors are switched to the default symbol type before the preview
            // is recomputed.
            this.SelectCurrentSymbolType();
            this.SetUpForSymbol();

            RuleInterpolator.InterpolatePointSymbolization(this.newFirstRule, this.newLastRule, this.fts);
            this.hasChanged = true;
        }

        /// <summary>
        /// Clones are written back, so the caller's rules share no objects with this dialog. A null
        /// first symbolization, left by unchecking the caption bar, is written as null. If nothing
        /// changed, the caller's rules are untouched.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (hasChanged)
            {
                this.oldFirstRule.PointSymbolization2D = this.newFirstRule.PointSymbolization2D == null
                    ? null
                    : this.newFirstRule.PointSymbolization2D.Clone() as PointSymbolization2D;
                this.oldLastRule.PointSymbolization2D = this.newLastRule.PointSymbolization2D.Clone() as PointSymbolization2D;
            }
            this.Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Closing here discards the working clones; the caller's rules were never modified.
            this.Close();
        }

        /// <summary>
        /// Shared handler for edits made in either working symbolization; it recomputes every
        /// preview rule from the current first and last rules.
        /// </summary>
        private void OnSymbolChanged(object sender, EventArgs e)
        {
            if (!this.reactToChanges)
                return;
            RuleInterpolator.InterpolatePointSymbolization(this.newFirstRule, this.newLastRule, this.fts);
            this.hasChanged = true;
        }

        private void comboBoxStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!this.reactToChanges)
                return;

            if (this.comboBoxStyle.SelectedIndex == this.comboBoxStyle.Items.Count - 1)
            {
                // The picker is created once and reused, so it keeps the last choice when the
                // current symbol is not a library symbol.
                if (this.symbolPicker == null)
                {
                    this.symbolPicker = new SymbolPicker();
                }
                W2DSymbolX firstW2DSymbol = this.firstSymbolization.Symbol as W2DSymbolX;
                W2DSymbolX lastW2DSymbol = this.lastSymbolization.Symbol as W2DSymbolX;

                // The picker is preloaded only when the current symbol is already a library
                // symbol.
                if (firstW2DSymbol != null)
                {
                    this.symbolPicker.SymbolLibrary = firstW2DSymbol.W2DSymbol.ResourceId;
                    this.symbolPicker.SymbolName = firstW2DSymbol.W2DSymbol.LibraryItemName;
                }
                if (this.symbolPicker.ShowDialog() == DialogResult.OK)
                {
                    // Events are suppressed while symbols are swapped and edited, so interpolation
                    // does not run on half-built state; it runs once afterwards.
                    this.reactToChanges = false;
                    // When converting from another type, both the first and last symbols get new
                    // objects that keep the shared size, unit, insertion point and rotation. Both
                    // then receive the same library item.
                    if (firstW2DSymbol == null)
                    {
                        firstW2DSymbol = new W2DSymbolX();
                        this.CopyBasicSymbolProperties(this.firstSymbolization.Symbol, firstW2DSymbol);
                        this.firstSymbolization.Symbol = firstW2DSymbol;
                        lastW2DSymbol = new W2DSymbolX();
                        this.CopyBasicSymbolProperties(this.lastSymbolization.Symbol, lastW2DSymbol);
                        this.lastSymbolization.Symbol = lastW2DSymbol;
                    }
                    firstW2DSymbol.W2DSymbol.ResourceId = this.symbolPicker.SymbolLibrary;
                    firstW2DSymbol.W2DSymbol.LibraryItemName = this.symbolPicker.SymbolName;
                    lastW2DSymbol.W2DSymbol.ResourceId = this.symbolPicker.SymbolLibrary;
                    lastW2DSymbol.W2DSymbol.LibraryItemName = this.symbolPicker.SymbolName;
                    this.reactToChanges = true;

                    RuleInterpolator.InterpolatePointSymbolization(this.newFirstRule, this.newLastRule, this.fts);
                    this.hasChanged = true;
                }
                else
                {
                    // The picker was cancelled, so the combo box is set back to match the
                    // unchanged symbol.
                    this.SelectCurrentSymbolType();
                }
            }
            else if (this.comboBoxStyle.SelectedIndex == this.comboBoxStyle.Items.Count - 2)
            {
                if (this.fontSymbolPicker == null)
                {
                    this.fontSymbolPicker = new FontSymbolPicker();
                }
                FontSymbol firstFontSymbol = this.firstSymbolization.Symbol as FontSymbol;
                FontSymbol lastFontSymbol = this.lastSymbolization.Symbol as FontSymbol;
                if (firstFontSymbol != null)
                {
                    this.fontSymbolPicker.FontName  = firstFontSymbol.FontName;
                    // Character is a string, and the picker takes its first character; it is
                    // turned back into a one-character string when applied.
                    this.fontSymbolPicker.Character = firstFontSymbol.Character[0];
                }
                if (this.fontSymbolPicker.ShowDialog() == DialogResult.OK)
                {
                    this.reactToChanges = false;
                    if (firstFontSymbol == null)
                    {
                        firstFontSymbol = new FontSymbol();
                        this.CopyBasicSymbolProperties(this.firstSymbolization.Symbol, firstFontSymbol);
                        this.firstSymbolization.Symbol = firstFontSymbol;
                        lastFontSymbol = new FontSymbol();
                        this.CopyBasicSymbolProperties(this.lastSymbolization.Symbol, lastFontSymbol);
                        this.lastSymbolization.Symbol = lastFontSymbol;
                    }
                    firstFontSymbol.FontName = this.fontSymbolPicker.FontName;
                    firstFontSymbol.Character = this.fontSymbolPicker.Character.ToString();
                    lastFontSymbol.FontName = this.fontSymbolPicker.FontName;
                    lastFontSymbol.Character = this.fontSymbolPicker.Character.ToString();
                    this.reactToChanges = true;

                    RuleInterpolator.InterpolatePointSymbolization(this.newFirstRule, this.newLastRule, this.fts);
                    this.hasChanged = true;
                }
                else
                {
                    this.SelectCurrentSymbolType();
                }
            }
            else
            {
                // A mark entry's index becomes the Shape value directly, for example index 2
                // becomes (Shape)2.
                Shape selectedShape = (Shape)this.comboBoxStyle.SelectedIndex;
                // An existing mark only changes shape and reactToChanges stays true, so any
                // ModelChanged raised by the change reaches OnSymbolChanged; no explicit
                // interpolation is done here.
                if (this.firstSymbolization.Symbol is MarkSymbol)
                {
                    (this.firstSymbolization.Symbol as MarkSymbol).Shape = selectedShape;
                    (this.lastSymbolization.Symbol as MarkSymbol).Shape = selectedShape;
                }
                else
                {
                    this.reactToChanges = false;
                    MarkSymbol firstMarkSymbol = new MarkSymbol();
                    firstMarkSymbol.Shape = selectedShape;
                    this.CopyBasicSymbolProperties(this.firstSymbolization.Symbol, firstMarkSymbol);
                    // Only the shared properties are copied from the old symbol, so each new mark
                    // gets a fixed fill foreground colour and a new Stroke edge.
                    firstMarkSymbol.Fill = new Fill();
                    firstMarkSymbol.Fill.ForegroundColor = "FF000000";
                    firstMarkSymbol.Edge = new Stroke();
                    this.firstSymbolization.Symbol = firstMarkSymbol;

                    MarkSymbol lastMarkSymbol = new MarkSymbol();
                    lastMarkSymbol.Shape = selectedShape;
                    this.CopyBasicSymbolProperties(this.lastSymbolization.Symbol, lastMarkSymbol);
                    lastMarkSymbol.Fill = new Fill();
                    lastMarkSymbol.Fill.ForegroundColor = "FF000000";
                    lastMarkSymbol.Edge = new Stroke();
                    this.lastSymbolization.Symbol = lastMarkSymbol;
                    this.reactToChanges = true;

                    RuleInterpolator.InterpolatePointSymbolization(this.newFirstRule, this.newLastRule, this.fts);
                    this.hasChanged = true;
                }
            }
            // Runs after every branch, including a cancelled picker, so the visible editor and
            // form size always match the current symbol.
            this.SetUpForSymbol();
        }

        /// <summary>
        /// Copies the properties common to all symbol types, so switching type keeps size, position
        /// and rotation; type-specific properties stay at the new object's defaults. Both arguments
        /// must be non-null.
        /// </summary>
        private void CopyBasicSymbolProperties(Symbol from, Symbol to)
        {
            to.SizeContext = from.SizeContext;
            to.Unit = from.Unit;
            to.SizeX = from.SizeX;
            to.SizeY = from.SizeY;
            to.MaintainAspect = from.MaintainAspect;
            to.InsertionPointX = from.InsertionPointX;
            to.InsertionPointY = from.InsertionPointY;
            to.Rotation = from.Rotation;
        }
    }
}
