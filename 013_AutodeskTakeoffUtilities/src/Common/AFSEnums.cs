namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// CompareResultType enum
    /// </summary>
    public enum CompareResultType
    {
        /// <summary>
        /// Big
        /// </summary>
        Big = 1,

        /// <summary>
        /// Small
        /// </summary>
        Small = -1,

        /// <summary>
        /// Equal
        /// </summary>
        Equal = 0
    }

    /// <summary>
    /// MarkupGeomCmdType
    /// </summary>
    public enum MarkupGeomCmdType
    {
        /// <summary>
        ///
        /// </summary>
        Unknown_Geom_Command = 0,
        /// <summary>
        ///
        /// </summary>
        Create_Geom_Command = 1,
        /// <summary>
        ///
        /// </summary>
        Modify_Geom_Command = 2,
        /// <summary>
        ///
        /// </summary>
        Delete_Geom_Command = 3,
        /// <summary>
        ///
        /// </summary>
        Move_Geom_Command = 4
    }

    /// <summary>
    /// TakeoffCommandType enum
    /// </summary>
    public enum TakeoffCommandType
    {
        /// <summary>
        /// 
        /// </summary>
        UnknownCommand = 0,
        /// <summary>
        /// 
        /// </summary>
        CreateCommand  = 1,
        /// <summary>
        /// 
        /// </summary>
        ModifyCommand  = 2,
        /// <summary>
        /// 
        /// </summary>
        DeleteCommand  = 3,
        /// <summary>
        /// 
        /// </summary>
        BackoutCommand_1 = 4,
        /// <summary>
        /// 
        /// </summary>
        BackoutCommand_2 = 5,
        /// <summary>
        /// 
        /// </summary>
        SPECIAL_CMD_3  = 6,
        /// <summary>
        /// 
        /// </summary>
        SPECIAL_CMD_4  = 7,
    }

    /// <summary>
    /// TakeoffDocumentProperties
    /// </summary>
    public enum TakeoffDocumentProperties
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Thumbnail
        /// </summary>
        Thumbnail = 1,
        /// <summary>
        /// DateCreated
        /// </summary>
        DateCreated = 2,
        /// <summary>
        /// Size
        /// </summary>
        Size = 4,
        /// <summary>
        /// DateModified
        /// </summary>
        DateModified = 8,
        /// <summary>
        /// Author
        /// </summary>
        Author = 16,
        /// <summary>
        /// Title
        /// </summary>
        Title = 32,
        /// <summary>
        /// DrawingUnits
        /// </summary>
        DrawingUnits = 64,
        /// <summary>
        /// DisplayUnits
        /// </summary>
        DisplayUnits = 128,
        /// <summary>
        /// Description
        /// </summary>
        Description = 256,
        /// <summary>
        /// Scale
        /// </summary>
        Scale = 512,
        /// <summary>
        /// Takeoff
        /// </summary>
        Takeoff = 1024,

        /// <summary>
        /// IsPublishScale
        /// </summary>
        IsPublishScale = 2048,
        /// <summary>
        /// ScaleState
        /// </summary>
        ScaleState = 4096,
    }

    /// <summary>
    /// TakeoffType
    /// </summary>
    public enum TakeoffType
    {
        /// <summary>
        /// Undefined type
        /// </summary>
        UnknownType = 0,
        /// <summary>
        /// Linear type
        /// </summary>
        LinearType = 1,
        /// <summary>
        /// Area type
        /// </summary>
        AreaType = 2,
        /// <summary>
        /// Count type
        /// </summary>
        CountType = 3,
        /// <summary>
        /// Refrence type
        /// </summary>
        CustomScaleType = 4,

        /// <summary>
        /// Zone type
        /// </summary>
        ZoneType = 5,
    }

    /// <summary>
    /// Type of the viewer tool.
    /// </summary>
    public enum ViewerTool
    {
        /// <summary>
        /// Selector.
        /// </summary>
        Selector = 0,

        /// <summary>
        /// Pan.
        /// </summary>
        Pan = 1,

        /// <summary>
        /// Zoom.
        /// </summary>
        Zoom = 2,

        /// <summary>
        /// Orbit.
        /// </summary>
        Orbit = 3,

        /// <summary>
        /// Turntable.
        /// </summary>
        Turntable = 4,

        /// <summary>
        /// ZoomRect.
        /// </summary>
        ZoomRect = 5,

        /// <summary>
        /// Line.
        /// </summary>
        Line = 6,

        /// <summary>
        /// Polyline.
        /// </summary>
        Polyline = 7,

        /// <summary>
        /// Rectangle.
        /// </summary>
        Rectangle = 8,

        /// <summary>
        /// Ellipse.
        /// </summary>
        Ellipse = 9,

        /// <summary>
        /// Freehand.
        /// </summary>
        Freehand = 10,

        /// <summary>
        /// Text.
        /// </summary>
        Text = 11,

        /// <summary>
        /// Callout1.
        /// </summary>
        Callout1 = 12,

        /// <summary>
        /// Callout2.
        /// </summary>
        Callout2 = 13,

        /// <summary>
        /// Callout3.
        /// </summary>
        Callout3 = 14,

        /// <summary>
        /// Callout4.
        /// </summary>
        Callout4 = 15,

        /// <summary>
        /// Callout5.
        /// </summary>
        Callout5 = 16,

        /// <summary>
        /// Callout6.
        /// </summary>
        Callout6 = 17,

        /// <summary>
        /// Callout7.
        /// </summary>
        Callout7 = 18,

        /// <summary>
        /// Callout8.
        /// </summary>
        Callout8 = 19,

        /// <summary>
        /// Callout9.
        /// </summary>
        Callout9 = 20,

        /// <summary>
        /// Callout10.
        /// </summary>
        Callout10 = 21,

        /// <summary>
        /// Stamp1.
        /// </summary>
        Stamp1 = 22,

        /// <summary>
        /// Stamp2.
        /// </summary>
        Stamp2 = 23,

        /// <summary>
        /// Stamp3.
        /// </summary>
        Stamp3 = 24,

        /// <summary>
        /// Stamp4.
        /// </summary>
        Stamp4 = 25,

        /// <summary>
        /// Stamp5.
        /// </summary>
        Stamp5 = 26,

        /// <summary>
        /// Stamp6.
        /// </summary>
        Stamp6 = 27,

        /// <summary>
        /// Stamp7.
        /// </summary>
        Stamp7 = 28,

        /// <summary>
        /// Dimension Length
        /// </summary>
        DimensionLength = 29,

        /// <summary>
        /// Dimension Polylineaar
        /// </summary>
        DimensionPolyline = 30,

        /// <summary>
        /// Dimension Area
        /// </summary>
        DimensionArea = 31,

        /// <summary>
        /// Oneclick linear
        /// </summary>
        TakeoffOneClickLinear = 32,

        /// <summary>
        /// PolylineLinear
        /// </summary>
        TakeoffPolylineLinear = 33,

        /// <summary>
        /// PolylineArea
        /// </summary>
        TakeoffPolylineArea = 34,

        /// <summary>
        /// PolylineBackout
        /// </summary>
        TakeoffPolylineBackout = 35,

        /// <summary>
        /// RectangleLinear
        /// </summary>
        TakeoffRectangleLinear = 36,

        /// <summary>
        /// RectangleArea
        /// </summary>
        TakeoffRectangleArea = 37,

        /// <summary>
        /// RectangleBackout
        /// </summary>
        TakeoffRectangleBackout = 38,

        /// <summary>
        /// CircleLinear
        /// </summary>
        TakeoffCircleLinear = 39,

        /// <summary>
        /// CircleArea
        /// </summary>
        TakeoffCircleArea = 40,

        /// <summary>
        /// CircleBackout
        /// </summary>
        TakeoffCircleBackout = 41,

        /// <summary>
        /// ArcLinear
        /// </summary>
        TakeoffArcLinear = 42,

        /// <summary>
        /// ArcArea
        /// </summary>
        TakeoffArcArea = 43,

        /// <summary>
        /// ArcBackout
        /// </summary>
        TakeoffArcBackout = 44,

        /// <summary>
        /// TakeoffCount
        /// </summary>
        TakeoffCount = 45,

        /// <summary>
        /// TakeoffCountBackout
        /// </summary>
        TakeoffCountBackout = 46,

        /// <summary>
        ///
        /// </summary>
        SearchTakeoff = 47,
        /// <summary>
        ///
        /// </summary>
        ModelTakeoff = 48,
        /// <summary>
        ///
        /// </summary>
        SingleClickAutoTakeoff = 49,
        /// <summary>
        ///
        /// </summary>
        CustomScale = 50,

        /// <summary>
        /// 
        /// </summary>
        PolylineZone = 51,

        /// <summary>
        /// 
        /// </summary>
        RectangleZone = 52,

        None = -1,

        INVALID = -2,

        Dimension = 53,

        HandNote = 54,

        InvalidInfo = 55,

        Link = 56,

        ModelTakeoffTool = 57,

        Pin = 58,

        Select = Selector,

        SelectTool = 60,

        ShapeCallOut1 = Callout1,

        ShapeCallOut2 = Callout2,

        ShapeCallOut3 = Callout3,

        ShapeCallOut4 = Callout4,

        ShapeCallOut5 = Callout5,

        ShapeCallOut6 = Callout6,

        ShapeCallOut7 = Callout7,

        ShapeCallOut8 = Callout8,

        ShapeCallOut9 = Callout9,

        ShapeEllipse = Ellipse,

        ShapeFreehand = Freehand,

        ShapeLine = Line,

        ShapePolyLine = Polyline,

        ShapeRectangle = Rectangle,

        ShapeStamp1 = Stamp1,

        ShapeStamp2 = Stamp2,

        ShapeStamp3 = Stamp3,

        ShapeStamp4 = Stamp4,

        ShapeStamp5 = Stamp5,

        ShapeStamp6 = Stamp6,

        ShapeStamp7 = 81,

        SnapshotCanvas = 82,

        TakeoffArcBackOut = 83,

        TakeoffCircleBackOut = 84,

        TakeoffCountBackOut = 85,

        TakeoffPolyLineArea = 86,

        TakeoffPolyLineLinear = 87,

        TakeoffPolylineBackOut = 88,

        TakeoffRectangleBackOut = 89,

        TextTool = Text,

        Zone = 91,

        ZoneTakeOffPolylineArea = 92,

        ZoneTakeOffRectangleArea = 93,

        ZoomWindow = ZoomRect,
    }

    /// <summary>
    /// eEntityCommandData enum ,associated with EntityCommandData struct
    /// </summary>
    public enum eEntityCommandData
    {
        /// <summary>
        ///
        /// </summary>
        EntityID = 0,
        /// <summary>
        ///
        /// </summary>
        Name = 1,
        /// <summary>
        ///
        /// </summary>
        Type = 2,
        /// <summary>
        ///
        /// </summary>
        ParentID = 3,
        /// <summary>
        ///
        /// </summary>
        DisplayName = 4,
        /// <summary>
        ///
        /// </summary>
        Remarks = 5,
        /// <summary>
        ///
        /// </summary>
        Visible = 6,
        /// <summary>
        ///
        /// </summary>
        Locked = 7,
        /// <summary>
        ///
        /// </summary>
        Known = 8,
        /// <summary>
        ///
        /// </summary>
        IsAutoTakeoffEntity = 9,
        /// <summary>
        ///
        /// </summary>
        TlpExpanded = 10,
        /// <summary>
        ///
        /// </summary>
        WbExplanded = 11,
        /// <summary>
        ///
        /// </summary>
        LastModified = 12,
        /// <summary>
        ///
        /// </summary>
        Complexity = 13,
        /// <summary>
        ///
        /// </summary>
        GUID = 14,
        /// <summary>
        ///
        /// </summary>
        DwfInstanceId = 15,
        /// <summary>
        ///
        /// </summary>
        Area = 16,
        /// <summary>
        ///
        /// </summary>
        AreaUOM = 17,
        /// <summary>
        ///
        /// </summary>
        Perimeter = 18,
        /// <summary>
        ///
        /// </summary>
        PerimeterUOM = 19,
        /// <summary>
        ///
        /// </summary>
        NumItems = 20,
        /// <summary>
        ///
        /// </summary>
        NumItemsUOM = 21,
        /// <summary>
        ///
        /// </summary>
        Length = 22,
        /// <summary>
        ///
        /// </summary>
        LengthUOM = 23,
        /// <summary>
        ///
        /// </summary>
        SegmentCount = 24,
        /// <summary>
        ///
        /// </summary>
        SegmentCountUOM = 25,
        /// <summary>
        ///
        /// </summary>
        Volume = 26,
        /// <summary>
        ///
        /// </summary>
        VolumeUOM = 27,
        /// <summary>
        ///
        /// </summary>
        UnitCost = 28,
        /// <summary>
        ///
        /// </summary>
        LaborCost = 29,
        /// <summary>
        ///
        /// </summary>
        EquipementCost = 30,
        /// <summary>
        ///
        /// </summary>
        BaseQuantity = 31,
        /// <summary>
        ///
        /// </summary>
        QtyOneValue = 32,
        /// <summary>
        ///
        /// </summary>
        QtyoneUOM = 33,
        /// <summary>
        ///
        /// </summary>
        QtytwoValue = 34,
        /// <summary>
        ///
        /// </summary>
        QtytwoUOM = 35,

        /// <summary>
        /// Color
        /// </summary>
        Color = 36,

        /// <summary>
        /// void
        /// </summary>
        Void = 37,

        /// <summary>
        /// create item from selection: create a new item or apply to the selected one
        /// </summary>
        CreateItemFromSelection_NewItem = 38,

        /// <summary>
        /// one click trade auto mapping flag
        /// </summary>
        IsAutoMapping = 39,

        /// <summary>
        /// one click trade auto mapping dimension name
        /// </summary>
        MappingDimensionName = 40,

        /// <summary>
        /// one click trade auto mapping value
        /// </summary>
        MappingValue = 41,

        /// <summary>
        /// item properties dialog: the dialog data applied to the item
        /// </summary>
        ITEM_SETTINGS = 42,
    }

    /// <summary>
    /// Enumeration of Entity type
    /// </summary>
    public enum eEntityType
    {
        ///<summary>
        /// Group
        ///</summary>
        EntityType_TAKEOFF_GROUP = 0,

        ///<summary>
        /// Linear object
        ///</summary>
        EntityType_TAKEOFF_OBJECT_LINEAR = 1,

        ///<summary>
        /// Area object
        ///</summary>
        EntityType_TAKEOFF_OBJECT_AREA = 2,

        ///<summary>
        /// Count object
        ///</summary>
        EntityType_TAKEOFF_OBJECT_COUNT = 3,

        ///<summary>
        /// Undefined object
        ///</summary>
        EntityType_TAKEOFF_OBJECT_UNDEFINED = 4,

        ///<summary>
        /// Linear instance
        ///</summary>
        EntityType_TAKEOFF_INSTANCE_LINEAR = 5,

        ///<summary>
        /// Area instance
        ///</summary>
        EntityType_TAKEOFF_INSTANCE_AREA = 6,

        ///<summary>
        /// Count instance
        ///</summary>
        EntityType_TAKEOFF_INSTANCE_COUNT = 7,

        ///<summary>
        /// Undefined instance
        ///</summary>
        EntityType_TAKEOFF_INSTANCE_UNDEFINED = 8,

        /// <summary>
        /// Volume instance
        /// </summary>
        EntityType_TAKEOFF_INSTANCE_VOLUME = 9,

        /// <summary>
        /// Volume object
        /// </summary>
        EntityType_TAKEOFF_OBJECT_VOLUME = 10,

    }

    /// <summary>
    /// eLabelPositionType enum
    /// </summary>
    /// <note>
    /// The label's position for a callout object is relative to the alignment symbol.  It does not depend on the
    /// chosen tool used to create the callout instance
    /// </note>
    public enum eLabelPositionType
    {
        /// <summary>
        /// Auto-positioned
        /// </summary>
        LabelPosition_Auto   = 60000,
        /// <summary>
        /// Label placed at the top of the 'display unit'
        /// </summary>
        LabelPosition_Top    = 60001,
        /// <summary>
        /// Label placed at the bottom of the 'display unit'
        /// </summary>
        LabelPosition_Bottom = 60002,
        /// <summary>
        /// Label placed to the left of the 'display unit'
        /// </summary>
        LabelPosition_Left   = 60003,
        /// <summary>
        /// Label placed to the right of the 'display unit'
        /// </summary>
        LabelPosition_Right  = 60004,
        /// <summary>
        /// Label placed at the center of the 'display unit'
        /// </summary>
        LabelPosition_Center = 60005,
        Center = LabelPosition_Center
    }

    /// <summary>
    /// eMarkupType
    /// </summary>
    public enum eMarkupType
    {
        /// <summary>
        ///
        /// </summary>
        Unknown         = 0,
        /// <summary>
        ///
        /// </summary>
        PolyLine        = 1,
        /// <summary>
        ///
        /// </summary>
        Rectangle       = 2,
        /// <summary>
        ///
        /// </summary>
        Ellipse         = 3,
        /// <summary>
        ///
        /// </summary>
        Arc             = 4,
        /// <summary>
        ///
        /// </summary>
        Count2D         = 5,
        /// <summary>
        ///
        /// </summary>
        Backout         = 6,
        /// <summary>
        ///
        /// </summary>
        PolyArc         = 7,
        /// <summary>
        ///
        /// </summary>
        AutoTakeoff     = 8
    }

    /// <summary>
    /// eQuantity enum
    /// </summary>
    public enum     eQuantity
    {
        /// <summary>
        ///
        /// </summary>
        Quantity_Undefined                  =    0,
        /// <summary>
        ///
        /// </summary>
        Quantity_LINEAR_OBJECT_LENGTH       =    1,
        /// <summary>
        ///
        /// </summary>
        Quantity_LINEAR_OBJECT_AREA         =    2,
        /// <summary>
        ///
        /// </summary>
        Quantity_LINEAR_OBJECT_VOLUME       =    3,
        /// <summary>
        ///
        /// </summary>
        Quantity_AREA_OBJECT_AREA           =    4,
        /// <summary>
        ///
        /// </summary>
        Quantity_AREA_OBJECT_PERIMETER      =    5,
        /// <summary>
        ///
        /// </summary>
        Quantity_AREA_OBJECT_VOLUME         =    6,
        /// <summary>
        ///
        /// </summary>
        Quantity_COUNT_OBJECT_COUNT         =    7,
        /// <summary>
        ///
        /// </summary>
        Quantity_COUNT_OBJECT_PERIMETER     =    8,
        /// <summary>
        ///
        /// </summary>
        Quantity_COUNT_OBJECT_AREA          =    9,
        /// <summary>
        ///
        /// </summary>
        Quantity_COUNT_OBJECT_VOLUME        =    10,
        /// <summary>
        ///
        /// </summary>
        Quantity_VOLUME_OBJECT_VOLUME       =    11
    }

    /// <summary>
    /// Rich Property Item Properties
    /// </summary>
    [System.Flags]
    public enum eRichProperty
    {
        /// <summary>
        /// Property Name
        /// </summary>
        Name = 0,

        /// <summary>
        /// Property Value
        /// </summary>
        Value = 1,

        /// <summary>
        /// Property Category
        /// </summary>
        Category = 2,

        /// <summary>
        /// Property DataType
        /// </summary>
        NativeDataType = 4,

        /// <summary>
        /// Property Native Value
        /// </summary>
        NativeValue = 8,

        /// <summary>
        /// Property Overridding Value
        /// </summary>
        OverridenValue = 16,

        /// <summary>
        /// Property .
        /// </summary>
        ALL = 31,
    };
}
