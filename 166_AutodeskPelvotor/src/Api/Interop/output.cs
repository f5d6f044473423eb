namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    
    /// <summary>
    ///Indices for which corner of an axis-aligned bounding box</summary>
    public enum LcLFrustum3fCornerIndex
    {
        /// <summary>
        ///Near-Bottom-Left corner</summary>
        eNEAR_BOTTOM_LEFT,
        
        /// <summary>
        ///Near-Bottom-Right corner</summary>
        eNEAR_BOTTOM_RIGHT,
        
        /// <summary>
        ///Near-Top-Left corner</summary>
        eNEAR_TOP_LEFT,
        
        /// <summary>
        ///Near-Top-Right corner</summary>
        eNEAR_TOP_RIGHT,
        
        /// <summary>
        ///Far-Bottom-Left corner</summary>
        eFAR_BOTTOM_LEFT,
        
        /// <summary>
        ///Far-Bottom-Right corner</summary>
        eFAR_BOTTOM_RIGHT,
        
        /// <summary>
        ///Far-Top-Left corner</summary>
        eFAR_TOP_LEFT,
        
        /// <summary>
        ///Far-Top-Right corner</summary>
        eFAR_TOP_RIGHT,
    }
    
    /// <summary>
    ///Frustum Type values </summary>
    public enum LcLFrustum3fFrustumType
    {
        /// <summary>
        ///Values correspond to PERSPECTIVE_FRUSTUM StructureType </summary>
        ePERSPECTIVE,
        
        /// <summary>
        ///Values correspond to ORTHOGRAPHIC_FRUSTUM StructureType </summary>
        eORTHOGRAPHIC,
    }
    
    /// <summary>
    ///Indices for which plane of a frustum </summary>
    public enum LcLFrustum3fPlaneIndex
    {
        /// <summary>
        ///Planes LEFT_PLANE index </summary>
        eLEFT,
        
        /// <summary>
        ///Planes RIGHT_PLANE index </summary>
        eRIGHT,
        
        /// <summary>
        ///Planes TOP_PLANE index </summary>
        eTOP,
        
        /// <summary>
        ///Planes BOTTOM_PLANE index </summary>
        eBOTTOM,
        
        /// <summary>
        ///Planes NEAR_PLANE index </summary>
        eNEAR,
        
        /// <summary>
        ///Planes FAR_PLANE index </summary>
        eFAR,
    }
    
    /// <summary>
    ///This enumeration identifies the paradigms available for navigation. The
    ///present ones represent logical classes of navigation based on how the camera
    ///responds to input and how the user interface is shaped in terms of buttons and
    ///modifiers. The Special paradigm is used for operations which are not really
    ///camera-navigation based. They serve more specialized purposes, though in a sense
    ///they are achieved by moving the camera around.
    ///
    ///Only one paradigm can be active at once. For this reason, there is
    ///a separate paradigm for each click context.
    ///
    ///Note that the Fly/Walk,Examine and Special paradigms are contextually
    ///sensitive to being in an orthographic view.
    ///</summary>
    public enum LcNvToolDriverParadigm
    {
        /// <summary>
        ///This is the default value in uninitialised systems</summary>
        ePARADIGM_FIXED,
        
        /// <summary>
        ///Swivel : primary button operations </summary>
        ePARADIGM_SWIVEL,
        
        /// <summary>
        ///Examine : secondary primary button operations </summary>
        ePARADIGM_EXAMINE,
        
        /// <summary>
        ///Walk : primary button operations </summary>
        ePARADIGM_WALK,
        
        /// <summary>
        ///Fly : primary button operations </summary>
        ePARADIGM_FLY,
        
        /// <summary>
        ///Turntable : primary button operations </summary>
        ePARADIGM_TURNTABLE,
        
        /// <summary>
        ///Paradigm for applications to be plugged into the framework </summary>
        ePARADIGM_APPLICATION,
        
        /// <summary>
        ///Zoom : third button operations </summary>
        ePARADIGM_ZOOM,
        
        /// <summary>
        ///Pan : middle button operations with alt / ctrl modifiers</summary>
        ePARADIGM_PAN_LOCAL,
        
        /// <summary>
        ///Pan : middle button operations with no modifiers</summary>
        ePARADIGM_PAN_WORLD,
        
        /// <summary>
        ///Swivel : secondary button operations</summary>
        ePARADIGM_SWIVEL_WORLD,
        
        /// <summary>
        ///Examine : primary button operations</summary>
        ePARADIGM_ORBIT_WORLD,
        
        /// <summary>
        ///Rectangular Zoom : middle button operations with both alt and ctrl modifiers</summary>
        ePARADIGM_ZOOM_BOX,
        
        /// <summary>
        ///Number of paradigms </summary>
        eNUM_PARADIGMS,
    }
    
    /// <summary>
    ///Enumeration of predefined partition view directions </summary>
    public enum LcOaPartitionViewDirection
    {
        /// <summary>
        ///Values correspond to FRONT_VIEW in ViewPartition3 struct </summary>
        eFRONT,
        
        /// <summary>
        ///Values correspond to BACK_VIEW in ViewPartition3 struct </summary>
        eBACK,
        
        /// <summary>
        ///Values correspond to TOP_VIEW in ViewPartition3 struct </summary>
        eTOP,
        
        /// <summary>
        ///Values correspond to BOTTOM_VIEW in ViewPartition3 struct </summary>
        eBOTTOM,
        
        /// <summary>
        ///Values correspond to LEFT_VIEW in ViewPartition3 struct </summary>
        eLEFT,
        
        /// <summary>
        ///Values correspond to RIGHT_VIEW in ViewPartition3 struct </summary>
        eRIGHT,
        
        /// <summary>
        ///Values correspond to FRONT_RIGHT_TOP_VIEW in ViewPartition3 struct </summary>
        eFRONT_RIGHT_TOP,
        
        /// <summary>
        ///Values correspond to NORTH_DIRECTION in ViewPartition3 struct </summary>
        eNORTH,
    }
    
    /// <summary>
    ///(NavisWorks) Enumeration of angular units </summary>
    public enum LcOaUnitAngular
    {
        /// <summary>
        ///Use degrees </summary>
        eDEGREES,
        
        /// <summary>
        ///Use radians </summary>
        eRADIANS,
        
        /// <summary>
        ///Used for some limit testing </summary>
        eNUM_ANGULAR_UNITS,
    }
    
    /// <summary>
    ///(NavisWorks) How the angles ought to be formatted </summary>
    public enum LcOaUnitAngularDisplayFormat : int
    {
        /// <summary>
        /// The value is fixed at 0 so it stays stable across the interop boundary. Decimal output
        /// is what a zero-initialised setting selects.
        /// </summary>
        eFORMAT_ANGULAR_DECIMAL = 0,

        /// <summary>
        /// This is fixed at 1. Reassigning it would change the meaning of any stored format value.
        /// </summary>
        eFORMAT_DEGREES_MINUTES_SECONDS = 1,
    }
    
    /// <summary>
    ///(NavisWorks) How the linear numbers ought to be formatted </summary>
    public enum LcOaUnitLinearDisplayFormat : int
    {
        /// <summary>
        /// Linear formats are fixed at 0 through 6. Decimal is 0, so an uninitialised value formats
        /// as plain decimal.
        /// </summary>
        eFORMAT_LINEAR_DECIMAL = 0,

        /// <summary>
        /// This is 1. Each feet/inches variant below keeps its own fixed number.
        /// </summary>
        eFORMAT_FEET_INCHES = 1,

        /// <summary>
        /// This is 2, feet and inches with the inches shown as fractions.
        /// </summary>
        eFORMAT_FEET_INCHES_FRACTIONS = 2,

        /// <summary>
        /// This is 3. Inches only, with fractions.
        /// </summary>
        eFORMAT_INCHES_FRACTIONS = 3,

        /// <summary>
        /// This is 4, and its name adds yards above the feet and inches.
        /// </summary>
        eFORMAT_YARDS_FEET_INCHES_FRACTIONS = 4,

        /// <summary>
        /// This is 5, and its name adds miles above the yards.
        /// </summary>
        eFORMAT_MILES_YARDS_FEET_INCHES_FRACTIONS = 5,

        /// <summary>
        /// This is 6. It is numbered after the fraction formats, so the numeric order does not
        /// follow the order of units.
        /// </summary>
        eFORMAT_FEET_INCHES_DECIMAL = 6,
    }
    
    /// <summary>
    ///Return value for numerical input routines. </summary>
    public enum LcOaUnitParseStatus
    {
        /// <summary>
        ///Was not number in string </summary>
        ePARSE_NOT_NUMBER,
        
        /// <summary>
        ///A number with no units </summary>
        ePARSE_NO_UNITS,
        
        /// <summary>
        ///A number with units </summary>
        ePARSE_UNITS,
    }
    
    /// <summary>
    ///CoreRedrawType binary values, redefined </summary>
    public enum LcOaViewerRedrawType : int
    {
        /// <summary>
        /// These are single-bit values (1, 2, 4, 8, 16, 32) that are meant to be OR-ed together.
        /// For example, WINDOW | RESIZE is 17. The type has no [Flags] attribute, so ToString on a
        /// combined value prints the bare number.
        /// </summary>
        eREDRAW_WINDOW = 1,

        eREDRAW_UPDATE = 2,

        eREDRAW_INTERRUPT = 4,

        eREDRAW_EXPECTED = 8,

        eREDRAW_RESIZE = 16,

        eREDRAW_OVERLAY = 32,

        /// <summary>
        /// This shares the value 2 with eREDRAW_UPDATE, so a flag word cannot tell the two apart.
        /// Enum.GetName and ToString may report either name for 2.
        /// </summary>
        eREDRAW_USER_RENDER = 2,

        /// <summary>
        /// This is also 2. Testing (flags &amp; eREDRAW_USER_RENDER_MODEL_SPACE) != 0 is the same
        /// test as for eREDRAW_UPDATE and eREDRAW_USER_RENDER.
        /// </summary>
        eREDRAW_USER_RENDER_MODEL_SPACE = 2,

        /// <summary>
        /// This shares the value 32 with eREDRAW_OVERLAY. Setting either name sets the same bit.
        /// </summary>
        eREDRAW_OVERLAY_RENDER = 32,

        /// <summary>
        /// This is 2, not 32, so it matches the update bit rather than the overlay bit. Code that
        /// picks a flag by name gets the update bit here.
        /// </summary>
        eREDRAW_OVERLAY_RENDER_MODEL_SPACE = 2,
    }
    
    /// <summary>
    ///Standard objects to enumerate over </summary>
    public enum LcOmWin32DataObjectEnumBuiltIn
    {
        /// <summary>
        ///The list of current selected objects </summary>
        CurrentSelection,
    }
    
    /// <summary>
    ///Animation playback status for Shockwave3D driven animations </summary>
    public enum LcOpAnimationAtDuration
    {
        /// <summary>
        ///Doesn't meet time limit, stops at end </summary>
        eDURATION_END,
        
        /// <summary>
        ///Track loops to accommodate duration </summary>
        eDURATION_LOOP,
        
        /// <summary>
        ///Track ping-pongs to get to the duration </summary>
        eDURATION_PING_PONG,
        
        /// <summary>
        ///Tracks are run in reverse if necessary </summary>
        eDURATION_REVERSE,
    }
    
    /// <summary>
    ///Classification for the direction of the animation playback </summary>
    public enum LcOpAnimationDirection
    {
        /// <summary>
        ///Animation is going forwards in time </summary>
        eDIRECTION_FORWARD,
        
        /// <summary>
        ///Animation is going backwards in time </summary>
        eDIRECTION_BACKWARD,
    }
    
    /// <summary>
    ///Animation playback status for Shockwave3D driven animations </summary>
    public enum LcOpAnimationStatus
    {
        /// <summary>
        ///Animation is playing </summary>
        eSTATUS_PLAY,
        
        /// <summary>
        ///Animation is paused </summary>
        eSTATUS_PAUSED,
        
        /// <summary>
        ///Animation is totally finished </summary>
        eSTATUS_DEAD,
    }
    
    /// <summary>
    ///Enumerates the different styles of viewpoint background </summary>
    public enum LcOpBackgroundBackgroundStyle
    {
        /// <summary>
        ///Plain, solid color </summary>
        eSTYLE_PLAIN,
        
        /// <summary>
        ///Vertical, linear gradient </summary>
        eSTYLE_GRADUATED,
        
        /// <summary>
        ///More complex horizon-style.  See Horizon helper </summary>
        eSTYLE_HORIZON,
    }
    
    /// <summary>
    ///Enumerates the available selectors to the colors in a viewpoint background </summary>
    public enum LcOpBackgroundColorIndex
    {
        /// <summary>
        ///We only really need one of these </summary>
        ePLAIN_COLOR,
        
        /// <summary>
        ///Also used for the top color </summary>
        eGRADUATED_COLOR_1,
        
        /// <summary>
        ///Also used for the bottom color </summary>
        eGRADUATED_COLOR_2,
        
        /// <summary>
        ///Top Sky color </summary>
        eHORIZON_COLOR_1,
        
        /// <summary>
        ///Horizon color </summary>
        eHORIZON_COLOR_2,
        
        /// <summary>
        ///Ground color </summary>
        eHORIZON_COLOR_3,
        
        /// <summary>
        ///Bottom (off) color (not used) </summary>
        eHORIZON_COLOR_4,
    }
    
    /// <summary>
    ///Boolean evaluator operation types </summary>
    public enum LcOpBoolEvalOpType
    {
        /// <summary>
        ///Logical AND combination </summary>
        eAND,
        
        /// <summary>
        ///Logical Inclusive OR combination </summary>
        eOR,
    }
    
    /// <summary>
    ///Type of Boolean line item verification result </summary>
    public enum LcOpBoolLineItemSetVerificationResult
    {
        /// <summary>
        ///Line item set correct </summary>
        eVERIFY_OK,
        
        /// <summary>
        ///Line item set is empty! </summary>
        eVERIFY_EMPTY,
        
        /// <summary>
        ///Too many open ops </summary>
        eVERIFY_TOO_MANY_OPEN,
        
        /// <summary>
        ///Too many closed ops </summary>
        eVERIFY_TOO_MANY_CLOSED,
        
        /// <summary>
        ///No condition line </summary>
        eVERIFY_NO_CONDITION,
        
        /// <summary>
        ///Incorrect Boolean operation </summary>
        eVERIFY_INCORRECT_OP,
    }
    
    /// <summary>
    ///Enumerates the different potential positions around a kernel mouse point </summary>
    public enum LcOpClicUIPosition
    {
        /// <summary>
        /// Values are implicit and follow declaration order, from DeadCenter = 0 to LeftTopCorner =
        /// 16. Inserting or reordering members changes the numbers stored or passed for the
        /// positions that follow.
        /// </summary>
        DeadCenter,

        TopCenter,

        BottomCenter,

        LeftCenter,

        RightCenter,

        TopLeft,

        BottomLeft,

        TopRight,

        BottomRight,

        TopRightCorner,

        RightTop,

        RightBottom,

        RightBottomCorner,

        BottomLeftCorner,

        LeftBottom,

        LeftTop,

        LeftTopCorner,
    }
    
    /// <summary>
    ///Values that specify DBE adapter mode </summary>
    public enum LcOpDBEMode
    {
        /// <summary>
        ///Default, no adapter </summary>
        eNONE,
        
        /// <summary>
        ///.NET DbAdapter </summary>
        eDOTNET,
        
        /// <summary>
        ///ActiveX DbAdapter </summary>
        eACTIVEX,
    }
    
    /// <summary>
    ///List of different types of difference </summary>
    public enum LcOpDiffInfoDiffType
    {
        /// <summary>
        ///Geometry changed </summary>
        Geometry,
        
        /// <summary>
        ///Name changed </summary>
        Name,
        
        /// <summary>
        ///Material override changed </summary>
        OverriddenMaterial,
        
        /// <summary>
        ///Transform override changed </summary>
        OverriddenTransform,
        
        /// <summary>
        ///Properties changed </summary>
        Properties,
        
        /// <summary>
        /// Rearranged hierarchically </summary>
        Tree,
        
        /// <summary>
        ///Type changed </summary>
        Type,
        
        /// <summary>
        ///It's a 'new' model, so all the ids are new </summary>
        UniqueIds,
        
        /// <summary>
        ///The path descriptor for a plug pointer has changed </summary>
        Path,

        /// <summary>
        /// Each member above takes its position as its value (Geometry is 0, Path is 8), so
        /// NumTypes is 9, the count of difference kinds. It must stay last. Adding a kind anywhere
        /// but directly before it shifts the values of the kinds that follow.
        /// </summary>
        NumTypes,
    }
    
    /// <summary>
    ///How to work out the differences </summary>
    public enum LcOpDiffResultType
    {
        /// <summary>
        ///No diffing at all </summary>
        None,
        
        /// <summary>
        ///Be as efficient as possible in terms of selection behaviour </summary>
        SelectBehaviour,
        
        /// <summary>
        ///Compare them all </summary>
        All,
    }
    
    /// <summary>
    ///Describes the *extant* state of an export plugin context menu item, areas to
    ///which it checks to determine how reactive to events it needs to (a priori) be.
    ///</summary>
    public enum LcOpExportPluginContextState : int
    {
        /// <summary>
        ///Just a normal button on a context menu </summary>
        eCONTEXT_NORMAL = 0,
        
        /// <summary>
        ///A checked button on a context menu </summary>
        eCONTEXT_CHECK = 1,
        
        /// <summary>
        ///A radio button on a context menu </summary>
        eCONTEXT_RADIO = 2,
        
        /// <summary>
        ///The context menu entry is enabled </summary>
        eCONTEXT_ENABLE = 0,
        
        /// <summary>
        ///The context menu entry is disabled </summary>
        eCONTEXT_DISABLE = 16,
        
        /// <summary>
        ///The context menu entry is greyed out, but can still be selected </summary>
        eCONTEXT_GREY = 32,
    }
    
    /// <summary>
    ///The way in which the plugin is to be used for the name </summary>
    public enum LcOpFilePluginNameContext
    {
        /// <summary>
        ///The name is to be used while searching for a plugin to load a file </summary>
        eFOR_LOADING,
        
        /// <summary>
        ///The name is to be used while searching for a plugin to save a file </summary>
        eFOR_SAVING,
    }
    
    /// <summary>
    ///Result of Find operation </summary>
    public enum LcOpFindResult
    {
        /// <summary>
        ///The result is found properly </summary>
        eRESULT_OK,
        
        /// <summary>
        ///There was no result to the find operation </summary>
        eRESULT_NONE,
        
        /// <summary>
        ///The result was too big. Aborted </summary>
        eRESULT_ABORT,
        
        /// <summary>
        ///No find spec could be set up </summary>
        eRESULT_NO_SPEC,
    }
    
    /// <summary>
    ///Identifies which highlighting implementation a modelitem should ideally use. On graphics cards which implement a fixed-function hardware pipeline completely correctly, the hardware implementation will be optimal. On graphics cards which exhibit extension-related bugs, or which are constrained in any way that violates the scope of the hardware acceleration, highlighting appears as a variation of its unhighlighted contents in compensated mode, which is a complex, expensive way to do it. </summary>
    public enum LcOpGraphicsSystemElementGraphicsSystem
    {
        /// <summary>
        ///An item doesn't care </summary>
        eANY_GRAPHICS = 0,
        
        /// <summary>
        ///It cares - should do enhanced highlighting if present. Bad graphics cards highlight it by doing it in software </summary>
        eAUTODESK_GRAPHICS = 1,
        
        /// <summary>
        ///It cares - it should do basic graphics (color replacement) during highlighting</summary>
        eBASIC_GRAPHICS = 2,
    }

    public enum LcOpKernelToolGizmoType
    {
        /// <summary>
        /// -1 marks "no gizmo" and stays outside the 0-based range that eNUM_GIZMOS counts. A loop
        /// from 0 to eNUM_GIZMOS never visits it.
        /// </summary>
        eGIZMO_NONE = -1,

        /// <summary>
        /// Transform gizmos run 0 to 2 in the order translate, rotate, scale.
        /// </summary>
        eGIZMO_TRANSLATE = 0,

        eGIZMO_ROTATE = 1,

        eGIZMO_SCALE = 2,

        /// <summary>
        /// The animator gizmos repeat the translate, rotate, scale order at 3 to 5.
        /// </summary>
        eANIMATOR_GIZMO_TRANSLATE = 3,

        eANIMATOR_GIZMO_ROTATE = 4,

        eANIMATOR_GIZMO_SCALE = 5,

        /// <summary>
        /// The CP gizmos repeat the same order at 6 to 8. Within each group, value mod 3 gives the
        /// operation: 0 is translate, 1 is rotate, 2 is scale.
        /// </summary>
        eGIZMO_CP_TRANSLATE = 6,

        eGIZMO_CP_ROTATE = 7,

        eGIZMO_CP_SCALE = 8,

        /// <summary>
        /// The two light gizmos, 9 and 10, do not follow the three-value pattern.
        /// </summary>
        eGIZMO_LIGHT_TRANSLATE3D = 9,

        eGIZMO_LIGHT_TRANSLATE1D = 10,

        /// <summary>
        /// This is the count of real gizmos, 0 through 10. A new gizmo needs a value below it, and
        /// this value must then rise to match.
        /// </summary>
        eNUM_GIZMOS = 11,
    }

    public enum LcOpLightItemLightAreaType
    {
        /// <summary>
        /// The value 0 means the light has no area shape. A zeroed value reads as this.
        /// </summary>
        eAREA_NONE = 0,

        /// <summary>
        /// Area shapes are fixed at 1 through 5.
        /// </summary>
        eAREA_RECTANGLE = 1,

        eAREA_DISC = 2,

        eAREA_SPHERE = 3,

        eAREA_CYLINDER = 4,

        eAREA_LINE = 5,
    }

    /// <summary>
    /// Kelvin is 0, so a zeroed setting reads as a colour temperature rather than RGB.
    /// </summary>
    public enum LcOpLightItemLightColorUnits
    {
        eUNITS_KELVIN = 0,

        /// <summary>
        /// This is 1 and is the only other option.
        /// </summary>
        eUNITS_RGB = 1,
    }

    /// <summary>
    /// With no decay at 0, a zeroed setting applies no falloff.
    /// </summary>
    public enum LcOpLightItemLightDecayType
    {
        eDECAY_NONE = 0,

        /// <summary>
        /// This is 1. Inverse decay comes before inverse-square, which is 2.
        /// </summary>
        eDECAY_INVERSE = 1,

        eDECAY_INVERSESQUARE = 2,
    }

    /// <summary>
    /// Isotropic is 0 and is what a zeroed value means.
    /// </summary>
    public enum LcOpLightItemLightDistribution
    {
        eDISTRIBUTION_ISOTROPIC = 0,

        eDISTRIBUTION_SPOT = 1,

        eDISTRIBUTION_DIFFUSE = 2,

        /// <summary>
        /// Web distribution is 3. eLIGHT_WEB in LcOpLightItemLightItemType also has the value 3.
        /// </summary>
        eDISTRIBUTION_WEB = 3,
    }

    /// <summary>
    /// Intensity units are fixed at 0 through 4. Candela is the zero value.
    /// </summary>
    public enum LcOpLightItemLightIntensityUnits
    {
        eINTENSITY_CANDELA = 0,

        eINTENSITY_LUMEN = 1,

        eINTENSITY_LUX = 2,

        eINTENSITY_WATT = 3,

        /// <summary>
        /// This is 4. Its name says the intensity carries no physical unit.
        /// </summary>
        eINTENSITY_UNITLESS = 4,
    }

    public enum LcOpLightItemLightItemType
    {
        /// <summary>
        /// Point is 0, so a zeroed type reads as a point light, not as eLIGHT_NONE.
        /// </summary>
        eLIGHT_POINT = 0,

        eLIGHT_SPOT = 1,

        eLIGHT_DISTANT = 2,

        eLIGHT_WEB = 3,

        /// <summary>
        /// This is the count of real light types, 0 through 3. A loop from 0 to eLIGHT_NUM covers
        /// point, spot, distant and web.
        /// </summary>
        eLIGHT_NUM = 4,

        /// <summary>
        /// This sits after the count at 5, so it lies outside any 0-to-eLIGHT_NUM range. It marks
        /// the absence of a type, not a fifth type.
        /// </summary>
        eLIGHT_NONE = 5,
    }

    public enum LcOpLightItemLightParts : int
    {
        /// <summary>
        /// These are distinct bits (256, 512, 1024) and can be combined. For example, properties |
        /// position is 768, and all three together are 1792.
        /// </summary>
        eLIGHT_PART_PROPERTIES = 256,

        eLIGHT_PART_POSTION = 512,

        eLIGHT_PART_TARGET = 1024,
    }

    public enum LcOpLightItemLightTempPresets
    {
        /// <summary>
        /// The presets are fixed at 0 through 20 and are all distinct.
        /// </summary>
        ePRESET_HALOGENWARM = 0,

        ePRESET_HALOGEN = 1,

        ePRESET_HALOGENCOOL = 2,

        ePRESET_A_INCANDESCENT = 3,

        ePRESET_F4_FLUORESCENTWARMWHITE = 4,

        ePRESET_F2_FLUORESCENTCOOLWHITE = 5,

        ePRESET_F3_FLUORESCENTWHITE = 6,

        ePRESET_F5_FLUORESCENTDAYLIGHT = 7,

        ePRESET_F6_FLUORESCENTLIGHTWHITE = 8,

        ePRESET_CERAMICWARM = 9,

        ePRESET_CERAMICCOOL = 10,

        ePRESET_QUARTZWARM = 11,

        ePRESET_QUARTZ = 12,

        ePRESET_QUARTZCOOL = 13,

        ePRESET_MERCURY = 14,

        ePRESET_XENON = 15,

        ePRESET_HIGHPRESSURESODIUM = 16,

        ePRESET_LOWPRESSURESODIUM = 17,

        ePRESET_D65 = 18,

        ePRESET_D50 = 19,

        /// <summary>
        /// The custom preset is last at 20. A new preset placed before it would shift its value.
        /// </summary>
        ePRESET_CUSTOM = 20,
    }
    
    /// <summary>
    ///Measure 2 - which axis/line the measurement occurs along </summary>
    public enum LcOpMeasureToolMeasureAlong
    {
        /// <summary>
        ///Not an entirely sensible option.. </summary>
        eMEASUREALONG_NONE,
        
        /// <summary>
        ///Along the X-axis </summary>
        eMEASUREALONG_XAXIS,
        
        /// <summary>
        ///Along the Y-axis </summary>
        eMEASUREALONG_YAXIS,
        
        /// <summary>
        ///Along the Z-axis </summary>
        eMEASUREALONG_ZAXIS,
        
        /// <summary>
        ///Perpendicular to the selected face edge or face normal </summary>
        eMEASUREALONG_PERPENDICULAR,
        
        /// <summary>
        ///Parallel to the selected face edge or perpendicular to the face normal </summary>
        eMEASUREALONG_PARALLEL,
    }
    
    /// <summary>
    ///Denotes whether the transform is change being ammended, or has been. </summary>
    public enum LcOpModelTransformChangingEventPhase
    {
        /// <summary>
        ///The model is changing (as in, proposition) </summary>
        eCHANGING,
        
        /// <summary>
        ///It's changed </summary>
        eCHANGED,
    }
    
    /// <summary>
    ///The response the user has given </summary>
    public enum LcOpProgressUserDialogResponse
    {
        /// <summary>
        ///OK Pressed </summary>
        eOK,
        
        /// <summary>
        ///Cancel Pressed </summary>
        eCANCEL,
        
        /// <summary>
        ///Help wasn't implemented </summary>
        eNOT_IMPLEMENTED,
    }
    
    /// <summary>
    ///List of different types of difference </summary>
    public enum LcOpPropertyCategoryInfoDiffType
    {
        /// <summary>
        ///Has a new category </summary>
        New,
        
        /// <summary>
        ///Has a deleted category </summary>
        Deleted,
        
        /// <summary>
        ///Has a modified category </summary>
        Modified,
    }
    
    /// <summary>
    ///List of different types of differences </summary>
    public enum LcOpPropertyInfoDiffType
    {
        /// <summary>
        ///Has a new property </summary>
        New,
        
        /// <summary>
        ///Has a deleted property </summary>
        Deleted,
        
        /// <summary>
        ///Has a modified property </summary>
        Modified,
    }
    
    /// <summary>
    ///A list of redline types. </summary>
    public enum LcOpRedlineType
    {
        /// <summary>
        ///One or more lines </summary>
        eTYPE_LINE,
        
        /// <summary>
        ///An ellipse </summary>
        eTYPE_ELLIPSE,
        
        /// <summary>
        ///An ellipse with a wobbly perimeter </summary>
        eTYPE_CLOUD,
        
        /// <summary>
        ///A vertical line with a dot at the bottom </summary>
        eTYPE_TAG,
        
        /// <summary>
        ///A text item, non-textures, in the 3D environment </summary>
        eTYPE_TEXT,
        
        /// <summary>
        ///An arrow, ending in an arrow from start to finish </summary>
        eTYPE_ARROW,
    }
    
    /// <summary>
    ///Whether the render is simplistic, or with added global ambience </summary>
    public enum LcOpRenderSettingLightingMode
    {
        /// <summary>
        ///Uses no global ambient light </summary>
        eSIMPLISTIC,
        
        /// <summary>
        ///Uses basic global ambient light </summary>
        eBASIC,
        
        /// <summary>
        ///Uses fancy global ambient light </summary>
        eADVANCED,
    }
    
    /// <summary>
    ///Precision of the numbers used during the render.</summary>
    public enum LcOpRenderSettingNumericPrecision
    {
        /// <summary>
        ///Standard machine precision.  Always the case in an interactive render. </summary>
        ePRECISION_STANDARD,
        
        /// <summary>
        ///Rather over-exaggerated precision </summary>
        ePRECISION_HIGH,
    }
    
    /// <summary>
    ///Only consulted if it is an offline render - interactive renders don't follow this rule </summary>
    public enum LcOpRenderSettingRenderCondition
    {
        /// <summary>
        ///Stop work after a certain processing step number </summary>
        eRENDERTOLEVEL,
        
        /// <summary>
        ///Stop work after a predetermined time has elapsed </summary>
        eRENDERTOTIME,
    }
    
    /// <summary>
    ///Low precision produces noisy results.  High and coffee-time precision are similar in the end image, but the latter highlights
    ///      noise in a more recognizable manner </summary>
    public enum LcOpRenderSettingRenderQuality
    {
        /// <summary>
        ///Not very precise </summary>
        eLOW_QUALITY,
        
        /// <summary>
        ///A standard render produces reasonable results </summary>
        eMEDIUM_QUALITY,
        
        /// <summary>
        ///High Quality is somewhat slow, but results are conspicuously free of noise </summary>
        eHIGH_QUALITY,
        
        /// <summary>
        ///A preset for 600 seconds of rendering, high accuracy </summary>
        eCOFFEEBREAK_QUALITY,
        
        /// <summary>
        ///A preset for 1200 seconds of rendering, high accuracy </summary>
        eLUNCH_QUALITY,
        
        /// <summary>
        ///A preset for 65535 seconds, basically a time limitless, high accuracy render.  Long, complex renders have to run overnight. </summary>
        eOVERNIGHT_QUALITY,
        
        /// <summary>
        ///A bespoke render quality setting. </summary>
        eCUSTOM_QUALITY,
    }
    
    /// <summary>
    ///Set comment images limit and first thumbnail type </summary>
    public enum LcOpSavedItemCommentImage
    {
        /// <summary>
        ///Image is in perspective </summary>
        eIMAGE_PERSPECTIVE,
        
        /// <summary>
        ///Image is orthographic </summary>
        eIMAGE_ORTHOGRAPHIC,
        
        /// <summary>
        ///Image is animated </summary>
        eIMAGE_ANIMATION,
        
        /// <summary>
        ///Image is of a section cut </summary>
        eIMAGE_CUT,
        
        /// <summary>
        ///Image is of a folder </summary>
        eIMAGE_FOLDER,
        
        /// <summary>
        /// This member has no explicit value and takes its position, 5. The selection-set and
        /// search-set images follow as 6 and 7.
        /// </summary>
        eIMAGE_TAG,
        
        /// <summary>
        ///Image is of a selection set </summary>
        eIMAGE_SELECTION_SET,
        
        /// <summary>
        ///Image is of a search set </summary>
        eIMAGE_SEARCH_SET,
        
        /// <summary>
        ///Number of image types </summary>
        eNUM_IMAGES,
    }
    
    /// <summary>
    ///Flags for expanding/collapsing an item </summary>
    public enum LcOpSavedItemGuiState : int
    {
        /// <summary>
        ///Subtree in Gui is expanded </summary>
        eFLAG_GUI_EXPANDED = 268435456,
        
        /// <summary>
        ///Subtree in Gui is collapsed </summary>
        eFLAG_GUI_COLLAPSED = 536870912,
        
        /// <summary>
        ///Flag has not been initialized </summary>
        eFLAG_GUI_EXPAND_NOT_SET = 0,
        
        /// <summary>
        ///Bitmask covering both Expanded and Collapsed flags </summary>
        eFLAG_GUI_BITMASK = 805306368,
    }
    
    /// <summary>
    ///Flags defining how to merge SimSavedClasses and discard copies </summary>
    public enum LcOpSavedItemMergeFlags : int
    {
        /// <summary>
        ///match identical names </summary>
        eBY_NAME = 1,
        
        /// <summary>
        ///match identical guids </summary>
        eBY_GUID = 2,
        
        /// <summary>
        ///match identical in all other respects </summary>
        eBY_CONTENTS = 4,
    }
    
    /// <summary>
    /// The values are implicit, with ADLM at 0 and BIM360 at 1. A zeroed mode reads as ADLM.
    /// </summary>
    public enum LcOpSecurityLicensingMode
    {
        /// <summary>
        ///adlm mode</summary>
        eMODE_ADLM,
        
        /// <summary>
        ///bim360_network mode</summary>
        eMODE_BIM360,
    }
    
    /// <summary>
    ///Enumeration of return types for function OBJISEC.IsLicensed</summary>
    public enum LcOpSecurityStatus : int
    {
        /// <summary>
        ///No error </summary>
        eSTATUS_OK = 0,
        
        /// <summary>
        ///No licenses are left </summary>
        eSTATUS_NONE_LEFT = 2,
        
        /// <summary>
        ///License has expired </summary>
        eSTATUS_EXPIRED = 3,
        
        /// <summary>
        ///License does not exist </summary>
        eSTATUS_NO_LICENSE = 5,
        
        /// <summary>
        ///Other, unclassified problem </summary>
        eSTATUS_FAILED = 6,
        
        /// <summary>
        ///License exists, but doesn't apply to the feature which is asking for it</summary>
        eSTATUS_NONE_SUIT = 7,
    }
    
    /// <summary>
    ///Describes to a selection set which aspects of a model item the key frame contains </summary>
    public enum LcOpSelectionKeyFrameParts : int
    {
        /// <summary>
        ///Transforms and hide information are to be found </summary>
        ePART_TRANS = 1,
        
        /// <summary>
        ///Colours are present </summary>
        ePART_COLOR = 8,
        
        /// <summary>
        ///Transparencies are present </summary>
        ePART_TRANSPARENCY = 16,
        
        /// <summary>
        ///Everything </summary>
        ePART_ALL = 25,
    }
}
