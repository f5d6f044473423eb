/*
 * Checks CadWorkPlane and CadSketch against a part built from host objects that answer by member
 * name. Work planes log every member call other than Name and Plane into _calls. The sketch stores
 * every property assignment in _sketchPlacement. The tests read these two to see what the rule
 * objects did to the part. xUnit makes a new instance for each test, so both start as their
 * initializers set them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The WorkPlane and Sketch objects of a rule: work planes of a part are flipped and
    /// redefined, and sketches placed, by the names of work features.
    /// </summary>
    public class WorkPlaneTests
    {
        /// <summary>
        /// Each entry has the form "Plane.Member(argument names)", for example "XY.FlipNormal()".
        /// </summary>
        private readonly List<string> _calls = new List<string>();

        /// <summary>
        /// normalZ sets the Z component of the plane's normal. Every other component reads 0.
        /// </summary>
        private WorkPlane NewPlane(string planeName, double normalZ)
        {
            var normal = HostObject.Create<UnitVector>((name, args) => name == "get_Z" ? normalZ : (object)0.0);
            var plane = HostObject.Create<Plane>((name, args) => name == "get_Normal" ? normal : throw new NotSupportedException(name));
            return HostObject.Create<WorkPlane>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return planeName;
                    case "get_Plane": return plane;
                    default:
                        // Arguments are logged by their Name property, so each argument passed to
                        // a logged call must have one.
                        _calls.Add(planeName + "." + name + "(" + string.Join(",", args.Select(a => ((dynamic)a).Name)) + ")");
                        return null;
                }
            });
        }

        /// <summary>
        /// An unknown name throws ArgumentException, which the FlipNormal test expects to reach the
        /// caller.
        /// </summary>
        private static TList Collection<TList, T>(T[] items, Func<T, string> nameOf)
        {
            return HostObject.Create<TList>((name, args) =>
            {
                switch (name)
                {
                    case "get_Item":
                        if (args[0] is int i) return items[i - 1];
                        T found = items.FirstOrDefault(f => nameOf(f) == (string)args[0]);
                        return found != null ? (object)found : throw new ArgumentException((string)args[0]);
                    case "GetEnumerator": return items.GetEnumerator();
                    default: throw new NotSupportedException(name);
                }
            });
        }

        /// <summary>
        /// Both placement flags start true, so a count of 2 means the sketch received no
        /// assignment.
        /// </summary>
        private readonly Dictionary<string, object> _sketchPlacement = new Dictionary<string, object>
        {
            { "AxisIsX", true }, { "NaturalAxisDirection", true },
        };

        private PartDocument NewPart()
        {
            // XY's normal points along -Z and Work Plane1's along +Z. The other planes have no Z
            // component.
            WorkPlane[] planes = { NewPlane("YZ", 0), NewPlane("XZ", 0), NewPlane("XY", -1), NewPlane("Work Plane1", 1) };
            WorkPoint[] points = { HostObject.Create<WorkPoint>((name, args) => name == "get_Name" ? "Origin" : throw new NotSupportedException(name)),
                                   HostObject.Create<WorkPoint>((name, args) => name == "get_Name" ? "Work Point1" : throw new NotSupportedException(name)) };
            var workPlanes = Collection<WorkPlanes, WorkPlane>(planes, p => p.Name);
            WorkAxis[] axes = { HostObject.Create<WorkAxis>((name, args) => name == "get_Name" ? "X" : throw new NotSupportedException(name)) };
            var workAxes = Collection<WorkAxes, WorkAxis>(axes, a => a.Name);
            PlanarSketch[] sketches = { HostObject.Create<PlanarSketch>((name, args) =>
            {
                if (name == "get_Name") return "Sketch1";
                // A set_ call stores its value under the property name. A get_ call returns what
                // was stored, or null.
                if (name.StartsWith("set_")) _sketchPlacement[name.Substring(4)] = args[0];
                else if (name.StartsWith("get_")) return _sketchPlacement.TryGetValue(name.Substring(4), out object v) ? v : null;
                return null;
            }) };
            var sketchList = Collection<PlanarSketches, PlanarSketch>(sketches, s => s.Name);
            var workPoints = Collection<WorkPoints, WorkPoint>(points, p => p.Name);
            PartDocument part = null;
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
                name == "get_WorkPlanes" ? workPlanes : name == "get_WorkAxes" ? workAxes
                : name == "get_WorkPoints" ? workPoints : name == "get_Sketches" ? sketchList
                : name == "get_Document" ? (object)part : throw new NotSupportedException(name));
            // No face, edge or vertex of this part has a name.
            var noNames = HostObject.Create<AttributeManager>((name, args) => HostObject.Create<AttributeSetsEnumerator>((n, a) =>
                n == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(n)));
            // part is assigned here, inside the return, so the definition's Document getter built
            // above returns this document.
            return part = HostObject.Create<PartDocument>((name, args) =>
                name == "get_DocumentType" ? DocumentTypeEnum.kPartDocumentObject
                : name == "get_AttributeManager" ? noNames
                : name == "get_ComponentDefinition" ? (object)definition : throw new NotSupportedException(name));
        }

        private CadWorkPlane NewWorkPlaneObject()
        {
            return new CadWorkPlane(NewPart(), null);
        }

        [Fact]
        public void FlipNormalFlipsOnlyAgainstTheReferenceAxisAndRefusesAnUnknownPlane()
        {
            CadWorkPlane workPlane = NewWorkPlaneObject();

            // XY already points along -Z and Work Plane1 along +Z, so neither call flips. The
            // lowercase names still find their planes.
            workPlane.FlipNormal("xy", "-Z");
            workPlane.FlipNormal("work plane1", "Z");
            Assert.Empty(_calls);

            // "z" against XY's -Z normal gives exactly one flip.
            workPlane.FlipNormal("XY", "z");
            Assert.Equal(new[] { "XY.FlipNormal()" }, _calls);

            // The ArgumentException matches what the plane collection throws for an unknown name.
            Assert.Throws<ArgumentException>(() => workPlane.FlipNormal("Missing", "Z"));
        }

        [Fact]
        public void RedefinePutsThePlaneBeforeThePointWhateverTheOrderOfTheNames()
        {
            CadWorkPlane workPlane = NewWorkPlaneObject();

            // The point is named before the plane, yet the logged call takes the plane first. "XY
            // Plane" is found as the plane named XY.
            workPlane.Redefine("Work Plane1", "Work Point1", "XY Plane", null);
            // Two planes are expected to give SetByTwoPlanes. Only the two planes appear in the
            // logged arguments.
            workPlane.Redefine("Work Plane1", "YZ Plane", "XZ Plane", 5.0);
            // A name that matches nothing leaves no call in the log and throws nothing.
            workPlane.Redefine("Work Plane1", "Work Point1", "Missing", null);

            Assert.Equal(new[] { "Work Plane1.SetByPlaneAndPoint(XY,Work Point1)", "Work Plane1.SetByTwoPlanes(YZ,XZ)" }, _calls);
        }

        [Fact]
        public void SketchIsPlacedOnlyWhenPlaneOriginAndAxisAreAllFound()
        {
            var sketch = new CadSketch(NewPart());

            // The axis name is not found, so nothing is assigned and the count stays at 2.
            sketch.Redefine("sketch1", "Work Plane1", "Work Point1", "Missing", false, true);
            Assert.Equal(2, _sketchPlacement.Count);

            // "Center Point" is expected to find the point named Origin, and "x" the axis named X.
            sketch.Redefine("sketch1", "Work Plane1", "Center Point", "x", false, true);
            Assert.Equal(new[] { "Work Plane1", "Origin", "X" },
                new[] { "PlanarEntity", "OriginPoint", "AxisEntity" }.Select(k => (string)((dynamic)_sketchPlacement[k]).Name));
            // The false passed for the axis flag replaces the initial true, while the direction
            // flag keeps true.
            Assert.False((bool)_sketchPlacement["AxisIsX"]);
            Assert.True((bool)_sketchPlacement["NaturalAxisDirection"]);
        }
    }
}
