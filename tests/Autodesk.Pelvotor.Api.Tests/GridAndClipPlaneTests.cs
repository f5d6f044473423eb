/*
 * Tests the grid display options and a clip plane wrapper. The grid options are made through their
 * non-public constructor by reflection. A second instance reads back what the first one set, so
 * the settings are held outside each options object. The clip plane test wraps a newly allocated
 * native block. It then initialises the plane along +Y, moves it and resets it, checking its
 * distance, origin and half space at each step.
 */
extern alias native;

using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class GridAndClipPlaneTests
    {
        [Fact]
        public void TheGridOptionsKeepTheirSwitchesAndColoursAndRefuseANullColour()
        {
            // The host hands out the options object; its constructor is internal.
            var options = (GridsOptions)Activator.CreateInstance(typeof(GridsOptions), true);
            options.Enabled = true;
            options.XRayMode = true;
            options.AboveColor = Color.Red;
            options.BelowColor = Color.Green;
            options.OtherColor = Color.Blue;

            // Every options object reads the same grid settings.
            var other = (GridsOptions)Activator.CreateInstance(typeof(GridsOptions), true);
            Assert.True(other.Enabled);
            Assert.True(other.XRayMode);
            AssertColour(Color.Red, other.AboveColor);
            AssertColour(Color.Green, other.BelowColor);
            AssertColour(Color.Blue, other.OtherColor);

            // A colour read out is a copy: changing the options later leaves it as it was.
            Color above = other.AboveColor;
            options.AboveColor = Color.White;
            AssertColour(Color.Red, above);
            AssertColour(Color.White, other.AboveColor);

            // Setting a null colour throws, and the colour set before (green) is still in place.
            Assert.Throws<ArgumentNullException>(() => options.BelowColor = null);
            AssertColour(Color.Green, options.BelowColor);
        }

        [Fact]
        public unsafe void AClipPlaneKeepsThePlaneItIsSetToAndMovesAlongItsNormal()
        {
            // The plane owns the new native block through wrapper ownership. It reports Default
            // until Initialize gives it an alignment, a normal and a distance.
            var plane = ClipPlane.InternalCreator((IntPtr)native::UnsafeNativeMethods.@new(64), NativeHandleOwnership.eWRAPPER, null);
            Assert.True(plane.Default);

            Assert.True(plane.Initialize(default(ClipPlaneAlignment), new UnitVector3D(0, 1, 0), 5.0));
            plane.Enabled = true;
            Assert.False(plane.Default);
            Assert.True(plane.Enabled);
            Assert.Equal(5.0, plane.Distance);
            Assert.Equal(1.0, plane.Normal.Y);

            // Moving by 2 along the normal (0,1,0) takes the distance from 5 to 7, and the
            // origin's Y from 5 to 7.
            plane.Move(2.0);
            Assert.Equal(7.0, plane.Distance);
            Assert.Equal(7.0, plane.Origin.Y);

            // Its plane is the clip plane's own: the half space in front of it is past y = 7.
            var halfSpace = plane.Plane;
            // A point at y = 8 is on the normal's side of the plane at y = 7 and counts as inside.
            // A point at y = 6 is behind the plane and does not.
            Assert.True(halfSpace.IsInHalfspace(new Point3D() + Vector3D.UnitY * 8.0));
            Assert.False(halfSpace.IsInHalfspace(new Point3D() + Vector3D.UnitY * 6.0));
            Assert.Throws<ArgumentNullException>(() => halfSpace.IsInHalfspace(null));

            // Reset brings back the default state, including a distance of 0.
            plane.Reset();
            Assert.True(plane.Default);
            Assert.Equal(0.0, plane.Distance);
        }

        /// <summary>
        /// Compares only the red, green and blue channels; any other member of Color is not
        /// checked.
        /// </summary>
        private static void AssertColour(Color expected, Color actual)
        {
            Assert.Equal(expected.R, actual.R);
            Assert.Equal(expected.G, actual.G);
            Assert.Equal(expected.B, actual.B);
        }
    }
}
