/*
 * Runs a dialog that edits the 2D point symbolization of a point rule and records the result as an
 * undoable command. Setting Rule clones the rule and edits either its symbolization or a default
 * one. It then syncs the combo box and shows the editor panel that matches the symbol type,
 * resizing the form to fit. The combo box switches the symbol between mark shapes, a font
 * character and a symbol-library entry, keeping shared size and placement values. On OK, if
 * anything changed, the original rule and the edited symbolization go to the command handler. Rule
 * must be set before the form loads, because OnLoad lays out from newSymbolization.
 */
using System;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using System.Drawing;

using OSG = OSGeo.MisaLor;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor {
    public class PointEditor : Form {

        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Panel panelMiddle;
        private StudioCaptionBar captionBarStyle;
        private System.Windows.Forms.Panel panelBottom;
        private StudioCaptionBar previewCaptionBar;
        private SymbolizationPreview symbolizationPreview;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private Autodesk.Gis.Forms.DividerComboBox comboBoxStyle;
        private System.Windows.Forms.Label labelSymbol;
        private System.Windows.Forms.Panel panelSymbolType;
        private System.Windows.Forms.Panel panelTop;
        private SymbolEditor symbolEditor;
        private MarkSymbolEditor markSymbolEditor;
        private W2DSymbolEditor w2DSymbolEditor;
        private FontSymbolEditor fontSymbolEditor;
        
        // Rule being edited
        private PointRule oldRule;
        // Rule being constructed
        private PointRule newRule;
        // Symbolization being constructed
        private PointSymbolization2D newSymbolization;

        private CommandHandler commandHandler;
        /// <summary>
        /// Both pickers are created lazily on first use and then reused, so they keep their last
        /// values between openings of the combo box.
        /// </summary>
        private SymbolPicker symbolPicker;
        private FontSymbolPicker fontSymbolPicker;

        // only bother creating a command for an apply if the user
        //  actually did something
        private bool hasChanged = false;

        // offset to properly size the window
        private int frameHeight;

        // helps not to react to certain SelectedIndexChanged events
        //  when the change is set by the code rather than by the user
        private bool reactToChanges = true;


        /// <summary>
        /// The combo items are added in a fixed order. Indices 0 to 5 are the mark shapes, 6 is the
        /// font symbol and 7 is the symbol library. SelectCurrentSymbolType and the
        /// SelectedIndexChanged handler both depend on this order.
        /// </summary>
        public PointEditor(CommandHandler commandHandler) {
            InitializeComponent();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            this.commandHandler = commandHandler;

            // initialize the combobox items

            // put in the simple marker symbols first
            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboSquareMark"));
            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboCircleMark"));
            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboTriangleMark"));
            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboStarMark"));
            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboCrossMark"));
            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboXMark"));

            // The divider goes after the sixth mark item, index 5, to separate the mark shapes
            // from the two items that open a picker.
            comboBoxStyle.AddDividerUnderIndex(5);

            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboFontSymbol"));
            comboBoxStyle.Items.Add(LocalizedStrings.GetString("PointEditor.SymbolComboSymbolLibrary"));
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad (e);

            // This is the height of the title bar and borders, the gap between the window size and
            // its client area. SetUpForSymbol adds it so the window grows or shrinks with the
            // panels. Any call to SetUpForSymbol before load uses a frameHeight of 0, so the
            // layout is redone here.
            frameHeight = this.Size.Height - this.ClientRectangle.Height;
            SetUpForSymbol();
        }


        public VectorLayerDefinition Layer {
            set { symbolEditor.Layer = value; }
        }

        /// <summary>
        /// Keeps the caller's rule untouched and edits a clone instead, so Cancel needs no
        /// rollback. If the rule has no symbolization, a default one is edited but not attached to
        /// the clone until the caption bar's check box is turned on.
        /// </summary>
        public PointRule Rule {
            set {
        
                // keep reference to rule being edited
                oldRule = value;

                // unwire any old symbolization
                if(newSymbolization != null) {
                    // The handler on the previous symbolization must come off first. Otherwise
                    // edits to an object no longer shown would still set hasChanged.
                    newSymbolization.ModelChanged -= OnSymbolChanged;
                }

                // create clone of rule being edited
                newRule = oldRule.Clone() as PointRule;
                hasChanged = false;

                // create clone of symbol to base editing on
                if(newRule.PointSymbolization2D == null) {
                    newSymbolization = DefaultSymbolizations.DefaultPointSymbolization2D();
                }else {
                    newSymbolization = newRule.PointSymbolization2D;
                }
                // The caption bar's check box shows whether the rule has a symbolization. The same
                // check box attaches it or removes it from newRule.
                captionBarStyle.Checked = (newRule.PointSymbolization2D != null);

                symbolizationPreview.Object = newRule;
                
                // select appropriate symbol in combo box
                SelectCurrentSymbolType();

                // set up editors
                SetUpForSymbol();

                newSymbolization.ModelChanged += OnSymbolChanged;
            }
        }

        /// <summary>
        /// Turning off reactToChanges lets the code set SelectedIndex without opening a picker or
        /// replacing the symbol. If the symbol is null or of another type, the selection is left as
        /// it was. For example, a MarkSymbol whose Shape has enum value 2 selects index 2.
        /// </summary>
        private void SelectCurrentSymbolType() {
            reactToChanges = false;
            // scrub symbol type (which could be null at this point)
            if(newSymbolization.Symbol is W2DSymbolX) {
                // select the "Symbol library" item
                comboBoxStyle.SelectedIndex = comboBoxStyle.Items.Count -1;

            }else if(newSymbolization.Symbol is FontSymbol) {
                // select the "Font symbol" item
                comboBoxStyle.SelectedIndex = comboBoxStyle.Items.Count - 2;

            }else if(newSymbolization.Symbol is MarkSymbol) {
                comboBoxStyle.SelectedIndex = 
                    (int)(newSymbolization.Symbol as MarkSymbol).Shape;
            }
        
            reactToChanges = true;
        }
        
        /// <summary>
        /// Shows only the editor that matches the symbol type and sizes panelMiddle to the combo
        /// row plus the common editor plus that editor. For example, heights of 30, 100 and 80 give
        /// 210. The bottom panel then moves under it and the window height becomes frameHeight plus
        /// the bottom edge of panelBottom. For any other symbol type, the editor visibility stays
        /// as it was but the layout is still recomputed.
        /// </summary>
        private void SetUpForSymbol() {

            symbolEditor.Symbol = newSymbolization.Symbol;

            if (newSymbolization.Symbol is MarkSymbol) {
                markSymbolEditor.Symbol = 
                    newSymbolization.Symbol as MarkSymbol;
                markSymbolEditor.Visible = true;
                fontSymbolEditor.Visible = false;
                w2DSymbolEditor.Visible = false;
                panelMiddle.Height = panelSymbolType.Height + symbolEditor.Height + markSymbolEditor.Height;

            } else if (newSymbolization.Symbol is FontSymbol) {
                fontSymbolEditor.Symbol =
                    newSymbolization.Symbol as FontSymbol;
                markSymbolEditor.Visible = false;
                fontSymbolEditor.Visible = true;
                w2DSymbolEditor.Visible = false;
                panelMiddle.Height = panelSymbolType.Height + symbolEditor.Height + fontSymbolEditor.Height;

            } else if (newSymbolization.Symbol is W2DSymbolX) {
                w2DSymbolEditor.Symbol = 
                    newSymbolization.Symbol as W2DSymbolX;
                
                // hide symbol specifying controls
                markSymbolEditor.Visible = false;
                fontSymbolEditor.Visible = false;
                w2DSymbolEditor.Visible = true;
                panelMiddle.Height = panelSymbolType.Height + symbolEditor.Height + w2DSymbolEditor.Height;
            }

            panelBottom.Top = panelMiddle.Bottom;
            this.Height = frameHeight + panelBottom.Bottom;
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointEditor));
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.fontSymbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.FontSymbolEditor();
            this.markSymbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.MarkSymbolEditor();
            this.w2DSymbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.W2DSymbolEditor();
            this.symbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolEditor();
            this.panelSymbolType = new System.Windows.Forms.Panel();
            this.comboBoxStyle = new Autodesk.Gis.Forms.DividerComboBox();
            this.labelSymbol = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonReset = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.previewCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.cancelButton = new System.Windows.Forms.Button();
            this.symbolizationPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.panelTop = new System.Windows.Forms.Panel();
            this.captionBarStyle = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.panelMiddle.SuspendLayout();
            this.panelSymbolType.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.fontSymbolEditor);
            this.panelMiddle.Controls.Add(this.markSymbolEditor);
            this.panelMiddle.Controls.Add(this.w2DSymbolEditor);
            this.panelMiddle.Controls.Add(this.symbolEditor);
            this.panelMiddle.Controls.Add(this.panelSymbolType);
            resources.ApplyResources(this.panelMiddle, "panelMiddle");
            this.panelMiddle.Name = "panelMiddle";
            this.helpProvider.SetShowHelp(this.panelMiddle, ((bool)(resources.GetObject("panelMiddle.ShowHelp"))));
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
            // panelSymbolType
            // 
            this.panelSymbolType.Controls.Add(this.comboBoxStyle);
            this.panelSymbolType.Controls.Add(this.labelSymbol);
            resources.ApplyResources(this.panelSymbolType, "panelSymbolType");
            this.panelSymbolType.Name = "panelSymbolType";
            this.helpProvider.SetShowHelp(this.panelSymbolType, ((bool)(resources.GetObject("panelSymbolType.ShowHelp"))));
            this.panelSymbolType.TabStop = true;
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
            // labelSymbol
            // 
            resources.ApplyResources(this.labelSymbol, "labelSymbol");
            this.labelSymbol.Name = "labelSymbol";
            this.helpProvider.SetShowHelp(this.labelSymbol, ((bool)(resources.GetObject("labelSymbol.ShowHelp"))));
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonReset);
            this.panelBottom.Controls.Add(this.okButton);
            this.panelBottom.Controls.Add(this.previewCaptionBar);
            this.panelBottom.Controls.Add(this.cancelButton);
            this.panelBottom.Controls.Add(this.symbolizationPreview);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            this.helpProvider.SetShowHelp(this.panelBottom, ((bool)(resources.GetObject("panelBottom.ShowHelp"))));
            this.panelBottom.TabStop = true;
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // previewCaptionBar
            // 
            resources.ApplyResources(this.previewCaptionBar, "previewCaptionBar");
            this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.previewCaptionBar.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // symbolizationPreview
            // 
            resources.ApplyResources(this.symbolizationPreview, "symbolizationPreview");
            this.symbolizationPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.symbolizationPreview.Name = "symbolizationPreview";
            this.helpProvider.SetShowHelp(this.symbolizationPreview, ((bool)(resources.GetObject("symbolizationPreview.ShowHelp"))));
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.captionBarStyle);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            this.helpProvider.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
            // 
            // captionBarStyle
            // 
            resources.ApplyResources(this.captionBarStyle, "captionBarStyle");
            this.captionBarStyle.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarStyle.CheckBoxVisible = true;
            this.captionBarStyle.Checked = true;
            this.captionBarStyle.HelpButtonVisible = true;
            this.captionBarStyle.HelpKeyword = "HelpID_StyleEditor_PointEditor.htm";
            this.captionBarStyle.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarStyle.Name = "captionBarStyle";
            this.helpProvider.SetShowHelp(this.captionBarStyle, ((bool)(resources.GetObject("captionBarStyle.ShowHelp"))));
            this.captionBarStyle.CheckedChanged += new System.EventHandler(this.styleCaptionBar_CheckedChanged);
            // 
            // PointEditor
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelTop);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PointEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelMiddle.ResumeLayout(false);
            this.panelSymbolType.ResumeLayout(false);
            this.panelSymbolType.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing) {
            if(disposing) {
                // newSymbolization is only assigned together with newRule, so a non-null newRule
                // means there is a handler to remove.
                if(newRule != null) {
                    newSymbolization.ModelChanged -= OnSymbolChanged;
                }
            }

            base.Dispose (disposing);
        }

        /// <summary>
        /// newSymbolization is kept while the box is unchecked, so checking it again restores the
        /// earlier edits. Both changes count as a modification for OK.
        /// </summary>
        private void styleCaptionBar_CheckedChanged(object sender, EventArgs e) {
            panelMiddle.Enabled = captionBarStyle.Checked;
            if(captionBarStyle.Checked) {
                newRule.PointSymbolization2D = newSymbolization;
            }else {
                newRule.PointSymbolization2D = null;
            }
            hasChanged = true;
        }

        /// <summary>
        /// Replaces the edited symbolization with a fresh default. It is attached to the rule only
        /// if the rule currently has one, so an unchecked caption bar stays unchecked. The handler
        /// is moved from the old object to the new one.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e) {
            // Unwire symbol for this rule
            newSymbolization.ModelChanged -= OnSymbolChanged;

            newSymbolization = 
                DefaultSymbolizations.DefaultPointSymbolization2D();

            // re-wire
            if(newRule.PointSymbolization2D != null) {
                newRule.PointSymbolization2D = newSymbolization;
            }

            SelectCurrentSymbolType();
            SetUpForSymbol();

            // rewire symbol
            newSymbolization.ModelChanged += OnSymbolChanged;
            hasChanged = true;
        }

        /// <summary>
        /// Nothing is committed unless hasChanged is set. The command gets the caller's rule, not
        /// the clone, and receives null if the symbolization was unchecked, which removes it from
        /// the rule.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {
            if (hasChanged) {
                commandHandler.AddCommand(new ApplyPointSymbolizationCommand(
                                              oldRule, newRule.PointSymbolization2D));
            }

            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void OnSymbolChanged(object sender, EventArgs e) {
            this.hasChanged = true;
        }

        /// <summary>
        /// Skips changes made by SelectCurrentSymbolType. The last two items open a modal picker
        /// and the others choose a mark shape. SetUpForSymbol always runs afterwards, so the
        /// visible editor matches the symbol even after a cancelled picker.
        /// </summary>
        private void comboBoxStyle_SelectedIndexChanged(object sender, EventArgs e) {
            
            if (!reactToChanges) {
                return;
            }
            
            if (comboBoxStyle.SelectedIndex == (comboBoxStyle.Items.Count - 1)) {
                // pick symbol library
                if (symbolPicker == null) {
                    symbolPicker = new SymbolPicker();
                }

                W2DSymbolX originalSymbol = newSymbolization.Symbol as W2DSymbolX;
                // Opens the picker on the current library entry when the symbol is already a
                // library symbol.
                if (originalSymbol != null) {
                    // existing values
                    symbolPicker.SymbolLibrary = originalSymbol.W2DSymbol.ResourceId;
                    symbolPicker.SymbolName = originalSymbol.W2DSymbol.LibraryItemName;
                }

                if(symbolPicker.ShowDialog() == DialogResult.OK) {
                    // A new library symbol is created only when the type changes. Otherwise the
                    // existing one is updated in place.
                    if (originalSymbol == null) {
                        // different type, new instance            
                        originalSymbol = new W2DSymbolX();

                        // copy over genuine symbol properties
                        CopyBasicSymbolProperties(newSymbolization.Symbol, originalSymbol);

                        newSymbolization.Symbol = originalSymbol;
                    }

                    // apply changes
                    originalSymbol.W2DSymbol.ResourceId = symbolPicker.SymbolLibrary;
                    originalSymbol.W2DSymbol.LibraryItemName = symbolPicker.SymbolName;   
                }else {
                    // Cancelling the picker moves the combo back to the item for the symbol's
                    // current type.
                    SelectCurrentSymbolType();
                }

                 
            }else if(comboBoxStyle.SelectedIndex == (comboBoxStyle.Items.Count -2)) {
                // pick font symbol
                if (fontSymbolPicker == null) {
                    fontSymbolPicker = new FontSymbolPicker();
                }

                FontSymbol originalSymbol = newSymbolization.Symbol as FontSymbol;
                if(originalSymbol != null) {
                    // existing values
                    fontSymbolPicker.FontName = originalSymbol.FontName;  
                    // The picker holds a single char, so only the first character of the stored
                    // string is shown. On OK it is written back as a one-character string.
                    fontSymbolPicker.Character = originalSymbol.Character.ToCharArray()[0]; 
                }

                if(fontSymbolPicker.ShowDialog() == DialogResult.OK) {
                    if(originalSymbol == null) {
                        // different type, new instance
                        originalSymbol = new FontSymbol();

                        // copy over genuine symbol properties
                        CopyBasicSymbolProperties(newSymbolization.Symbol, originalSymbol);

                        newSymbolization.Symbol = originalSymbol;
                    }

                    // apply changes
                    originalSymbol.FontName = fontSymbolPicker.FontName;
                    originalSymbol.Character = fontSymbolPicker.Character.ToString();

                }else {
                    SelectCurrentSymbolType();
                }

            }else {
                // The item index is cast directly to Shape, so the first six combo items must stay
                // in the same order as the Shape values.
                Shape newShape = (Shape)comboBoxStyle.SelectedIndex;

                // it's one of the 6 mark shapes
                if(newSymbolization.Symbol is MarkSymbol) {
                    // same type, as before
                    (newSymbolization.Symbol as MarkSymbol).Shape = newShape;
                }else {
                    // different type, new instance
                    MarkSymbol symbol = new MarkSymbol();
                    symbol.Shape = newShape;

                    // copy over genuine symbol properties
                    CopyBasicSymbolProperties(newSymbolization.Symbol, symbol);

                    // A mark symbol created from a font or library symbol starts with a new
                    // default Fill and Stroke, because those symbols have none to copy.
                    symbol.Fill = new Fill();
                    symbol.Edge = new Stroke();

                    newSymbolization.Symbol = symbol;
                }
            }

            SetUpForSymbol();
        }

        /// <summary>
        /// Copies the eight properties that all symbol types share, so size, unit, aspect,
        /// insertion point and rotation survive a switch between mark, font and library symbols.
        /// </summary>
        private void CopyBasicSymbolProperties(Symbol from, Symbol to) {
            to.SizeContext = from.SizeContext;
            to.Unit = from.Unit;
            to.SizeX = from.SizeX;
            to.SizeY = from.SizeY;
            to.MaintainAspect = from.MaintainAspect;
            to.InsertionPointX = from.InsertionPointX;
            to.InsertionPointY = from.InsertionPointY;
            to.Rotation = from.Rotation;
        }


        
        /// <summary>
        /// Stores clones of the rule's symbolization before the change and of the new one. Later
        /// edits to the dialog's objects therefore cannot alter what undo or redo restores.
        /// </summary>
        public class ApplyPointSymbolizationCommand : Command.Command {
            PointRule rule;
            PointSymbolization2D original;
            PointSymbolization2D changed;

            public ApplyPointSymbolizationCommand(PointRule rule, PointSymbolization2D changed) : 
                                                  base(LocalizedStrings.GetString("PointEditor.ApplySymbolization")) {
                this.rule = rule;

                if(rule.PointSymbolization2D == null) {
                    original = null;
                }else {
                    // The original is copied when the command is built, not when Execute runs. So
                    // the command should be built just before the rule is changed.
                    original = rule.PointSymbolization2D.Clone() as PointSymbolization2D;
                }
                if(changed == null) {
                    this.changed = null;
                }else {
                    this.changed = changed.Clone() as PointSymbolization2D;
                }
            }

            public override void Execute() {
                base.Execute ();
                if (changed == null) {
                    rule.PointSymbolization2D = null;
                }else {
                    // Assigns a fresh clone on each Execute so the rule never shares an instance
                    // with the stored copy. Redo after undo then reapplies the same values.
                    rule.PointSymbolization2D = changed.Clone() as PointSymbolization2D;
                }
            }

            /// <summary>
            /// Restores the symbolization held before the command, including null, which removes
            /// the symbolization from the rule.
            /// </summary>
            public override void Undo() {
                base.Undo ();
                if (original == null) {
                    rule.PointSymbolization2D = null;
                }else {
                    rule.PointSymbolization2D = original.Clone() as PointSymbolization2D;
                }
            }
        }
    }
}
