/*
 * Tests add-in helpers against stub parts, assemblies, drawing views, constraints, units and asset
 * libraries built with HostObject.Create. Each stub answers only the members named in its callback
 * and throws NotSupportedException for any other. A test therefore also fails if a helper reads
 * more of the host than the stub provides. The add-in is activated on a desktop application for
 * each test and deactivated in Dispose. _proxies records the name of every entity that the stub
 * occurrence was asked to turn into a geometry proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.FromIntent.InventorUtils;
using Autodesk.iLogic.Core.ManagedDrawing;
using Autodesk.iLogic.Types;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// What the drawing and assembly rule objects stand on: a model entity named in a component,
    /// the element of a pattern a rule means, the views at a sheet point, and the parameters that
    /// an assembly constraint lets a rule drive.
    /// </summary>
    [Collection("iLogicCentral")]
    public class ModelFinderTests : IDisposable
    {
        private readonly ApplicationAddInServer _addIn;
        /// <summary>
        /// Filled by the occurrence built in NewAssembly; each test gets a fresh list because xUnit
        /// creates an instance per test.
        /// </summary>
        private readonly List<string> _proxies = new List<string>();

        public ModelFinderTests()
        {
            Application app = Host.NewDesktopApplication(new HostEvents());
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true));
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        /// <summary>
        /// Builds a host-style collection stub. An int index is one-based, so Item(1) returns
        /// items[0]. A string index is matched against nameOf, and an unknown name throws
        /// ArgumentException.
        /// </summary>
        private static TList Collection<TList, T>(T[] items, Func<T, string> nameOf)
        {
            return HostObject.Create<TList>((name, args) =>
            {
                switch (name)
                {
                    case "get_Count": return items.Length;
                    case "get_Item":
                        if (args[0] is int i) return items[i - 1];
                        T found = items.FirstOrDefault(f => nameOf(f) == (string)args[0]);
                        return found != null ? (object)found : throw new ArgumentException((string)args[0]);
                    case "GetEnumerator": return items.GetEnumerator();
                    default: throw new NotSupportedException(name);
                }
            });
        }

        private static T Named<T>(string entityName)
        {
            // The stub answers only its name.
            return HostObject.Create<T>((name, args) => name == "get_Name" ? entityName : throw new NotSupportedException(name));
        }

        /// <summary>
        /// Builds a part whose work planes carry the given names, with no work axes or points. The
        /// definition's closure returns part, which is only assigned on the last line, so
        /// get_Document works once the method has returned.
        /// </summary>
        private static PartDocument NewPart(params string[] planeNames)
        {
            WorkPlane[] planes = planeNames.Select(Named<WorkPlane>).ToArray();
            var workPlanes = Collection<WorkPlanes, WorkPlane>(planes, p => p.Name);
            var noAxes = Collection<WorkAxes, WorkAxis>(new WorkAxis[0], a => a.Name);
            var noPoints = Collection<WorkPoints, WorkPoint>(new WorkPoint[0], p => p.Name);
            PartDocument part = null;
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
                name == "get_WorkPlanes" ? workPlanes : name == "get_WorkAxes" ? noAxes : name == "get_WorkPoints" ? noPoints
                : name == "get_Document" ? (object)part : throw new NotSupportedException(name));
            // No face, edge or vertex of this part has a name.
            var noNames = HostObject.Create<AttributeManager>((name, args) => HostObject.Create<AttributeSetsEnumerator>((n, a) =>
                n == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(n)));
            return part = HostObject.Create<PartDocument>((name, args) =>
                name == "get_DocumentType" ? DocumentTypeEnum.kPartDocumentObject
                : name == "get_DisplayName" ? "Plate"
                : name == "get_AttributeManager" ? noNames
                : name == "get_ComponentDefinition" ? (object)definition : throw new NotSupportedException(name));
        }

        /// <summary>
        /// Builds an assembly with a single occurrence "Plate:1" whose definition is the given
        /// part's.
        /// </summary>
        private AssemblyDocument NewAssembly(PartDocument part)
        {
            var occurrence = HostObject.Create<ComponentOccurrence>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return "Plate:1";
                    case "get_Definition": return part.ComponentDefinition;
                    case "CreateGeometryProxy":
                        // The entity arrives as object, so its name is read through dynamic.
                        _proxies.Add(((dynamic)args[0]).Name);
                        // args[1] is the out parameter, so the proxy is handed back as the string
                        // "proxy of <name>" instead of a geometry object.
                        args[1] = "proxy of " + ((dynamic)args[0]).Name;
                        return null;
                    default: throw new NotSupportedException(name);
                }
            });
            var occurrences = Collection<ComponentOccurrences, ComponentOccurrence>(new[] { occurrence }, o => o.Name);
            var definition = HostObject.Create<AssemblyComponentDefinition>((name, args) =>
                name == "get_Occurrences" ? occurrences : throw new NotSupportedException(name));
            return HostObject.Create<AssemblyDocument>((name, args) =>
                name == "get_DocumentType" ? DocumentTypeEnum.kAssemblyDocumentObject
                : name == "get_ComponentDefinition" ? (object)definition : throw new NotSupportedException(name));
        }

        [Fact]
        public void EntityNamedInAComponentIsReachedThroughTheComponent()
        {
            PartDocument part = NewPart("YZ", "XZ", "XY", "Base");
            AssemblyDocument assembly = NewAssembly(part);

            // In the assembly the entity is reached through the occurrence and returned as its
            // proxy. In the part, an empty component name means the entity is looked up directly.
            object inAssembly = CadAssemblyUtil.FindComponentEntity(assembly, "Plate:1", "Base", "GetIntent");
            object inPart = CadAssemblyUtil.FindComponentEntity(part, string.Empty, "Base", "GetIntent");

            Assert.Equal("proxy of Base", inAssembly);
            Assert.Equal("Base", ((WorkPlane)inPart).Name);
            // Only the assembly lookup created a proxy; the part lookup returned the work plane
            // itself.
            Assert.Equal(new[] { "Base" }, _proxies);
            // This uses the component-path overload. When the entity is missing, the
            // ArgumentException names both the entity and the component.
            var missing = Assert.Throws<ArgumentException>(() => CadAssemblyUtil.FindComponentEntity(assembly, new[] { "Plate:1" }, "Top", "GetIntent"));
            Assert.Contains("Top", missing.Message);
            Assert.Contains("Plate:1", missing.Message);
        }

        [Fact]
        public void ComponentArgumentWithoutANameMeansTheContainingAssembly()
        {
            // A null or empty argument stands for the containing assembly, and a path array does
            // not.
            Assert.True(ComponentArgument.IsContainingAssembly(null));
            Assert.True(ComponentArgument.IsContainingAssembly(string.Empty));
            Assert.False(ComponentArgument.IsContainingAssembly(new[] { "Sub:1", "Bolt:2" }));
            // The path elements are joined with '|' for display.
            Assert.Equal("Sub:1|Bolt:2", ComponentArgument.GetDisplayName(new[] { "Sub:1", "Bolt:2" }));
            Assert.Equal(string.Empty, ComponentArgument.GetDisplayName(string.Empty));
        }

        private static RectangularPatternFeature RectangularPattern(int columns, int rows)
        {
            // The counts are served as parameters whose "_Value" getter returns the number as a
            // double.
            Parameter Count(int n) => HostObject.Create<Parameter>((name, args) => name == "get__Value" ? (double)n : throw new NotSupportedException(name));
            var definition = HostObject.Create<RectangularPatternFeatureDefinition>((name, args) =>
                name == "get_XCount" ? Count(columns) : name == "get_YCount" ? (object)Count(rows) : throw new NotSupportedException(name));
            return HostObject.Create<RectangularPatternFeature>((name, args) =>
                name == "get_Definition" ? definition : throw new NotSupportedException(name));
        }

        [Fact]
        public void PatternElementIsCountedRowByRowAndChecked()
        {
            var helper = new FeatureFaceHelper("GetPatternFaceIntent");
            RectangularPatternFeature pattern = RectangularPattern(4, 3);

            // In a 4 column by 3 row pattern, [3, 2] is column 3 of row 2, so the element is (2 −
            // 1) × 4 + 3 = 7.
            Assert.Equal(7, helper.GetPatternFeatureIndexInteger(new[] { 3, 2 }, pattern, "Holes"));
            // A plain integer is taken as the element number itself, and a one-element array means
            // the same.
            Assert.Equal(5, helper.GetPatternFeatureIndexInteger(5, pattern, "Holes"));
            Assert.Equal(2, helper.GetPatternFeatureIndexInteger(new[] { 2 }, pattern, "Holes"));
            // Column 5 is outside the 4 columns, so it is rejected.
            Assert.Throws<ArgumentException>(() => helper.GetPatternFeatureIndexInteger(new[] { 5, 1 }, pattern, "Holes"));
            Assert.Throws<ArgumentException>(() => helper.GetPatternFeatureIndexInteger(new int[0], pattern, "Holes"));
            var circular = HostObject.Create<CircularPatternFeature>((name, args) => throw new NotSupportedException(name));
            // The circular stub throws NotSupportedException on any member, so the expected
            // ArgumentException has to come from the helper's own check of the two-index form.
            Assert.Throws<ArgumentException>(() => helper.GetPatternFeatureIndexInteger(new[] { 1, 2 }, circular, "Holes"));
        }

        private static Point2d Point(double x, double y)
        {
            return HostObject.Create<Point2d>((name, args) => name == "get_X" ? x : name == "get_Y" ? (object)y : throw new NotSupportedException(name));
        }

        /// <summary>
        /// A view whose centre stands at (cx, cy) on the sheet, of the given size and scale.
        /// </summary>
        private static DrawingView View(string viewName, double cx, double cy, double width, double height, double scale)
        {
            // SheetToDrawingViewSpace shifts a sheet point by the view's centre and divides by its
            // scale. For example, sheet (12, 11) in the Detail view (centre (11, 11), scale 2)
            // becomes (0.5, 0).
            return HostObject.Create<DrawingView>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return viewName;
                    case "get_Width": return width;
                    case "get_Height": return height;
                    case "get_Scale": return scale;
                    case "SheetToDrawingViewSpace":
                        var p = (Point2d)args[0];
                        return Point((p.X - cx) / scale, (p.Y - cy) / scale);
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void ViewsAtASheetPointAreTheViewsWhoseExtentHoldsIt()
        {
            // With Front's extent centred on its position, Front spans x 6 to 14 and y 7 to 13,
            // and Side spans x 16 to 24 and y 7 to 13. Detail covers x 9 to 13 and y 9 to 13 on
            // the sheet.
            DrawingView[] views = { View("Front", 10, 10, 8, 6, 1), View("Side", 20, 10, 8, 6, 1), View("Detail", 11, 11, 4, 4, 2) };
            var viewList = Collection<DrawingViews, DrawingView>(views, v => v.Name);
            var sheet = HostObject.Create<Sheet>((name, args) => name == "get_DrawingViews" ? viewList : throw new NotSupportedException(name));

            // (12, 11) lies inside both Front and Detail, and the result keeps the sheet's view
            // order.
            Assert.Equal(new[] { "Front", "Detail" }, DrawingDocumentUtil.CollectViews(Point(12, 11), sheet, 0.001).Select(v => v.Name));
            // y = 7 is exactly Side's lower edge (10 − 3), so a point on the boundary still counts
            // as inside.
            Assert.Equal(new[] { "Side" }, DrawingDocumentUtil.CollectViews(Point(23.9, 7), sheet, 0.001).Select(v => v.Name));
            // x = 15 falls in the gap between Front, which ends at 14, and Side, which starts at
            // 16.
            Assert.Empty(DrawingDocumentUtil.CollectViews(Point(15, 10), sheet, 0.001));
        }

        private static ConstraintLimits Limits(Parameter minimum, Parameter maximum, bool resting)
        {
            // Each limit is reported as enabled exactly when a parameter was given for it.
            return HostObject.Create<ConstraintLimits>((name, args) =>
            {
                switch (name)
                {
                    case "get_MinimumEnabled": return minimum != null;
                    case "get_Minimum": return minimum;
                    case "get_MaximumEnabled": return maximum != null;
                    case "get_Maximum": return maximum;
                    case "get_RestingPositionEnabled": return resting;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void ConstraintOffsetIsDrivenUnlessOnlyItsLimitsAre()
        {
            Parameter offset = Named<Parameter>("d0"), min = Named<Parameter>("d1"), max = Named<Parameter>("d2");
            MateConstraint Mate(ConstraintLimits limits) => HostObject.Create<MateConstraint>((name, args) =>
                name == "get_ConstraintLimits" ? limits : name == "get_Offset" ? (object)offset : throw new NotSupportedException(name));
            string[] Names(MateConstraint mate) => new AssemblyRelationshipParameters(mate).GetParameters().Select(p => p.Name).ToArray();

            // Without limits, only the offset d0 is driven. With both limits and no resting
            // position, only the limits d1 and d2 are driven. With a minimum and a resting
            // position, d1 comes first, then the offset d0.
            Assert.Equal(new[] { "d0" }, Names(Mate(Limits(null, null, false))));
            Assert.Equal(new[] { "d1", "d2" }, Names(Mate(Limits(min, max, false))));
            Assert.Equal(new[] { "d1", "d0" }, Names(Mate(Limits(min, null, true))));
        }
        [Fact]
        public void ComponentIsPlacedAtAPointInDatabaseUnitsOrByItsMatrix()
        {
            var calls = new List<string>();
            // Length units are millimetres, and ConvertUnits divides by 10. A point given as (100,
            // 20, 5) in document units therefore arrives as (10, 2, 0.5).
            var units = HostObject.Create<UnitsOfMeasure>((name, args) =>
                name == "get_LengthUnits" ? UnitsTypeEnum.kMillimeterLengthUnits
                : name == "ConvertUnits" ? (object)((double)args[0] / 10) : throw new NotSupportedException(name));
            var geometry = HostObject.Create<TransientGeometry>((name, args) =>
            {
                switch (name)
                {
                    case "CreatePoint":
                        // The created point just echoes the coordinates it was built from.
                        return HostObject.Create<Point>((n, a) => n == "get_X" ? args[0] : n == "get_Y" ? args[1] : n == "get_Z" ? args[2] : throw new NotSupportedException(n));
                    case "CreateVector": return null;
                    case "CreateMatrix":
                        // Any member called on the matrix is recorded with the origin from its
                        // first argument. Invariant formatting keeps '.' as the decimal separator
                        // on every culture.
                        return HostObject.Create<Matrix>((n, a) =>
                        {
                            var origin = (Point)a[0];
                            calls.Add(FormattableString.Invariant($"{n}({origin.X},{origin.Y},{origin.Z})"));
                            return null;
                        });
                    default: throw new NotSupportedException(name);
                }
            });
            var server = HostObject.Create<InventorServerObject>((name, args) => name == "get_TransientGeometry" ? geometry : throw new NotSupportedException(name));
            var aspects = new ComponentAspects(server, units, null, false, null, true);

            aspects.SetPosition((PointOrMatrix)new DocumentUnitsPoint(server, units, 100, 20, 5));

            // A point placement becomes a single SetCoordinateSystem call on a new matrix, with
            // the converted origin.
            Assert.Equal(new[] { "SetCoordinateSystem(10,2,0.5)" }, calls);
            var placement = new DocumentUnitsMatrix(server, units);
            aspects.SetPosition((PointOrMatrix)placement);
            // A matrix placement is stored as the Transform itself, not as a copy.
            Assert.Same(placement, aspects.Transform);
            aspects.SetPosition((PointOrMatrix)null);
            // A null placement clears the transform.
            Assert.Null(aspects.Transform);
        }
        [Fact]
        public void AppearanceComesFromTheAssemblyElseIsCopiedInFromItsLibrary()
        {
            var copied = new List<string>();
            // CopyTo records the copied name and returns a new asset named "<name> (copy)",
            // standing for the asset after it is copied into the document.
            AppearanceAsset Asset(string assetName) => HostObject.Create<AppearanceAsset>((name, args) =>
            {
                if (name == "get_Name") return assetName;
                if (name != "CopyTo") throw new NotSupportedException(name);
                copied.Add(assetName);
                return Asset(assetName + " (copy)");
            });
            // The stub is rebuilt on every get, so copying an asset never adds it to the
            // assembly's own list. Looking up a name that is absent throws ArgumentException.
            AssetsEnumerator Assets(params AppearanceAsset[] assets) => HostObject.Create<AssetsEnumerator>((name, args) =>
                name == "get_Item" ? assets.FirstOrDefault(a => a.Name == (string)args[0]) ?? throw new ArgumentException((string)args[0])
                : name == "GetEnumerator" ? (object)assets.GetEnumerator() : throw new NotSupportedException(name));
            var library = HostObject.Create<AssetLibrary>((name, args) =>
                name == "get_AppearanceAssets" ? Assets(Asset("Chrome")) : throw new NotSupportedException(name));
            // The libraries stub answers only to this one key and throws ArgumentException for any
            // other.
            var libraries = HostObject.Create<Inventor.AssetLibraries>((name, args) =>
                name == "get_Item" && (string)args[0] == "314DE259-5443-4621-BFBD-1730C6CC9AE9" ? library : throw new ArgumentException((string)args[0]));
            var server = HostObject.Create<InventorServerObject>((name, args) => name == "get_AssetLibraries" ? libraries : throw new NotSupportedException(name));
            var assembly = HostObject.Create<AssemblyDocument>((name, args) =>
                name == "get_AppearanceAssets" ? Assets(Asset("Red")) : name == "get_DisplayName" ? (object)"Frame" : throw new NotSupportedException(name));

            // An asset already in the assembly is returned as it is, without a library name, and
            // nothing is copied.
            Assert.Equal("Red", Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset(server, assembly, "Red", null, null).Asset.Name);
            Assert.Empty(copied);
            // An asset not in the assembly is found in the named library, copied in, and the copy
            // is returned.
            Assert.Equal("Chrome (copy)", Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset(server, assembly, "Chrome", "Autodesk Appearance Library", null).Asset.Name);
            Assert.Equal(new[] { "Chrome" }, copied);
            // Without a library name there is nowhere else to look, so an asset missing from the
            // assembly is an error.
            Assert.Throws<ArgumentException>(() => Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset(server, assembly, "Chrome", null, null));
            // An asset absent from both the assembly and the named library throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Autodesk.iLogic.Core.AssetLibraries.AssetFinder.GetAppearanceAsset(server, assembly, "Gold", "Autodesk Appearance Library", null));
        }
    }
}
