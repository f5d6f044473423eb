using System;
using System.Reflection;
using log4net;

using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// Represents a control item in the system
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    [Field(Control.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(Control.ATTR_DIALOG_ID, typeof(long), IsReadOnly = true)]
    [Field(Control.ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true)]
    [Field(Control.ATTR_ITEMWIDTH, typeof(long))]
    [Field(Control.ATTR_ITEMHEIGHT, typeof(long))]
    [Field(Control.ATTR_VERTICAL, typeof(bool))]
    [Field(Control.ATTR_LINESIZE, typeof(long))]
    [Field(Control.ATTR_ISUNIQUE, typeof(bool))]
    [Field(Control.ATTR_WORDWRAP, typeof(bool))]
    [Field(Control.ATTR_FILTERCOMBOBOX, typeof(bool))]
    [Field(Control.ATTR_PRECISION, typeof(string))]
    [Field(Control.ATTR_DATEFORMAT, typeof(string))]
    [Field(Control.ATTR_DEFAULTVALUE, typeof(string))]
    [Field(Control.ATTR_MULTILINE, typeof(bool))]
    [Field(Control.ATTR_FILESELECTION, typeof(bool))]
    [Field(Control.ATTR_ALIGNRIGHT, typeof(bool))]
    [Field(Control.ATTR_ENFORCEUPPER, typeof(bool))]
    [Field(Control.ATTR_ALLOWMULTIROWUPDATE, typeof(bool))]
    [Field(Control.ATTR_DETAILFIELDISNUMERIC, typeof(bool))]
    [Field(Control.ATTR_REFERENCEBUTTON, typeof(bool))]
    [Field(Control.ATTR_PROJECTIONBUTTON, typeof(bool))]
    [Field(Control.ATTR_DETAILDOCUMENT, typeof(string))]
    [Field(Control.ATTR_PLUGINBASECLASSNAME, typeof(string))]
    [Field(Control.ATTR_PLUGINCLASSNAME, typeof(string))]
    [Field(Control.ATTR_PLUGINCLASSNAMESPACE, typeof(string))]
    [Field(Control.ATTR_PLUGINASSEMBLYNAME, typeof(string))]
    [Field(Control.ATTR_PLUGINCONTROLNAME, typeof(string))]
    [Field(Control.ATTR_PLUGINNAME, typeof(string))]
    [Field(Control.ATTR_STRETCHIMAGE, typeof(bool))]
    [Field(Control.ATTR_FILENAME, typeof(string))]
    [Field(Control.ATTR_MASTERORDERBY, typeof(string))]
    [Field(Control.ATTR_MASTERFILTER, typeof(string))]
    [Field(Control.ATTR_MASTERLIST, typeof(string))]
    [Field(Control.ATTR_MASTERTABLE, typeof(string))]
    [Field(Control.ATTR_DETAILCONTROL, typeof(string))]
    [Field(Control.ATTR_TEXT, typeof(string))]
    [Field(Control.ATTR_SQL, typeof(string))]
    [Field(Control.ATTR_PRECISIONZ, typeof(long))]
    [Field(Control.ATTR_PRECISIONXY, typeof(long))]
    [Field(Control.ATTR_SHOWENDPOINTONLY, typeof(bool))]
    [Field(Control.ATTR_SHOWSTARTPOINTONLY, typeof(bool))]
    [Field(Control.ATTR_SHOWINTERPRETATION, typeof(bool))]
    [Field(Control.ATTR_SHOWZ, typeof(bool))]
    [Field(Control.ATTR_SHOWY, typeof(bool))]
    [Field(Control.ATTR_SHOWX, typeof(bool))]
    [Field(Control.ATTR_FONTSTYLE, typeof(string))]
    [Field(Control.ATTR_FONTSIZE, typeof(long))]
    [Field(Control.ATTR_FONTNAME, typeof(string))]
    [Field(Control.ATTR_FORECOLOR, typeof(string))]
    [Field(Control.ATTR_SCRIPT_ID, typeof(string))]
    [Field(Control.ATTR_FORMULA, typeof(string))]
    [Field(Control.ATTR_MASTERFIELDNAME, typeof(string))]
    [Field(Control.ATTR_FILTER, typeof(string))]
    [Field(Control.ATTR_ALLOWDOUBLECLICK, typeof(bool))]
    [Field(Control.ATTR_USEBUFFER, typeof(bool))]
    [Field(Control.ATTR_HIGHLIGHTBUTTON, typeof(bool))]
    [Field(Control.ATTR_FIDBUTTON, typeof(bool))]
    [Field(Control.ATTR_DETAILLIST, typeof(string))]
    [Field(Control.ATTR_DETAILFILTER, typeof(string))]
    [Field(Control.ATTR_DETAILORDERBY, typeof(string))]
    [Field(Control.ATTR_DETAILFIELDNAME, typeof(string))]
    [Field(Control.ATTR_DETAILTABLE, typeof(string))]
    [Field(Control.ATTR_FALSEVALUE, typeof(string))]
    [Field(Control.ATTR_TRUEVALUE, typeof(string))]
    [Field(Control.ATTR_NULLVALUE, typeof(string))]
    [Field(Control.ATTR_IGNORENULL, typeof(bool))]
    [Field(Control.ATTR_HELPURL, typeof(string))]
    [Field(Control.ATTR_HELPCONTEXT, typeof(string))]
    [Field(Control.ATTR_HELPFILENAME, typeof(string))]
    [Field(Control.ATTR_PRIORITY, typeof(long))]
    [Field(Control.ATTR_GROUPLOCKED, typeof(string))]
    [Field(Control.ATTR_GROUPSUSPEND, typeof(string))]
    [Field(Control.ATTR_ALLOWREFERENCE, typeof(bool))]
    [Field(Control.ATTR_HIDEATGRID, typeof(bool))]
    [Field(Control.ATTR_VALIDATIONMESSAGE, typeof(string))]
    [Field(Control.ATTR_VALIDATIONCODE, typeof(string))]
    [Field(Control.ATTR_ISOBLIGATE, typeof(bool))]
    [Field(Control.ATTR_ISLOCKED, typeof(bool))]
    [Field(Control.ATTR_COLUMNNAME, typeof(string))]
    [Field(Control.ATTR_GRIDORDER, typeof(long))]
    [Field(Control.ATTR_NEXTCONTROL, typeof(string))]
    [Field(Control.ATTR_TOOLTIPTEXT, typeof(string))]
    [Field(Control.ATTR_CAPTION, typeof(string))]
    [Field(Control.ATTR_TABID, typeof(long))]
    [Field(Control.ATTR_BASEVISIBILITY, typeof(bool))]
    [Field(Control.ATTR_COLWIDTH, typeof(long))]
    [Field(Control.ATTR_WIDTH, typeof(long))]
    [Field(Control.ATTR_HEIGHT, typeof(long))]
    [Field(Control.ATTR_TOP, typeof(long))]
    [Field(Control.ATTR_LEFT, typeof(long))]
    [Field(Control.ATTR_CUSTOMPROPS, typeof(string))]
    [Field(Control.ATTR_CLASSNAME, typeof(string))]
    [Field(Control.ATTR_CLASSNAMESPACE, typeof(string))]
    [Field(Control.ATTR_ASSEMBLYNAME, typeof(string))]
    public class Control : MetaDataEntry, IEquatable<Control>
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_DIALOG_ID = "DIALOG_ID";
        public const string ATTR_ITEMWIDTH = "ITEMWIDTH";
        public const string ATTR_ITEMHEIGHT = "ITEMHEIGHT";
        public const string ATTR_VERTICAL = "VERTICAL";
        public const string ATTR_LINESIZE = "LINESIZE";
        public const string ATTR_ISUNIQUE = "ISUNIQUE";
        public const string ATTR_WORDWRAP = "WORDWRAP";
        public const string ATTR_FILTERCOMBOBOX = "FILTERCOMBOBOX";
        public const string ATTR_PRECISION = "PRECISION";
        public const string ATTR_DATEFORMAT = "DATEFORMAT";
        public const string ATTR_DEFAULTVALUE = "DEFAULTVALUE";
        public const string ATTR_VALUEDEFAULT = "VALUEDEFAULT";
        public const string ATTR_MULTILINE = "MULTILINE";
        public const string ATTR_FILESELECTION = "FILESELECTION";
        public const string ATTR_ALIGNRIGHT = "ALIGNRIGHT";
        public const string ATTR_ENFORCEUPPER = "ENFORCEUPPER";
        public const string ATTR_ALLOWMULTIROWUPDATE = "ALLOWMULTIROWUPDATE";
        public const string ATTR_DETAILFIELDISNUMERIC = "DETAILFIELDISNUMERIC";
        public const string ATTR_REFERENCEBUTTON = "REFERENCEBUTTON";
        public const string ATTR_PROJECTIONBUTTON = "PROJECTIONBUTTON";
        public const string ATTR_DETAILDOCUMENT = "DETAILDOCUMENT";
        public const string ATTR_PLUGINBASECLASSNAME = "PLUGINBASECLASSNAME";
        public const string ATTR_PLUGINCLASSNAME = "PLUGINCLASSNAME";
        public const string ATTR_PLUGINCLASSNAMESPACE = "PLUGINCLASSNAMESPACE";
        public const string ATTR_PLUGINASSEMBLYNAME = "PLUGINASSEMBLYNAME";
        public const string ATTR_PLUGINCONTROLNAME = "PLUGINCONTROLNAME";
        public const string ATTR_PLUGINNAME = "PLUGINNAME";
        public const string ATTR_STRETCHIMAGE = "STRETCHIMAGE";
        public const string ATTR_FILENAME = "FILENAME";
        public const string ATTR_MASTERORDERBY = "MASTERORDERBY";
        public const string ATTR_MASTERFILTER = "MASTERFILTER";
        public const string ATTR_MASTERLIST = "MASTERLIST";
        public const string ATTR_MASTERTABLE = "MASTERTABLE";
        public const string ATTR_DETAILCONTROL = "DETAILCONTROL";
        public const string ATTR_TEXT = "TEXT";
        public const string ATTR_SQL = "SQL";
        public const string ATTR_PRECISIONZ = "PRECISIONZ";
        public const string ATTR_PRECISIONXY = "PRECISIONXY";
        public const string ATTR_SHOWENDPOINTONLY = "SHOWENDPOINTONLY";
        public const string ATTR_SHOWSTARTPOINTONLY = "SHOWSTARTPOINTONLY";
        public const string ATTR_SHOWINTERPRETATION = "SHOWINTERPRETATION";
        public const string ATTR_SHOWZ = "SHOWZ";
        public const string ATTR_SHOWY = "SHOWY";
        public const string ATTR_SHOWX = "SHOWX";
        public const string ATTR_FONTSTYLE = "FONTSTYLE";
        public const string ATTR_FONTSIZE = "FONTSIZE";
        public const string ATTR_FONTNAME = "FONTNAME";
        public const string ATTR_FORECOLOR = "FORECOLOR";
        public const string ATTR_SCRIPT_ID = "SCRIPT_ID";
        public const string ATTR_FORMULA = "FORMULA";
        public const string ATTR_MASTERFIELDNAME = "MASTERFIELDNAME";
        public const string ATTR_FILTER = "FILTER";
        public const string ATTR_ALLOWDOUBLECLICK = "ALLOWDOUBLECLICK";
        public const string ATTR_USEBUFFER = "USEBUFFER";
        public const string ATTR_HIGHLIGHTBUTTON = "HIGHLIGHTBUTTON";
        public const string ATTR_FIDBUTTON = "FIDBUTTON";
        public const string ATTR_DETAILLIST = "DETAILLIST";
        public const string ATTR_DETAILFILTER = "DETAILFILTER";
        public const string ATTR_DETAILORDERBY = "DETAILORDERBY";
        public const string ATTR_DETAILFIELDNAME = "DETAILFIELDNAME";
        public const string ATTR_DETAILTABLE = "DETAILTABLE";
        public const string ATTR_FALSEVALUE = "FALSEVALUE";
        public const string ATTR_TRUEVALUE = "TRUEVALUE";
        public const string ATTR_NULLVALUE = "NULLVALUE";
        public const string ATTR_IGNORENULL = "IGNORENULL";
        public const string ATTR_HELPURL = "HELPURL";
        public const string ATTR_HELPCONTEXT = "HELPCONTEXT";
        public const string ATTR_HELPFILENAME = "HELPFILENAME";
        public const string ATTR_PRIORITY = "PRIORITY";
        public const string ATTR_GROUPLOCKED = "GROUPLOCKED";
        public const string ATTR_GROUPSUSPEND = "GROUPSUSPEND";
        // The error flag on this Obsolete attribute turns any reference to the constant into a
        // compile error, not just a warning.
        [Obsolete("The ATTR_MAXLENGTH constant is no longer in use. The MaxLength property is set dynamically in the code and therefore the constant is not used anymore.", true)]
        public const string ATTR_MAXLENGTH = "MAXLENGTH";   
        public const string ATTR_ALLOWREFERENCE = "ALLOWREFERENCE";
        public const string ATTR_HIDEATGRID = "HIDEATGRID";
        public const string ATTR_VALIDATIONMESSAGE = "VALIDATIONMESSAGE";
        public const string ATTR_VALIDATIONCODE = "VALIDATIONCODE";
        public const string ATTR_ISOBLIGATE = "ISOBLIGATE";
        public const string ATTR_ISLOCKED = "ISLOCKED";
        public const string ATTR_COLUMNNAME = "COLUMNNAME";
        public const string ATTR_GRIDORDER = "GRIDORDER";
        public const string ATTR_NEXTCONTROL = "NEXTCONTROL";
        public const string ATTR_TOOLTIPTEXT = "TOOLTIPTEXT";
        public const string ATTR_CAPTION = "CAPTION";
        public const string ATTR_TABID = "TABID";
        public const string ATTR_BASEVISIBILITY = "BASEVISIBILITY";
        public const string ATTR_COLWIDTH = "COLWIDTH";
        public const string ATTR_WIDTH = "WIDTH";
        public const string ATTR_HEIGHT = "HEIGHT";
        public const string ATTR_TOP = "TOP";
        public const string ATTR_LEFT = "LEFT";
        public const string ATTR_CUSTOMPROPS = "CUSTOMPROPS";
        public const string ATTR_CLASSNAME = "CLASSNAME";
        public const string ATTR_CLASSNAMESPACE = "CLASSNAMESPACE";
        public const string ATTR_ASSEMBLYNAME = "ASSEMBLYNAME";
        public const string ATTR_NAME = "NAME";

        readonly Dialog dialog;
        private const string controlClassType = "Unknown";

        internal bool supportsAlign;
        internal bool supportsDefaultValue;
        internal bool supportsEdit;
        internal bool supportsFilter;
        internal bool supportsDatabase;
        internal bool supportsReference;
        internal bool supportsLocking;
        internal bool supportsGrid;
        internal bool supportsExcelExport;
        internal bool supportsObligation;
        internal bool supportsPrinting;
        internal bool supportsValidation;
        internal bool supportsHelp;
        internal bool supportsWeb;
        internal bool supportsCaption;

        // The logger is named after the declaring type. It is shared by all instances and used
        // only for the class-type lookup failure.
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType!);

        public Control(Dialog dialog)
        {
            // The dialog is checked first because the next line reads its ID; a null dialog fails
            // here with ArgumentNullException instead of a NullReferenceException further down.
            if (dialog == null) throw new ArgumentNullException(nameof(dialog));
            this.dialog = dialog;
            // DIALOG_ID and CLASSNAME are written through SetReadOnlyValue because both are
            // declared IsReadOnly in the Field attributes, so the public setters cannot be used
            // for them.
            SetReadOnlyValue(ATTR_DIALOG_ID, dialog.ID);
            // The class name starts as the enum member name "Unknown", matching the
            // controlClassType constant that ClassNameType parses.
            SetReadOnlyValue(ATTR_CLASSNAME, Enum.GetName(typeof(ControlClassNameType), ControlClassNameType.Unknown));

            // Defaults are applied last so that every settable attribute has a value before the
            // instance is handed out. Anything assigned here is overwritten by later loading or by
            // the caller.
            SetDefaultPropertyValues();
        }

        /// <summary>
        /// Is Equals the Redefined Control Class 
        /// </summary>
        public bool Equals(Control? other)
        {
            if (other == null)
                return false;

            // Equality rests only on the stored ID. When both controls carry an ID, the IDs
            // decide. Otherwise only the same instance compares equal.
            long? ii = GetNullable<long>(Control.ATTR_ID);
            long? oi = other.GetNullable<long>(Control.ATTR_ID);
            if (ii.HasValue && oi.HasValue)
                return ii.Value == oi.Value;
            else
                return ReferenceEquals(this, other);
        }

        public override bool Equals(object? obj)
        {
            // A null argument or a non-Control object becomes null through the as cast and so
            // compares as not equal.
            return Equals(obj as Control);
        }

        public override int GetHashCode()
        {
            // ID reads as 0 when no ID is stored, so every control without an ID hashes to 0.
            // Controls that compare equal always share an ID, so they also share a hash.
            return ID.GetHashCode();
        }

        /// <summary>
        /// The unique Id of the control (b2_control_id)
        /// </summary>
        public long ID
        {
            // A missing ID reads as 0 rather than throwing, so 0 here means "not yet stored".
            get { return GetValueType<long>(ATTR_ID, 0); }
        }

        /// <summary>
        /// The unique Id of the dialog (b2_dialog_id)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "DIALOG_ID")]
        public long DialogId
        {
            // DialogId is the value copied from the owning dialog in the constructor, and it has
            // no setter.
            get { return GetValueType<long>(ATTR_DIALOG_ID, 0); }
        }
        
        /// <summary>
        /// the Dialog object that this control is part of.
        /// </summary>
        public Dialog Dialog
        {
            get { return dialog; }
        }

        /// <summary>
        /// Width of the column in the control grid (B2_COLUMN_WIDTH)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "COLWIDTH")]
        public long? ColWidth
        {
            get { return GetNullable<long>(ATTR_COLWIDTH); }
            set { this[ATTR_COLWIDTH] = value; }
        }

        /// <summary>
        /// The order the controls appear in the grid (B2_GRID_ORDER)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "GRIDORDER")]
        public long? GridOrder
        {
            get { return GetNullable<long>(ATTR_GRIDORDER); }
            set { this[ATTR_GRIDORDER] = value; }
        }

        /// <summary>
        /// The left position of the control on the dialog form (B2_LEFT, B2_LEFT_POS)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "LEFT")]
        public long? Left
        {
            get { return GetNullable<long>(ATTR_LEFT); }
            set { this[ATTR_LEFT] = value; }
        }

        /// <summary>
        /// The top position of the control on the dialog form (B2_TOP, B2_TOP_POS)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "TOP")]
        public long? Top
        {
            get { return GetNullable<long>(ATTR_TOP); }
            set { this[ATTR_TOP] = value; }
        }

        /// <summary>
        /// the height of the control (b2_height)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "HEIGHT")]
        public long? Height
        {
            get { return GetNullable<long>(ATTR_HEIGHT); }
            set { this[ATTR_HEIGHT] = value; }
        }
        
        /// <summary>
        /// the Width of the control (b2_width)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "WIDTH")]
        public long? Width
        {
            get { return GetNullable<long>(ATTR_WIDTH); }
            set { this[ATTR_WIDTH] = value; }
        }

        /// <summary>
        /// the name of the tab page that this control is on (b2_tab_Id)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "TABID")]
        public long? TabId
        {
            get { return GetNullable<long>(ATTR_TABID); }
            set { this[ATTR_TABID] = value; }
        }

        /// <summary>
        /// Specifies the Control that receives focus from the current control following a press of the Tab key (B2_NEXT_CONTROL)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "NEXTCONTROL")]
        public string? NextControl
        {
            get { return GetObject<string?>(ATTR_NEXTCONTROL); }
            set { this[ATTR_NEXTCONTROL] = value; }
        }

        /// <summary>
        /// Text that is displayed when the MouseHover event occurs on the control (control may be inherited from dialog) (B2_TOOLTIP_TEXT)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "TOOLTIPTEXT")]
        public string? ToolTipText
        {
            get { return GetObject<string?>(ATTR_TOOLTIPTEXT); }
            set { this[ATTR_TOOLTIPTEXT] = value; }
        }

        /// <summary>
        /// User groups for which displaying the control is suspended (B2_GROUPS_SUSPEND)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "GROUPSUSPEND")]
        public string? GroupSuspend
        {
            // An empty or null value means no group suspends the control; IsVisible checks this
            // before it asks about permissions.
            get { return (string?)GetObject<string?>(ATTR_GROUPSUSPEND); }
            set { this[ATTR_GROUPSUSPEND] = value; }
        }

        /// <summary>
        /// User groups for which the control is locked (only displayed) (B2_GROUPS_LOCKED)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "GROUPLOCKED")]
        public string? GroupLocked
        {
            get { return (string?)GetObject<string>(ATTR_GROUPLOCKED); }
            set { this[ATTR_GROUPLOCKED] = value; }
        }

        /// <summary>
        /// Whether the control will visible (switch to false if suspended) (B2_VISIBILITY)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "BASEVISIBILITY")]
        public bool? BaseVisibility
        {
            get { return GetNullable<bool>(ATTR_BASEVISIBILITY); }
            set { this[ATTR_BASEVISIBILITY] = value; }
        }

        /// <summary>
        /// The name of the control item (B2_NAME)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "NAME")]
        public string? Name
        {
            get { return GetObject<string?>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        /// <summary>
        /// The Class name of the .Net control being used (must include the namespace) (B2_CLASS_NAME)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "CLASSNAME")]
        public string? ClassName
        {
            get { return GetObject<string?>(ATTR_CLASSNAME); }
            set { this[ATTR_CLASSNAME] = value; }
        }

        /// <summary>
        /// The NameSpace Class of the .Net control being used (B2_CLASS_NAMESPACE)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "CLASSNAMESPACE")]
        public string? ClassNamespace
        {
            get { return GetObject<string?>(ATTR_CLASSNAMESPACE); }
            set { this[ATTR_CLASSNAMESPACE] = value; }
        }

        /// <summary>
        /// Whether the Align Right is yes. (B2_ALIGN_RIGHT)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ALIGNRIGHT")]
        public bool? AlignRight
        {
            get { return GetNullable<bool>(ATTR_ALIGNRIGHT); }
            set { this[ATTR_ALIGNRIGHT] = value; }
        }

        /// <summary>
        /// The filename of the help file linked to this control (B2_HELP_FILENAME)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "HELPFILENAME")]
        public string? HelpFilename
        {
            get { return GetObject<string?>(ATTR_HELPFILENAME); }
            set { this[ATTR_HELPFILENAME] = value; }
        }

        /// <summary>
        /// the context of the help file to open up for this control. The format of the string is: FileContext#ContextId (B2_HELP_CONTEXT)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "HELPCONTEXT")]
        public string? HelpContext
        {
            get { return GetObject<string?>(ATTR_HELPCONTEXT); }
            set { this[ATTR_HELPCONTEXT] = value; }
        }

        /// <summary>
        /// the url of the help file to open up for this control. The format of the string is: URL (B2_HELP_URL)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "HELPURL")]
        public string? HelpUrl
        {
            get { return GetObject<string?>(ATTR_HELPURL); }
            set { this[ATTR_HELPURL] = value; }
        }

        /// <summary>
        /// The error message to display if the validation rule fails (B2_VALIDATION_MSG)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "VALIDATIONMESSAGE")]
        public string? ValidationMessage
        {
            get { return GetObject<string?>(ATTR_VALIDATIONMESSAGE); }
            set { this[ATTR_VALIDATIONMESSAGE] = value; }
        }

        /// <summary>
        /// the VB.NET script to run when the control lost focus (B2_VALIDATION_CODE)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "VALIDATIONCODE")]
        public string? ValidationCode
        {
            get
            {
                return GetObject<string?>(ATTR_VALIDATIONCODE); 
            }
            set { this[ATTR_VALIDATIONCODE] = value; }
        }

        /// <summary>
        /// The mapping of the column to a coloumn in the database (B2_COLUMN)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "COLUMNNAME")]
        public string?  ColumnName
        {
            get { return GetObject<string?>(ATTR_COLUMNNAME); }
            set { this[ATTR_COLUMNNAME] = value; }
        }

        /// <summary>
        /// The Caption to display on the control (B2_CAPTION)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "CAPTION")]
        public string? Caption
        {
            get { return GetObject<string?>(ATTR_CAPTION); }
            set { this[ATTR_CAPTION] = value; }
        }
        
        /// <summary>
        /// Is the control locked for editing? (B2_CTRL_LOCK)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ISLOCKED")]
        public bool? IsLocked
        {
            get { return GetNullable<bool>(ATTR_ISLOCKED); }
            set { this[ATTR_ISLOCKED] = value; }
        }
        
        /// <summary>
        /// Allow references from this control (B2_ALLOW_REFERENCE)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ALLOWREFERENCE")]
        public bool? AllowReference
        {
            get { return GetNullable<bool>(ATTR_ALLOWREFERENCE); }
            set { this[ATTR_ALLOWREFERENCE] = value; }
        }

        /// <summary>
        /// Hides this control at grid (B2_HIDE_AT_GRID)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "HIDEATGRID")]
        public bool? HideAtGrid
        {
            get { return GetNullable<bool>(ATTR_HIDEATGRID); }
            set { this[ATTR_HIDEATGRID] = value; }
        }

        /// <summary>
        /// Does the content of this control have to be filled out in? (B2_OBLIGATE)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ISOBLIGATE")]
        public bool? IsMandatory
        {
            get { return GetNullable<bool>(ATTR_ISOBLIGATE); }
            set { this[ATTR_ISOBLIGATE] = value; }
        }
        
        /// <summary>
        /// The default value to display on the control (B2_DEFAULT_VALUE)
        /// </summary>
        /// <remarks>During loading of the dialog this value has a property {VARIABLE}. The value of the variable will replace this, prior to loading.</remarks>
        [AttributeValidationRule("TB_GN_CONTROL", "DEFAULTVALUE")]
        public string? ValueDefault
        {
            // This property reads and writes DEFAULTVALUE, not the separate VALUEDEFAULT constant.
            get { return GetObject<string?>(ATTR_DEFAULTVALUE); }
            set { this[ATTR_DEFAULTVALUE] = value; }
        }

        /// <summary>
        /// Returns the control class name type for the control
        /// </summary>
        public virtual ControlClassNameType ClassNameType
        {
            get
            {
                // The base class always parses "Unknown"; the property is virtual so that derived
                // controls can report their own type.
                return GetControlClassNameType(controlClassType);
            }
        }

       /// <summary>
       /// The order to paint the control on the form (there are overlapped controls), highest priority is painted on top of others. (B2_PRIORITY)
       /// </summary>
       [AttributeValidationRule("TB_GN_CONTROL", "PRIORITY")]
       public long? Priority
        {
            // A higher number is painted above overlapping controls. New controls start at 100, so
            // a value above 100 brings a control forward and a value below it sends the control
            // back.
            get { return GetNullable<long>(ATTR_PRIORITY); }
            set { this[ATTR_PRIORITY] = value; }
        }

        /// <summary>
        /// (Obsolete) Full name to Assembly Load if Class is not loaded (B2_ASSEMBLY_NAME)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "ASSEMBLYNAME")]
        public string? AssemblyName
        {
            get { return GetObject<string?>(ATTR_ASSEMBLYNAME); }
            set { this[ATTR_ASSEMBLYNAME] = value; }
        }

        /// <summary>
        /// Custom properties if any (file name if flat file is used) (B2_CUSTOMPROPS)
        /// </summary>
        [AttributeValidationRule("TB_GN_CONTROL", "CUSTOMPROPS")]
        public string? CustomProps
        {
            get { return GetObject<string?>(ATTR_CUSTOMPROPS); }
            set { this[ATTR_CUSTOMPROPS] = value; }
        }

        // The lookup never throws. Any name that is not an enum member is logged and mapped to
        // Unknown.
        internal static ControlClassNameType GetControlClassNameType(string controlType)
        {
            try
            {
                // Enum.Parse matches case-sensitively here, so "unknown" is not accepted. It
                // throws ArgumentException for an empty or unmatched name; a null name throws
                // ArgumentNullException, which derives from ArgumentException and is caught below.
                return (ControlClassNameType)Enum.Parse(typeof(ControlClassNameType), controlType);
            }
            catch (ArgumentException argEx)
            {
                // The error is logged so that misnamed control types in stored data can be traced
                // while the dialog still loads.
                logger.Error("Unknown control class name type", argEx);
                return ControlClassNameType.Unknown;
            }
        }

        private void SetDefaultPropertyValues()
        {
            // Set defaults attributes
            ToolTipText = "";
            // String attributes default to empty strings rather than null. Checks such as
            // string.IsNullOrEmpty(GroupSuspend) therefore treat a new control as having no
            // restriction.
            NextControl = "";
            // 100 is the starting paint order; see Priority.
            Priority = 100;
            GroupSuspend = "";
            GroupLocked = "";
            // New controls are visible and referenceable until stored data says otherwise.
            BaseVisibility = true;
            Name = "";
            AllowReference = true;
            ColumnName = "";
            ValidationMessage = "";
            ValidationCode = "";
            HelpFilename = "";
            HelpContext = "";
            HelpUrl = "";
            ValueDefault = "";
            Caption = "";
            
            // All capability flags start off. Derived controls are expected to switch on the ones
            // they support after this runs.
            supportsAlign = false;
            supportsDefaultValue = false;
            supportsEdit = false;
            supportsFilter = false;
            supportsDatabase = false;
            supportsReference = false;
            supportsLocking = false;
            supportsGrid = false;
            supportsExcelExport = false;
            supportsObligation = false;
            supportsPrinting = false;
            supportsValidation = false;
            supportsHelp = false;
            supportsWeb = false;
            supportsCaption = false;
            
            // Layout and grid values start at 0, so a new control has no size and sits at the
            // top-left corner of tab 0 until it is positioned.
            Left = 0;
            Top = 0;
            Height = 0;
            Width = 0;
            TabId = 0;
            ColWidth = 0;
            GridOrder = 0;
            HideAtGrid = false;
            
            // The class namespace and assembly default to the standard dialog controls library.
            AssemblyName = "Autodesk.Map.IM.Forms.DLL";
            ClassNamespace = "Autodesk.Map.IM.Forms.DialogControls";
        }

        /// <summary>
        /// Does the control have the ability to be visible?
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // A missing BaseVisibility counts as hidden, while the constructor default of true
                // counts as shown.
                bool isVisible = BaseVisibility.GetValueOrDefault(false);

                // check suspend from dialog
                if (!string.IsNullOrEmpty(GroupSuspend))
                {
                    // The permission lookup runs only while the control is still visible, because
                    // of the && short-circuit. It needs the connection's selected user to be set.
                    // For example, with BaseVisibility true, GroupSuspend "X" and no permission
                    // for "X", the control ends up hidden.
                    if (isVisible && !dialog.Connection.TBSysConnection.SelectedUser!.UserGroups.HasPermission(GroupSuspend))
                        isVisible = false;
                }

                // Suspension can only hide a control. It never shows a control whose
                // BaseVisibility is false or unset.
                return isVisible;
            }
        }

    }
}
