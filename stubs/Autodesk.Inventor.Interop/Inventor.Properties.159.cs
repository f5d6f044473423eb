// Stands in for the parametric CAD host's COM API (namespace Inventor): a document's property
// sets (iProperties), its materials, and the sheet-metal definition of a part. Plain interfaces
// implemented by the host program; only the members that iLogic calls.
using System.Collections;

namespace Inventor
{
    public partial interface _Document
    {
        PropertySets PropertySets { get; }
    }

    public partial interface PropertySets : IEnumerable
    {
        PropertySet this[object index] { get; }
    }

    public partial interface PropertySet : IEnumerable
    {
        string Name { get; }
        string InternalName { get; }
        Property this[object Index] { get; }
        /// <summary>
        /// Name and PropId are required here, while the host's Add takes them as optional
        /// arguments, so calls that leave them out compile only against the host's assembly.
        /// </summary>
        Property Add(object PropertyValue, object Name, object PropId);
    }

    public static class PropertySetCalls
    {
        /// <summary>
        /// The indexed property Item of a property set, as the type library also offers it.
        /// </summary>
        public static Property get_Item(this PropertySet set, object index) => set[index];
    }

    public partial interface Property
    {
        string Name { get; }
        string DisplayName { get; }
        object Value { get; set; }
        string Expression { get; set; }
    }

    public partial interface Materials : IEnumerable
    {
        Material this[object index] { get; }
    }

    public partial interface Material
    {
        string InternalName { get; }
        RenderStyle RenderStyle { get; }
    }

    public partial interface RenderStyles : IEnumerable
    {
        RenderStyle this[object index] { get; }
    }

    public partial interface _Document
    {
        RenderStyles RenderStyles { get; }
    }

    public partial interface PartDocument
    {
        Materials Materials { get; }
        RenderStyle ActiveRenderStyle { get; set; }
        string SubType { get; }
    }

    public partial interface AssemblyDocument
    {
        Materials Materials { get; }
    }

    public partial interface PartComponentDefinition
    {
        Material Material { get; set; }
    }

    /// <summary>
    /// The definition of a virtual component: a component with properties and no document.
    /// </summary>
    public partial interface VirtualComponentDefinition : ComponentDefinition
    {
        PropertySets PropertySets { get; }
        Material Material { get; set; }
    }

    public partial interface ComponentOccurrence
    {
        DocumentTypeEnum DefinitionDocumentType { get; }
        bool OccurrencePropertySetsEnabled { get; set; }
        PropertySets OccurrencePropertySets { get; }
    }

    public partial interface MassProperties
    {
        double Mass { get; set; }
        bool MassOverridden { get; set; }
        double Volume { get; set; }
        bool VolumeOverridden { get; set; }
        double Area { get; }
        Point CenterOfMass { get; }
    }

    public partial interface Point
    {
        void PutPointData(ref double[] Coords);
    }

    public enum StyleSourceTypeEnum
    {
        kPartRenderStyle = 54785,
        kBodyRenderStyle = 54786,
        kFeatureRenderStyle = 54787,
        kOverrideRenderStyle = 54788,
    }

    public partial interface PartFeature
    {
        bool Suppressed { get; set; }
        ObjectTypeEnum Type { get; }
        RenderStyle GetRenderStyle(out StyleSourceTypeEnum StyleSourceType);
        void SetRenderStyle(StyleSourceTypeEnum StyleSourceType, object RenderStyle);
    }

    public partial interface ExtrudeFeature : PartFeature
    {
        Profile Profile { get; }
    }

    public partial interface Profile
    {
        PlanarSketch Parent { get; }
    }

    public partial interface Application
    {
        object ActiveEditObject { get; }
        Document ActiveDocument { get; }
    }

    public partial interface Sketch
    {
    }

    public partial interface SurfaceBody
    {
        bool IsSolid { get; }
    }

    public partial interface SurfaceBodies : IEnumerable
    {
    }

    public partial interface SheetMetalStyle
    {
        string Name { get; }
        UnfoldMethod UnfoldMethod { get; }
        void Activate();
    }

    public partial interface SheetMetalStyles : IEnumerable
    {
    }

    public partial interface FlatPattern
    {
        double Length { get; }
        double Width { get; }
    }

    public partial interface SheetMetalComponentDefinition : PartComponentDefinition
    {
        SheetMetalStyle ActiveSheetMetalStyle { get; }
        SheetMetalStyles SheetMetalStyles { get; }
        UnfoldMethod UnfoldMethod { get; }
        string ModelGeometryVersion { get; }
        bool HasFlatPattern { get; }
        FlatPattern FlatPattern { get; }
        SurfaceBodies SurfaceBodies { get; }
        void Unfold();
    }

    public enum UnfoldMethodTypeEnum
    {
        kLinearUnfoldMethod = 58625,
        kBendTableUnfoldMethod = 58626,
    }

    public partial interface UnfoldMethod
    {
        UnfoldMethodTypeEnum UnfoldMethodType { get; }
        string kFactor { get; }
    }
}
