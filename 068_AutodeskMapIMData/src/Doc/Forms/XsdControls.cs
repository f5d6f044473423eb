/*
 * Defines typed form-control definitions for a dialog, with one class per control kind, each a
 * thin layer over an attribute store inherited from Control. Every constructor lets
 * Control(dialog) run first. It then stamps the class-name attribute with the name of a
 * ControlClassNameType member and writes its defaults through the same properties callers use
 * later. Each property reads its ATTR_ key with GetObject<string> or GetNullable<T> and writes it
 * through the inherited indexer, so a property is only a typed alias for that key. The
 * AttributeValidationRule on each property pairs it with a TB_GN_CONTROL key, and several
 * properties reuse a key whose name differs from their own.
 */
using System;

using System.Drawing;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// Base for controls bound to a database value. CheckBoxControl, ColorBoxControl and
    /// ComboBoxControl inherit the capability flags set here, while classes deriving straight from
    /// Control keep whatever Control itself sets.
    /// </summary>
    public class ControlBaseDbControl : Control
    {
        /// <summary>
        /// Runs after Control's constructor, so each assignment here overrides the base default.
        /// Subclass constructors run after this one and may override again, as CheckBoxControl and
        /// ComboBoxControl do with supportsDefaultValue.
        /// </summary>
        public ControlBaseDbControl( Dialog dialog ) : base( dialog )
        {
            // ASSIGN THE DEFAULT VALUES
            ClientSideUniqueCheck = false;
            // IsLocked and IsMandatory are inherited members, so a new database control starts
            // unlocked and not mandatory.
            IsLocked = false;
            IsMandatory = false;
            // Thirteen inherited supports flags, from filter through locking, are switched on
            // here. supportsDefaultValue is not among them, so it keeps Control's value unless a
            // subclass sets it.
            supportsFilter = true;
            supportsEdit = true;
            supportsGrid = true;
            supportsWeb = true;
            supportsDatabase = true;
            supportsCaption = true;
            supportsReference = true;
            supportsExcelExport = true;
            supportsValidation = true;
            supportsHelp = true;
            supportsObligation = true;
            supportsPrinting = true;
            supportsLocking = true;
        }

        /// <summary>
        /// Stored under ATTR_ISUNIQUE and validated by the TB_GN_CONTROL / ISUNIQUE rule. The
        /// property name does not match that key, so a search by column name must use ISUNIQUE.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "ISUNIQUE" )]
        public bool? ClientSideUniqueCheck
        {
            get
            {
                // GetNullable<bool> gives back the attribute as bool?, the same type the setter
                // accepts, so callers handle a possible null here.
                return GetNullable<bool>( ATTR_ISUNIQUE );
            }
            set
            {
                this[ATTR_ISUNIQUE] = value;
            }
        }
    }
   
    /// <summary>
    /// Adds nothing to Control. FormulaControl derives from it and therefore gets Control's own
    /// defaults, not the flags that ControlBaseDbControl switches on.
    /// </summary>
    public class ControlBaseSimpleControl : Control
    {
        public ControlBaseSimpleControl( Dialog dialog ) : base( dialog )
        {
        }
    }
    
    /// <summary>
    /// Control that hosts a plug-in class. It is described by class name, namespace and assembly
    /// name strings plus a free-form properties string.
    /// </summary>
    public class ApiControl : Control
    {
        /// <summary>
        /// The class name goes through SetReadOnlyValue instead of the indexer used by the property
        /// setters. Enum.GetName yields the member's name, here "ApiControl".
        /// </summary>
        public ApiControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.ApiControl ) );
            // Set explicitly because this class derives from Control directly and does not run
            // ControlBaseDbControl's constructor, which does the same for database controls.
            IsMandatory = false;
        }

        /// <summary>
        /// The class name, namespace and assembly are kept under three separate keys:
        /// PLUGINCLASSNAME, PLUGINCLASSNAMESPACE and PLUGINASSEMBLYNAME. Nothing in this class
        /// joins or checks them against each other.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "PLUGINCLASSNAME" )]
        public string ControlClassName
        {
            get
            {
                return GetObject<string>( ATTR_PLUGINCLASSNAME );
            }
            set
            {
                this[ATTR_PLUGINCLASSNAME] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "PLUGINCLASSNAMESPACE" )]
        public string ControlClassNamespace
        {
            get
            {
                return GetObject<string>( ATTR_PLUGINCLASSNAMESPACE );
            }
            set
            {
                this[ATTR_PLUGINCLASSNAMESPACE] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "PLUGINASSEMBLYNAME" )]
        public string ControlAssemblyName
        {
            get
            {
                return GetObject<string>( ATTR_PLUGINASSEMBLYNAME );
            }
            set
            {
                this[ATTR_PLUGINASSEMBLYNAME] = value;
            }
        }

        /// <summary>
        /// Free-form string stored under CUSTOMPROPS as given. No parsing happens here, so its
        /// format is whatever the consumer of the attribute expects.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "CUSTOMPROPS" )]
        public string ControlProperties
        {
            get
            {
                return GetObject<string>( ATTR_CUSTOMPROPS );
            }
            set
            {
                this[ATTR_CUSTOMPROPS] = value;
            }
        }

        /// <summary>
        /// Unlike its siblings, this property has no attribute key of its own. The
        /// UnderlyingLayerValidationRuleAttribute points validation at Control's ISOBLIGATE rule,
        /// and both accessors forward to IsMandatory. ForceUse and IsMandatory therefore always
        /// hold the same value.
        /// </summary>
        [Autodesk.Map.IM.Tools.DataValidation.UnderlyingLayerValidationRuleAttribute( typeof( Control ), "ISOBLIGATE" )]
        public bool? ForceUse
        {
            get
            {
                return IsMandatory;
            }
            set
            {
                IsMandatory = value;
            }
        }
    }

    
    /// <summary>
    /// Check box bound to a database value. The text kept for the checked and unchecked states is
    /// configurable.
    /// </summary>
    public class CheckBoxControl : ControlBaseDbControl
    {
        public CheckBoxControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.CheckBox ) );
            // Enabled here on top of the flags already set by ControlBaseDbControl, whose
            // constructor ran first.
            supportsDefaultValue = true;
            // Defaults are the literal strings "Yes" and "No", not resource strings as in
            // DocumentManagerControl. They are stored under TRUEVALUE and FALSEVALUE like any
            // other value.
            TrueValue = "Yes";
            FalseValue = "No";
        }

        /// <summary>
        /// Shares the TRUEVALUE key with DocumentManagerControl.AvailableValue and
        /// GeometryControl.AvailableValue, which give the same key a different meaning in their own
        /// class.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "TRUEVALUE" )]
        public string TrueValue
        {
            get
            {
                return GetObject<string>( ATTR_TRUEVALUE );
            }
            set
            {
                this[ATTR_TRUEVALUE] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FALSEVALUE" )]
        public string FalseValue
        {
            get
            {
                return GetObject<string>( ATTR_FALSEVALUE );
            }
            set
            {
                this[ATTR_FALSEVALUE] = value;
            }
        }
    }
    
    /// <summary>
    /// Colour box bound to a database value. Both of its settings reuse keys named for other
    /// purposes.
    /// </summary>
    public class ColorBoxControl : ControlBaseDbControl
    {
        public ColorBoxControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.ColorBox ) );
            // ColorSchema is stored in the DETAILTABLE attribute, so "TB_COLOR_ACAD" sits where
            // combo boxes keep a detail table name. RGBButton likewise lives under
            // ALLOWDOUBLECLICK.
            ColorSchema = "TB_COLOR_ACAD";
            RGBButton = false;
        }

        /// <summary>
        /// Alias of ATTR_DETAILTABLE: anything reading DETAILTABLE for a colour box receives the
        /// colour schema, and the DETAILTABLE rule is applied to it.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILTABLE" )]
        public string ColorSchema
        {
            get
            {
                return GetObject<string>( ATTR_DETAILTABLE );
            }
            set
            {
                this[ATTR_DETAILTABLE] = value;
            }
        }

        /// <summary>
        /// Alias of ATTR_ALLOWDOUBLECLICK, the key ComboBoxControl exposes as AllowDoubleClick.
        /// Here the constructor defaults it to false, while the combo box defaults it to true.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "ALLOWDOUBLECLICK" )]
        public bool? RGBButton
        {
            get
            {
                return GetNullable<bool>( ATTR_ALLOWDOUBLECLICK );
            }
            set
            {
                this[ATTR_ALLOWDOUBLECLICK] = value;
            }
        }
    }
  

    
    /// <summary>
    /// Drop-down bound to a database value. It is configured by detail table, field, filter,
    /// order-by, list and document strings, plus flags for extra buttons, buffering and
    /// double-click.
    /// </summary>
    public class ComboBoxControl : ControlBaseDbControl
    {
        public ComboBoxControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.ComboBox ) );
            // Each assignment below writes a distinct ATTR_ key, so their order does not matter.
            // The six strings start empty, and the four flags start as false, false, true, true.
            supportsDefaultValue = true;
            DetailTable = "";
            DetailFieldName = "";
            DetailFilter = "";
            DetailOrderBy = "";
            DetailList = "";
            DetailDocument = "";
            FidButton = false;
            HighlightButton = false;
            UseBuffer = true;
            AllowDoubleClick = true;
        }
        /// <summary>
        /// Same ATTR_ALLOWDOUBLECLICK key that ColorBoxControl reads as RGBButton.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "ALLOWDOUBLECLICK" )]
        public bool? AllowDoubleClick
        {
            get
            {
                return GetNullable<bool>( ATTR_ALLOWDOUBLECLICK );
            }
            set
            {
                this[ATTR_ALLOWDOUBLECLICK] = value;
            }
        }

        /// <summary>
        /// Same ATTR_USEBUFFER key that FormulaControl reads as HideBorder. Here it defaults to
        /// true, there to false.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "USEBUFFER" )]
        public bool? UseBuffer
        {
            get
            {
                return GetNullable<bool>( ATTR_USEBUFFER );
            }
            set
            {
                this[ATTR_USEBUFFER] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "HIGHLIGHTBUTTON" )]
        public bool? HighlightButton
        {
            get
            {
                return GetNullable<bool>( ATTR_HIGHLIGHTBUTTON );
            }
            set
            {
                this[ATTR_HIGHLIGHTBUTTON] = value;
            }
        }

        /// <summary>
        /// The FIDBUTTON and HIGHLIGHTBUTTON keys are also exposed by MasterBoxControl, and both
        /// classes default them to false.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "FIDBUTTON" )]
        public bool? FidButton
        {
            get
            {
                return GetNullable<bool>( ATTR_FIDBUTTON );
            }
            set
            {
                this[ATTR_FIDBUTTON] = value;
            }
        }
        

        /// <summary>
        /// DetailList, DetailOrderBy, DetailFilter and DetailFieldName are raw strings stored as
        /// given. Nothing here checks them against DetailTable; only the TB_GN_CONTROL rules named
        /// in the attributes apply.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILLIST" )]
        public string DetailList
        {
            get
            {
                return GetObject<string>( ATTR_DETAILLIST );
            }
            set
            {
                this[ATTR_DETAILLIST] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILORDERBY" )]
        public string DetailOrderBy
        {
            get
            {
                return GetObject<string>( ATTR_DETAILORDERBY );
            }
            set
            {
                this[ATTR_DETAILORDERBY] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFILTER" )]
        public string DetailFilter
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFILTER );
            }
            set
            {
                this[ATTR_DETAILFILTER] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFIELDNAME" )]
        public string DetailFieldName
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFIELDNAME );
            }
            set
            {
                this[ATTR_DETAILFIELDNAME] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILTABLE" )]
        public string DetailTable
        {
            get
            {
                return GetObject<string>( ATTR_DETAILTABLE );
            }
            set
            {
                this[ATTR_DETAILTABLE] = value;
            }
        }

        /// <summary>
        /// DETAILDOCUMENT is exposed only by this class in this file.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILDOCUMENT" )]
        public string DetailDocument
        {
            get
            {
                return GetObject<string>( ATTR_DETAILDOCUMENT );
            }
            set
            {
                this[ATTR_DETAILDOCUMENT] = value;
            }
        }
    }
    
    /// <summary>
    /// Reference control configured only by a detail table and a filter string. It derives straight
    /// from Control, so it gets none of ControlBaseDbControl's flags.
    /// </summary>
    public class ComplexReferenceControl : Control
    {
        public ComplexReferenceControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.ComplexReference ) );
            DetailTable = "";
            Filter = "";
        }

        /// <summary>
        /// Uses ATTR_FILTER, a key distinct from the DETAILFILTER used by the combo, FID, highlight
        /// and master controls.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "FILTER" )]
        public string Filter
        {
            get
            {
                return GetObject<string>( ATTR_FILTER );
            }
            set
            {
                this[ATTR_FILTER] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILTABLE" )]
        public string DetailTable
        {
            get
            {
                return GetObject<string>( ATTR_DETAILTABLE );
            }
            set
            {
                this[ATTR_DETAILTABLE] = value;
            }
        }
    }
    
    /// <summary>
    /// Shows whether documents are available, using one text and one colour for each of the two
    /// states.
    /// </summary>
    public class DocumentManagerControl : Control
    {
        public DocumentManagerControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.DocumentManager ) );
            // Both state texts come from Properties.Resources strings rather than literals, unlike
            // the fixed colour names below.
            AvailableValue = Data.Properties.Resources.GenericFormsDocumentManagerDocumentsAvailable;
            UnAvailableValue = Data.Properties.Resources.GenericFormsDocumentManagerNoDocumentsAvailable;
            // Colours are kept as name strings such as "Green". Nothing in this class converts
            // them to System.Drawing.Color.
            AvailableColor = "Green";
            UnAvailableColor = "Black";
        }

        /// <summary>
        /// TRUEVALUE holds the text for the available state; CheckBoxControl uses the same key for
        /// its checked text.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "TRUEVALUE" )]
        public string AvailableValue
        {
            get
            {
                return GetObject<string>( ATTR_TRUEVALUE );
            }
            set
            {
                this[ATTR_TRUEVALUE] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FALSEVALUE" )]
        public string UnAvailableValue
        {
            get
            {
                return GetObject<string>( ATTR_FALSEVALUE );
            }
            set
            {
                this[ATTR_FALSEVALUE] = value;
            }
        }

        /// <summary>
        /// The available colour is stored in FORECOLOR, but the unavailable colour goes to FORMULA,
        /// the key FormulaControl uses for its formula text.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "FORECOLOR" )]
        public string AvailableColor
        {
            get
            {
                return GetObject<string>( ATTR_FORECOLOR );
            }
            set
            {
                this[ATTR_FORECOLOR] = value;
            }
        }

        /// <summary>
        /// Alias of ATTR_FORMULA, so reading FORMULA for this control yields a colour name rather
        /// than a formula, and the FORMULA rule is applied to it.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "FORMULA" )]
        public string UnAvailableColor
        {
            get
            {
                return GetObject<string>( ATTR_FORMULA );
            }
            set
            {
                this[ATTR_FORMULA] = value;
            }
        }
    }

    /// <summary>
    /// Control configured by a detail table, field name and filter, all set to empty strings at
    /// construction.
    /// </summary>
    public class FidButtonControl : Control
    {
        public FidButtonControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.FidButton ) );
            DetailFieldName = "";
            DetailFilter = "";
            DetailTable = "";
        }

        /// <summary>
        /// Same three DETAIL keys that ComboBoxControl uses for its detail settings.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFILTER" )]
        public string DetailFilter
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFILTER );
            }
            set
            {
                this[ATTR_DETAILFILTER] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILTABLE" )]
        public string DetailTable
        {
            get
            {
                return GetObject<string>( ATTR_DETAILTABLE );
            }
            set
            {
                this[ATTR_DETAILTABLE] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFIELDNAME" )]
        public string DetailFieldName
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFIELDNAME );
            }
            set
            {
                this[ATTR_DETAILFIELDNAME] = value;
            }
        }
    }
    
    /// <summary>
    /// Its only setting is the master field name, stored under MASTERFIELDNAME, the same key
    /// MasterBoxControl uses.
    /// </summary>
    public class FidReferenceControl : Control
    {
        public FidReferenceControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.FidReference ) );
            MasterFieldName = "";
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "MASTERFIELDNAME" )]
        public string MasterFieldName
        {
            get
            {
                return GetObject<string>( ATTR_MASTERFIELDNAME );
            }
            set
            {
                this[ATTR_MASTERFIELDNAME] = value;
            }
        }

    }
    
    /// <summary>
    /// Derives from ControlBaseSimpleControl and so from Control, not from ControlBaseDbControl.
    /// Its settings are formula text, a script id and a border flag.
    /// </summary>
    public class FormulaControl : ControlBaseSimpleControl
    {
        public FormulaControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.Formula ) );
            Formula = "";
            ScriptId = "";
            // HideBorder is stored in the USEBUFFER attribute, so this false default lands where
            // ComboBoxControl keeps its buffer flag.
            HideBorder = false;
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FORMULA" )]
        public string Formula
        {
            get
            {
                return GetObject<string>( ATTR_FORMULA );
            }
            set
            {
                this[ATTR_FORMULA] = value;
            }
        }

        /// <summary>
        /// Script id kept as a string under SCRIPT_ID. It is not related to Formula anywhere in
        /// this class.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "SCRIPT_ID" )]
        public string ScriptId
        {
            get
            {
                return GetObject<string>( ATTR_SCRIPT_ID );
            }
            set
            {
                this[ATTR_SCRIPT_ID] = value;
            }
        }

        /// <summary>
        /// Alias of ATTR_USEBUFFER, so the USEBUFFER validation rule is what applies to the border
        /// flag.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "USEBUFFER" )]
        public bool? HideBorder
        {
            get
            {
                return GetNullable<bool>( ATTR_USEBUFFER );
            }
            set
            {
                this[ATTR_USEBUFFER] = value;
            }
        }
    }
   
    /// <summary>
    /// Displays geometry coordinates. Settings choose which of X, Y and Z appear, whether only the
    /// start or end point is shown, the XY and Z precision, an SQL string and two state texts.
    /// </summary>
    public class GeometryControl : Control
    {
        public GeometryControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.Geometry ) );
            ShowX = true;
            ShowY = true;
            ShowZ = false;
            ShowInterpretation = false;
            // Start-only and end-only are independent keys. This class sets each on its own and
            // does not relate one to the other.
            ShowStartPointOnly = false;
            ShowEndPointOnly = false;
            // PrecisionXY and PrecisionZ are long? values kept under separate keys, so the Z
            // setting can differ from the shared X/Y one, as the 2 and 3 defaults do.
            PrecisionXY = 2;
            PrecisionZ = 3;
            Sql = "";
            AvailableValue = "";
            UnAvailableValue = "";
        }
        /// <summary>
        /// The SQL key also backs MultiReferenceControl.DetailRelations, so the same rule checks
        /// both.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "SQL" )]
        public string Sql
        {
            get
            {
                return GetObject<string>( ATTR_SQL );
            }
            set
            {
                this[ATTR_SQL] = value;
            }
        }


        [AttributeValidationRule( "TB_GN_CONTROL", "PRECISIONXY" )]
        public long? PrecisionXY
        {
            get
            {
                return GetNullable<long>( ATTR_PRECISIONXY );
            }
            set
            {
                this[ATTR_PRECISIONXY] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "PRECISIONZ" )]
        public long? PrecisionZ
        {
            get
            {
                return GetNullable<long>( ATTR_PRECISIONZ );
            }
            set
            {
                this[ATTR_PRECISIONZ] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "SHOWENDPOINTONLY" )]
        public bool? ShowEndPointOnly
        {
            get
            {
                return GetNullable<bool>( ATTR_SHOWENDPOINTONLY );
            }
            set
            {
                this[ATTR_SHOWENDPOINTONLY] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "SHOWSTARTPOINTONLY" )]
        public bool? ShowStartPointOnly
        {
            get
            {
                return GetNullable<bool>( ATTR_SHOWSTARTPOINTONLY );
            }
            set
            {
                this[ATTR_SHOWSTARTPOINTONLY] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "SHOWINTERPRETATION" )]
        public bool? ShowInterpretation
        {
            get
            {
                return GetNullable<bool>( ATTR_SHOWINTERPRETATION );
            }
            set
            {
                this[ATTR_SHOWINTERPRETATION] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "SHOWX" )]
        public bool? ShowX
        {
            get
            {
                return GetNullable<bool>( ATTR_SHOWX );
            }
            set
            {
                this[ATTR_SHOWX] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "SHOWY" )]
        public bool? ShowY
        {
            get
            {
                return GetNullable<bool>( ATTR_SHOWY );
            }
            set
            {
                this[ATTR_SHOWY] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "SHOWZ" )]
        public bool? ShowZ
        {
            get
            {
                return GetNullable<bool>( ATTR_SHOWZ );
            }
            set
            {
                this[ATTR_SHOWZ] = value;
            }
        }

        /// <summary>
        /// Shares TRUEVALUE and FALSEVALUE with CheckBoxControl and DocumentManagerControl. Here
        /// both start as empty strings.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "TRUEVALUE" )]
        public string AvailableValue
        {
            get
            {
                return GetObject<string>( ATTR_TRUEVALUE );
            }
            set
            {
                this[ATTR_TRUEVALUE] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FALSEVALUE" )]
        public string UnAvailableValue
        {
            get
            {
                return GetObject<string>( ATTR_FALSEVALUE );
            }
            set
            {
                this[ATTR_FALSEVALUE] = value;
            }
        }
    }
    
    /// <summary>
    /// Like FidButtonControl, but without a detail table: it has only a detail field name and a
    /// filter.
    /// </summary>
    public class HighlightButtonControl : Control
    {
        public HighlightButtonControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.HighlightButton ) );
            DetailFieldName = "";
            DetailFilter = "";
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFILTER" )]
        public string DetailFilter
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFILTER );
            }
            set
            {
                this[ATTR_DETAILFILTER] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFIELDNAME" )]
        public string DetailFieldName
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFIELDNAME );
            }
            set
            {
                this[ATTR_DETAILFIELDNAME] = value;
            }
        }
    }
    
    /// <summary>
    /// Static text with font and colour settings, each stored as its own attribute.
    /// </summary>
    public class LabelControl : Control
    {
        public LabelControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.Label ) );
            Text = "";
            // ForeColor shares FORECOLOR with LineControl.ForeColor and
            // DocumentManagerControl.AvailableColor.
            ForeColor = "Black";
            FontName = "Microsoft Sans Serif";
            // FontSize is a long? and FontStyle a string, so the style "0" is stored as text
            // rather than as a System.Drawing.FontStyle value.
            FontSize = 8;
            FontStyle = "0"; ;
        }
        [AttributeValidationRule( "TB_GN_CONTROL", "FONTSTYLE" )]
        public string FontStyle
        {
            get
            {
                return GetObject<string>( ATTR_FONTSTYLE );
            }
            set
            {
                this[ATTR_FONTSTYLE] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FONTSIZE" )]
        public long? FontSize
        {
            get
            {
                return GetNullable<long>( ATTR_FONTSIZE );
            }
            set
            {
                this[ATTR_FONTSIZE] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FONTNAME" )]
        public string FontName
        {
            get
            {
                return GetObject<string>( ATTR_FONTNAME );
            }
            set
            {
                this[ATTR_FONTNAME] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FORECOLOR" )]
        public string ForeColor
        {
            get
            {
                return GetObject<string>( ATTR_FORECOLOR );
            }
            set
            {
                this[ATTR_FORECOLOR] = value;
            }
        }

        /// <summary>
        /// The TEXT key is exposed only by this class in this file.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "TEXT" )]
        public string Text
        {
            get
            {
                return GetObject<string>( ATTR_TEXT );
            }
            set
            {
                this[ATTR_TEXT] = value;
            }
        }
    }
    
    /// <summary>
    /// Line control with a colour, a thickness, an orientation flag and a 3-D flag.
    /// </summary>
    public class LineControl : Control
    {
        public LineControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.Line ) );
            ForeColor = "Gray";
            LineSize = 1;
            Vertical = false;
            // ThreeD is stored in the MULTILINE attribute, so this false default is written under
            // that key.
            ThreeD = false;
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FORECOLOR" )]
        public string ForeColor
        {
            get
            {
                return GetObject<string>( ATTR_FORECOLOR );
            }
            set
            {
                this[ATTR_FORECOLOR] = value;
            }
        }

        /// <summary>
        /// Thickness is a long?, defaulting to 1 from the constructor.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "LINESIZE" )]
        public long? LineSize
        {
            get
            {
                return GetNullable<long>( ATTR_LINESIZE );
            }
            set
            {
                this[ATTR_LINESIZE] = value; ;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "VERTICAL" )]
        public bool? Vertical
        {
            get
            {
                return GetNullable<bool>( ATTR_VERTICAL );
            }
            set
            {
                this[ATTR_VERTICAL] = value;
            }
        }

        /// <summary>
        /// Alias of ATTR_MULTILINE, so the MULTILINE validation rule is what applies to the 3-D
        /// flag.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "MULTILINE" )]
        public bool? ThreeD
        {
            get
            {
                return GetNullable<bool>( ATTR_MULTILINE );
            }
            set
            {
                this[ATTR_MULTILINE] = value;
            }
        }
    }
   
    /// <summary>
    /// Master-detail selector. It has master table, field, list, filter and order-by settings, plus
    /// a detail control given as a string and the detail field and filter.
    /// </summary>
    public class MasterBoxControl : Control
    {
        public MasterBoxControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.MasterBox ) );
            // Each assignment writes its own key, so their order is free. All eight strings start
            // empty and both button flags start false.
            DetailControl = "";
            MasterTable = "";
            MasterFieldName = "";
            DetailFieldName = "";
            DetailFilter = "";
            MasterList = "";
            MasterFilter = "";
            MasterOrderBy = "";
            FidButton = false;
            HighlightButton = false;
        }
       
        [AttributeValidationRule( "TB_GN_CONTROL", "MASTERORDERBY" )]
        public string MasterOrderBy
        {
            get
            {
                return GetObject<string>( ATTR_MASTERORDERBY );
            }
            set
            {
                this[ATTR_MASTERORDERBY] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "MASTERFILTER" )]
        public string MasterFilter
        {
            get
            {
                return GetObject<string>( ATTR_MASTERFILTER );
            }
            set
            {
                this[ATTR_MASTERFILTER] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "MASTERLIST" )]
        public string MasterList
        {
            get
            {
                return GetObject<string>( ATTR_MASTERLIST );
            }
            set
            {
                this[ATTR_MASTERLIST] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFILTER" )]
        public string DetailFilter
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFILTER );
            }
            set
            {
                this[ATTR_DETAILFILTER] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILFIELDNAME" )]
        public string DetailFieldName
        {
            get
            {
                return GetObject<string>( ATTR_DETAILFIELDNAME );
            }
            set
            {
                this[ATTR_DETAILFIELDNAME] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "MASTERFIELDNAME" )]
        public string MasterFieldName
        {
            get
            {
                return GetObject<string>( ATTR_MASTERFIELDNAME );
            }
            set
            {
                this[ATTR_MASTERFIELDNAME] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "MASTERTABLE" )]
        public string MasterTable
        {
            get
            {
                return GetObject<string>( ATTR_MASTERTABLE );
            }
            set
            {
                this[ATTR_MASTERTABLE] = value;
            }
        }

        /// <summary>
        /// DetailControl is a plain string under DETAILCONTROL. Nothing in this class resolves it
        /// to another control of the dialog.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "DETAILCONTROL" )]
        public string DetailControl
        {
            get
            {
                return GetObject<string>( ATTR_DETAILCONTROL );
            }
            set
            {
                this[ATTR_DETAILCONTROL] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "HIGHLIGHTBUTTON" )]
        public bool? HighlightButton
        {
            get
            {
                return GetNullable<bool>( ATTR_HIGHLIGHTBUTTON );
            }
            set
            {
                this[ATTR_HIGHLIGHTBUTTON] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "FIDBUTTON" )]
        public bool? FidButton
        {
            get
            {
                return GetNullable<bool>( ATTR_FIDBUTTON );
            }
            set
            {
                this[ATTR_FIDBUTTON] = value;
            }
        }
    }
   
    /// <summary>
    /// Has no settings of its own. The constructor only fixes the class name to the ModelBox
    /// member; everything else comes from Control.
    /// </summary>
    public class ModelBoxControl : Control
    {
        public ModelBoxControl( Dialog dialog )
            : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.ModelBox ) );
        }
    }

    
    /// <summary>
    /// Reference control with a detail-relations string and two button flags, both true by default.
    /// </summary>
    public class MultiReferenceControl : Control
    {
        public MultiReferenceControl( Dialog dialog ) : base( dialog )
        {
            SetReadOnlyValue( ATTR_CLASSNAME, Enum.GetName( typeof( ControlClassNameType ), ControlClassNameType.MultiReference ) );
            DetailRelations = "";
            ProjectionButton = true;
            ReferenceButton = true;
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "REFERENCEBUTTON" )]
        public bool? ReferenceButton
        {
            get
            {
                return GetNullable<bool>( ATTR_REFERENCEBUTTON);
            }
            set
            {
                this[ATTR_REFERENCEBUTTON] = value;
            }
        }

        [AttributeValidationRule( "TB_GN_CONTROL", "PROJECTIONBUTTON" )]
        public bool? ProjectionButton
        {
            get
            {
                return GetNullable<bool>( ATTR_PROJECTIONBUTTON );
            }
            set
            {
                this[ATTR_PROJECTIONBUTTON] = value;
            }
        }

        /// <summary>
        /// DetailRelations is stored under SQL, the same key GeometryControl exposes as Sql, and is
        /// checked by the SQL rule.
        /// </summary>
        [AttributeValidationRule( "TB_GN_CONTROL", "SQL" )]
        public string DetailRelations
        {
            get
            {
                return GetObject<string>( ATTR_SQL );
            }
            set
            {
                this[ATTR_SQL] = value;
            }
        }
    }
}
