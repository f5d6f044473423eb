/*
 * Holds the enumerations the expression editor shares. They cover the settings a host passes in
 * (expected result, purpose, options), the kinds of items, operators, functions and precedence
 * used to build expressions, drawing-style values written to XML, and Win32 and rich edit
 * constants used for interop. Each [Flags] enum gives every member its own bit, so callers combine
 * members with | and test them with &. A few enums give two names the same number, and a number
 * then cannot be turned back into the name that was meant. The implicitly numbered enums depend on
 * declaration order, so inserting a member renumbers every member after it.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    // We use this enum to keep track of when to continue,stop,break,or throw
    // the exception handling
    //
    internal enum ExceptionType
    {
        /// <summary>
        /// None is first and implicitly 0, so an unset field of this type reads as None; the others
        /// follow as 1, 2 and 3.
        /// </summary>
        None,
        Critical,
        Warning,
        Error
    }

    /// <summary>
    /// Members sit on bits 16 to 19, so Filter is 65536 and Text|Number is 0x60000 = 393216;
    /// Unknown is 0 and so passes no bit test.
    /// </summary>
    [Flags]
    public enum ExpectedResultType
    {
        Unknown    = 0,
        Filter     = 1 << 16,
        Text       = 1 << 17,
        Number     = 1 << 18,
        Expression = 1 << 19
    }

    public enum ExpressionBuilderPurpose
    {
        None = 0,
        SearchToSelect = 1,
        CreateExpression = 2,
        CreateFilter = 3,
        FilterLayers = 4
    }

    internal enum ExpressionItemType
    {
        None = 0,
        Value = 1,
        String = 2,
        Property = 3,
        Chunk = 4,
        Operator = 5,
        Constant = 6,
        Function = 7,
        GeometryAlias = 8
    }

    /// <summary>
    /// Each capability is one bit from 0 to 18; Like|In, for example, is 8 + 16 = 24.
    /// </summary>
    [Flags]
    internal enum ExtendedCapabilityType
    {
        /// <summary>
        /// Undefined is -1, which has every bit set, so (Undefined &amp; flag) is nonzero for every
        /// flag; compare a value for equality with Undefined before testing its bits.
        /// </summary>
        Undefined = -1,
        None = 0,
        Basic = 1 << 0,
        Function = 1 << 1,
        Comparison = 1 << 2,
        Like = 1 << 3,
        In = 1 << 4,
        Null = 1 << 5,
        DistBeyond = 1 << 6,
        DistWithin = 1 << 7,
        Contains = 1 << 8,
        Crosses = 1 << 9,
        Disjoint = 1 << 10,
        Equals = 1 << 11,
        Intersects = 1 << 12,
        Overlaps = 1 << 13,
        Touches = 1 << 14,
        Within = 1 << 15,
        CoveredBy = 1 << 16,
        Inside = 1 << 17,
        EnvelopeIntersects = 1 << 18,
        /// <summary>
        /// Groups the thirteen spatial bits 6 to 18, DistBeyond through EnvelopeIntersects, so a
        /// nonzero (value &amp; GeomFunction) means at least one spatial capability is present.
        /// </summary>
        GeomFunction = (DistBeyond | DistWithin | Contains | Crosses | Disjoint | Equals | Intersects | Overlaps | Touches | Within | CoveredBy | Inside | EnvelopeIntersects),
        /// <summary>
        /// All sets every bit from 0 to 18, which is 0x7FFFF = 524287; OR-ing in None adds nothing.
        /// </summary>
        All = None | Basic | Function | Comparison | Like | In | Null | DistBeyond | DistWithin |
           Contains | Crosses | Disjoint | Equals | Intersects | Overlaps | Touches | Within | CoveredBy | Inside | EnvelopeIntersects
    }
    
    internal enum FeatureDataType
    {
        Unknown = 0,
        Raster = 1,
        Geometry = 2,
        Boolean = 3,
        Byte = 4,
        DateTime = 5,
        Decimal = 6,
        Double = 7,
        Int16 = 8,
        Int32 = 9,
        Int64 = 10,
        Single = 11,
        String = 12,
        BLOB = 13,
        CLOB = 14
    }

    internal enum FeatureGeometryType
    {
        None = 0,
        Point = 1,
        Line = 2,
        Polygon = 3,
        MultiGeometry = 4
    }

    /// <summary>
    /// Stored in a byte. Italic and Oblique share the value 1, so once set the two cannot be told
    /// apart. Underline|Bold is 2 + 4 = 6.
    /// </summary>
    [Flags]
    [XmlType("FontStyles")]
    public enum FontStyles : byte
    {
        Normal    = 0,
        Italic    = 1,
        Oblique   = 1,
        Underline = 2,
        Bold      = 4
    }

    public enum HotlinkActionType
    {
        None = 0,
        Help = 1,
        Update = 2,
        Action = 3
    }

    internal enum HyperlinkType
    {
        /// <summary>
        /// Numbers are explicit: the eb_Update_ members run from 1 to 19 and the eb_Action_ members
        /// from 20 to 23, so a range check on the number separates the two groups.
        /// </summary>
        eb_None_Item        = 0,
        eb_Update_Delete    = 1,
        eb_Update_True      = 2,
        eb_Update_False     = 3,
        eb_Update_And       = 4,
        eb_Update_Or        = 5,
        eb_Update_Equal     = 6,
        eb_Update_Less      = 7,
        eb_Update_Greater   = 8,
        eb_Update_LessEqual = 9,
        eb_Update_GreaterEqual = 10,
        eb_Update_NotEqual  = 11,
        eb_Update_Like      = 12,
        eb_Update_Add       = 13,
        eb_Update_Subtract  = 14,
        eb_Update_Multiply  = 15,
        eb_Update_Divide    = 16,
        eb_Update_Date      = 17,
        eb_Update_Time      = 18,
        eb_Update_TimeStamp = 19,
        eb_Action_Group     = 20,
        eb_Action_GetValues = 21,
        eb_Action_Property  = 22,
        eb_Action_SpatialCondition = 23
    }
    
    /// <summary>
    /// Implicitly numbered from Math = 0 to Other = 7.
    /// </summary>
    internal enum FunctionType
    {
        Math,
        String,
        StringNumber,
        Date,
        Conversion,
        Aggregate,
        Intrinsic,
        Other
    }

    /// <summary>
    /// Implicitly numbered from Math = 0 to Hidden = 6.
    /// </summary>
    internal enum OperatorType
    {
        Math,
        Logical,
        Compare,
        Special,
        SpatialDistance,
        TimeStamp,
        Hidden
    }

    /// <summary>
    /// Only Add has an explicit number and the rest count up from it, so Equal is 4, Like 10,
    /// IsNotNull 15, And 16, Not 18 and Group 20; adding a member shifts every later index.
    /// </summary>
    internal enum OperatorIndex
    {
        //Math operators
        //
        Add = 0,
        Subtract,
        Multiply,
        Divide,

        //Comparison operators
        Equal,
        LessThan,
        GreaterThan,
        LessEqualThan,
        GreaterEqualThan,
        NotEqual,
        Like,
        NotLike,
        In,
        NotIn,
        IsNull,
        IsNotNull,

        //Logical opperators
        And,
        Or,
        Not,

        //Separator
        SepGroup,

        //Hidden
        Group
    }

    /// <summary>
    /// All is the six bits 0 to 5 together, 0x3F = 63, so it sets both Hide flags along with the
    /// Show flags.
    /// </summary>
    [Flags]
    public enum OptionsInterfaceType
    {
        None                   = 0,
        ShowSpatialInterface   = 1 << 0,
        HideFilterInterface    = 1 << 1,
        ShowAggregateInterface = 1 << 2,
        HideGetValueInterface  = 1 << 3,
        ShowAddLayersInterface = 1 << 4,
        ShowPreviewInterface   = 1 << 5,
        All = ShowSpatialInterface | HideFilterInterface | ShowAggregateInterface | HideGetValueInterface | ShowAddLayersInterface | ShowPreviewInterface
    }

    internal enum PanelState
    {
        Closed = 0,
        Opened = 1
    }

    /// <summary>
    /// Values rise in steps of 100 from LogicalOr (100) to Geometry (1100), with Bracket at -1
    /// below None and Function at 10000 above all the others, so comparing the numbers ranks the
    /// members in declaration order.
    /// </summary>
    internal enum PrecedenceType
    {
        Bracket = -1,
        None = 0,
        LogicalOr = 100,
        LogicalAnd = 200,
        ComparisonEqual = 300,
        Comparison = 400,
        Add = 500,
        Multiply = 600,
        Unary = 700,
        Null = 800,
        Like = 900,
        In = 1000,
        Geometry = 1100,
        Function = 10000
    }

    /// <summary>
    /// The members are 0x1000 (4096) and 0x2000 (8192) and there is no zero member, so the default
    /// value 0 has no name; both together give 0x3000.
    /// </summary>
    [Flags]
    public enum ProcessPropetiesType
    {
        IntersectProperties = 0x1000,
        DefaultUseProperties = 0x2000
    }

    /// <summary>
    /// Not [Flags]. C_BOLD and SCF_SELECTION share the value 1, so turning 1 back into a name
    /// cannot tell them apart. SCF_SELECTION is the EM_SETCHARFORMAT wParam flag that applies a
    /// format to the current selection.
    /// </summary>
    internal enum RichTextBoxEffects
    {
        C_BOLD      = 0x00000001,
        SCF_SELECTION = 0x00000001,
        C_PROTECTED = 0x00000010,
        C_LINK      = 0x00000020
    }

    /// <summary>
    /// One bit per selection mode, from Crossing = 1 (bit 0) to EnvelopeIntersects = 256 (bit 8);
    /// no member combines them all.
    /// </summary>
    [Flags]
    public enum SelectionType
    {
        None                = 0,
        Crossing            = 1 << 0,
        Inside              = 1 << 1,
        Within              = 1 << 2,
        Contains            = 1 << 3,
        Crosses             = 1 << 4,
        Disjoint            = 1 << 5,
        Overlaps            = 1 << 6,
        Touches             = 1 << 7,
        EnvelopeIntersects  = 1 << 8
    }

    internal enum StyleTypes
    {
        Normal = 0,
        Gradient = 1,
        Border = 2,
        Banner = 3
    }

    /// <summary>
    /// Fits in a byte, with one bit per style value from 1 to 32 and the top two bits unused;
    /// BackgroundSet|FontSizeSet, for example, is 1 + 8 = 9.
    /// </summary>
    [Flags]
    public enum StyleState : byte
    {
        None               = 0,
        BackgroundSet      = 1 << 0,
        ForegroundSet      = 1 << 1,
        FontFamilySet      = 1 << 2,
        FontSizeSet        = 1 << 3,
        FontStyleSet       = 1 << 4,
        TextAlignmentsSet  = 1 << 5
    }

    /// <summary>
    /// Center and Justify are both 0, which is also the type's default value, so a zero value
    /// cannot say which of the two was meant.
    /// </summary>
    [XmlType("TextAlignments")]
    public enum TextAlignments
    {
        Center = 0,
        Justify = 0,
        Left = 1,
        Right = 2
    }

    [XmlType("TextMarkerStyles")]
    public enum TextMarkerStyles : byte
    {
        None = 0,
        Box = 1,
        Circle = 2,
        Decimal = 3,
        Disc = 4,
        LowerLatin = 5,
        LowerRoman = 6,
        Square = 7,
        UpperLatin = 8,
        UpperRoman = 9
    }

    /// <summary>
    /// Wrap and WrapWithOverflow are both 1, so this type holds only two distinct values.
    /// </summary>
    [XmlType("TextWrappings")]
    public enum TextWrappings
    {
        NoWrap = 0,
        Wrap = 1,
        WrapWithOverflow = 1
    }
    
    public enum ValidateReturnType
    {
        NoError,
        InvalidExpression,
        MismatchType,
        InvalidFunctionParams,
        ValidWithWarning    // this mean mostly parser error which should stop (could allow if the client want to) 
                            // user to save the expression which is parsed during design time
                            // ResultData will hold the error message if any
    }

    /// <summary>
    /// Not marked [Flags], and no member has the value 3; this is the type that
    /// AddConstantDefinition takes and that IConstantDefinitionInfo.VisibleType holds.
    /// </summary>
    public enum VisibleType
    {
        None = 0,
        VisibleOnPropertiesSide = 1,
        VisibleOnValuesSide = 2
    }

    /// <summary>
    /// Win32 ShowWindow command values; SW_SHOWNOACTIVATE (4) shows a window without activating it.
    /// </summary>
    internal enum ShowWindowCmd : int
    {
        SW_HIDE = 0,
        SW_SHOWNORMAL = 1,
        SW_SHOWNOACTIVATE = 4,
        SW_SHOW = 5,
        SW_SHOWDEFAULT = 10,
    }

    /// <summary>
    /// Win32 extended window styles, combined with |;
    /// WS_EX_NOACTIVATE|WS_EX_TOPMOST|WS_EX_TOOLWINDOW, for example, is 0x08000088.
    /// </summary>
    [Flags]
    internal enum WindowExStyles : int
    {
        WS_EX_NOACTIVATE = 0x08000000,
        WS_EX_TOPMOST = 0x00000008,
        WS_EX_TOOLWINDOW = 0x00000080,
        WS_EX_LAYERED = 0x00080000,
        WS_EX_TRANSPARENT = 0x00000020,
    }

    /// <summary>
    /// Not every member is a window message. MA_NOACTIVATE is a return value for WM_MOUSEACTIVATE,
    /// the HDN_ members are header notification codes compared with NMHDR.code, and WH_KEYBOARD_LL
    /// is a hook id for SetWindowsHookEx.
    /// </summary>
    internal enum WindowMessages : int
    {
        WM_DESTROY         = 0x0002,
        WM_USER            = 0x400,
        WM_SYSKEYDOWN      = 0x0104,
        WM_KEYDOWN         = 0x0100,
        WM_MOUSELEAVE      = 0x02A3,
        WM_MOUSEMOVE       = 0x0200,
        WM_MOUSEWHEEL      = 0x020A,
        WM_MOUSEHOVER      = 0x02A1,
        WM_SETCURSOR       = 0x0020,
        WM_ACTIVATE        = 0x0006,
        WM_MOUSEACTIVATE   = 0x0021,
        MA_NOACTIVATE      = 0x0003,
        WM_NCACTIVATE      = 0x0086,
        WM_SETREDRAW       = 0x000B,
        WM_HSCROLL         = 0x0114,
        WM_VSCROLL         = 0x0115,
        WM_SIZE            = 0x0005,
        WM_NOTIFY          = 0x004E,
        WM_PAINT           = 0x000F,
        WM_THEMECHANGED    = 0x031A,

        /// <summary>
        /// Rich edit messages are offsets from WM_USER (0x400), so EM_SETCHARFORMAT is 0x400 + 68 =
        /// 0x444 and EM_GETSCROLLPOS is 0x400 + 221 = 0x4DD.
        /// </summary>
        EM_CANPASTE        = WM_USER + 50,
        EM_GETOLEINTERFACE = WM_USER + 60,
        EM_PASTESPECIAL    = WM_USER + 64,
        EM_SETCHARFORMAT   = WM_USER + 68,
        EM_SETEVENTMASK    = WM_USER + 69,
        EM_GETTEXTRANGE    = WM_USER + 75,
        EM_GETSCROLLPOS    = WM_USER + 221,
        EM_SETSCROLLPOS    = WM_USER + 222,

        /// <summary>
        /// LVM_GETCOLUMNORDERARRAY is 0x1000 + 59 = 0x103B.
        /// </summary>
        LVM_FIRST          = 0x1000,
        LVM_GETCOLUMNORDERARRAY  = LVM_FIRST + 59,

        /// <summary>
        /// Header notification codes are negative: HDN_FIRST is -300, HDN_BEGINDRAG is -310 and
        /// HDN_ITEMCHANGINGW is -320, while HDN_ITEMCHANGINGA equals HDN_FIRST.
        /// </summary>
        HDN_FIRST          = 0-300,
        HDN_BEGINDRAG      = HDN_FIRST - 10,
        HDN_ITEMCHANGINGA  = HDN_FIRST - 0x0,
        HDN_ITEMCHANGINGW  = HDN_FIRST - 20,

        WH_KEYBOARD_LL     = 13      //HOOK TYPE
    }

    /// <summary>
    /// Declared as uint because WS_POPUP, 0x80000000, is larger than int.MaxValue.
    /// </summary>
    internal enum WindowStyles : uint
    {
        WS_POPUP =              0x80000000,
    }

    internal enum SystemParameterActions : int
    {
        /// <summary>
        /// Action code passed to the Win32 SystemParametersInfo function.
        /// </summary>
        SPI_GETNONCLIENTMETRICS = 0x0029
    }

    /// <summary>
    /// Text Object Model values use -1 for true rather than 1, so compare results with True and
    /// False instead of treating them as 1 and 0.
    /// </summary>
    internal enum TOM : int
    {
        False       = 0,     //TOM false
        True        = -1,    //TOM true
        Suspend     = -9999995, //Disable automatic update of selection anchor
        Resume      = -9999994  //Re-enable automatic update of selection anchor
    }

    internal enum SetWindowPosCmd : int
    {
       /// <summary>
       /// Win32 SetWindowPos flags. SWP_ALL ORs all five together, 0x1 | 0x2 | 0x8 | 0x10 | 0x200 =
       /// 0x21B, so the window is neither resized, moved, redrawn or activated, nor is its owner
       /// reordered.
       /// </summary>
       SWP_NOSIZE          = 0x0001,
       SWP_NOMOVE          = 0x0002,
       SWP_NOREDRAW        = 0x0008,
       SWP_NOACTIVATE      = 0x0010,
       SWP_NOOWNERZORDER   = 0x0200,
       SWP_ALL             = (SWP_NOSIZE | SWP_NOMOVE | SWP_NOREDRAW | SWP_NOACTIVATE | SWP_NOOWNERZORDER)
    }

    public enum EvaluatedType
    {
        /// <summary>
        /// None is 0 and the rest count up to BuildinItem = 11.
        /// </summary>
        None = 0,
        Unknown,
        NotDefined,
        Null,
        Boolean,
        Numeric,
        String,
        DateTime,
        Geometry,
        Variant,
        Operator,
        BuildinItem
    }

    /// <summary>
    /// Same-named members have different numbers than in EvaluatedType (Boolean is 1 here and 4
    /// there), so convert between the two by name or with a switch, not by a cast.
    /// </summary>
    public enum ConstantType
    {
        None = 0,
        Boolean,
        Numeric,
        String,
        DateTime,
        Variant
    }

    /// <summary>
    /// Point is 0 and the rest count up from it, so the Buffer members are 5 to 8.
    /// </summary>
    public enum BoundaryType
    {
        Point = 0,
        Rectangle,
        Polygon,
        Circle,
        Fence,
        BufferPoint,
        BufferRectangle,
        BufferPolygon,
        BufferFence
    }

    internal enum CompilerType
    {
        Default = 0,
        General,
        Splitter,
        Chunk,
        StringName,
        StringValue,
        NumberValue,
        HexValue,
        HexExValue,
        BitValue
    }
}
