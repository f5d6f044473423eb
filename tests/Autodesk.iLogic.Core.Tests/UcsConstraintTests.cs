/*
 * Checks UcsToUcsConstraintCapture on an assembly where three flush constraints tie the XY, XZ and
 * YZ planes of a component's coordinate system to the assembly's origin planes, and a fourth ties
 * an ordinary work plane. Each test builds a fresh capture and asks it, constraint by constraint,
 * what to capture. The first of the three met returns one UCS-to-UCS group, and later members of
 * that group return null. The unrelated flush comes back alone. Because a later call depends on
 * earlier ones, the order of calls is part of what is tested.
 */
using System;
using System.Linq;
using Autodesk.iLogic.Core.ManagedAssembly;
using Inventor;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// A component placed by three flush constraints between the planes of one of its coordinate
    /// systems and the assembly's origin planes: captured once, as one placement.
    /// </summary>
    public class UcsConstraintTests
    {
        /// <summary>
        /// A plane that reports itself as part of a coordinate system. Together with its name, that
        /// is all the capture is expected to read from it.
        /// </summary>
        private static WorkPlane Plane(string planeName)
        {
            return HostObject.Create<WorkPlane>((name, args) =>
                name == "get_Name" ? planeName : name == "get_IsCoordinateSystemElement" ? (object)true : throw new NotSupportedException(name));
        }

        /// <summary>
        /// The containing occurrence is read through the delegate each time the proxy is asked for
        /// it.
        /// </summary>
        private static WorkPlane ProxyOf(WorkPlane native, Func<ComponentOccurrence> occurrence)
        {
            return HostObject.Create<WorkPlaneProxy>((name, args) =>
                name == "get_NativeObject" ? native : name == "get_ContainingOccurrence" ? (object)occurrence() : throw new NotSupportedException(name));
        }

        /// <summary>
        /// Each offset has value 0 and is named after its constraint plus " offset", so the tests
        /// can tell the offsets apart by name.
        /// </summary>
        private static AssemblyConstraint Flush(string constraintName, object entityOne, object entityTwo)
        {
            var offsetParameter = HostObject.Create<Parameter>((name, args) =>
                name == "get__Value" ? 0.0 : name == "get_Name" ? (object)(constraintName + " offset") : throw new NotSupportedException(name));
            return HostObject.Create<FlushAndAssemblyConstraint>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return constraintName;
                    case "get_Type": return ObjectTypeEnum.kFlushConstraintObject;
                    case "get_EntityOne": return entityOne;
                    case "get_EntityTwo": return entityTwo;
                    case "get_Offset": return offsetParameter;
                    case "get_IsDefaultName": return true;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        /// <summary>
        /// The host's flush constraint is also an assembly constraint.
        /// </summary>
        public interface FlushAndAssemblyConstraint : FlushConstraint, AssemblyConstraint
        {
        }

        // plate is placed by Flush:1-3 between its Ucs1 XY, XZ and YZ planes and the origin planes;
        // Flush:4 joins an ordinary work plane to the origin XY plane
        private static UcsToUcsConstraintCapture NewCapture(out AssemblyConstraint[] constraints)
        {
            // The order YZ, XZ, XY matches the 1-based indexes that WorkPlanes answers below: item
            // 1 is YZ, 2 is XZ and 3 is XY.
            WorkPlane[] origin = { Plane("YZ Plane"), Plane("XZ Plane"), Plane("XY Plane") };
            WorkPlane ucsXy = Plane("Ucs1:XY Plane"), ucsXz = Plane("Ucs1:XZ Plane"), ucsYz = Plane("Ucs1:YZ Plane");
            var ucs = HostObject.Create<UserCoordinateSystem>((name, args) =>
                name == "get_Name" ? "Ucs1" : name == "get_XYPlane" ? ucsXy : name == "get_XZPlane" ? ucsXz
                : name == "get_YZPlane" ? (object)ucsYz : throw new NotSupportedException(name));
            var ucsList = HostObject.Create<UserCoordinateSystems>((name, args) =>
                name == "GetEnumerator" ? new[] { ucs }.GetEnumerator() : throw new NotSupportedException(name));
            var partDefinition = HostObject.Create<PartComponentDefinition>((name, args) =>
                name == "get_UserCoordinateSystems" ? ucsList : throw new NotSupportedException(name));
            ComponentOccurrence plate = null;
            // The occurrence's definition lists the single coordinate system Ucs1, whose planes
            // are the native objects behind the proxies.
            plate = HostObject.Create<ComponentOccurrence>((name, args) =>
                name == "get_Definition" ? partDefinition : throw new NotSupportedException(name));
            // Work Plane1 reports that it is not a coordinate system element, which makes Flush:4
            // an ordinary constraint.
            WorkPlane other = HostObject.Create<WorkPlane>((name, args) =>
                name == "get_Name" ? "Work Plane1" : name == "get_IsCoordinateSystemElement" ? (object)false : throw new NotSupportedException(name));

            AssemblyConstraint[] list =
            {
                Flush("Flush:1", ProxyOf(ucsXy, () => plate), origin[2]),
                Flush("Flush:2", ProxyOf(ucsXz, () => plate), origin[1]),
                Flush("Flush:3", ProxyOf(ucsYz, () => plate), origin[0]),
                Flush("Flush:4", other, origin[2]),
            };
            var workPlanes = HostObject.Create<WorkPlanes>((name, args) =>
                name == "get_Item" ? origin[(int)args[0] - 1] : throw new NotSupportedException(name));
            // Constraints can be enumerated or looked up by name. Joints enumerate as empty.
            var constraintList = HostObject.Create<AssemblyConstraints>((name, args) =>
                name == "GetEnumerator" ? list.GetEnumerator()
                : name == "get_Item" ? (object)list.First(c => c.Name == (string)args[0]) : throw new NotSupportedException(name));
            var noJoints = HostObject.Create<AssemblyJoints>((name, args) =>
                name == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(name));
            var definition = HostObject.Create<AssemblyComponentDefinition>((name, args) =>
                name == "get_WorkPlanes" ? workPlanes : name == "get_Constraints" ? constraintList
                : name == "get_Joints" ? (object)noJoints : throw new NotSupportedException(name));
            var assembly = HostObject.Create<AssemblyDocument>((name, args) =>
                name == "get_ComponentDefinition" ? definition : throw new NotSupportedException(name));

            constraints = list;
            return new UcsToUcsConstraintCapture(assembly);
        }

        [Fact]
        public void ThreeFlushesBetweenTheSameCoordinateSystemsAreCapturedAsOnePlacement()
        {
            var capture = NewCapture(out AssemblyConstraint[] constraints);
            // Flush:1 is the first member of the group to be met.
            PossibleUcsToUcsConstraint group = capture.ConstraintToCapture(constraints[0]);

            Assert.True(group.IsUcsToUcs);
            Assert.Equal("Flush:1", group.Constraint.Name);
            // Offsets come back in YZ, XZ, XY order. Indexes 0, 1 and 2 give the offsets of
            // Flush:3, Flush:2 and Flush:1.
            Assert.Equal(new[] { "Flush:3 offset", "Flush:2 offset", "Flush:1 offset" }, new[] { 0, 1, 2 }.Select(i => group.GetOffsetParameter(i).Name));
            Assert.Null(group.ModifiedLinkedConstraintNames);
            // Flush:2 and Flush:3 already belong to the captured group, so asking for them again
            // gives null.
            Assert.Null(capture.ConstraintToCapture(constraints[1]));
            Assert.Null(capture.ConstraintToCapture(constraints[2]));
            // Flush:4 is returned on its own, not as a UCS-to-UCS group.
            PossibleUcsToUcsConstraint single = capture.ConstraintToCapture(constraints[3]);
            Assert.False(single.IsUcsToUcs);
            Assert.Same(constraints[3], single.Constraint);
        }

        [Fact]
        public void GroupMetFirstThroughItsXzFlushIsNotCapturedAgainThroughItsXyFlush()
        {
            var capture = NewCapture(out AssemblyConstraint[] constraints);

            // Starting from Flush:2 still yields the group. Flush:3 and Flush:1 then give null, so
            // it does not matter which member is met first.
            Assert.True(capture.ConstraintToCapture(constraints[1]).IsUcsToUcs);
            Assert.Null(capture.ConstraintToCapture(constraints[2]));
            Assert.Null(capture.ConstraintToCapture(constraints[0]));
        }
    }
}
