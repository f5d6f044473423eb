/*
 * Lets the user browse an installed font's glyphs, choose a style, symbol colour and background,
 * and select glyphs to load as symbols. LoadFontsDialog holds the option controls, and each change
 * is pushed into a FontGlyphListBox, which rebuilds or redraws its items. When the font or style
 * changes, FontGlyphListBox.SetFont asks GDI which Unicode ranges the font covers and fills the
 * list with one ushort code point per supported character. Owner drawing then renders each code
 * point in the chosen font and colours. After the dialog returns OK, callers read the selection
 * through GetSelectedGlyphs or GlyphListBox.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Text;

namespace Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
{
    /// <summary>
    /// Dialog for choosing font glyphs to load as symbols.
    /// </summary>
    public class LoadFontsDialog : System.Windows.Forms.Form
    {
        private StudioCaptionBar captionBar1;
        private System.Windows.Forms.Button ok_button;
        private System.Windows.Forms.Button cancel_button;
        private System.Windows.Forms.Label font_label;
        private System.Windows.Forms.Label format_label;
        private System.Windows.Forms.ComboBox font_comboBox;
        private System.Windows.Forms.Label symbolColor_label;
        private System.Windows.Forms.Label backgroundStyle_label;
        private System.Windows.Forms.Label backgroundColor_label;
        private ColorComboBox symbol_colorComboBox;
        private ColorComboBox background_colorComboBox;
        private System.Windows.Forms.ComboBox backgroundStyle_comboBox;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBarButton bold_toolBarButton;
        private System.Windows.Forms.ToolBarButton italic_toolBarButton;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolBar format_toolBar;

        /// <summary>
        /// Renders the glyphs and holds the multi-select selection that GetSelectedGlyphs returns;
        /// the option handlers below push font, colour and background changes into it.
        /// </summary>
        private FontGlyphListBox fontGlyphListBox1;

        /// <summary>
        /// The current user selected font style
        /// </summary>
        private System.Drawing.FontStyle fontStyle;
        private System.Windows.Forms.HelpProvider helpProvider;

        /// <summary>
        /// The current listbox index that the mouse was pressed 
        /// </summary>
        private int listBoxMouseDownIndex = -1;
        /// <summary>
        /// The font combo is filled first so that fontStyle is set by UpdateFormatToolbar before
        /// the glyph list is loaded; the colour and style setups only restyle that list afterwards.
        /// </summary>
        public LoadFontsDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            format_toolBar.ButtonSize = new System.Drawing.Size(0,0);

            //
            // Initialization
            //
            this.InitializeFontComboBox();
            // Setting this combo's Text raises backgroundStyle_comboBox_SelectedIndexChanged, so
            // the background colour combo starts disabled and the glyph background starts
            // transparent.
            this.InitializeBackgroundStyleComboBox();
            this.InitializeFontColorComboBox();
            this.InitializeBackgroungColorComboBox();
            
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBar1.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns imageList1, which was created with it in InitializeComponent, so
                // disposing it also frees the toolbar images.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadFontsDialog));
            this.captionBar1 = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.font_label = new System.Windows.Forms.Label();
            this.format_label = new System.Windows.Forms.Label();
            this.symbolColor_label = new System.Windows.Forms.Label();
            this.font_comboBox = new System.Windows.Forms.ComboBox();
            this.backgroundStyle_label = new System.Windows.Forms.Label();
            this.backgroundColor_label = new System.Windows.Forms.Label();
            this.symbol_colorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.background_colorComboBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.backgroundStyle_comboBox = new System.Windows.Forms.ComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.format_toolBar = new System.Windows.Forms.ToolBar();
            this.bold_toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.italic_toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.fontGlyphListBox1 = new Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor.FontGlyphListBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // captionBar1
            // 
            resources.ApplyResources(this.captionBar1, "captionBar1");
            this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar1.CheckBoxVisible = true;
            this.captionBar1.HelpButtonVisible = true;
            this.captionBar1.HelpKeyword = "HelpID_SymbolLibraryEditor_LoadFontsDialog.htm";
            this.captionBar1.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBar1.Name = "captionBar1";
            this.helpProvider.SetShowHelp(this.captionBar1, ((bool)(resources.GetObject("captionBar1.ShowHelp"))));
            // 
            // ok_button
            // 
            resources.ApplyResources(this.ok_button, "ok_button");
            this.ok_button.Name = "ok_button";
            this.helpProvider.SetShowHelp(this.ok_button, ((bool)(resources.GetObject("ok_button.ShowHelp"))));
            this.ok_button.Click += new System.EventHandler(this.ok_button_Click);
            // 
            // cancel_button
            // 
            resources.ApplyResources(this.cancel_button, "cancel_button");
            this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_button.Name = "cancel_button";
            this.helpProvider.SetShowHelp(this.cancel_button, ((bool)(resources.GetObject("cancel_button.ShowHelp"))));
            this.cancel_button.Click += new System.EventHandler(this.cancel_button_Click);
            // 
            // font_label
            // 
            resources.ApplyResources(this.font_label, "font_label");
            this.font_label.Name = "font_label";
            this.helpProvider.SetShowHelp(this.font_label, ((bool)(resources.GetObject("font_label.ShowHelp"))));
            // 
            // format_label
            // 
            resources.ApplyResources(this.format_label, "format_label");
            this.format_label.Name = "format_label";
            this.helpProvider.SetShowHelp(this.format_label, ((bool)(resources.GetObject("format_label.ShowHelp"))));
            // 
            // symbolColor_label
            // 
            resources.ApplyResources(this.symbolColor_label, "symbolColor_label");
            this.symbolColor_label.Name = "symbolColor_label";
            this.helpProvider.SetShowHelp(this.symbolColor_label, ((bool)(resources.GetObject("symbolColor_label.ShowHelp"))));
            // 
            // font_comboBox
            // 
            this.font_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.font_comboBox, "font_comboBox");
            this.font_comboBox.Name = "font_comboBox";
            this.helpProvider.SetShowHelp(this.font_comboBox, ((bool)(resources.GetObject("font_comboBox.ShowHelp"))));
            this.font_comboBox.SelectedIndexChanged += new System.EventHandler(this.font_comboBox_SelectedIndexChanged);
            // 
            // backgroundStyle_label
            // 
            resources.ApplyResources(this.backgroundStyle_label, "backgroundStyle_label");
            this.backgroundStyle_label.Name = "backgroundStyle_label";
            this.helpProvider.SetShowHelp(this.backgroundStyle_label, ((bool)(resources.GetObject("backgroundStyle_label.ShowHelp"))));
            // 
            // backgroundColor_label
            // 
            resources.ApplyResources(this.backgroundColor_label, "backgroundColor_label");
            this.backgroundColor_label.Name = "backgroundColor_label";
            this.helpProvider.SetShowHelp(this.backgroundColor_label, ((bool)(resources.GetObject("backgroundColor_label.ShowHelp"))));
            // 
            // symbol_colorComboBox
            // 
            this.symbol_colorComboBox.Color = System.Drawing.Color.Empty;
            resources.ApplyResources(this.symbol_colorComboBox, "symbol_colorComboBox");
            this.symbol_colorComboBox.Name = "symbol_colorComboBox";
            this.symbol_colorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.symbol_colorComboBox, ((bool)(resources.GetObject("symbol_colorComboBox.ShowHelp"))));
            this.symbol_colorComboBox.ShowTransparent = false;
            this.symbol_colorComboBox.Tooltip = "";
            this.symbol_colorComboBox.SelectedIndexChanged += new System.EventHandler(this.symbol_colorComboBox_SelectedIndexChanged);
            // 
            // background_colorComboBox
            // 
            this.background_colorComboBox.Color = System.Drawing.Color.Empty;
            resources.ApplyResources(this.background_colorComboBox, "background_colorComboBox");
            this.background_colorComboBox.Name = "background_colorComboBox";
            this.background_colorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.background_colorComboBox, ((bool)(resources.GetObject("background_colorComboBox.ShowHelp"))));
            this.background_colorComboBox.ShowTransparent = false;
            this.background_colorComboBox.Tooltip = "";
            this.background_colorComboBox.SelectedIndexChanged += new System.EventHandler(this.background_colorComboBox_SelectedIndexChanged);
            // 
            // backgroundStyle_comboBox
            // 
            this.backgroundStyle_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.backgroundStyle_comboBox, "backgroundStyle_comboBox");
            this.backgroundStyle_comboBox.Name = "backgroundStyle_comboBox";
            this.helpProvider.SetShowHelp(this.backgroundStyle_comboBox, ((bool)(resources.GetObject("backgroundStyle_comboBox.ShowHelp"))));
            this.backgroundStyle_comboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundStyle_comboBox_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            // 
            // format_toolBar
            // 
            resources.ApplyResources(this.format_toolBar, "format_toolBar");
            this.format_toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.bold_toolBarButton,
            this.italic_toolBarButton});
            this.format_toolBar.Divider = false;
            this.format_toolBar.ImageList = this.imageList1;
            this.format_toolBar.Name = "format_toolBar";
            this.helpProvider.SetShowHelp(this.format_toolBar, ((bool)(resources.GetObject("format_toolBar.ShowHelp"))));
            this.format_toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.format_toolBar_ButtonClick);
            // 
            // bold_toolBarButton
            // 
            resources.ApplyResources(this.bold_toolBarButton, "bold_toolBarButton");
            // 
            // italic_toolBarButton
            // 
            resources.ApplyResources(this.italic_toolBarButton, "italic_toolBarButton");
            // 
            // fontGlyphListBox1
            // 
            resources.ApplyResources(this.fontGlyphListBox1, "fontGlyphListBox1");
            this.fontGlyphListBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.fontGlyphListBox1.GlyphBackgroundColor = System.Drawing.Color.White;
            this.fontGlyphListBox1.GlyphFontColor = System.Drawing.Color.Black;
            this.fontGlyphListBox1.Items.AddRange(new object[] {
            resources.GetObject("fontGlyphListBox1.Items"),
            resources.GetObject("fontGlyphListBox1.Items1"),
            resources.GetObject("fontGlyphListBox1.Items2"),
            resources.GetObject("fontGlyphListBox1.Items3"),
            resources.GetObject("fontGlyphListBox1.Items4"),
            resources.GetObject("fontGlyphListBox1.Items5"),
            resources.GetObject("fontGlyphListBox1.Items6")});
            this.fontGlyphListBox1.MultiColumn = true;
            this.fontGlyphListBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.fontGlyphListBox1.Name = "fontGlyphListBox1";
            this.helpProvider.SetShowHelp(this.fontGlyphListBox1, ((bool)(resources.GetObject("fontGlyphListBox1.ShowHelp"))));
            this.fontGlyphListBox1.DoubleClick += new System.EventHandler(this.fontGlyphListBox1_DoubleClick);
            this.fontGlyphListBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fontGlyphListBox1_MouseDown);
            // 
            // LoadFontsDialog
            // 
            this.AcceptButton = this.ok_button;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel_button;
            this.Controls.Add(this.fontGlyphListBox1);
            this.Controls.Add(this.format_toolBar);
            this.Controls.Add(this.backgroundStyle_comboBox);
            this.Controls.Add(this.background_colorComboBox);
            this.Controls.Add(this.symbol_colorComboBox);
            this.Controls.Add(this.backgroundColor_label);
            this.Controls.Add(this.backgroundStyle_label);
            this.Controls.Add(this.font_comboBox);
            this.Controls.Add(this.symbolColor_label);
            this.Controls.Add(this.format_label);
            this.Controls.Add(this.font_label);
            this.Controls.Add(this.cancel_button);
            this.Controls.Add(this.ok_button);
            this.Controls.Add(this.captionBar1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoadFontsDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void ok_button_Click(object sender, System.EventArgs e)
        {
            // Double-clicking a glyph also ends here through fontGlyphListBox1_DoubleClick, so
            // both paths return OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void cancel_button_Click(object sender, System.EventArgs e)
        {
            // cancel_button is also the form's CancelButton with DialogResult Cancel, so Escape
            // produces the same result.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Initializes the font family combobox
        /// </summary>
        private void InitializeFontComboBox()
        {
            this.font_comboBox.Text = string.Empty;
            this.font_comboBox.Items.Clear();
            // Each installed family name becomes one entry, in the order the collection lists
            // them.
            InstalledFontCollection fonts = new InstalledFontCollection();
            foreach (System.Drawing.FontFamily family in fonts.Families)
            {
                this.font_comboBox.Items.Add(family.Name);
            }
            // Assigning index 0 raises font_comboBox_SelectedIndexChanged, which already updates
            // the toolbar and loads the glyphs; the calls below then repeat that work for the same
            // font.
            this.font_comboBox.SelectedIndex = 0;
            UpdateFormatToolbar();
            
            this.fontGlyphListBox1.SetFont(this.font_comboBox.Text, this.fontStyle) ;
            this.fontGlyphListBox1.Refresh();
        }

        /// <summary>
        /// Initializes the background style combobox
        /// </summary>
        private void InitializeBackgroundStyleComboBox()
        {
            this.backgroundStyle_comboBox.Items.Clear();
            // Items hold localized text, and later code compares that text against these same
            // localized strings to decide the mode, so the keys must match everywhere.
            this.backgroundStyle_comboBox.Items.Add(LocalizedStrings.GetString("SymbolLibraryEditor.Opaque"));
            this.backgroundStyle_comboBox.Items.Add(LocalizedStrings.GetString("SymbolLibraryEditor.Transparent"));
            this.backgroundStyle_comboBox.Text = LocalizedStrings.GetString("SymbolLibraryEditor.Transparent");
        }

        /// <summary>
        /// Initializes the font color combobox 
        /// </summary>
        private void InitializeFontColorComboBox()
        {
            // This colour is only copied into the glyph list when
            // symbol_colorComboBox_SelectedIndexChanged runs; the list sets its own default of
            // black in Initialize.
            this.symbol_colorComboBox.Color = System.Drawing.Color.Black; 
        }

        /// <summary>
        /// Initializes the background color combobox 
        /// </summary>
        private void InitializeBackgroungColorComboBox()
        {
            this.background_colorComboBox.Color = System.Drawing.Color.White;
        }
        
        /// <summary>
        /// Returns the current user selected font family
        /// </summary>
        /// <returns>FontFamily</returns>
        private System.Drawing.FontFamily GetCurrentFontFamily()
        {
            System.Drawing.FontFamily result = null;
            // SelectedIndex is -1 when nothing is chosen, and then null is returned. Callers must
            // check for it.
            if (this.font_comboBox.SelectedIndex >= 0)
            {
                result = new System.Drawing.FontFamily(this.font_comboBox.Text);
                
            }
            return result;
        }

        /// <summary>
        /// Updates the toolbar dependant on the current user selected font family
        /// </summary>
        private void UpdateFormatToolbar()
        {   
            // A null family means no font is selected, and then the buttons and fontStyle are left
            // unchanged.
            System.Drawing.FontFamily family = GetCurrentFontFamily();
            if (family != null)
            {
                // The style is reset to plain with both buttons up. The first style the family
                // supports, tested in the order Regular, Bold, Italic, then becomes the starting
                // style.
                bool available = false;

                // initialize the font style to regular
                this.fontStyle = FontStyle.Regular;
                
                // turn off the toolbar buttons
                this.bold_toolBarButton.Pushed = false;
                this.italic_toolBarButton.Pushed = false;
                
                // check to see if the regular style is avaiable
                if (family.IsStyleAvailable(FontStyle.Regular))
                {
                    this.fontStyle = FontStyle.Regular; 
                    available = true;
                }
                
                // check to see if the bold style is avaiable
                this.bold_toolBarButton.Enabled = family.IsStyleAvailable(FontStyle.Bold) && family.IsStyleAvailable(FontStyle.Regular);
                // Bold can only be toggled when the family also has Regular, because toggling off
                // must give a usable style. For a bold-only family the button is disabled but
                // shown pushed, and fontStyle becomes Bold.
                if (!available && family.IsStyleAvailable(FontStyle.Bold))
                {
                    this.fontStyle = FontStyle.Bold;
                    this.bold_toolBarButton.Pushed = true;
                    available = true;
                }
               
                // check to see if the italic style is avaiable
                this.italic_toolBarButton.Enabled = family.IsStyleAvailable(FontStyle.Italic) && family.IsStyleAvailable(FontStyle.Regular);
                // The same rule applies to italic. A family with only Italic gets fontStyle
                // Italic, a pushed but disabled button, and Bold stays off. If none of the three
                // styles exist, fontStyle stays Regular.
                if (!available && family.IsStyleAvailable(FontStyle.Italic))
                {
                    this.fontStyle = FontStyle.Italic;
                    this.italic_toolBarButton.Pushed = true;
                    available = true;
                }
            }
        }

        /// <summary>
        /// Event handler for font combo box seleced item changed
        /// </summary>
        private void font_comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The toolbar update must come first because SetFont reads the fontStyle it resets for
            // the new family.
            UpdateFormatToolbar();
            this.fontGlyphListBox1.SetFont(this.font_comboBox.Text, this.fontStyle);
            this.fontGlyphListBox1.Refresh();
        }

        /// <summary>
        /// Event handler for the toolbar button clicked
        /// </summary>
        private void format_toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Button state and the style flag are flipped together so they stay in step, for
            // example Regular with Bold pressed gives Bold, and pressing Italic next gives Bold |
            // Italic.
            if (e.Button == this.bold_toolBarButton)
            {
                this.bold_toolBarButton.Pushed = !this.bold_toolBarButton.Pushed;
                this.fontStyle ^= System.Drawing.FontStyle.Bold;
            }
            else if (e.Button == this.italic_toolBarButton)
            {
                this.italic_toolBarButton.Pushed = !this.italic_toolBarButton.Pushed;
                this.fontStyle ^= System.Drawing.FontStyle.Italic; 
            }
            // SetFont rebuilds the whole item list, because a different style can cover different
            // Unicode ranges; the earlier selection is replaced by the first glyph.
            this.fontGlyphListBox1.SetFont(this.font_comboBox.Text, this.fontStyle) ;
            this.fontGlyphListBox1.Refresh();
        }
        /// <summary>
        /// Event handler for background style combobox selected item changed
        /// </summary>
        private void backgroundStyle_comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A background colour can only be picked in Opaque mode; the style text is also passed
            // on so the list's GlyphBackgroundMode follows it.
            this.background_colorComboBox.Enabled = this.backgroundStyle_comboBox.Text == LocalizedStrings.GetString("SymbolLibraryEditor.Opaque");
            this.fontGlyphListBox1.GlyphBackgroundStyle = this.backgroundStyle_comboBox.Text;
            // Transparent stores Color.Transparent as the glyph background, and Opaque restores
            // whatever colour the colour combo currently shows.
            if (this.backgroundStyle_comboBox.Text == LocalizedStrings.GetString("SymbolLibraryEditor.Transparent"))
            {
                this.fontGlyphListBox1.GlyphBackgroundColor = System.Drawing.Color.Transparent;
            }
            else
            {
                this.fontGlyphListBox1.GlyphBackgroundColor = this.background_colorComboBox.Color;
            }
            this.fontGlyphListBox1.Refresh();
        }

        /// <summary>
        /// Event handler for symbol color combobox selected item changed
        /// </summary>
        private void symbol_colorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only a repaint is needed, since colour does not change which glyphs are listed.
            this.fontGlyphListBox1.GlyphFontColor = this.symbol_colorComboBox.Color;
            this.fontGlyphListBox1.Refresh();
        }

        /// <summary>
        /// Event handler for background color combobox selected item changed
        /// </summary>
        private void background_colorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // This stores the colour even though the combo is only enabled in Opaque mode;
            // OnDrawItem ignores it while the mode is transparent.
            this.fontGlyphListBox1.GlyphBackgroundColor = this.background_colorComboBox.Color;
            this.fontGlyphListBox1.Refresh();
        }

        /// <summary>
        /// Returns the list's live selection collection, whose items are the boxed ushort code
        /// points added by SetFont.
        /// </summary>
        public ListBox.SelectedObjectCollection GetSelectedGlyphs()
        {
            return this.fontGlyphListBox1.SelectedItems;
        }

        private void fontGlyphListBox1_DoubleClick(object sender, System.EventArgs e)
        {
            // A double click on empty space leaves the mouse-down index at -1, so only a double
            // click that began on a glyph accepts the dialog.
            if (listBoxMouseDownIndex >= 0)
            {
                this.ok_button_Click(sender, e);
            }
        }

        private void fontGlyphListBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // IndexFromPoint returns -1 when the point is not over an item, and DoubleClick reads
            // that value.
            this.listBoxMouseDownIndex = ((ListBox)sender).IndexFromPoint(e.X, e.Y);
        }

        /// <summary>
        /// Gives callers the glyph list itself, for example to read GlyphFont or the colours chosen
        /// for the selected glyphs.
        /// </summary>
        public Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor.FontGlyphListBox GlyphListBox
        {
            get
            {
                return this.fontGlyphListBox1;
            }
        }
    }

    /// <summary>
    /// Owner-drawn list box showing the glyphs of a font.
    /// </summary>
    [ToolboxItem(false)]
    public class FontGlyphListBox : System.Windows.Forms.ListBox
    {
        /// <summary>
        /// Win32 GDI and user32 imports used to query font coverage through a device context and to
        /// measure text.
        /// </summary>
        [DllImport("Gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("Gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern int GetFontUnicodeRanges(IntPtr hdc, 
                                                     IntPtr lpgs);

        /// <summary>
        /// Receives the width and height filled in by GetTextExtentPoint32.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SIZE
        {
            public int cx;
            public int cy;
        }

        [DllImport("gdi32.dll")]
        public static extern int GetTextExtentPoint32(IntPtr hdc,
                string str, int len, ref SIZE size);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        /// <summary>
        /// Font used for drawing glyphs; SetFont replaces it, and until then it is the control's
        /// own Font.
        /// </summary>
        private System.Drawing.Font glyphFont;
        private System.Drawing.Color glyphFontColor;
        private System.Drawing.Color glyphBackgroundColor;
        private string glyphBackgroundStyle;
        /// <summary>
        /// Sample glyph size, passed to the Font constructor, whose default unit is points.
        /// </summary>
        private const int SAMPLE_SIZE = 15;

        /// <summary>
        /// Values returned by GlyphBackgroundMode; OnDrawItem compares against TRANSPARENT_MODE
        /// only.
        /// </summary>
        private const int TRANSPARENT_MODE = 0;
        private const int OPAQUE_MODE = 1;

        /// <summary>
        /// The tool tip for the item under the mouse
        /// </summary>
        private ToolTip toolTip = new ToolTip();

        /// <summary>
        /// The last index that the mouse moved over
        /// </summary>
        private int lastIndex = -1;


        /// <summary>
        /// Constructor.
        /// </summary>
        public FontGlyphListBox()
        {
            // Initialize is virtual and runs from the constructor, so an override runs before the
            // derived class's own constructor body.
            this.Initialize();
            this.Show();
        }
        protected virtual void Initialize() 
        {
            glyphFont = this.Font;
            glyphFontColor = System.Drawing.Color.Black;
            glyphBackgroundColor = System.Drawing.Color.White;
            // Background style is kept as localized display text and later mapped to a mode by
            // GlyphBackgroundMode.
            glyphBackgroundStyle = LocalizedStrings.GetString("SymbolLibraryEditor.Transparent");
            //
            // Initialization
            //
            this.toolTip.InitialDelay = 500;
            // Delays are in milliseconds: the tip shows after half a second and hides after three
            // seconds.
            this.toolTip.ReshowDelay = 500;
            this.toolTip.AutoPopDelay = 3000;
            this.toolTip.Active = true;
        }
        /// <summary>
        /// This method enables a drawing code to specify how owner-drawn items in an
        /// owner-drawn list box are drawn.For more information please see http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dnwinforms/html/winformsmanforms.asp
        /// </summary>
        /// <param name="e">A System.Windows.Forms.DrawItemEventArgs object that contains
        /// the information that is needed to paint the item</param>
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // draw the glyph
            if (e.Index >= 0)
            {
                Brush backgroundBrush;
                Brush foregroundBrush;

                // Records that the system highlight brushes are used. Those are shared and must
                // not be disposed, unlike the brushes created in the else branch.
                bool defaultBackgroundColor = false;

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    defaultBackgroundColor = true;
                    backgroundBrush = SystemBrushes.Highlight;
                    foregroundBrush = SystemBrushes.HighlightText;
                }
                else
                {
                    // In transparent mode the cell is painted with the window colour, so a
                    // transparent background shows as the normal list colour.
                    if (this.GlyphBackgroundMode == TRANSPARENT_MODE)
                    {
                        backgroundBrush = new SolidBrush(SystemColors.Window);
                    }
                    else
                    {
                        backgroundBrush = new SolidBrush(this.glyphBackgroundColor);
                        
                    }
                    foregroundBrush = new SolidBrush(this.glyphFontColor);
                }

                // Items must be boxed ushort values, as SetFont adds them, because unboxing to
                // ushort fails for any other type. For example 65 draws as the character A.
                char unicode = (char)((ushort)this.Items[e.Index]);
                string glyph = new string(unicode, 1);
                // background
                e.Graphics.FillRectangle(backgroundBrush, e.Bounds);

                // glyph
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                // The text box is moved 5 pixels down and made 5 pixels narrower and shorter than
                // the cell, and the glyph is centred horizontally in it.
                Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y + 5, e.Bounds.Width - 5, e.Bounds.Height - 5);
                e.Graphics.DrawString(glyph, this.glyphFont, foregroundBrush, r, sf);

                // The focused item gets the focus rectangle drawn over the glyph.
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    e.DrawFocusRectangle();
                }

                // Only the brushes created for this item are disposed; the system highlight
                // brushes stay alive.
                if(!defaultBackgroundColor)
                {
                    backgroundBrush.Dispose();
                    foregroundBrush.Dispose();
                }

            }
        }
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // IndexFromPoint gives -1 off the items, and lastIndex keeps the tooltip from being
            // reset while the mouse stays on one item.
            int index = IndexFromPoint(e.X,e.Y);
            
            if ( (index!=-1) && (lastIndex!=index) )
            {
                // An item's text is its decimal code point, so hovering over A shows 65.
                string displayText = this.Items[index].ToString();
                IntPtr hdc = GetDC(this.Handle);
                SIZE size =new SIZE();
                size.cx = 0;
                size.cy = 0;
                GetTextExtentPoint32(hdc, displayText, displayText.Length, ref size);
                ReleaseDC(this.Handle, hdc);

                // One ToolTip serves the whole control, so its text is swapped for each item the
                // mouse reaches.
                toolTip.SetToolTip(this, displayText);
                lastIndex = index;
            }
        }

        private System.Drawing.Font CreateFont(string fontName, FontStyle fontStyle)
        {
            // Each call makes a new Font object of SAMPLE_SIZE points in the given family and
            // style.
            System.Drawing.Font fnt = new System.Drawing.Font(fontName, SAMPLE_SIZE, fontStyle);
            return fnt;
        }
        public void SetFont(string fontName, FontStyle fontStyle)
        {
            this.glyphFont = CreateFont(fontName, fontStyle);
            // A temporary Label supplies a Graphics and device context where the font can be
            // selected and queried.
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.Font = this.glyphFont;
            
            Graphics g = label.CreateGraphics();
            IntPtr hdc = g.GetHdc();
            // ToHfont creates a GDI font handle, which is selected into the device context so
            // GetFontUnicodeRanges reports on this font.
            IntPtr hFont = label.Font.ToHfont();
            IntPtr hOldFont = SelectObject(hdc, hFont);

            // Called first with a null buffer, GetFontUnicodeRanges returns the byte size of the
            // GLYPHSET it needs. The second call fills an unmanaged buffer of exactly that size.
            int bufferSize = GetFontUnicodeRanges(hdc, new IntPtr(0));
            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);
            GetFontUnicodeRanges(hdc, buffer);

            // GLYPHSET begins with cbThis, flAccel and cGlyphsSupported, four bytes each, so
            // cRanges is at offset 12. The WCRANGE array starts at offset 16, with four bytes per
            // range.
            int rangeCount = Marshal.ReadInt32(buffer, 12);
            this.Items.Clear();
            for (int i = 0; i < rangeCount; ++i )
            {
                int index = Marshal.ReadInt32(buffer, 16 + i * 4);

                // Each WCRANGE packs wcLow in the low word and cGlyphs in the high word. For
                // example 0x005E0020 gives first 0x20 and range 94, and the loop below
                // adds 0x20 through 0x7D, which is 94 values.
                ushort range = (ushort)(index >> 16);
                ushort first = (ushort)(index & 0xffff);
                // Code points are added range by range in the order GDI reports them, so item
                // indexes follow that order.
                for (int unicode = first; unicode < (first + range); ++unicode)
                {
                    this.Items.Add((ushort)unicode);
                    
                }
            }
            // The first glyph becomes the selection, which replaces any earlier selection after a
            // font or style change.
            this.SelectedItem = this.Items[0];
            Marshal.FreeHGlobal(buffer);
            // The old font must be selected back before the GDI font is deleted, and the HDC must
            // be released before the Graphics is disposed.
            SelectObject(hdc, hOldFont);
            DeleteObject(hFont);
            g.ReleaseHdc(hdc);
            g.Dispose();
            label.Dispose();
        }

        public System.Drawing.Font GlyphFont
        {
            get 
            {
                return this.glyphFont;
            }
        }
        
        public System.Drawing.Color GlyphFontColor
        {
            get 
            {
                return this.glyphFontColor;
            }
            set
            {
                this.glyphFontColor = value;
            }
        }

        /// <summary>
        /// Sets the back ground style
        /// </summary>
        /// <value>The glyph background style</value>
        public string GlyphBackgroundStyle
        {
            // Write-only. The value is compared as text by GlyphBackgroundMode, so it should be
            // one of the two localized style strings.
            set
            {
                this.glyphBackgroundStyle = value;
            }
        }

        /// <summary>
        /// Gets the back ground mode
        /// </summary>
        public int GlyphBackgroundMode
        {
            get
            {
                // Any text other than the localized Opaque string, including null, gives
                // TRANSPARENT_MODE.
                int retVal = TRANSPARENT_MODE;
                if (this.glyphBackgroundStyle == LocalizedStrings.GetString("SymbolLibraryEditor.Transparent"))
                {
                    retVal = TRANSPARENT_MODE;
                }
                else if (this.glyphBackgroundStyle == LocalizedStrings.GetString("SymbolLibraryEditor.Opaque"))
                {
                    retVal = OPAQUE_MODE;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets or sets the back ground color
        /// </summary>
        /// <value>The glyph background color</value>
        public System.Drawing.Color GlyphBackgroundColor
        {
            get
            {
                return this.glyphBackgroundColor;
            }
            set
            {
                this.glyphBackgroundColor = value;
            }
        }
    }
}
