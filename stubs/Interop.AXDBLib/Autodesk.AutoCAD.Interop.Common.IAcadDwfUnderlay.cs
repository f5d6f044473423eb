// Stands in for the CAD host's object type library (AXDBLib, namespace
// Autodesk.AutoCAD.Interop.Common): the DWF underlay interface whose members the underlay
// class of part 071 implements explicitly. Declarations only; the host implements them.
namespace Autodesk.AutoCAD.Interop.Common
{
    public partial interface IAcadDwfUnderlay : IAcadUnderlay
    {
        string Handle { get; }
        string ObjectName { get; }
        void GetXData(string AppName, out object XDataType, out object XDataValue);
        void SetXData(object XDataType, object XDataValue);
        void Delete();
        long ObjectID { get; }
        object Application { get; }
        AcadDatabase Database { get; }
        bool HasExtensionDictionary { get; }
        AcadDictionary GetExtensionDictionary();
        long OwnerID { get; }
        object Document { get; }
        void Erase();
        AcadAcCmColor TrueColor { get; set; }
        string Layer { get; set; }
        string Linetype { get; set; }
        double LinetypeScale { get; set; }
        bool Visible { get; set; }
        object ArrayPolar(int NumberOfObjects, double AngleToFill, object CenterPoint);
        object ArrayRectangular(int NumberOfRows, int NumberOfColumns, int NumberOfLevels, double DistBetweenRows, double DistBetweenCols, double DistBetweenLevels);
        void Highlight(bool HighlightFlag);
        object Copy();
        void Move(object FromPoint, object ToPoint);
        void Rotate(object BasePoint, double RotationAngle);
        void Rotate3D(object Point1, object Point2, double RotationAngle);
        object Mirror(object Point1, object Point2);
        object Mirror3D(object Point1, object Point2, object point3);
        void ScaleEntity(object BasePoint, double ScaleFactor);
        void TransformBy(object TransformationMatrix);
        void Update();
        void GetBoundingBox(out object MinPoint, out object MaxPoint);
        object IntersectWith(object IntersectObject, AcExtendOption option);
        string PlotStyleName { get; set; }
        ACAD_LWEIGHT Lineweight { get; set; }
        string EntityTransparency { get; set; }
        AcadHyperlinks Hyperlinks { get; }
        string Material { get; set; }
        string EntityName { get; }
        int EntityType { get; }
        ACAD_COLOR color { get; set; }
        int Contrast { get; set; }
        int Fade { get; set; }
        object Position { get; set; }
        double Rotation { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        string UnderlayName { get; set; }
        string ItemName { get; set; }
        bool Monochrome { get; set; }
        bool AdjustForBackground { get; set; }
        void ClipBoundary(object boundry);
        double ScaleFactor { get; set; }
        string File { get; set; }
        bool UnderlayVisibility { get; set; }
        bool ClippingEnabled { get; set; }
        AcUnderlayLayerOverrideType UnderlayLayerOverrideApplied { get; set; }
    }
}
