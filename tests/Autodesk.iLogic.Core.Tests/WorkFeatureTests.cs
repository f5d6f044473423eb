/*
 * Checks CadWorkFeatureUtil.TryToGetWorkFeature on a part whose origin planes, axes and point
 * carry names other than the canonical ones. A canonical name is expected to find the origin
 * feature by its place in its collection, whatever it is called now. Any other name finds the
 * feature of that name, and a name that matches nothing gives null. Letter case in canonical names
 * is not expected to matter.
 */
using System;
using System.Linq;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// Work features as rules name them: the origin planes, axes and point by their canonical
    /// names whatever they are called now, others by their own names.
    /// </summary>
    public class WorkFeatureTests
    {
        /// <summary>
        /// An object that answers only its name. Any other member throws.
        /// </summary>
        private static T Named<T>(string featureName) where T : class
        {
            return HostObject.Create<T>((name, args) => name == "get_Name" ? featureName : throw new NotSupportedException(name));
        }

        /// <summary>
        /// get_Item takes either a 1-based index or a name. Lookup by name uses First, which throws
        /// when nothing matches.
        /// </summary>
        private static TList Collection<TList, T>(T[] items, Func<T, string> nameOf)
        {
            return HostObject.Create<TList>((name, args) =>
            {
                switch (name)
                {
                    case "get_Item": return args[0] is int i ? items[i - 1] : items.First(f => nameOf(f) == (string)args[0]);
                    case "get_Count": return items.Length;
                    case "GetEnumerator": return items.GetEnumerator();
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void OriginFeaturesAreFoundByCanonicalNameOthersByTheirOwn()
        {
            // The origin planes are called Side, Front and Top, in YZ, XZ, XY order, so "xz plane"
            // should find the second one, Front.
            WorkPlane[] planes = { Named<WorkPlane>("Side"), Named<WorkPlane>("Front"), Named<WorkPlane>("Top"), Named<WorkPlane>("Work Plane1") };
            WorkAxis[] axes = { Named<WorkAxis>("X"), Named<WorkAxis>("Y"), Named<WorkAxis>("Z") };
            WorkPoint[] points = { Named<WorkPoint>("Origin"), Named<WorkPoint>("Work Point1") };
            var workPlanes = Collection<WorkPlanes, WorkPlane>(planes, p => p.Name);
            var workAxes = Collection<WorkAxes, WorkAxis>(axes, a => a.Name);
            var workPoints = Collection<WorkPoints, WorkPoint>(points, p => p.Name);
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
                name == "get_WorkPlanes" ? workPlanes : name == "get_WorkAxes" ? workAxes
                : name == "get_WorkPoints" ? (object)workPoints : throw new NotSupportedException(name));

            Assert.Same(planes[1], CadWorkFeatureUtil.TryToGetWorkFeature(definition, "xz plane"));
            // "Z Axis" finds the third axis, and "Center Point" finds the first point even though
            // that point is named Origin.
            Assert.Same(axes[2], CadWorkFeatureUtil.TryToGetWorkFeature(definition, "Z Axis"));
            Assert.Same(points[0], CadWorkFeatureUtil.TryToGetWorkFeature(definition, "Center Point"));
            // Work Plane1 and Work Point1 are not origin features, so they are found by their own
            // names.
            Assert.Same(planes[3], CadWorkFeatureUtil.TryToGetWorkFeature(definition, "Work Plane1"));
            Assert.Same(points[1], CadWorkFeatureUtil.TryToGetWorkFeature(definition, "Work Point1"));
            Assert.Null(CadWorkFeatureUtil.TryToGetWorkFeature(definition, "Missing"));
        }
    }
}
