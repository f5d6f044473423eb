using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.DialogControls.Editors;
using Autodesk.Map.IM.Forms.DialogControls.Validators;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.Forms.Web;
using JetBrains.Annotations;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// a dialog control representing a one-line textbox.
    /// </summary>
    /// <remarks></remarks>
    [DialogControl("TEXT",1)]
    public sealed class TextBox : ControlBaseDb
    {
        /// <summary>
        /// mTextBox, the textbox of the control.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("mTextBox")]
        private System.Windows.Forms.TextBox _mTextBox;
        /// <summary>
        /// gets or sets the mTextBox.
        /// </summary>
        /// <remarks></remarks>
        private System.Windows.Forms.TextBox mTextBox
        {
            get => _mTextBox;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ctl_TextBox_TextChanged;
                System.Windows.Forms.TextBox textBox = _mTextBox;
                if (textBox != null)
                {
                    textBox.TextChanged -= handler;
                }
                _mTextBox = value;
                textBox = _mTextBox;
                if (textBox != null)
                {
                    textBox.TextChanged += handler;
                }
            }
        }
        
        /// <summary>
        /// mButtonDate, the button for the date selection.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("mButtonDate")]
        private System.Windows.Forms.Button _mButtonDate;
        
        /// <summary>
        /// gets or sets the mButtonDate.
        /// </summary>
        /// <remarks></remarks>
        private System.Windows.Forms.Button mButtonDate
        {
            get
            {
                return _mButtonDate;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mButtonDate_Click;
                System.Windows.Forms.Button buttonDate = _mButtonDate;
                if (buttonDate != null)
                {
                    buttonDate.Click -= handler;
                }
                _mButtonDate = value;
                buttonDate = _mButtonDate;
                if (buttonDate != null)
                {
                    buttonDate.Click += handler;
                }
            }
        }
        
        /// <summary>
        /// mButtonFileOpen, the button for opening the file.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("mButtonFileOpen")]
        private System.Windows.Forms.Button _mButtonFileOpen;

        /// <summary>
        /// gets or sets the mButtonFileOpen.
        /// </summary>
        /// <remarks></remarks>
        private System.Windows.Forms.Button mButtonFileOpen
        {
            get
            {
                return _mButtonFileOpen;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mButtonFileOpen_Click;
                System.Windows.Forms.Button buttonFileOpen = _mButtonFileOpen;
                if (buttonFileOpen != null)
                {
                    buttonFileOpen.Click -= handler;
                }
                _mButtonFileOpen = value;
                buttonFileOpen = _mButtonFileOpen;
                if (buttonFileOpen != null)
                {
                    buttonFileOpen.Click += handler;
                }
            }
        }
        
        /// <summary>
        /// mButtonFileSelect, the button for the file selection.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("mButtonFileSelect")]
        private System.Windows.Forms.Button _mButtonFileSelect;

        /// <summary>
        /// gets or sets the mButtonFileSelect.
        /// </summary>
        /// <remarks></remarks>
        private System.Windows.Forms.Button mButtonFileSelect
        {
            get
            {
                return _mButtonFileSelect;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mButtonFileSelect_Click;
                System.Windows.Forms.Button buttonFileSelect = _mButtonFileSelect;
                if (buttonFileSelect != null)
                {
                    buttonFileSelect.Click -= handler;
                }
                _mButtonFileSelect = value;
                buttonFileSelect = _mButtonFileSelect;
                if (buttonFileSelect != null)
                {
                    buttonFileSelect.Click += handler;
                }
            }
        }
        /// <summary>
        /// mButtonFilterComboBox, the button for the list selection.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("mButtonFilterComboBox")]
        private System.Windows.Forms.Button _mButtonFilterComboBox;

        /// <summary>
        /// gets or sets the mButtonFilterComboBox.
        /// </summary>
        /// <remarks></remarks>
        private System.Windows.Forms.Button mButtonFilterComboBox
        {
            get
            {
                return _mButtonFilterComboBox;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mButtonFilterComboBox_Click;
                System.Windows.Forms.Button buttonFilterComboBox = _mButtonFilterComboBox;
                if (buttonFilterComboBox != null)
                {
                    buttonFilterComboBox.Click -= handler;
                }
                _mButtonFilterComboBox = value;
                buttonFilterComboBox = _mButtonFilterComboBox;
                if (buttonFilterComboBox != null)
                {
                    buttonFilterComboBox.Click += handler;
                }
            }
        }
        /// <summary>
        /// mListForm, the list form.
        /// </summary>
        /// <remarks></remarks>
        private TextBoxList mListForm;
        /// <summary>
        /// mAllowTextChangedEvent, a boolean flag indicating if a textchanged event is allowed or not.
        /// </summary>
        private bool mAllowTextChangedEvent;
        /// <summary>
        /// mGraphics, the graphics to draw on.
        /// </summary>
        /// <remarks></remarks>
        private Graphics mGraphics;
        /// <summary>
        /// mAllowFilter, true if filtering is allowed.
        /// </summary>
        private bool mAllowFilter;
        /// <summary>
        /// mTextValueConverter, the converter for the text value
        /// </summary>
        /// <remarks></remarks>
        private TextBoxValueConverter mTextValueConverter;
        /// <summary>
        /// mMaxLength, the max length.
        /// </summary>
        /// <remarks></remarks>
        private int mMaxLength;
        /// <summary>
        /// gets or sets the multi line mode
        /// </summary>
        /// <remarks></remarks>
        private bool mMultiLine;
        /// <summary>
        /// mFileSelection, the fileselection, gets or sets the fileselection mode
        /// </summary>
        /// <remarks></remarks>
        private bool mFileSelection;
        /// <summary>
        /// mPrecision, the precision.
        /// </summary>
        /// <remarks></remarks>
        private string mPrecision;
        /// <summary>
        /// mEnforceUpper, true indicates the letters are enforced as upper one. 
        /// </summary>
        private bool mEnforceUpper;
        /// <summary>
        /// mFilterComboBox, gets or sets the filtercombobox mode
        /// </summary>
        /// <remarks></remarks>
        private bool mFilterComboBox;
        /// <summary>
        /// mWordWrap, gets or sets the Wordwrap mode
        /// </summary>
        /// <remarks></remarks>
        private bool mWordWrap;
        /// <summary>
        /// mFormatSpecifier, gets or sets the Dateformat
        /// </summary> 
        private string mFormatSpecifier; 
        /// <summary>
        /// initializes the control
        /// </summary>
        /// <remarks></remarks>
        public TextBox()
        {
            mAllowTextChangedEvent = true;
            mAllowFilter = true;
            mTextValueConverter = new TextBoxValueConverter(this);
            mMaxLength = 0;
            mPrecision = "";
            mEnforceUpper = false;
            mFilterComboBox = false;
            mWordWrap = false;
            mFormatSpecifier = string.Empty;

            WebDateButton = new WebEvent();
            WebFilterComboBoxButton = new WebEvent();
            WebFileUploadButton = new WebEvent();

            mFilename = "";

            if (IsDesktop)
            {
                mTextBox = new System.Windows.Forms.TextBox();
                mTextBox.Dock = DockStyle.Fill;
                mTextBox.Location = new Point(0, 0);
                mTextBox.Multiline = true;
                mTextBox.Name = "ctl_TextBox";
                mTextBox.Size = new Size(400, 248);
                mTextBox.TabIndex = 0;
                mTextBox.Text = "";
                mTextBox.WordWrap = false;
                mTextBox.MaxLength = 0;
                Controls.Add(mTextBox);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (IsDesktop)
            {
                mTextBox.Dispose();

                if (mButtonDate is not null)
                    mButtonDate.Dispose();

                if (mButtonFileOpen is not null)
                    mButtonFileOpen.Dispose();

                if (mButtonFileSelect is not null)
                    mButtonFileSelect.Dispose();

                if (mButtonFilterComboBox is not null)
                    mButtonFilterComboBox.Dispose();

                if (mListForm is not null)
                    mListForm.Dispose();
            }

        }
        /// <summary>
        /// gets or sets the max. length of the textbox.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Browsable(false)]
        [Obsolete("The MaxLength property is no longer supported. It's not allowed anymore to set the property from outside. The MaxLength of the control is now dynamically set with the size of the Autodesk.Map.IM.Data.Attribute.",true)]
        public int MaxLength
        {
            get
            {
                return 0;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// gets or sets if the letters are enforced as upper case.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [DbSerializable("EnforceUpper")]
        [Description("DescriptionEnforceUpper")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "ENFORCEUPPER")]
        public bool EnforceUpper
        {
            get
            {
                return mEnforceUpper;
            }
            set
            {
                mEnforceUpper = value;
            }
        }

        /// <summary>
        /// gets or sets the DateFormat
        /// </summary>
        /// <value></value>
        /// <returns>the DateFormat</returns>
        /// <remarks></remarks>
        [DbSerializable("DateFormat")]
        [Category("Specific")]
        [Description("DescriptionDateFormat")]
        [ReadOnly(true)]
        [Editor(typeof(DateFormatEditor), typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "DATEFORMAT")]
        public string DateFormat
        {
            get { return mFormatSpecifier; }

            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                else
                {
                    switch (value)
                    {
                        case "Short Date, Short Time":
                            value = "g";
                            break;
                        case "Short Date, Long Time":
                            value = "G";
                            break;
                        case "Long Date, Short Time":
                            value = "f";
                            break;
                        case "Long Date, Long Time":
                            value = "F";
                            break;
                        case "Long Date":
                            value = "D";
                            break;
                        case "Short Date":
                            value = "d";
                            break;
                        case "Short Time":
                            value = "t";
                            break;
                        case "Long Time":
                            value = "T";
                            break;
                    }
                }
                mFormatSpecifier = value;
            }
        }

        /// <summary>
        ///  gets or sets if the value is shown with automatic line breaks or not.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [DbSerializable("WordWrap")]
        [Description("DescriptionWordWrap")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "WORDWRAP")]
        public bool WordWrap
        {
            get
            {
                return mWordWrap;
            }
            set
            {
                mWordWrap = value;
            }
        }

        /// <summary>
        /// gets or sets the field precision.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [DbSerializable("Precision")]
        [Description("DescriptionPrecision")]
        [Category("Specific")]
        [TypeConverter(typeof(PrecisionValidator))]
        [AttributeValidationRule("TB_GN_CONTROL", "PRECISION")]
        public string Precision
        {
            get
            {
                return mPrecision;
            }
            set
            {
                mPrecision = value;
            }
        }

        /// <summary>
        /// gets or sets if the fileselection mode is on or off
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [DbSerializable("FileSelection")]
        [Description("DescriptionFileSelection")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "FILESELECTION")]
        public bool FileSelection
        {
            get
            {
                return mFileSelection;
            }
            set
            {
                mFileSelection = value;
            }
        }

        /// <summary>
        /// gets or sets the multiline mode
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [DbSerializable("MultiLine")]
        [Description("DescriptionMultiLine")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "MULTILINE")]
        public bool MultiLine
        {
            get
            {
                return mMultiLine;
            }
            set
            {
                mMultiLine = value;
            }
        }

        /// <summary>
        /// gets or sets if the filter combobox mode is on or off
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [DbSerializable("FilterComboBox")]
        [Description("DescriptionFilterComboBox")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "FILTERCOMBOBOX")]
        public bool FilterComboBox
        {
            get
            {
                return mFilterComboBox;
            }
            set
            {
                mFilterComboBox = value;
            }
        }

        /// <summary>
        /// fired after the init support of the control is called.
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            //Default values for features that are OFF by default
            EnableAlignSupport = true;
            EnableDefaultValueSupport = true;
        }

        /// <summary>
        /// fired after the control is initialized.
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnTBInit(EventArgs e)
        {
            //call the base method
            base.OnTBInit(e);

            mMaxLength = ColumnDefinition.GetMaxLength().GetValueOrDefault();

            //if the platform is the desktop,
            if (IsDesktop)
            {
                //init the main control
                InitMainControl(mTextBox);

                //now check some stuff

                //check the date button.
                //the buttons must be initialized always as soon as the textbox shows some fileselection button
                //otherwise .IsLocked has no right function
                //check if the attribute is a date.
                if (mButtonDate is not null)
                {
                    mTextBox.Controls.Remove(mButtonDate);
                    mButtonDate = null;
                }

                if (ColumnDefinition.Type == DataType.Date)
                {
                    //no date button for time-only formats
                    if (DateFormat!="t" &&DateFormat!="T")
                    {
                        InitDateButton();
                    }
                }

                InitFileSelectionButton();

                //init the filter combobox button
                InitFilterComboBoxButton();

                //set the upper/lower lower settings.
                if (EnforceUpper)
                {
                    mTextBox.CharacterCasing = CharacterCasing.Upper;
                }
                else
                {
                    mTextBox.CharacterCasing = CharacterCasing.Normal;
                }

                //set the scrollbars
                if (MultiLine)
                {
                    Forms.Tools.SetAutoScrollBars(mTextBox, mGraphics);
                }
                else
                {
                    mTextBox.ScrollBars = ScrollBars.None;
                }

                //set the wordwrap mode
                mTextBox.WordWrap = WordWrap;

                //set the max. length
                mTextBox.MaxLength = mMaxLength;
            }
            //no filtering is allowed for some data types
            switch (ColumnDefinition.Type)
            {
                case DataType.Boolean:
                case DataType.Blob:
                    {
                        mAllowFilter = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// fired after the mode of the control has changed.
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnTBModeChanged(EventArgs e)
        {
            //call the base method
            base.OnTBModeChanged(e);

            //if the platform is the desktop,
            if (IsDesktop)
            {

                //check the filtering attribute
                if (!mAllowFilter && !IsLocked)
                {
                    switch (Dialog.Mode)
                    {
                        case DialogMode.Filter:
                            {
                                mTextBox.Enabled = false;
                                mTextBox.BackColor = Color.FromKnownColor(KnownColor.Control);
                                break;
                            }
                        default:
                            {
                                mTextBox.Enabled = true;
                                break;
                            }
                    }
                }

                //if the date button is not null,.
                if (mButtonDate is not null)
                {
                    mButtonDate.Visible = !mTextBox.ReadOnly;
                }

                //if the file selection button is NOT null, show as required
                if (mButtonFileSelect is not null)
                {
                    if (FileSelection)
                    {
                        mButtonFileOpen.Enabled = true;
                        mButtonFileSelect.Visible = !mTextBox.ReadOnly;
                    }
                }

                //if the filter combox button is NOT null, show as required
                if (mButtonFilterComboBox is not null)
                {
                    if (FilterComboBox)
                    {
                        switch (Dialog.Mode)
                        {
                            case DialogMode.View:
                                {
                                    mButtonFilterComboBox.Visible = (DialogDefaultMode)Dialog.DefaultMode == DialogDefaultMode.Filter;
                                    break;
                                }
                            case DialogMode.Filter:
                                {
                                    mButtonFilterComboBox.Visible = true;
                                    break;
                                }
                            default:
                                {
                                    mButtonFilterComboBox.Visible = false;
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// fired after the recordset was moved.
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnTBRecordMoved(RecordMovedEventArgs e)
        {
            //call the base method
            base.OnTBRecordMoved(e);

            //update the control valuew
            UpdateTextValue(null);
        }

        /// <summary>
        /// return the format specifier for the display value based on FormatSpecifier and Precision
        /// </summary>
        /// <returns></returns>
        internal string GetFormatSpecifier()
        {
            if (!string.IsNullOrEmpty(mFormatSpecifier))
            {
                return mFormatSpecifier;
            }

            if (!string.IsNullOrEmpty(mPrecision))
            {
                var x = 2;
                try
                {
                    x = checked((int)Math.Round(Conversion.Val(Precision)));
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                return x <= 0 ? "F0" : x <= 8 ? "F" + x.ToString(CultureInfo.InvariantCulture) : "G15";
            }
            return string.Empty;
        }

        /// <summary>
        /// Updates the Text value.
        /// This call makes sure that it doesn't trigger the textchanged event.
        /// 
        /// </summary>
        /// <param name="stringValue"></param>
        /// <remarks></remarks>
        private void UpdateTextValue([CanBeNull] string stringValue)
        {
            string newValue = string.Empty;

            bool isNewValueSet = stringValue == null;

            if (Dialog.Mode != DialogMode.Filter)
            {
                if (isNewValueSet)
                {
                    // Fetch data from db
                    var dBVal=DataRowAttribute;
                    if (dBVal is not null && !dBVal.IsDBNull)
                    {
                        object dbValue = RuntimeHelpers.GetObjectValue(DBValue);
                        newValue = Conversions.ToString(ValueConverter.Convert(RuntimeHelpers.GetObjectValue(dbValue), typeof(string), null, CultureInfo.CurrentCulture));
                    }
                }
                else
                {
                    // Ask for new value
                    string convresult = ValueConverter.RoundTripConvert(stringValue, null, null);
                    newValue = convresult != null ? convresult : stringValue;
                }
            }
            else if (stringValue != null)
            {
                newValue = stringValue;
            }

            try
            {
                mAllowTextChangedEvent = false;
                if (IsDesktop)
                {
                    mTextBox.Text = newValue ?? "";
                }
                else
                {
                    WebValue = newValue ?? "";
                }
            }
            finally
            {
                mAllowTextChangedEvent = true;
            }
        }

        /// <summary>
        /// gets the text from the textbox.
        /// </summary>
        /// <value>Text inside the textbox</value>
        /// <remarks></remarks>
        private string TextValue
        {
            get
            {
                string returnValue;
                if (IsDesktop)
                {
                    returnValue = mTextBox.Text;
                }
                else
                {
                    returnValue = WebValue;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// gets or sets the value of the control.
        /// </summary>
        /// <remarks></remarks>
        public override string Value
        {
            get
            {
                return TextValue;
            }
            set
            {
                //update the textbox
                if (value == null)
                {
                    value = string.Empty;
                }
                UpdateTextValue(value);
            }
        }

        /// <summary>
        /// gets or sets the value converter.
        /// </summary>
        /// <remarks></remarks>
        [NotNull]
        protected internal override IControlValueConverter ValueConverter
        {
            get
            {
                return mTextValueConverter;
            }
            [param: CanBeNull]
            set
            {
                if (value == null)
                {
                    value = new TextBoxValueConverter(this);
                }
                mTextValueConverter = (TextBoxValueConverter)value;
            }
        }

        /// <summary>
        /// gets the filter value of the dialog control
        /// </summary>
        /// <value>Ready to uses value inside a WHS filter.</value>
        /// <remarks></remarks>
        public override string FilterValue
        {
            get
            {
                string filterValue = Tools.GetFilterValue(Dialog.ConnectionTools, ColumnName, TextValue, ColumnDefinition.Type);
                return filterValue;
            }
        }

        public override string GridValue
        {
            get
            {
                string returnValue;
                returnValue = TextValue;
                return returnValue;
            }
        }

        /// <summary>
        /// fired after the text of the textbox has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void ctl_TextBox_TextChanged(object sender, EventArgs e)
        {
            //  Set Autoscroll bars for desktop.
            if (MultiLine)
            {
                Forms.Tools.SetAutoScrollBars(mTextBox, mGraphics);
            }

            if (mAllowTextChangedEvent && Dialog.Mode == DialogMode.View)
            {
                //keep the typed text and the caret position while switching the mode
                int selectionStart = mTextBox.SelectionStart;
                string typedText = mTextBox.Text;
                Dialog.Mode = (DialogMode)Dialog.DefaultMode;
                mTextBox.Text = typedText;
                mTextBox.SelectionStart = selectionStart;
            }
        }

        /// <summary>
        /// gets the value that should be shown on the selected web page.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public override string DisplayValue
        {
            get
            {
                string returnValue;
                returnValue = TextValue;
                return returnValue;
            }
        }

        /// <summary>
        /// the webevent for the datebutton.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("WebDateButton")]
        private WebEvent _WebDateButton;
        /// <summary>
        /// gets or sets the WebDateButton.
        /// </summary>
        /// <remarks></remarks>
        private WebEvent WebDateButton
        {
            get
            {
                return _WebDateButton;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler handler = new WebEventHandler(WebDateButton_Execute);
                if (_WebDateButton is not null)
                {
                    _WebDateButton.Execute -= handler;
                }
                _WebDateButton = value;
                if (_WebDateButton is not null)
                {
                    _WebDateButton.Execute += handler;
                }
            }
        }

        /// <summary>
        /// the webevent for the filteringcombobox.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("WebFilterComboBoxButton")]
        private WebEvent _WebFilterComboBoxButton;
        /// <summary>
        /// gets or sets the WebFilterComboBoxButton.
        /// </summary>
        /// <remarks></remarks>
        private WebEvent WebFilterComboBoxButton
        {
            get
            {
                return _WebFilterComboBoxButton;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler handler = new WebEventHandler(WebFilterComboBoxButton_Execute);
                if (_WebFilterComboBoxButton is not null)
                {
                    _WebFilterComboBoxButton.Execute -= handler;
                }
                _WebFilterComboBoxButton = value;
                if (_WebFilterComboBoxButton is not null)
                {
                    _WebFilterComboBoxButton.Execute += handler;
                }
            }
        }

        /// <summary>
        /// the webevent for the file upload button.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("WebFileUploadButton")]
        private WebEvent _WebFileUploadButton;

        /// <summary>
        /// gets or sets the WebFileUploadButton.
        /// </summary>
        /// <remarks></remarks>
        private WebEvent WebFileUploadButton
        {
            get
            {
                return _WebFileUploadButton;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler handler = new WebEventHandler(WebFileUploadButton_Execute);
                if (_WebFileUploadButton is not null)
                {
                    _WebFileUploadButton.Execute -= handler;
                }
                _WebFileUploadButton = value;
                if (_WebFileUploadButton is not null)
                {
                    _WebFileUploadButton.Execute += handler;
                }
            }
        }
        /// <summary>
        /// fired after the control is added to the webpage and has some space to draw itself.
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnTBRender(RenderEventArgs e)
        {
            //call the base method
            base.OnTBRender(e);

            //get the page object
            Autodesk.Map.IM.Forms.Web.Stream page = e.Stream;

            //draw the caption in the grid
            if (!Dialog.GridMode)
            {
                page.AppendLine("<p ");
                page.AppendLine("       style   = 'position:absolute; left:0px; top:" + (Top + e.y) + "px; width:" + (Left + e.x - 5) + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>");
                page.AppendLine(Forms.Tools.ToHtml(Caption));
                page.AppendLine("</p>");
            }

            //if the filebox is on, show it as a web link
            if (FileSelection & Dialog.Mode == DialogMode.View)
            {
                RenderFileBox(page, e);
            }
            else
            {
                RenderStandardTextBox(page, e);
            }
        }

        /// <summary>
        /// renders the textbox and the click buttons.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void RenderStandardTextBox(Autodesk.Map.IM.Forms.Web.Stream page, RenderEventArgs e)
        {
            //init values
            bool d = false;
            bool f = false;
            bool g = false;
            int editWidth = Width;

            if (Operators.CompareString(DateFormat, "", false) != 0 && !IsLocked && Dialog.Mode != DialogMode.View && Dialog.Mode != DialogMode.NoRecord)
            {
                //no date button, but its space is kept
                d = false;
                editWidth -= 30;
            }

            if (FilterComboBox)
            {
                if (Dialog.Mode == DialogMode.Filter)
                {
                    f = true;
                    editWidth -= 30;
                }
            }

            if (FileSelection)
            {
                switch (Dialog.Mode)
                {
                    case DialogMode.AddNew:
                    case DialogMode.Edit:
                        {
                            g = true;
                            break;
                        }
                }
            }
            if (MultiLine)
            {
                if (mMaxLength > 0)
                {
                    page.AppendLine(WebHelper.GetTextAreaMaxLengthJavaScriptFunction(Guid));
                }
                page.Append("<textarea \r\n");
                if (mMaxLength > 0)
                {
                    page.Append(WebHelper.GetTextAreaMaxLengthEventRegistrationCode(Guid, mMaxLength));
                }
                if (!WordWrap)
                {
                    page.Append("wrap=\"off\"\r\n");
                }
            }
            else
            {
                page.Append("<input type    = \"text\" \r\n");
            }
            switch (Dialog.Mode)
            {
                case DialogMode.AddNew:
                case DialogMode.Edit:
                case DialogMode.GlobalUpdate:
                    {
                        if (IsLocked)
                        {
                            page.Append(" readonly = \"readonly\" \r\n");
                        }
                        break;
                    }
                case DialogMode.View:
                case DialogMode.NoRecord:
                    {
                        page.Append(" readonly = \"readonly\" \r\n");
                        break;
                    }
            }
            if (Operators.CompareString(WebToolTipText, "", false) > 0)
            {
                page.AppendLine("   title='" + WebToolTipText + "'");
            }
            if (mMaxLength > 0 && !MultiLine)
            {
                page.AppendLine(" maxlength='" + Conversions.ToString(mMaxLength) + "'");
            }
            if (!Dialog.GridMode)
            {
                page.Append("       style   = 'position:absolute; left:" + (Left + e.x) + "px; top:" + (Top + e.y) + "px; width:" + editWidth + "px; height:" + Height + "px; font-family:arial; font-size:xx-small;z-index:1000;");
            }
            else
            {
                page.Append("       style   = 'width:" + editWidth + "px;font-family:arial; font-size:xx-small;");
            }
            if (AlignRight)
            {
                page.Append(" text-align: right;");
            }
            string bgClr = GetBgColor();
            page.Append(bgClr);

            page.Append("'\r\n");
            page.Append("       name    = '" + Guid + "'\r\n");
            if (Application.Web.Browser == BrowserType.InternetExplorer)
            {
                page.Append("       onmousedown=\"mnu_" + ContextMenu.Guid + "_Show(this,event,event.button,event.clientX,event.clientY);\"\r\n");
            }
            else
            {
                page.Append("       onmousedown=\"mnu_" + ContextMenu.Guid + "_Show(this,event,event.button,event.pageX,event.pageY);\"\r\n");
            }
            if (Operators.CompareString(NextControl, "", false) > 0)
            {
                page.AppendLine(" onkeydown=\"" + NextControlCodeWeb + "\"");
            }
            if (MultiLine)
            {
                page.Append(">" + WebUtility.HtmlEncode(DisplayValue) + "</textarea>\r\n");
            }
            else
            {
                page.Append("       value   = '" + Forms.Tools.ToHtml(DisplayValue) + "'\r\n");
                page.Append("/>\r\n");
            }
            int h = 0;
            if (d)
            {
                page.Append("<input type    = 'button' \r\n");
                page.Append("     style   = 'position:absolute; left:" + (Left + e.x + editWidth) + "px; top:" + (Top + e.y) + "px; width:30px; height:" + Height + "px;'\r\n");
                page.Append("       name    = '" + WebDateButton.Guid + "'\r\n");
                page.Append("       value   = '..'\r\n");
                page.Append("       onclick = \"javascript:Fire('" + WebDateButton.Guid + "')\"\r\n");
                page.Append(">\r\n");
                h = 30;
            }
            if (f)
            {
                h += 3;
                page.Append("<input type    = 'button' \r\n");
                if (Dialog.GridMode)
                {
                    page.Append("       style   = 'width:30px;'\r\n");
                }
                else
                {
                    page.Append("     style   = 'position:absolute; left:" + (Left + e.x + editWidth + h) + "px; top:" + (Top + e.y) + "px; width:30px; height:" + Height + "px;'\r\n");
                }
                page.Append("       name    = '" + WebFilterComboBoxButton.Guid + "'\r\n");
                page.Append("       value   = '..'\r\n");
                page.Append("       onclick = \"javascript:Fire('" + WebFilterComboBoxButton.Guid + "')\"\r\n");
                page.Append(">\r\n");
                h += 30;
            }

            if (g)
            {
                h += 3;
                page.Append("<input type    = 'button' \r\n");
                if (Dialog.GridMode)
                {
                    page.Append("       style   = 'width:30px;'\r\n");
                }
                else
                {
                    page.Append("     style   = 'position:absolute; left:" + (Left + e.x + editWidth + h) + "px; top:" + (Top + e.y) + "px; width:30px; height:" + Height + "px;'\r\n");
                }
                page.Append("       name    = '" + WebFileUploadButton.Guid + "'\r\n");
                page.Append("       value   = '..'\r\n");
                page.Append("       onclick = \"javascript:Fire('" + WebFileUploadButton.Guid + "')\"\r\n");
                page.Append(">\r\n");
                h += 30;
            }
        }

        /// <summary>
        /// renders the textbox as a weblink for filescanning.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void RenderFileBox(Autodesk.Map.IM.Forms.Web.Stream page, RenderEventArgs e)
        {
            //get the filename
            string filename = "";
            string shortname = "";
            GetWebFilenames(ref filename, ref shortname);

            //open the anchor code
            page.Append("<a \r\n");
            if (!Dialog.GridMode)
            {
                page.Append("       style   = 'position:absolute; left:" + (Left + e.x) + "px; top:" + (Top + e.y) + "px; width:" + Width + "px; height:" + Height + "px; font-family:arial; font-size:xx-small;z-index:1000;");
            }
            else
            {
                page.Append("       style   = 'width:100%;font-family:arial; font-size:xx-small;");
            }
            page.Append("'\r\n");
            page.Append(" href='" + WebUtility.HtmlEncode(filename) + "'\r\n");
            page.Append(" target=screen>" + WebUtility.HtmlEncode(shortname) + "</a>\r\n");
        }

        /// <summary>
        /// gets the html color based on the controls mode and state.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        private string GetBgColor()
        {
            string returnValue;
            string c = string.Empty;
            switch (Dialog.Mode)
            {
                case DialogMode.AddNew:
                case DialogMode.Edit:
                    //yellow if not locked
                    if (IsLocked)
                    {
                        c = "background:buttonface;";
                    }
                    else
                    {
                        if (IsMandatory)
                        {
                            c = "background:LightCoral;";
                        }
                        else
                        {
                            c = "background:#ffff66;";

                        }                       
                    }
                    break;
                case DialogMode.Filter:
                    //green
                    c = "background:#99ff00;";
                    break;
                case DialogMode.GlobalUpdate:
                    //pink if not locked
                    if (IsLocked)
                    {
                        c = "background:buttonface;";
                    }
                    else
                    {
                        c = "background: #ffccff;";
                    }
                    break;
                case DialogMode.NoRecord:
                    //light grey
                    c = "background: #d4d0c8;";
                    break;
                case DialogMode.View:
                    //buttonface if locked, orange if there is a warning
                    if (IsLocked)
                    {
                        c = "background:buttonface;";
                    }
                    else
                    {
                        if (Operators.CompareString(WarningText, "", false) > 0)
                        {
                            c = "background:#FF8C00;";
                        }
                    }
                    break;
                case DialogMode.ReferenceRecord:
                    //switch between buttonface and cyan for (not )Locked
                    if (IsLocked)
                    {
                        c = "background:buttonface;";
                    }
                    else
                    {
                        c = "background:LightCyan;";
                    }
                    break;
            }

            returnValue = c;
            return returnValue;
        }

        /// <summary>
        /// fired before the control is rendered onto the webpage. this event can be used, to update the appearance of the
        /// control just before it is rendered.
        /// </summary>
        /// <param name="e"></param>
        /// <remarks></remarks>
        protected override void OnTBPreRender(PreRenderEventArgs e)
        {
            //call the base method
            base.OnTBPreRender(e);

            //load the posted value into the control
            if (!(Dialog.Mode == DialogMode.NoRecord || Dialog.Mode == DialogMode.View))
            {
                string posted = e.Page.get_Form(Guid) ?? "";
                if (EnforceUpper)
                {
                    Value = posted.ToUpper();
                }
                else
                {
                    Value = posted;
                }
            }
        }

        /// <summary>
        /// fired after the date button was clicked in the web environment.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void WebDateButton_Execute(object sender, WebEventArgs e)
        {
        }

        /// <summary>
        /// fired after the button for the filteringcombobox was clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void WebFilterComboBoxButton_Execute(object sender, WebEventArgs e)
        {
            //get the filter form
            if (mFilterComboBoxDialog is null || mFilterComboBoxDialog.IsDisposed)
            {
                //create the form
                mFilterComboBoxDialog = new TextBoxFilterDialog(this);
            }
            //and show the form
            mFilterComboBoxDialog.Show();
        }
        private TextBoxFilterDialog mFilterComboBoxDialog;

        /// <summary>
        /// mFileUploader, a field for the fileupload handling.
        /// </summary>
        /// <remarks></remarks>
        [AccessedThroughProperty("mFileUploader")]
        private FileUpload _mFileUploader;

        /// <summary>
        /// Gets or sets the mFileUploader.
        /// </summary>
        /// <remarks></remarks>
        private FileUpload mFileUploader
        {
            get
            {
                return _mFileUploader;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                FileUploadEventHandler handler = new FileUploadEventHandler(mFileUploader_FileUploaded);
                if (_mFileUploader is not null)
                {
                    _mFileUploader.FileUploaded -= handler;
                }
                _mFileUploader = value;
                if (_mFileUploader is not null)
                {
                    _mFileUploader.FileUploaded += handler;
                }
            }
        }

        /// <summary>
        /// fired after the fileselection button was clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void WebFileUploadButton_Execute(object sender, WebEventArgs e)
        {
            mFileUploader = new FileUpload();
            mFileUploader.Show();
        }
        /// <summary>
        /// mFilename, the filename that has been uploaded.
        /// </summary>
        /// <remarks></remarks>
        private string mFilename;

        /// <summary>
        /// fired after a file was uploaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void mFileUploader_FileUploaded(object sender, FileUploadEventArgs e)
        {
            // strip everything of of the name..
            mFilename = Path.GetFileName(e.ClientFilename);

            //try to move the file to the desired location
            string destdir = Dialog.Document.Settings.ReadString("FILEUPLOAD", "DirectoryName",
                           Autodesk.Map.IM.Settings.Dependency.AllUsers);
            string webdir = Dialog.Document.Settings.ReadString("FILEUPLOAD", "WebUrl",
                           Autodesk.Map.IM.Settings.Dependency.AllUsers);

            if (Operators.CompareString(destdir, "", false) == 0 | Operators.CompareString(webdir, "", false) == 0)
            {
                Application.MessageBox(Resources.FileUploadMissingSettings);
                return;
            }

            try
            {
                File.Move(e.ServerFilename, destdir + mFilename);
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Application.MessageBox(ex.Message + ".\r\n(" + e.ServerFilename + " -> " + destdir + mFilename);
                ProjectData.ClearProjectError();
            }
            finally
            {
                mFilename = webdir + mFilename;
                Dialog.Synchronize(new SimpleEventHandler(FileUploaded));
            }
        }

        /// <summary>
        /// part of a thread invoking.
        /// </summary>
        /// <remarks></remarks>
        private void FileUploaded()
        {
            Value = mFilename;
        }

        /// <summary>
        /// initializes the date button for the desktop.
        /// </summary>
        /// <remarks></remarks>
        private void InitDateButton()
        {
            if (mButtonDate is null)
            {
                //add the button
                mButtonDate = new System.Windows.Forms.Button();
                mButtonDate.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                mButtonDate.Text = "..";
                mTextBox.Controls.Add(mButtonDate);
                mButtonDate.Dock = DockStyle.Right;
                mButtonDate.BackColor = SystemColors.Control;
                mButtonDate.ForeColor = SystemColors.ControlText;
                mButtonDate.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Initializes the filtercombobox button for the desktop.
        /// </summary>
        /// <remarks></remarks>
        private void InitFilterComboBoxButton()
        {
            if (FilterComboBox)
            {
                if (mButtonFilterComboBox is null)
                {
                    // Add the Filter Combo Box button.
                    mButtonFilterComboBox = new System.Windows.Forms.Button();

                    mButtonFilterComboBox.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                    mButtonFilterComboBox.Text = "";

                    mTextBox.Controls.Add(mButtonFilterComboBox);
                    mButtonFilterComboBox.Dock = DockStyle.Right;
                    mButtonFilterComboBox.BackColor = SystemColors.Control;
                    mButtonFilterComboBox.ForeColor = SystemColors.ControlText;
                    mButtonFilterComboBox.Cursor = System.Windows.Forms.Cursors.Arrow;

                    if (Config.Product.GeoInteractive != Config.ProductInfo.CurrentlyRunning)
                    {
                        mButtonFilterComboBox.Image = ImageResources.Desktop.IconAsImage.DropDown;
                    }
                }
                else
                {
                    mButtonFilterComboBox.Visible = true;
                }
            }
            else
            {
                if (mButtonFilterComboBox is not null)
                {
                    mButtonFilterComboBox.Visible = false;
                }
            }
        }

        /// <summary>
        /// Initializes the fileselection button for the desktop.
        /// </summary>
        /// <remarks></remarks>
        private void InitFileSelectionButton()
        {
            if (FileSelection)
            {
                if (mButtonFileOpen is null)
                {
                    // add the file open button.
                    mButtonFileOpen = new System.Windows.Forms.Button();

                    mButtonFileOpen.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                    mButtonFileOpen.Text = "";

                    mTextBox.Controls.Add(mButtonFileOpen);
                    mButtonFileOpen.Dock = DockStyle.Right;
                    mButtonFileOpen.BackColor = SystemColors.Control;
                    mButtonFileOpen.ForeColor = SystemColors.ControlText;
                    mButtonFileOpen.Cursor = Cursors.Arrow;

                    //add the select a file button

                    mButtonFileSelect = new System.Windows.Forms.Button();

                    mButtonFileSelect.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                    mButtonFileSelect.Text = "";

                    mTextBox.Controls.Add(mButtonFileSelect);
                    mButtonFileSelect.Dock = DockStyle.Right;
                    mButtonFileSelect.BackColor = SystemColors.Control;
                    mButtonFileSelect.ForeColor = SystemColors.ControlText;
                    mButtonFileSelect.Cursor = Cursors.Arrow;

                    if (Config.Product.GeoInteractive != Config.ProductInfo.CurrentlyRunning)
                    {
                        mButtonFileOpen.Image = ImageResources.Desktop.IconAsImage.Execute;
                        mButtonFileSelect.Image = ImageResources.Desktop.IconAsImage.imgFileSelection;
                    }
                }
                else
                {
                    //show the file open button.

                    mButtonFileOpen.Visible = true;

                    //show the select a file button
                    mButtonFileSelect.Visible = true;
                }
            }
            else
            {
                if (mButtonFileOpen is not null)
                {
                    mButtonFileOpen.Visible = false;
                    mButtonFileSelect.Visible = false;
                }
            }
        }

        /// <summary>
        /// fired after the date button was clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void mButtonDate_Click(object sender, EventArgs e)
        {
            mTextBox.Focus();
            var point = this.Container.PointToScreen(new Point(0, 0));

            //create a dateselection
            TextBoxDate tbd = new TextBoxDate();

            tbd.Left = point.X;
            tbd.Top = point.Y;

            tbd.Show();

            if (point.Y + tbd.Calendar.Height + Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                point.Y -= tbd.Calendar.Height;
            }
            else
            {
                point.Y += Height;
            }

            tbd.Top = point.Y;

            //initialize it from the textbox
            tbd.Init(this);
        }

        /// <summary>
        /// fired after the button to open a file has been clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void mButtonFileOpen_Click(object sender, EventArgs e)
        {
            if (Operators.CompareString(mTextBox.Text, "", false) > 0)
            {
                Dialog.ApplicationObject.Desktop.ShowDocument(mTextBox.Text);
            }
        }

        /// <summary>
        /// fired after the button for the fileselection has been clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void mButtonFileSelect_Click(object sender, EventArgs e)
        {
            //open the file dialog
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.CheckFileExists = false;
            dlg.Filter = Resources.AllFiles + "|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (Dialog.Mode == DialogMode.View)
                {
                    //switch the mode
                    Dialog.Mode = (DialogMode)Dialog.DefaultMode;
                }

                string result = dlg.FileName;

                //check cdrom
                DriveInfo drive;
                try
                {
                    drive = new DriveInfo(result);
                }
                catch (ArgumentException ex)
                {
                    ProjectData.SetProjectError(ex);
                    drive = null;
                    ProjectData.ClearProjectError();
                }
                if (drive is not null)
                {
                    if (drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Removable)
                    {
                        result = result.Substring(drive.Name.Length);
                        result = @"CDROM:\\" + drive.VolumeLabel + @"\" + result;
                    }
                }

                //set the selected file as value
                Value = result;
            }
        }

        /// <summary>
        /// transforms a server filename in a webfilename.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private string GetWebFileName(string filename)
        {
            string returnValue;
            string returnFilename = "";
            filename = filename.Trim().ToUpper();
            //if there is something in the textbox
            if (Operators.CompareString(filename, "", false) > 0)
            {
                //check for a drive letter or a network path
                if (Strings.InStr(filename, ":", CompareMethod.Binary) > 0 || Operators.CompareString(Strings.Left(filename, 2), @"\\", false) == 0)
                {
                    //substitute the part with the generic url
                    returnFilename = filename;
                    foreach (DictionaryEntry l in Dialog.Document.DirectoryAliases)
                    {
                        string path = l.Key.ToString().ToUpper();
                        if (Operators.CompareString(Strings.Left(filename, path.Length), path, false) == 0)
                        {
                            returnFilename = Conversions.ToString(Operators.ConcatenateObject(l.Value, Strings.Mid(filename, path.Length + 1)));
                            break;
                        }
                    }
                }
                else
                {
                    returnFilename = "Pics/" + filename;
                }
            }
            else
            {
                returnFilename = "";
            }

            //unix path
            returnFilename = returnFilename.Replace(@"\", "/");

            returnValue = returnFilename;
            return returnValue;
        }

        /// <summary>
        /// gets the web filename.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="shortname"></param>
        /// <remarks></remarks>
        private void GetWebFilenames(ref string filename, ref string shortname)
        {
            filename = DisplayValue;
            shortname = DisplayValue;
            shortname = DisplayValue;
            int i = Strings.InStrRev(shortname, @"\", -1, CompareMethod.Binary);
            if (i > 0)
            {
                shortname = Strings.Mid(shortname, i + 1);
            }
            filename = GetWebFileName(filename);
        }

        /// <summary>
        /// fired after the filtercombobox button has been clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void mButtonFilterComboBox_Click(object sender, EventArgs e)
        {
            if (Dialog.Mode == DialogMode.View)
            {
                //switch the mode
                Dialog.Mode = (DialogMode)Dialog.DefaultMode;
            }

            //set the textbox as active control
            Dialog.Controls.ActiveControl = this;

            //create a filter form
            if (mListForm is null)
            {
                mListForm = new TextBoxList();
            }

            Point lp = Container.PointToScreen(new Point(0, 0));

            if (lp.Y + 200 > Screen.PrimaryScreen.WorkingArea.Height)
            {
                lp.Y = lp.Y - 200 + Height;
                mListForm.ctl_TextBox.Dock = DockStyle.Bottom;
            }
            else
            {
                mListForm.ctl_TextBox.Dock = DockStyle.Top;
            }

            mListForm.Left = lp.X;
            mListForm.Top = lp.Y;

            if (Dialog.GridMode)
            {
                mListForm.Width = ColWidth;
            }
            else
            {
                mListForm.Width = Width;
            }
            mListForm.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
            mListForm.Width = Width;
            mListForm.ButtonDropDown.Size = mButtonFilterComboBox.Size;
            mListForm.Show();

            //set the initial filtervalue
            mListForm.Init(this, "");

            mListForm.Left = lp.X;
            mListForm.Top = lp.Y;
            if (Dialog.GridMode)
            {
                mListForm.Width = ColWidth;
            }
            else
            {
                mListForm.Width = Width;
            }
        }

        /// <summary>
        /// adds Database entry (Control and GridColumn) for a new Control
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            var ctl = new TextBoxControl(Dialog.DataDocFormsDialog);
            ctl.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(ctl);

            mDataDocFormsControl = ctl;
            Id = ctl.ID;
        }


        /// <summary>
        /// Expose the accessor to the Desktop Control
        /// </summary>

        public System.Windows.Forms.TextBox DesktopControl
        {
            get
            {
                DesktopCheck();
                return mTextBox;
            }
        }
    }
}
