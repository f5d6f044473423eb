/*
 * Edits one ProxyWatermarkDefinition: whether it holds text or an image, plus the text's font,
 * size, style, alignment and color, and the image file. Setting Watermark gives the model to the
 * three child editors, copies its values into the controls through UpdateProperties, and
 * subscribes to PropertyChanged so that every later model change, including undo, refreshes the
 * controls. User edits go the other way as SetPropertyCommand or ImageChangeCommand objects handed
 * to the CommandHandler found for this control. The content and color text boxes are instead
 * registered with that handler together with a converter. The mIsUpdating flag is held while the
 * code writes to controls itself, so the change handlers those writes raise do not turn them back
 * into commands.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    using static Preference.WatermarkEditor;
    using System.IO;

    public partial class WatermarkPropertiesEditor : UserControl
    {
        /// <summary>
        /// Filled lazily by the CommandHandler property on first use.
        /// </summary>
        private CommandHandler mCommandHandler;
        /// <summary>
        /// Null means nothing is being edited, and every handler below returns early in that case.
        /// </summary>
        private ProxyWatermarkDefinition mWatermarkDefinition;
        /// <summary>
        /// True while this code itself sets control values; handlers that see it skip creating
        /// commands.
        /// </summary>
        private bool mIsUpdating;

        public WatermarkPropertiesEditor()
        {
            // Must run before InitializeDropDown, because it creates textFontComboBox.
            InitializeComponent();
            InitializeDropDown();

            // Transparency and rotation go straight to the preview; the appearance editor has its
            // own model link, so no command is made here.
            this.watermarkAppearanceEditor.TransparencyChanged += new EventHandler(watermarkAppearanceEditor_Changed);
            this.watermarkAppearanceEditor.RotationChanged += new EventHandler(watermarkAppearanceEditor_Changed);
        }

        /// <summary>
        /// Copies both values whichever one changed, so the preview always matches the editor as a
        /// pair.
        /// </summary>
        private void watermarkAppearanceEditor_Changed(object sender, EventArgs e)
        {
            this.watermarkAppearancePreview.Transparency = this.watermarkAppearanceEditor.Transparency;
            this.watermarkAppearancePreview.Rotation = this.watermarkAppearanceEditor.Rotation;
        }

        private void InitializeDropDown()
        {
            textFontComboBox.Items.Clear();

            // In design mode the combo gets a single generic serif entry instead of the installed
            // families.
            if (!this.DesignMode)
                textFontComboBox.Items.AddRange(FontFamily.Families.Select(delegate(FontFamily fontFamily)
                {
                    // OfType<object>() turns the wrapper sequence into the object[] that
                    // Items.AddRange takes.
                    return new TextFontComboBoxItem(fontFamily);
                }).OfType<object>().ToArray());
            else
                textFontComboBox.Items.Add(new TextFontComboBoxItem(FontFamily.GenericSerif));
        }

        /// <summary>
        /// Get the associated <see cref="CommandHandler"/>.
        /// </summary>
        private CommandHandler CommandHandler
        {
            // The lookup runs on first use and the result is cached; if it yields null, the ??
            // retries the lookup on each later access.
            get { return mCommandHandler ?? (mCommandHandler = CommandHandler.FindCommandHandler(this)); }
        }

        /// <summary>
        /// Wraps a FontFamily so the combo shows its Name. Equals and GetHashCode delegate to the
        /// family, so a freshly built wrapper matches the list entry for the same family, which is
        /// how UpdateProperties selects a font.
        /// </summary>
        private class TextFontComboBoxItem
        {
            public FontFamily FontFamily { get; private set; }
            public TextFontComboBoxItem(FontFamily fontFamily)
            {
                this.FontFamily = fontFamily;
            }
            public override string ToString()
            {
                return this.FontFamily.Name;
            }
            public override bool Equals(object obj)
            {
                var item = obj as TextFontComboBoxItem;
                return item != null && this.FontFamily.Equals(item.FontFamily);
            }
            public override int GetHashCode()
            {
                return this.FontFamily.GetHashCode();
            }
        }
        /// <summary>
        /// Index of the last font the model accepted, used to roll the combo back after a rejected
        /// pick; stays -1 until a selection is recorded.
        /// </summary>
        private int mLastFontIndex = -1;

        /// <summary>
        /// Gets or sets the <see cref="ProxyWatermarkDefinition"/> instance to be edited.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ProxyWatermarkDefinition Watermark
        {
            get { return mWatermarkDefinition; }
            set
            {
                // Assigning the same instance again does nothing, so the handler is not subscribed
                // twice.
                if (ReferenceEquals(mWatermarkDefinition, value))
                    return;

                // The old model's event and text box registrations are removed before switching,
                // otherwise edits would still reach the old model.
                if (mWatermarkDefinition != null)
                {
                    mWatermarkDefinition.PropertyChanged -= this.WatermarkDefinition_PropertyChanged;
                    this.UnregisterControls();
                }

                mWatermarkDefinition = value;
                // The child editors also receive null when the model is cleared.
                this.watermarkAppearanceEditor.Model = value;
                this.watermarkPositionEditor.Model = value;
                this.watermarkAppearancePreview.Model = value;

                if (mWatermarkDefinition != null)
                {
                    // Controls are filled before subscribing and registering; UpdateProperties
                    // holds mIsUpdating, so the handlers its writes raise create no commands.
                    this.UpdateProperties();

                    // The model keeps only image bytes and no file name, so for image content the
                    // box shows a localized placeholder.
                    if (!mWatermarkDefinition.IsTextContent)
                        imageFileTextBox.Text = LocalizedStrings.GetString("WatermarkPropertiesEditor.ImageFromWatermark");

                    mWatermarkDefinition.PropertyChanged += WatermarkDefinition_PropertyChanged;
                    this.RegisterControls();
                }
            }
        }

        private void WatermarkDefinition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change refreshes every control, not just the one that changed.
            UpdateProperties();
        }

        #region Update GUI Properties

        /// <summary>
        /// Enabled states still change while mIsUpdating is set, because UpdateContentType updates
        /// them before it checks the flag.
        /// </summary>
        private void UpdateProperties()
        {
            if (mWatermarkDefinition == null)
                return;

            mIsUpdating = true;

            if (mWatermarkDefinition.IsTextContent)
            {
                textContentRadioButton.Checked = true;
                UpdateContentControlEnabled(true);
            }
            else
            {
                imageContentRadioButton.Checked = true;
                UpdateContentControlEnabled(false);
            }

            // Text is copied even for image content, so switching back to text shows the stored
            // text.
            textContentTextBox.Text = mWatermarkDefinition.Text;

            textBoldCheckBox.Checked = mWatermarkDefinition.IsBold;
            textItalicCheckBox.Checked = mWatermarkDefinition.IsItalic;
            textUnderlinedCheckBox.Checked = mWatermarkDefinition.IsUnderlined;

            textFontComboBox.SelectedItem = new TextFontComboBoxItem(mWatermarkDefinition.TextFontFamily);
            // The designer limits this control to 1–99, and NumericUpDown.Value throws for values
            // outside its range.
            textSizeNumUpDown.Value = mWatermarkDefinition.TextFontSizeInPoints;

            // Any alignment other than Left or Right selects the center button.
            switch (mWatermarkDefinition.TextAlignment)
            {
                case TextHorizontalAlignment.Left:
                    textLeftAlignRadioButton.Checked = true;
                    break;
                case TextHorizontalAlignment.Right:
                    textRightAlignRadioButton.Checked = true;
                    break;
                default:
                    textCenterAlignRadioButton.Checked = true;
                    break;
            }

            var color = mWatermarkDefinition.TextColor;
            // Alpha is dropped from the text, e.g. R=255, G=8, B=0 gives "#FF0800", while the
            // button shows the full color.
            textColorTextBox.Text = ColorWithoutAlphaToString(color);
            textColorButton.BackColor = color;

            mIsUpdating = false;
        }

        private string ColorWithoutAlphaToString(Color color)
        {
            // ToString("X") writes no leading zero, so each part is padded: 8 becomes "8" and then
            // "08".
            return "#" + color.R.ToString("X").PadLeft(2, '0') + color.G.ToString("X").PadLeft(2, '0') + color.B.ToString("X").PadLeft(2, '0');
        }

        #endregion

        #region Register and Unregister Controls

        private void RegisterControls()
        {
            // Each text box is paired with a SetPropertyCommand for the named property and a
            // converter from the typed text to the property value.
            CommandHandler.RegisterTextBoxControl(textContentTextBox, new SetPropertyCommand(mWatermarkDefinition, "Text", LocalizedStrings.GetString("WatermarkPropertiesEditor.TextContentChanged")), TextContentConverter);
            CommandHandler.RegisterTextBoxControl(textColorTextBox, new SetPropertyCommand(mWatermarkDefinition, "TextColor", LocalizedStrings.GetString("WatermarkPropertiesEditor.TextColorChanged")), ColorConverter);
        }

        /// <summary>
        /// Called from the Watermark setter before the model is replaced.
        /// </summary>
        private void UnregisterControls()
        {
            CommandHandler.DeregisterControl(textContentTextBox);
            CommandHandler.DeregisterControl(textColorTextBox);
        }

        private object TextContentConverter(string text)
        {
            // Text of 500 characters or more is rejected by throwing; 499 characters passes
            // unchanged.
            if (text.Length >= 500)
                throw new ArgumentOutOfRangeException();

            return text;
        }

        private object ColorConverter(string text)
        {
            // Surrounding whitespace and any leading '#' characters are removed, so "#1a2B3c" and
            // " 1a2B3c" both leave "1a2B3c".
            var hexDigits = text.Trim().TrimStart(new[] { '#' });
            uint colorValue;

            var valid = false;
            try
            {
                // Exactly six hex digits are required; any other length throws FormatException.
                if (hexDigits.Length == 6)
                {
                    colorValue = Convert.ToUInt32(hexDigits, 16);
                    valid = true;
                }
                else
                    throw new FormatException();
            }
            finally
            {
                // The finally block shows the warning for both the length check and a
                // Convert.ToUInt32 parse failure, and the exception still propagates to the caller
                // afterwards.
                if (!valid)
                    MessageBox.Show(string.Format(LocalizedStrings.GetString("WatermarkPropertiesEditor.NotValidColorValue"), text), LocalizedStrings.GetString("WatermarkPropertiesEditor.NotValidColorValueCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Example: "1a2B3c" parses to 0x1A2B3C, giving red 0x1A = 26, green 0x2B = 43 and blue
            // 0x3C = 60; FromArgb with three values makes the color fully opaque.
            var red = (byte)((colorValue >> 16) & 255);
            var green = (byte)((colorValue >> 8) & 255);
            var blue = (byte)((colorValue >> 0) & 255);
            return Color.FromArgb(red, green, blue);
        }

        #endregion

        #region Content Control Events

        /// <summary>
        /// Both radio buttons raise CheckedChanged on a switch; only the one becoming checked acts,
        /// so one switch makes at most one command.
        /// </summary>
        private void textContentRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (textContentRadioButton.Checked)
                UpdateContentType(true);
        }

        private void imageContentRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (imageContentRadioButton.Checked)
                UpdateContentType(false);
        }

        /// <summary>
        /// Enabled states follow the radio buttons at once; a command is made only for a user
        /// change that differs from the model.
        /// </summary>
        private void UpdateContentType(bool isText)
        {
            UpdateContentControlEnabled(isText);

            if (mIsUpdating)
                return;
            if (mWatermarkDefinition == null)
                return;
            if (mWatermarkDefinition.IsTextContent == isText)
                return;

            CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "IsTextContent", isText, LocalizedStrings.GetString("WatermarkPropertiesEditor.ContentTypeChanged")));
        }

        /// <summary>
        /// imageFileTextBox is read-only and is never disabled here; only the browse button follows
        /// the content type.
        /// </summary>
        private void UpdateContentControlEnabled(bool isText)
        {
            imageBrowseButton.Enabled = !isText;

            textContentTextBox.Enabled = isText;

            textBoldCheckBox.Enabled = isText;
            textItalicCheckBox.Enabled = isText;
            textUnderlinedCheckBox.Enabled = isText;

            textFontComboBox.Enabled = isText;
            textSizeNumUpDown.Enabled = isText;

            textLeftAlignRadioButton.Enabled = isText;
            textCenterAlignRadioButton.Enabled = isText;
            textRightAlignRadioButton.Enabled = isText;

            textColorTextBox.Enabled = isText;
            textColorButton.Enabled = isText;
        }

        #endregion

        #region Text Align Control Events

        /// <summary>
        /// Same pattern as the content radio buttons: only the newly checked button calls
        /// UpdateTextAlignment.
        /// </summary>
        private void textLeftAlignRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (textLeftAlignRadioButton.Checked)
                UpdateTextAlignment(TextHorizontalAlignment.Left);
        }

        private void textCenterAlignRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (textCenterAlignRadioButton.Checked)
                UpdateTextAlignment(TextHorizontalAlignment.Center);
        }

        private void textRightAlignRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (textRightAlignRadioButton.Checked)
                UpdateTextAlignment(TextHorizontalAlignment.Right);
        }

        private void UpdateTextAlignment(TextHorizontalAlignment alignment)
        {
            if (mIsUpdating)
                return;
            if (mWatermarkDefinition == null)
                return;
            // Selecting the alignment the model already has makes no command, so undo history gets
            // no empty step.
            if (mWatermarkDefinition.TextAlignment == alignment)
                return;

            CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "TextAlignment", alignment, LocalizedStrings.GetString("WatermarkPropertiesEditor.TextAlignmentChanged")));
        }

        #endregion

        private void imageBrowseButton_Click(object sender, EventArgs e)
        {
            if (mWatermarkDefinition == null)
                return;

            // The filter lists only *.png files.
            var openDialog = new OpenFileDialog()
            {
                AddExtension = true,
                CheckFileExists = true,
                CheckPathExists = true,
                Filter = LocalizedStrings.GetString("WatermarkPropertiesEditor.LoadImageFilter") + "|*.png",
                Multiselect = false,
            };
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = openDialog.FileName;
                try
                {
                    // Only the bare file name is shown in the text box; if GetFileName throws, the
                    // full path is kept.
                    fileName = System.IO.Path.GetFileName(fileName);
                }
                catch (Exception)
                { }

                try
                {
                    using (var reader = openDialog.OpenFile())
                    {
                        if (reader != null)
                        {
                            // The file is read in 4096-byte chunks until Read returns 0, so the
                            // whole file ends up in content.
                            var buffer = new byte[4096];
                            byte[] content;
                            //read into temporary stream
                            using (var ms = new MemoryStream())
                            {
                                int count;
                                while ((count = reader.Read(buffer, 0, buffer.Length)) != 0)
                                {
                                    ms.Write(buffer, 0, count);
                                }
                                content = ms.ToArray();
                            }

                            // Check if it is a valid image
                            using (var ms = new MemoryStream())
                            {
                                ms.Write(content, 0, content.Length);
                                ms.Position = 0;
                                // Image.FromStream throws on data it cannot decode, which is
                                // caught below and shown as a message; the decoded image is not
                                // kept, only the raw bytes go into the command.
                                Image.FromStream(ms);
                            }

                            // The command receives the text box so that Execute and Undo can swap
                            // the displayed file name with the image bytes.
                            this.CommandHandler.AddCommand(new ImageChangeCommand(imageFileTextBox, fileName, mWatermarkDefinition, content));
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, LocalizedStrings.GetString("WatermarkPropertiesEditor.LoadImageErrorCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void textFontComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unlike the other handlers, the null check comes first; during updates the new index
            // is only remembered as the rollback target.
            if (mWatermarkDefinition == null)
                return;

            if (mIsUpdating)
            {
                mLastFontIndex = textFontComboBox.SelectedIndex;
                return;
            }

            var fontFamily = ((TextFontComboBoxItem)textFontComboBox.SelectedItem).FontFamily;
            // Selecting the family the model already uses records the index and makes no command.
            if (fontFamily.Equals(mWatermarkDefinition.TextFontFamily))
            {
                mLastFontIndex = textFontComboBox.SelectedIndex;
                return;
            }
            // The model decides whether the family is usable; only an accepted family becomes the
            // new rollback index.
            if (mWatermarkDefinition.TestFontFamily(fontFamily))
            {
                mLastFontIndex = textFontComboBox.SelectedIndex;
                CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "TextFontFamily", fontFamily, LocalizedStrings.GetString("WatermarkPropertiesEditor.TextFontChanged")));
            }
            else
            {
                MessageBox.Show(string.Format(LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatible"), fontFamily.Name), LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatibleCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // The rollback runs under mIsUpdating, so the SelectedIndexChanged it raises only
                // records the index and does not recurse. With no earlier index the rejected item
                // stays selected.
                mIsUpdating = true;
                if (mLastFontIndex >= 0)
                    textFontComboBox.SelectedIndex = mLastFontIndex;
                mIsUpdating = false;
            }
        }

        private void textSizeNumUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (mIsUpdating)
                return;
            if (mWatermarkDefinition == null)
                return;

            // Convert.ToInt32 turns the decimal from the control into the int used for the
            // comparison and the command.
            int fontSize = Convert.ToInt32(textSizeNumUpDown.Value);
            if (fontSize == mWatermarkDefinition.TextFontSizeInPoints)
                return;

            this.CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "TextFontSizeInPoints", fontSize, LocalizedStrings.GetString("WatermarkPropertiesEditor.TextFontSizeChanged")));
        }

        private void textColorButton_Click(object sender, EventArgs e)
        {
            if (mIsUpdating)
                return;
            if (mWatermarkDefinition == null)
                return;

            // The dialog starts on the model's current color and is limited to solid colors.
            var dlg = new CustomColorDialog()
            {
                SolidColorOnly = true,
                Color = mWatermarkDefinition.TextColor,
                CustomColors = WatermarkPropertyEditor.CustomizedColor.Value
            };

            var result = dlg.ShowDialog();

            // The custom colors are saved back even when the dialog is cancelled, so the user's
            // palette changes survive.
            WatermarkPropertyEditor.CustomizedColor.Value = dlg.CustomColors;

            if (result != DialogResult.OK)
                return;

            // The command stores the color with the alpha the dialog returns, unlike the text box,
            // which drops alpha.
            CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "TextColor", dlg.Color, LocalizedStrings.GetString("WatermarkPropertiesEditor.TextColorChanged")));
        }

        private void textBoldCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mIsUpdating)
                return;
            if (mWatermarkDefinition == null)
                return;
            // Reached again when the box is flipped back below; with mIsUpdating set that second
            // call returns at the first check.
            if (textBoldCheckBox.Checked == mWatermarkDefinition.IsBold)
                return;

            // The model tests the new bold state first; if it is rejected, a warning names the
            // selected family and the box is flipped back under mIsUpdating so no command is made.
            if (mWatermarkDefinition.TestBold(textBoldCheckBox.Checked))
            {
                CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "IsBold", textBoldCheckBox.Checked, LocalizedStrings.GetString("WatermarkPropertiesEditor.TextBoldChanged")));
            }
            else
            {
                var fontFamily = ((TextFontComboBoxItem)textFontComboBox.SelectedItem).FontFamily;

                MessageBox.Show(string.Format(LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatible"), fontFamily.Name), LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatibleCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                mIsUpdating = true;
                textBoldCheckBox.Checked = !textBoldCheckBox.Checked;
                mIsUpdating = false;
            }
        }

        private void textItalicCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mIsUpdating)
                return;
            if (mWatermarkDefinition == null)
                return;
            if (textItalicCheckBox.Checked == mWatermarkDefinition.IsItalic)
                return;

            // Same test-then-command-or-revert flow as bold, for italic.
            if (mWatermarkDefinition.TestItalic(textItalicCheckBox.Checked))
            {
                CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "IsItalic", textItalicCheckBox.Checked, LocalizedStrings.GetString("WatermarkPropertiesEditor.TextItalicChanged")));
            }
            else
            {
                var fontFamily = ((TextFontComboBoxItem)textFontComboBox.SelectedItem).FontFamily;

                MessageBox.Show(string.Format(LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatible"), fontFamily.Name), LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatibleCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                mIsUpdating = true;
                textItalicCheckBox.Checked = !textItalicCheckBox.Checked;
                mIsUpdating = false;
            }
        }

        private void textUnderlinedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mIsUpdating)
                return;
            if (mWatermarkDefinition == null)
                return;
            if (textUnderlinedCheckBox.Checked == mWatermarkDefinition.IsUnderlined)
                return;

            // Same test-then-command-or-revert flow as bold, for underline.
            if (mWatermarkDefinition.TestUnderlined(textUnderlinedCheckBox.Checked))
            {
                CommandHandler.AddCommand(new SetPropertyCommand(mWatermarkDefinition, "IsUnderlined", textUnderlinedCheckBox.Checked, LocalizedStrings.GetString("WatermarkPropertiesEditor.TextUnderlinedChanged")));
            }
            else
            {
                var fontFamily = ((TextFontComboBoxItem)textFontComboBox.SelectedItem).FontFamily;

                MessageBox.Show(string.Format(LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatible"), fontFamily.Name), LocalizedStrings.GetString("WatermarkPropertiesEditor.FontIncompatibleCaption"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                mIsUpdating = true;
                textUnderlinedCheckBox.Checked = !textUnderlinedCheckBox.Checked;
                mIsUpdating = false;
            }
        }

        private void textContentTextBox_TextChanged(object sender, EventArgs e)
        {
            // Only the preview is updated on each keystroke; the model's Text changes only through
            // the registration made in RegisterControls.
            this.watermarkAppearancePreview.TextContent = textContentTextBox.Text;
        }

        /// <summary>
        /// Undoable image replacement: the DataCommand base receives the new bytes and the model's
        /// current ImageContent, and the text box text is swapped together with them.
        /// </summary>
        private class ImageChangeCommand : DataCommand
        {
            public ImageChangeCommand(TextBox textBox, string fileName, ProxyWatermarkDefinition watermark, byte[] imageContent)
                : base(imageContent, watermark.ImageContent, LocalizedStrings.GetString("WatermarkPropertiesEditor.ImageChanged"))
            {
                this.mWatermark = watermark;
                this.mTextBox = textBox;
                // The previous text is captured when the command is built, so undo restores
                // whatever the box showed then, such as the placeholder.
                this.oldText = mTextBox.Text;
                this.newText = fileName;
            }

            readonly TextBox mTextBox;
            readonly string oldText;
            readonly string newText;
            readonly ProxyWatermarkDefinition mWatermark;

            /// <summary>
            /// Writes the new bytes to the model and shows the chosen file name.
            /// </summary>
            public override void Execute()
            {
                base.Execute();

                var value = (byte[])this.NewValue;
                mWatermark.ImageContent = value;

                mTextBox.Text = newText;
            }

            /// <summary>
            /// Restores the earlier bytes and the earlier text box text.
            /// </summary>
            public override void Undo()
            {
                base.Undo();

                var value = (byte[])this.OldValue;
                mWatermark.ImageContent = value;

                mTextBox.Text = oldText;
            }
        }
    }
}
