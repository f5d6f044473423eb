using System;
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using log4net.Core;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// A frame designed to display one or more images and enable user interaction.
    /// </summary>
    public class PictureBoxControl : ControlBaseDbControl
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public PictureBoxControl(Dialog dialog) : base(dialog)
        {
            // CreateEntry rebuilds controls from the stored CLASSNAME, so this value must match
            // PictureBox or a reload produces a different class.
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.PictureBox));
            // New picture boxes stretch images by default, and their text is not hidden.
            StretchImage = true;
            HideText = false;
        }

        /// <summary>
        /// Gets and sets whether the images are upscaled or downscaled to fit inside the picture box.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "STRETCHIMAGE")]
        public bool? StretchImage
        {
            get { return GetNullable<bool>(ATTR_STRETCHIMAGE); }
            set { this[ATTR_STRETCHIMAGE] = value; }
        }

        /// <summary>
        /// Gets and sets whether text is displayed on the image or not.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "SHOWX")]
        public bool? HideText
        {
            // HideText is persisted in the SHOWX column, and its validation rule names that column
            // as well.
            get { return GetNullable<bool>(ATTR_SHOWX); }
            set { this[ATTR_SHOWX] = value; }
        }
    }

    /// <summary>
    /// A Combination of a combobx control and a picturebox control.
    /// </summary>
    public class PictureComboBoxControl : ControlBaseDbControl
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public PictureComboBoxControl(Dialog dialog) : base(dialog)
        {
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.PictureComboBox));
            // The empty directory string and the 17 by 17 item size are the defaults written for
            // new controls.
            PictureDirectory = "";
            ItemHeight = 17L;
            ItemWidth = 17L;
        }

        /// <summary>
        /// Gets and sets the path to where the pictures are located.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FILENAME")]
        public string PictureDirectory
        {
            // PictureDirectory shares the FILENAME column that StaticPictureControl uses for its
            // FileName.
            get { return GetObject<string>(ATTR_FILENAME); }
            set { this[ATTR_FILENAME] = value; }
        }

        /// <summary>
        /// Gets and sets the height of the picture box
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ITEMHEIGHT")]
        public long? ItemHeight
        {
            get { return GetNullable<long>(ATTR_ITEMHEIGHT); }
            set { this[ATTR_ITEMHEIGHT] = value; }
        }

        /// <summary>
        /// Gets and sets the width of the picture box
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ITEMWIDTH")]
        public long? ItemWidth
        {
            get { return GetNullable<long>(ATTR_ITEMWIDTH); }
            set { this[ATTR_ITEMWIDTH] = value; }
        }
    }

    /// <summary>
    /// A reference control provides the user with the ability to select an entry in another database table.
    /// </summary>
    public class ReferenceControl : Control
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public ReferenceControl(Dialog dialog) : base(dialog)
        {
            // CLASSNAME is read-only and tells CreateEntry to rebuild this row as a
            // ReferenceControl.
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.Reference));
            // The string settings start empty rather than null, so new rows store empty text.
            MasterFieldName = "";
            DetailTable = "";
            DetailFieldName = "";
            DetailFilter = "";
            DetailDocument = "";
            // Both the projection button and the reference button are shown by default. Turning
            // projection off on a topologic editing dialog also skips the data projection.
            ProjectionButton = true;
            ReferenceButton = true;
        }

        /// <summary>
        /// Gets and sets whether the reference button should be displayed on the control or not
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "REFERENCEBUTTON")]
        public bool? ReferenceButton
        {
            get { return GetNullable<bool>(ATTR_REFERENCEBUTTON); }
            set { this[ATTR_REFERENCEBUTTON] = value; }
        }

        /// <summary>
        /// Gets and sets whether a projection button should be displayed on the control or not.
        /// When setting this attribute to false and the reference control is on a topologic editing dialog, the data projection will not be performed.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "PROJECTIONBUTTON")]
        public bool? ProjectionButton
        {
            get { return GetNullable<bool>(ATTR_PROJECTIONBUTTON); }
            set { this[ATTR_PROJECTIONBUTTON] = value; }
        }

        /// <summary>
        /// Gets and sets the document module to use when the reference button is pressed
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILDOCUMENT")]
        public string DetailDocument
        {
            get { return GetObject<string>(ATTR_DETAILDOCUMENT); }
            set { this[ATTR_DETAILDOCUMENT] = value; }
        }

        /// <summary>
        /// Gets and sets the filter to apply when selecting entries in the detail table
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILFILTER")]
        public string DetailFilter
        {
            get { return GetObject<string>(ATTR_DETAILFILTER); }
            set { this[ATTR_DETAILFILTER] = value; }
        }

        /// <summary>
        /// Gets and sets the detail table's field name to store the value in that's selected
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILFIELDNAME")]
        public string DetailFieldName
        {
            get { return GetObject<string>(ATTR_DETAILFIELDNAME); }
            set { this[ATTR_DETAILFIELDNAME] = value; }
        }

        /// <summary>
        /// Gets and sets the detail table 
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILTABLE")]
        public string DetailTable
        {
            get { return GetObject<string>(ATTR_DETAILTABLE); }
            set { this[ATTR_DETAILTABLE] = value; }
        }

        /// <summary>
        /// Gets and sets the field name in the short transaction table, i.e. the field to store the detail table value in.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "MASTERFIELDNAME")]
        public string MasterFieldName
        {
            get { return GetObject<string>(ATTR_MASTERFIELDNAME); }
            set { this[ATTR_MASTERFIELDNAME] = value; }
        }
    }

    /// <summary>
    /// Provides a button that executes a script.
    /// </summary>
    public class ScriptButtonControl : Control
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public ScriptButtonControl(Dialog dialog) : base(dialog)
        {
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.ScriptButton));
            ScriptCode = "";
            ScriptId = "";
            ButtonCaption = "";
        }

        /// <summary>
        /// Gets and sets the caption of the button control
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "TRUEVALUE")]
        public string ButtonCaption
        {
            // The button caption is stored in the TRUEVALUE column, and the validation rule checks
            // that column.
            get { return GetObject<string>(ATTR_TRUEVALUE); }
            set { this[ATTR_TRUEVALUE] = value; }
        }

        /// <summary>
        /// Gets and sets the actual script code
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FORMULA")]
        public string ScriptCode
        {
            // The script text is stored in the FORMULA column.
            get { return GetObject<string>(ATTR_FORMULA); }
            set { this[ATTR_FORMULA] = value; }
        }

        /// <summary>
        /// Gets and sets the name of the script control.
        /// The script name is used to reference the script in scripting related scenarios 
        /// (e.g. AFTERFIELDEDITSCRIPT events or scripts that are called via the Workbench.ScriptDispatcher class)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "SCRIPT_ID")]
        public string ScriptId
        {
            // Scripts are referenced by this ID, so renaming it affects anything that calls the
            // script by name.
            get { return GetObject<string>(ATTR_SCRIPT_ID); }
            set { this[ATTR_SCRIPT_ID] = value; }
        }
    }

    /// <summary>
    /// The Sqllabel is a control that shows the result of a SQL statement.
    /// </summary>
    public class SqlLabelControl : Control
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public SqlLabelControl(Dialog dialog) : base(dialog)
        {
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.SqlLabel));
            // New SQL labels default to black 8pt Microsoft Sans Serif text, with buffering turned
            // on.
            ForeColor = "Black";
            FontName = "Microsoft Sans Serif";
            FontSize = 8L;
            // The font style is stored as text, and new controls get "0".
            FontStyle = "0";
            UseBuffer = true;
            Sql = "";
            UnAvailableValue = "";
        }

        /// <summary>
        /// Gets and sets whether the displayed value should be cached
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "USEBUFFER")]
        public bool? UseBuffer
        {
            get { return GetNullable<bool>(ATTR_USEBUFFER); }
            set { this[ATTR_USEBUFFER] = value; }
        }

        /// <summary>
        /// Gets and sets the SQL statement that is executed when displaying the control.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "SQL")]
        public string Sql
        {
            get { return GetObject<string>(ATTR_SQL); }
            set { this[ATTR_SQL] = value; }
        }

        /// <summary>
        /// Gets and sets the font style of the displayed value
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FONTSTYLE")]
        public string FontStyle
        {
            get { return GetObject<string>(ATTR_FONTSTYLE); }
            set { this[ATTR_FONTSTYLE] = value; }
        }

        /// <summary>
        /// Gets and sets the font size of the displayed text
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FONTSIZE")]
        public long? FontSize
        {
            get { return GetNullable<long>(ATTR_FONTSIZE); }
            set { this[ATTR_FONTSIZE] = value; }
        }

        /// <summary>
        /// Gets and sets the name of the font of the displayed text
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FONTNAME")]
        public string FontName
        {
            get { return GetObject<string>(ATTR_FONTNAME); }
            set { this[ATTR_FONTNAME] = value; }
        }

        /// <summary>
        /// Gets and sets the forecolor text of the displayed text
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FORECOLOR")]
        public string ForeColor
        {
            get { return GetObject<string>(ATTR_FORECOLOR); }
            set { this[ATTR_FORECOLOR] = value; }
        }

        /// <summary>
        /// Gets and sets the displayed value's precision
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "PRECISION")]
        public string Precision
        {
            // Precision is not set in the constructor, so it keeps whatever the base class
            // provides.
            get { return GetObject<string>(ATTR_PRECISION); }
            set { this[ATTR_PRECISION] = value; }
        }
        /// <summary>
        /// Gets and sets the default value for this control when the SQL returns no results or an error
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FALSEVALUE")]
        public String UnAvailableValue
        {
          // The fallback value is stored in the FALSEVALUE column.
          get { return GetObject<string>(ATTR_FALSEVALUE); }
          set { this[ATTR_FALSEVALUE] = value; }
        }
    }

    /// <summary>
    /// A combination control of a reference control and other controls like a label or a textbox control.
    /// </summary>
    public class SqlTextBoxControl : Control
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public SqlTextBoxControl(Dialog dialog): base(dialog)
        {
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.SqlTextBox));
            DetailTable = "";
            DetailFieldName = "";
            DetailFilter = "";
            // Updating several rows at once is off unless it is turned on explicitly.
            AllowMultiRowUpdate = false;
        }

        /// <summary>
        /// Gets and sets the filter for the detail table to constrains the number of rows
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILFILTER")]
        public string DetailFilter
        {
            get { return GetObject<string>(ATTR_DETAILFILTER); }
            set { this[ATTR_DETAILFILTER] = value; }
        }

        /// <summary>
        /// Gets and sets the detail table's field name that is used to store the value that's selected.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILFIELDNAME")]
        public string DetailFieldName
        {
            get { return GetObject<string>(ATTR_DETAILFIELDNAME); }
            set { this[ATTR_DETAILFIELDNAME] = value; }
        }

        /// <summary>
        /// Gets and sets whether the control should allow updating multiple table rows at once if the user selects multiple.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ALLOWMULTIROWUPDATE")]
        public bool? AllowMultiRowUpdate
        {
            get { return GetNullable<bool>(ATTR_ALLOWMULTIROWUPDATE); }
            set { this[ATTR_ALLOWMULTIROWUPDATE] = value; }
        }

        /// <summary>
        /// Gets and sets the detail table of the control.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILTABLE")]
        public string DetailTable
        {
            get { return GetObject<string>(ATTR_DETAILTABLE); }
            set { this[ATTR_DETAILTABLE] = value;}
        }
    }

    /// <summary>
    /// A picture shown from a file. Images stretch by default, and FileName is not set in the
    /// constructor.
    /// </summary>
    public class StaticPictureControl: Control
    {
        public StaticPictureControl(Dialog dialog) : base(dialog)
        {
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.StaticPicture));
            StretchImage = true;
        }

        [AttributeValidationRule("TB_GN_CONTROL", "STRETCHIMAGE")]
        public bool? StretchImage
        {
            get => GetNullable<bool>(ATTR_STRETCHIMAGE);
            set => this[ATTR_STRETCHIMAGE] = value;
        }

        /// <summary>
        /// FileName shares the FILENAME column used by PictureComboBoxControl.PictureDirectory.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FILENAME")]
        public string FileName
        {
            get => GetObject<string>(ATTR_FILENAME);
            set => this[ATTR_FILENAME] = value;
        }
    }
	

    /// <summary>
    /// A text box bound to a database column. It supports alignment and default values.
    /// </summary>
    public class TextBoxControl : ControlBaseDbControl
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public TextBoxControl(Dialog dialog) : base(dialog)
        {
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.TextBox));
            // These flags enable the alignment and default-value settings for this control.
            supportsAlign = true;
            supportsDefaultValue = true;
            // New text boxes start with empty formats and with every optional behavior turned off.
            Precision = "";
            DateFormat = "";
            EnforceUpper = false;
            AlignRight = false;
            FilterComboBox = false;
            WordWrap = false;
            FileSelection = false;
            MultiLine = false;
        }

        /// <summary>
        /// Gets and sets the maximum number of characters allowed for this control.
        /// </summary>
        [Obsolete("The MaxLength property is no longer supported. The property is set dynamically in the code and will no longer be saved in the Database.", true)]
        public long? MaxLength
        {
            // Because the Obsolete error flag is set, any use of this property fails to compile.
            // The getter always returns null and the setter discards the value.
            get { return default(long?); }
            set { }
        }

        /// <summary>
        /// Gets and sets whether only upper case characters are stored in this control.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ENFORCEUPPER")]
        public bool? EnforceUpper
        {
            // A null value means the column holds no setting. New controls get false.
            get { return GetNullable<bool>(ATTR_ENFORCEUPPER); }
            set { this[ATTR_ENFORCEUPPER] = value; }
        }

        /// <summary>
        /// Gets and sets the date format used for this control.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DATEFORMAT")]
        public string DateFormat
        {
            get { return GetObject<string>(ATTR_DATEFORMAT); }
            set { this[ATTR_DATEFORMAT] = value; }
        }

        /// <summary>
        /// Gets and sets whether the displayed text in this control should be wrapped.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "WORDWRAP")]
        public bool? WordWrap
        {
            get { return GetNullable<bool>(ATTR_WORDWRAP); }
            set { this[ATTR_WORDWRAP] = value; }
        }

        /// <summary>
        /// Gets and sets the precision used for this control (e.g. the number of decimal points).
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "PRECISION")]
        public string Precision
        {
            get { return GetObject<string>(ATTR_PRECISION); }
            set { this[ATTR_PRECISION] = value; }
        }

        /// <summary>
        /// Gets and sets whether this control provides the ability to select files.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FILESELECTION")]
        public bool? FileSelection
        {
            get { return GetNullable<bool>(ATTR_FILESELECTION); }
            set { this[ATTR_FILESELECTION] = value; }
        }

        /// <summary>
        /// Gets and sets whether this control allows multiple lines or not.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "MULTILINE")]
        public bool? MultiLine
        {
            get { return GetNullable<bool>(ATTR_MULTILINE); }
            set { this[ATTR_MULTILINE] = value; }
        }

        /// <summary>
        /// Gets and sets whether a filter combobox should be displayed or not.
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "FILTERCOMBOBOX")]
        public bool? FilterComboBox
        {
            get { return GetNullable<bool>(ATTR_FILTERCOMBOBOX); }
            set { this[ATTR_FILTERCOMBOBOX] = value; }
        }
    }

    /// <summary>
    /// A user-defined control module.
    /// </summary>
    public class UserControl : Control
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public UserControl(Dialog dialog) : base(dialog)
        {
            // This type only sets its class name, so CreateEntry can rebuild it as a UserControl.
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.UserControl));
        }
    }
}
