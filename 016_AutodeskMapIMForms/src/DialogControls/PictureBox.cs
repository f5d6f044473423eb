/*
 * Holds a picture path as text in a data-bound dialog control and shows the image that path names.
 * On desktop the constructor builds a filling panel containing a picture box, a text box along the
 * top and a file-select button docked inside that text box; on web, OnTBRender writes HTML
 * instead: an IMG tag in View mode outside grid mode, otherwise a text input plus a select button.
 * TextValue is the one store of the value (the text box on desktop, WebValue on web), and Value,
 * DisplayValue and GridValue all read through it. A record move writes the converted database
 * value into TextValue and then RefreshPicture loads the image, while mode and tab-page changes
 * only toggle visibility. Typing in the text or clicking the select button while in View mode
 * first switches the dialog to its default mode.
 */
namespace Autodesk.Map.IM.Forms.DialogControls
{

    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Data.DataValidation;
    using Autodesk.Map.IM.Data.Doc.Forms;
    using Autodesk.Map.IM.Forms.Events;
    using Autodesk.Map.IM.Forms.Web;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System.ComponentModel;

    [Autodesk.Map.IM.Forms.DialogControls.DialogControl("LINK", 0x2a)]
    public sealed partial class PictureBox : ControlBaseDb
    {

        // Methods
        public PictureBox()
        {
            // True by default so that user typing in View mode can switch the dialog's mode; the
            // TextValue setter clears it only for the length of a programmatic write.
            this.mAllowTextChangedEvent = true;
            this.mStretchImage = true;
            this.mHideText = false;
            // Assigning through the property rather than the field attaches
            // WebSelectPictureButton_Execute to the event's Execute, on desktop and web alike.
            this.WebSelectPictureButton = new WebEvent();
            // The Windows Forms children exist only on desktop; on web these fields stay null,
            // which is why every later use of them sits behind an IsDesktop check.
            if (this.IsDesktop)
            {
                this.mPanel = new System.Windows.Forms.Panel();
                this.mPanel.Dock = DockStyle.Fill;
                this.mPanel.AutoSize = true;
                this.Controls.Add(this.mPanel);
                this.mPictureBox = new System.Windows.Forms.PictureBox();
                this.mPanel.Controls.Add(this.mPictureBox);
                this.mPictureBox.Dock = DockStyle.Fill;
                this.mTextBox = new System.Windows.Forms.TextBox();
                this.mTextBox.Dock = DockStyle.Top;
                this.mTextBox.Location = new System.Drawing.Point(0, 0);
                this.mTextBox.Name = "ctl_TextBox";
                this.mTextBox.AutoSize = false;
                this.mTextBox.Size = new System.Drawing.Size(400, 22);
                // Setting Height after Size replaces the fixed 22 pixels with a DPI-scaled height,
                // and AutoSize was turned off above so that this height is kept.
                this.mTextBox.Height = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
                this.mTextBox.TabIndex = 0;
                this.mTextBox.Text = "";
                this.mPanel.Controls.Add(this.mTextBox);
                this.mButtonFileSelect = new System.Windows.Forms.Button();
                this.mButtonFileSelect.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                this.mButtonFileSelect.Text = "";
                // The button is a child of the text box and is docked right, so it sits inside the
                // right end of the text field rather than next to it.
                this.mTextBox.Controls.Add(this.mButtonFileSelect);
                this.mButtonFileSelect.Dock = DockStyle.Right;
                this.mButtonFileSelect.BackColor = System.Drawing.SystemColors.Control;
                this.mButtonFileSelect.ForeColor = System.Drawing.SystemColors.ControlText;
                this.mButtonFileSelect.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// The base is disposed first, then each desktop child; the loaded image is released before
        /// the picture box that shows it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (this.IsDesktop)
            {
                this.mTextBox.Dispose();
                this.mPanel.Dispose();
                if (mPictureBox.Image != null)
                    mPictureBox.Image.Dispose();
                this.mPictureBox.Dispose();
                this.mButtonFileSelect.Dispose();
            }
        }

        /// <summary>
        /// Persisted under the key "StretchImage"; RefreshPicture maps it to the picture box
        /// SizeMode, and OnTBRender uses it to size the IMG tag to the control.
        /// </summary>
        [Autodesk.Map.IM.Data.Tools.DbSerializable("StretchImage")]
        [Description("DescriptionStretchImage")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "STRETCHIMAGE")]
        public bool StretchImage
        {
            get
            {
                return this.mStretchImage;
            }
            set
            {
                this.mStretchImage = value;
            }
        }

        /// <summary>
        /// Persisted under the key "ShowX", but true hides the text box, and it takes effect only
        /// in View mode outside grid mode.
        /// </summary>
        [Autodesk.Map.IM.Data.Tools.DbSerializable("ShowX")]
        [Description("DescriptionHideText")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "SHOWX")]
        public bool HideText
        {
            get
            {
                return this.mHideText;
            }
            set
            {
                this.mHideText = value;
            }
        }

        /// <summary>
        /// Hidden from the property browser; OnTBRender still reads it to add right text alignment
        /// to the web input.
        /// </summary>
        [Browsable(false)]
        public new bool AlignRight
        {
            get
            {
                return base.AlignRight;
            }
            set
            {
                base.AlignRight = value;
            }
        }

        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            this.EnableAlignSupport = true;
            this.EnableDefaultValueSupport = true;
        }

        /// <summary>
        /// On desktop the select button gets its file-selection icon, and the text box, not the
        /// picture, is passed to InitMainControl.
        /// </summary>
        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            if (this.IsDesktop)
            {
                this.mButtonFileSelect.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.imgFileSelection;
                this.InitMainControl(this.mTextBox);
            }
        }

        /// <summary>
        /// The select button shows only while the text box is editable. In View mode, grid mode
        /// forces the text box visible at the scaled 22-pixel height, and otherwise HideText
        /// decides; every other mode shows the text box so the path can be edited.
        /// </summary>
        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);
            if (this.IsDesktop)
            {
                this.mButtonFileSelect.Visible = !this.mTextBox.ReadOnly;
                switch (this.Dialog.Mode)
                {
                    case DialogMode.View:
                        {
                            if (this.Dialog.GridMode)
                            {
                                this.mTextBox.Height= ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
                                this.mTextBox.Visible = true;
                                return;
                            }
                            this.mTextBox.Visible = !this.HideText;
                        return;
                    }
                    default:
                        {
                            this.mTextBox.Visible = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The database value is converted to a string and written through TextValue, whose setter
        /// keeps TextChanged from switching modes; the picture is refreshed only after that,
        /// because RefreshPicture reads TextValue.
        /// </summary>
        protected override void OnTBRecordMoved(RecordMovedEventArgs e)
        {
            base.OnTBRecordMoved(e);
            this.TextValue = Conversions.ToString(this.ValueConverter.Convert(RuntimeHelpers.GetObjectValue(this.DBValue), null, null, null));
            this.RefreshPicture();
        }

        /// <summary>
        /// Loads the image named by TextValue, on desktop and outside grid mode only. A value with
        /// ":" or starting with two backslashes is a full path loaded from disk, e.g.
        /// "C:\pics\a.png"; any other non-empty value such as "a.png" is looked up by name through
        /// Images.GetImage; an empty value clears the picture.
        /// </summary>
        private void RefreshPicture()
        {
            if (this.IsDesktop)
            {
                if (!this.Dialog.GridMode)
                {
                    try
                    {
                        // The old image is released before a new one is loaded; if the load then
                        // throws, the catch sets Image to null so the released image is no longer
                        // shown.
                        if (mPictureBox.Image != null)
                            mPictureBox.Image.Dispose();
                        if (Operators.CompareString(this.TextValue, "", false) > 0)
                        {
                            if ((Strings.InStr(this.TextValue, ":", CompareMethod.Binary) > 0) || (Operators.CompareString(Strings.Left(this.TextValue, 0x2), @"\\", false) == 0))
                            {
                                this.mPictureBox.Image = System.Drawing.Image.FromFile(this.TextValue);
                            }
                            else
                            {
                                this.mPictureBox.Image = Autodesk.Map.IM.ImageResources.Desktop.Images.GetImage(this.TextValue, false);
                            }
                        }
                        else
                        {
                            this.mPictureBox.Image = null;
                        }
                    }
                    catch (Exception exception1)
                    {
                        // Any load failure is absorbed here: the picture simply stays empty, and
                        // the VB error state is set and cleared around that.
                        ProjectData.SetProjectError(exception1);
                        this.mPictureBox.Image = null;
                        ProjectData.ClearProjectError();
                    }
                    // SizeMode is reapplied on every refresh, including after a failed load, so a
                    // changed StretchImage takes effect on the next refresh.
                    if (this.StretchImage)
                    {
                        this.mPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                    }
                    else
                    {
                        this.mPictureBox.SizeMode = PictureBoxSizeMode.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Only user edits in View mode act here. Switching to the default mode may change the text
        /// box, so the typed text and caret are captured first and written back afterwards. That
        /// write raises TextChanged again, which does nothing unless the default mode is itself
        /// View.
        /// </summary>
        private void ctl_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.mAllowTextChangedEvent && (this.Dialog.Mode == DialogMode.View))
            {
                int selectionStart = this.mTextBox.SelectionStart;
                string typedText = this.mTextBox.Text;
                this.Dialog.Mode = (DialogMode)this.Dialog.DefaultMode;
                this.mTextBox.Text = typedText;
                this.mTextBox.SelectionStart = selectionStart;
            }
        }

        /// <summary>
        /// Leaves View mode before opening the picker; since SelectPictureFile returns its argument
        /// on cancel, cancelling writes back the unchanged value and just refreshes the picture.
        /// </summary>
        private void mButtonFileSelect_Click(object sender, EventArgs e)
        {
            if (this.Dialog.Mode == DialogMode.View)
            {
                this.Dialog.Mode = (DialogMode)this.Dialog.DefaultMode;
            }
            this.Value = this.SelectPictureFile(this.Value);
            this.RefreshPicture();
        }

        /// <summary>
        /// Opens a file dialog at PicsDirectory. On OK, a chosen path that starts with
        /// PicsDirectory (compared case-insensitively through ToUpper) loses that prefix, e.g.
        /// directory "C:\Pics\" and choice "C:\Pics\map.png" give "map.png". With no ":" left,
        /// RefreshPicture then resolves that name through the image resources rather than from
        /// disk.
        /// </summary>
        private string SelectPictureFile(string filename)
        {
            using (System.Windows.Forms.OpenFileDialog dialog1 = new System.Windows.Forms.OpenFileDialog())
            {
                string picturesdirectory = this.Application.PicsDirectory;
                dialog1.InitialDirectory = picturesdirectory;
                dialog1.Multiselect = false;                
                string filter_alldfiles = $"{Forms.My.Resources.Resources.AllFiles}|*.*";

                var filter_winBitmap = $@"{Forms.My.Resources.Resources.WindowsBitmap}|*.bmp";                                
                var filter_jpg = $@"{Forms.My.Resources.Resources.JPEGFileInterchangeFormat}|*.jpeg;*.jpg";
                var filter_gif = $@"{Forms.My.Resources.Resources.GraphicsInterchangeFormat}|*.gif";
                var filter_png = $@"{Forms.My.Resources.Resources.PortableNetworkGraphics}|*.png";
                // The filter string is alternating label and pattern pairs joined by "|"; "All
                // files" comes first, so it is the filter selected by default.
                dialog1.Filter = $@"{filter_alldfiles}|{filter_winBitmap}|{filter_jpg}|{filter_gif}|{filter_png}";

                if (dialog1.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog1.FileName;
                    if (Operators.CompareString(Strings.Left(filename.ToUpper(), Strings.Len(picturesdirectory)), picturesdirectory.ToUpper(), false) == 0)
                    {
                        filename = Strings.Mid(filename, Strings.Len(picturesdirectory) + 1);
                    }
                }
                return filename;
            }
        }

        /// <summary>
        /// In grid mode the picture is hidden and the text always shown; otherwise the picture
        /// shows and HideText decides on the text. RefreshPicture itself does nothing in grid mode.
        /// </summary>
        protected override void OnTBTabPageChanged(EventArgs e)
        {
            base.OnTBTabPageChanged(e);
            if (this.IsDesktop)
            {
                this.mPictureBox.Visible = !this.Dialog.GridMode;
                if (this.Dialog.GridMode)
                {
                    this.mTextBox.Visible = true;
                }
                else
                {
                    this.mTextBox.Visible = !this.HideText;
                }
                this.RefreshPicture();
            }
        }

        /// <summary>
        /// Turns the stored path into an image URL for the web page, after trimming and
        /// upper-casing it. A full path is kept as it is unless a DirectoryAliases key is its
        /// prefix: the first such key is replaced by that alias value. A plain name gets "Pics/" in
        /// front, e.g. "a.png" gives "Pics/A.PNG". An empty value gives "".
        /// </summary>
        private string GetWebFileName(string filename)
        {
            string url="";
            filename = filename.Trim().ToUpper();
            if (Operators.CompareString(filename, "", false) > 0)
            {
                if ((Strings.InStr(filename, ":", CompareMethod.Binary) > 0) || (Operators.CompareString(Strings.Left(filename, 2), @"\\", false) == 0))
                {
                    url = filename;
                    IEnumerator aliasEnumerator = this.Dialog.Document.DirectoryAliases.GetEnumerator();
                    while (aliasEnumerator.MoveNext())
                    {
                        var current = RuntimeHelpers.GetObjectValue(aliasEnumerator.Current);
                        // Each alias entry is taken as a DictionaryEntry; its key is upper-cased
                        // so the prefix test matches the upper-cased filename.
                        DictionaryEntry alias = (current != null) ? ((DictionaryEntry)current) : default(DictionaryEntry);
                        string aliasKey = alias.Key.ToString().ToUpper();
                        if (Operators.CompareString(Strings.Left(filename, aliasKey.Length), aliasKey, false) == 0)
                        {
                            // The alias value is joined with the rest of the path after the key;
                            // if no key matches, url keeps the full path set above.
                            url = Conversions.ToString(Operators.ConcatenateObject(alias.Value, Strings.Mid(filename, aliasKey.Length + 1)));
                            break;
                        }
                    }
                }
                else
                {
                    url = @"Pics/" + filename;
                }
            }
            else
            {
                url = "";
            }
            // This runs after alias substitution, so the Windows separators in the remaining path
            // also become URL slashes.
            url = url.Replace(@"\", "/");
            return url;
        }

        protected override void OnTBPreRender(PreRenderEventArgs e)
        {
            base.OnTBPreRender(e);
            // The value posted back under this control's Guid is read into the control before
            // rendering. NoRecord and Filter modes keep their current value, and so does View mode
            // outside grid mode, which renders only the image and no field.
            if((this.Dialog.Mode != DialogMode.NoRecord) && (this.Dialog.Mode != DialogMode.Filter) && (this.Dialog.GridMode || this.Dialog.Mode != DialogMode.View))
            {
                // A field that was not posted yields null, which becomes an empty value.
                this.Value = e.Page.get_Form(this.Guid) ?? "";
            }
        }

        /// <summary>
        /// Writes this control's HTML. Outside grid mode a caption paragraph comes first. In View
        /// mode outside grid mode it writes an image tag, and only if the text is non-empty.
        /// Otherwise it writes a text input whose read-only state, background and select button
        /// depend on the mode and IsLocked.
        /// </summary>
        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);
            Autodesk.Map.IM.Forms.Web.Stream stream = null;
            // The web select button is a DPI-scaled 30 pixels wide; the input is made that much
            // narrower and the button is placed in the freed space.
            int buttonWidth = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(30);
            stream = e.Stream;
            if (!this.Dialog.GridMode)
            {
                stream.AppendLine("<p ");
                // The caption box spans from the left edge to 5 pixels short of the control, and
                // its text is right-aligned so it ends just before the field.
                stream.AppendLine("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(this.Top + e.y) + "px; width:" + Conversions.ToString((this.Left + e.x) - 5) + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>");
                stream.AppendLine(Autodesk.Map.IM.Forms.Tools.ToHtml(this.Caption));
                stream.AppendLine("</p>");
            }
            if (!this.Dialog.GridMode & (this.Dialog.Mode == DialogMode.View))
            {
                if (Operators.CompareString(this.TextValue, "", false) > 0)
                {
                    stream.Append(("<IMG SRC='" + System.Net.WebUtility.HtmlEncode(this.GetWebFileName(this.TextValue)) + "'\r\n"));
                    stream.Append((("       style   = 'position:absolute; left:" + Conversions.ToString(this.Left + e.x) + "px; top:" + Conversions.ToString(this.Top + e.y) + "px;")));
                    if (this.StretchImage)
                    {
                        // Without stretching the IMG gets no size and the browser shows the image
                        // at its natural size.
                        stream.Append((" width:" + Conversions.ToString(this.Width) + "px; height:" + Conversions.ToString(this.Height) + "px;"));
                    }
                    stream.Append(" z-index:100;'\r\n");
                    stream.Append(" border=0>\r\n");
                }
            }
            else
            {
                stream.Append("<input type    = \"text\" \r\n");
                // Filter mode never gets readonly; edit-type modes get it only when the control is
                // locked.
                switch (this.Dialog.Mode)
                {
                    case DialogMode.View:
                    case DialogMode.NoRecord:
                        stream.Append("readonly = \"readonly\" \r\n");
                        break;

                    case DialogMode.Edit:
                    case DialogMode.AddNew:
                    case DialogMode.GlobalUpdate:
                        if (this.IsLocked)
                        {
                            stream.Append(" readonly = \"readonly\" \r\n");
                        }
                        break;
                }
                if (Operators.CompareString(this.WebToolTipText, "", false) > 0)
                {
                    stream.AppendLine("   title='" + this.WebToolTipText + "'");
                }
                if (!this.Dialog.GridMode)
                {
                    stream.Append((("       style   = 'position:absolute; left:" + Conversions.ToString(this.Left + e.x) + "px; top:" + Conversions.ToString(this.Top + e.y) + "px; width:" + Conversions.ToString(this.Width - buttonWidth) + "px; height:" + Conversions.ToString(this.Height) + "px; font-family:arial; font-size:xx-small;" + "z-index:1000;")));
                }
                else
                {
                    stream.Append("       style   = 'width:100%;font-family:arial; font-size:xx-small;");
                }
                if (this.AlignRight)
                {
                    stream.Append(" text-align: right;");
                }
                // The background colour marks the mode: filter, no record, edit or add, and global
                // update each get their own colour, and a locked control uses the button face
                // colour in View, edit-type modes and global update.
                switch (this.Dialog.Mode)
                {
                    case DialogMode.Filter:
                        stream.Append(" background: #99ff00;");
                        break;

                    case DialogMode.NoRecord:
                        stream.Append(" background: #d4d0c8;");
                        break;

                    case DialogMode.View:
                        {
                            if (this.IsLocked)
                            {
                                stream.Append(" background:buttonface;");
                            }
                            break;
                        }
                    case DialogMode.Edit:
                    case DialogMode.AddNew:
                        {
                            if (this.IsLocked)
                            {
                                stream.Append(" background:buttonface;");
                                break;
                            }
                            stream.Append(" background: #ffff66;");
                            break;
                        }
                    case DialogMode.GlobalUpdate:
                        {
                            if (this.IsLocked)
                            {
                                stream.Append(" background:buttonface;");
                            }
                            else
                            {
                                stream.Append(" background: #ffccff;");
                            }
                            break;
                        }
                }
                stream.Append("'\r\n");
                // The input is named by this control's Guid, which is the key OnTBPreRender reads
                // the posted value back from.
                stream.Append("       name    = '" + this.Guid + "'\r\n");
                stream.Append("       value   = '" + System.Net.WebUtility.HtmlEncode(this.DisplayValue) + "'\r\n");
                // Internet Explorer is given client coordinates for the context menu; other
                // browsers are given page coordinates.
                if (this.Application.Web.Browser == BrowserType.InternetExplorer)
                {
                    stream.Append("       onmousedown=\"mnu_" + this.ContextMenu.Guid + "_Show(this,event,event.button,event.clientX,event.clientY);\"\r\n");
                }
                else
                {
                    stream.Append("       onmousedown=\"mnu_" + this.ContextMenu.Guid + "_Show(this,event,event.button,event.pageX,event.pageY);\"\r\n");
                }
                stream.Append("/>\r\n");
                if (!this.IsLocked)
                {
                    // The select button appears only for an unlocked control outside View and
                    // NoRecord modes, so Filter mode gets one too.
                    if ((this.Dialog.Mode != DialogMode.View) && (this.Dialog.Mode != DialogMode.NoRecord))
                    {
                        string buttonStyle = "position:absolute; left:" + Conversions.ToString((this.Left + e.x) + (this.Width - buttonWidth)) + "px; top:" + Conversions.ToString(this.Top + e.y) + "px; width:" + Conversions.ToString(buttonWidth) + "px; height:" + Conversions.ToString(this.Height) + "px;";
                        stream.Append("<input type    = 'button' \r\n");
                        stream.Append("     style   = '" + buttonStyle + "'\r\n");
                        stream.Append("       name    = '" + this.WebSelectPictureButton.Guid + "'\r\n");
                        stream.Append("       value   = 'F'\r\n");
                        // A click fires the WebSelectPictureButton event's Guid, which leads to
                        // WebSelectPictureButton_Execute.
                        stream.Append("       onclick = \"javascript:Fire('" + this.WebSelectPictureButton.Guid + "')\"\r\n");
                        stream.Append(">\r\n");
                    }
                }
            }
        }

        /// <summary>
        /// Web counterpart of the desktop picker: it opens a file form set up with the dialog's
        /// Guid, this control's Guid and PicsDirectory, and takes no return value here.
        /// </summary>
        private void WebSelectPictureButton_Execute(object sender, WebEventArgs e)
        {
            FileTextBoxForm form1 = new FileTextBoxForm(this.Application);
            form1.Init(this.Dialog.Guid, this.Guid, this.Application.PicsDirectory);
        }

        /// <summary>
        /// Creates the stored control definition under a random GUID name, adds it to the dialog
        /// definition, keeps it and copies its ID into this control.
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            PictureBoxControl control1 = new PictureBoxControl(this.Dialog.DataDocFormsDialog);
            control1.Name = System.Guid.NewGuid().ToString();
            this.Dialog.DataDocFormsDialog.Controls.Add(control1);
            this.mDataDocFormsControl = control1;
            this.Id = control1.ID;
        }


        // Properties
        public Autodesk.Map.IM.Forms.DialogControls.Desktop.PictureBox Desktop
        {
            // DesktopCheck runs on every access; the desktop wrapper is created on first use and
            // reused afterwards.
            get
            {
                base.DesktopCheck();
                if(this.mDesktop == null)
                {
                    this.mDesktop = new Autodesk.Map.IM.Forms.DialogControls.Desktop.PictureBox(this);
                }
                return this.mDesktop;
            }
        }

        internal System.Windows.Forms.TextBox mTextBox
        {
            get
            {
                return _mTextBox;
            }
            // Moves the TextChanged handler from the old text box to the new one. Removal works
            // with a fresh delegate because delegates for the same method and target compare
            // equal; the setter is synchronized.
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eh = new EventHandler(ctl_TextBox_TextChanged);
                var etb = _mTextBox;
                // unhook event
                if (etb != null) etb.TextChanged -= eh;
                _mTextBox = value;
                etb = _mTextBox;
                // hook up event
                if (etb != null) etb.TextChanged += eh;

            }
        }

        private System.Windows.Forms.Button mButtonFileSelect
        {
            get
            {
                return _mButtonFileSelect;
            }
            // Moves the Click handler from the old button to the new one, in the same way as the
            // mTextBox setter.
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                
                EventHandler eh = new EventHandler(mButtonFileSelect_Click);
                var etb = _mButtonFileSelect;
                // unhook event
                if(etb != null) etb.Click -= eh;
                _mButtonFileSelect = value;
                etb = _mButtonFileSelect;
                // hook up event
                if (etb != null) etb.Click += eh;
            }
        }

        /// <summary>
        /// Builds the filter expression from this column's name and type and the current text,
        /// through the dialog's connection tools.
        /// </summary>
        public override string FilterValue
        {
            get
            {
                return Tools.GetFilterValue(this.Dialog.ConnectionTools, this.ColumnName, this.TextValue, this.ColumnDefinition.Type);
            }
        }

        public override string GridValue
        {
            get
            {
                return this.TextValue;
            }
        }

        public override string DisplayValue
        {
            get
            {
                return this.TextValue;
            }
        }

        /// <summary>
        /// The one store behind Value, DisplayValue and GridValue: the text box on desktop,
        /// WebValue on web.
        /// </summary>
        private string TextValue
        {
            get
            {
                string text;
                if (this.IsDesktop)
                {
                    text = this.mTextBox.Text;
                }
                else
                {
                    text = this.WebValue;
                }
                return text;
            }
            set
            {
                if (this.IsDesktop)
                {
                    // Clearing the flag keeps this programmatic write from being taken as user
                    // typing, which in View mode would switch the dialog's mode.
                    this.mAllowTextChangedEvent = false;
                    this.mTextBox.Text = value;
                    this.mAllowTextChangedEvent = true;
                }
                else
                {
                    this.WebValue = value;
                }
            }
        }

        public override string Value
        {
            get
            {
                return this.TextValue;
            }
            set
            {
                this.TextValue = value;
            }
        }

        private WebEvent WebSelectPictureButton
        {
            get
            {
                return this._WebSelectPictureButton;
            }
            // Moves the Execute handler from the old web event to the new one, like the other
            // wired properties.
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                WebEventHandler handler = new WebEventHandler(this.WebSelectPictureButton_Execute);
                WebEvent webEvent = this._WebSelectPictureButton;
                if (webEvent != null)
                {
                    webEvent.Execute -= handler;
                }
                this._WebSelectPictureButton = value;
                webEvent = this._WebSelectPictureButton;
                if (webEvent != null)
                {
                    webEvent.Execute += handler;
                }
            }
        }

        // Fields
        private System.Windows.Forms.Panel mPanel;
        internal System.Windows.Forms.PictureBox mPictureBox;

        [AccessedThroughProperty("mTextBox")]
        private System.Windows.Forms.TextBox _mTextBox;

        [AccessedThroughProperty("mButtonFileSelect")]
        private System.Windows.Forms.Button _mButtonFileSelect;

        /// <summary>
        /// Checked by ctl_TextBox_TextChanged; false only while the TextValue setter writes to the
        /// text box.
        /// </summary>
        private bool mAllowTextChangedEvent;
        private bool mStretchImage;
        private bool mHideText;

        [AccessedThroughProperty("WebSelectPictureButton")]
        private WebEvent _WebSelectPictureButton;
        /// <summary>
        /// Created lazily by the Desktop property.
        /// </summary>
        private Autodesk.Map.IM.Forms.DialogControls.Desktop.PictureBox mDesktop;
    }
}
