// Stands in for the parametric CAD host's COM API (namespace Inventor): name/value maps,
// transient objects, geometry intents, the error manager, assembly constraints, design
// project kinds and a few model entities that iLogic code names. Plain interfaces implemented
// by the host program.
using System.Collections;

namespace Inventor
{
    public partial interface NameValueMap : IEnumerable
    {
        int Count { get; }
        object get_Value(string Name);
        void set_Value(string Name, object Value);
        string get_Name(int Index);
        object this[object Index] { get; }
        void Add(string Name, object Value);
        void Remove(object Index);
        void Clear();
    }

    public partial interface TransientObjects
    {
        NameValueMap CreateNameValueMap();
        ObjectCollection CreateObjectCollection(object Object = null);
    }

    public partial interface InventorServerObject
    {
        TransientObjects TransientObjects { get; }
    }

    public partial interface GeometryIntent
    {
        object Geometry { get; }
        object Intent { get; }
        IntentTypeEnum IntentType { get; }
        Point2d PointOnSheet { get; }
    }

    /// <summary>
    /// These members take the implicit values 0 to 4 in listed order, unlike the host's
    /// enumeration, whose members carry their own fixed codes, so test them by name rather than by
    /// number.
    /// </summary>
    public enum IntentTypeEnum
    {
        kGeometryIntent,
        kPointEnumIntent,
        kPoint2dIntent,
        kParameterIntent,
        kNoPointIntent,
    }

    public partial interface Point2d
    {
        double X { get; set; }
        double Y { get; set; }
        bool IsEqualTo(Point2d Point, double Tolerance = 0);
    }

    public partial interface InventorServerObject
    {
        ErrorManager ErrorManager { get; }
    }

    public partial interface ErrorManager
    {
        string AllMessages { get; }
        bool HasErrors { get; }
        bool HasWarnings { get; }
        void Clear();
    }

    public partial interface UnitsOfMeasure
    {
        double GetValueFromExpression(string Expression, object UnitsSpecifier);
    }

    public partial interface Application
    {
        int Locale { get; }
    }

    public partial interface AssemblyComponentDefinition
    {
        AssemblyConstraints Constraints { get; }
    }

    public partial interface AssemblyConstraints : IEnumerable
    {
        int Count { get; }
        AssemblyConstraint this[object Index] { get; }
    }

    public partial interface AssemblyConstraint
    {
        ObjectTypeEnum Type { get; }
    }

    public partial interface Parameter
    {
        ObjectTypeEnum Type { get; }
    }

    /// <summary>
    /// The kind of a design project; the vault kind has the code that iLogic compares with.
    /// </summary>
    public enum MultiUserModeEnum
    {
        /// <summary>
        /// kSingleUserMode, kSharedContentMode and kSemiIsolatedMode take 0, 1 and 2 here rather
        /// than the host's codes; only kVaultMode carries a fixed code.
        /// </summary>
        kSingleUserMode,
        kSharedContentMode,
        kSemiIsolatedMode,
        kVaultMode = 36357,
    }

    public partial interface DesignProject
    {
        MultiUserModeEnum ProjectType { get; }
    }

    public partial interface DrawingCurve
    {
    }

    public partial interface PlanarSketch
    {
        string Name { get; set; }
    }

    public partial interface RenderStyle
    {
        string Name { get; }
        string InternalName { get; }
    }

    public partial interface FlatPattern
    {
    }

    public partial interface WorkPlane
    {
        string Name { get; set; }
    }

    public partial interface WorkAxis
    {
        string Name { get; set; }
    }
}
