/*
 * Lets the user pick a single glyph from an installed font and returns the font name and the
 * character. The constructor fills the font list from the system's installed font families and
 * selects the first one. Each font selection change reloads the glyph list through its SetFont
 * call while keeping the same glyph position selected. OK, or a double-click on an item, closes
 * the dialog with an OK result only when a glyph is selected, so Character is readable after an OK
 * result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.UI;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    public class FontSymbolPicker : System.Windows.Forms.Form
    {
        private StudioCaptionBar captionBar1;
        private System.Windows.Forms.Button ok_button;
        private System.Windows.Forms.Button cancel_button;
        private System.Windows.Forms.Label font_label;
        private System.Windows.Forms.ComboBox font_comboBox;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;

        private FontGlyphListBox fontGlyphListBox1;
        private System.Windows.Forms.HelpProvider helpProvider;
        // Index of the item under the mouse at mouse down.
        private int listBoxMouseDownIndex = -1;
        /// <summary>
        /// Style passed to the glyph list with every font name; it must be set before the font list
        /// is filled, because selecting the first font already renders glyphs.
        /// </summary>
        private System.Drawing.FontStyle fontStyle;

        public FontSymbolPicker()
        {
            // Required designer method
            InitializeComponent();

            fontStyle = System.Drawing.FontStyle.Regular;

            // Enumerates system fonts
            this.InitializeFontComboBox();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
             this.captionBar1.HelpNamespace = MisaLorStudio.HelpNamespace;

            return;
        }

        /// <summary>
        /// Wraps the combo's selected item; every item added by this class is a font family name
        /// string.
        /// </summary>
        public String FontName
        {
            get 
            { 
                return (String)font_comboBox.SelectedItem; 
            }
            set 
            { 
                font_comboBox.SelectedItem = value; 
            }
        }

        /// <summary>
        /// The glyph list holds boxed UInt16 values, so the getter unboxes to UInt16 before
        /// converting to char, and the setter boxes the same type so the selection matches an
        /// existing item.
        /// </summary>
        public char Character
        {
            get 
            {
                return((char)(UInt16)fontGlyphListBox1.SelectedItem);
            }
            set 
            { 
                fontGlyphListBox1.SelectedItem = (UInt16)value; 
            }
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontSymbolPicker));
            this.captionBar1 = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.ok_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.font_label = new System.Windows.Forms.Label();
            this.font_comboBox = new System.Windows.Forms.ComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.fontGlyphListBox1 = new Autodesk.MisaLor.Studio.UI.StyleEditor.FontGlyphListBox();
            this.SuspendLayout();
            // 
            // captionBar1
            // 
            resources.ApplyResources(this.captionBar1, "captionBar1");
            this.captionBar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar1.HelpButtonVisible = true;
            this.captionBar1.HelpKeyword = "HelpID_ResourceIdEditor_LoadFontsDialog.htm";
            this.captionBar1.HelpNamespace = Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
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
            // font_comboBox
            // 
            this.font_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.font_comboBox, "font_comboBox");
            this.font_comboBox.Name = "font_comboBox";
            this.helpProvider.SetShowHelp(this.font_comboBox, ((bool)(resources.GetObject("font_comboBox.ShowHelp"))));
            this.font_comboBox.SelectedIndexChanged += new System.EventHandler(this.font_comboBox_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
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
            this.fontGlyphListBox1.Name = "fontGlyphListBox1";
            this.helpProvider.SetShowHelp(this.fontGlyphListBox1, ((bool)(resources.GetObject("fontGlyphListBox1.ShowHelp"))));
            this.fontGlyphListBox1.DoubleClick += new System.EventHandler(this.fontGlyphListBox1_DoubleClick);
            this.fontGlyphListBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fontGlyphListBox1_MouseDown);
            // 
            // FontSymbolPicker
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.fontGlyphListBox1);
            this.Controls.Add(this.font_comboBox);
            this.Controls.Add(this.font_label);
            this.Controls.Add(this.cancel_button);
            this.Controls.Add(this.ok_button);
            this.Controls.Add(this.captionBar1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FontSymbolPicker";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Without a selected glyph the click is ignored and the dialog stays open, so callers
        /// never get OK with an empty selection.
        /// </summary>
        private void ok_button_Click(object sender, System.EventArgs e)
        {
            if (fontGlyphListBox1.SelectedItem == null)
            {
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
        private void cancel_button_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Setting SelectedIndex to 0 raises SelectedIndexChanged, which loads the same font again.
        /// </summary>
        private void InitializeFontComboBox()
        {
            font_comboBox.Text = String.Empty;
            font_comboBox.Items.Clear();

            System.Drawing.Text.InstalledFontCollection installedFonts = new System.Drawing.Text.InstalledFontCollection();
            foreach (FontFamily ff in installedFonts.Families)
            {
                this.font_comboBox.Items.Add(ff.Name);
            }

            font_comboBox.SelectedIndex = 0;
            // Render preview images for each glyph
            fontGlyphListBox1.SetFont(font_comboBox.Text, fontStyle);
            fontGlyphListBox1.Refresh();

            return;
        }
        /// <summary>
        /// Returns null while no font is selected; otherwise builds a family from the combo text.
        /// </summary>
        private System.Drawing.FontFamily GetCurrentFontFamily()
        {
            System.Drawing.FontFamily fontFamily = null;
            if (font_comboBox.SelectedIndex >= 0)
            {
                fontFamily = new System.Drawing.FontFamily(font_comboBox.Text);
            }
            return fontFamily;
        }
        /// <summary>
        /// The glyph index is saved before the font reload and restored after it. For example, the
        /// 40th glyph stays selected when switching fonts, rather than the selection being lost.
        /// </summary>
        private void font_comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int curSel = fontGlyphListBox1.SelectedIndex;

            // Render preview images for each glyph
            fontGlyphListBox1.SetFont(font_comboBox.Text, fontStyle);
            fontGlyphListBox1.Refresh();

            fontGlyphListBox1.SelectedIndex = curSel;
        }
        /// <summary>
        /// IndexFromPoint gives -1 when the press landed on empty space, so a double-click there
        /// does not confirm the dialog.
        /// </summary>
        private void fontGlyphListBox1_DoubleClick(object sender, System.EventArgs e)
        {
            if ((listBoxMouseDownIndex >= 0))
            {
                this.ok_button_Click(sender, e);
            }
        }
        /// <summary>
        /// Recorded here so the double-click handler can tell whether the click hit an item.
        /// </summary>
        private void fontGlyphListBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Hit test the item under the mouse.
            listBoxMouseDownIndex = ((ListBox)sender).IndexFromPoint(e.X, e.Y);
        }
    }
}
