/*
 * Covers two parts of the spatial query service. The first is the plug-in file in the test output
 * folder: it must declare exactly one application plug-in, and that plug-in's OnLoad must put an
 * OracleSpatialService into the global registry under ISpatialQueryService. The second is the
 * relation checks, which must answer Inside, Contains, Disjoint and Equal correctly for squares,
 * for polygons with holes and for a point. Every shape is built at the same height, so only its
 * plan layout decides the relation.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.SpatialQueryService.Tests
{
    /// <summary>
    /// The spatial query service joins the program through its plug-in file, and refines 3D results
    /// in memory through its relation checks.
    /// </summary>
    public class SpatialQueryServiceTests
    {
        /// <summary>
        /// One tolerance of 0.001 is shared by every check. All corners lie on whole numbers, so no
        /// result sits near the tolerance edge.
        /// </summary>
        private static readonly Tolerance Tol = Tolerance.Create(0.001);

        /// <summary>
        /// Builds a closed square ring of side size from lower-left corner (x0, y0), running
        /// counter-clockwise and repeating the first point as the fifth. For example, Square(2, 2,
        /// 3, 5) spans 2 to 5 in x and y at z 5.
        /// </summary>
        private static Polygon Square(double x0, double y0, double size, double z) => new Polygon(new[]
        {
            new LinePoint(x0, y0, z), new LinePoint(x0 + size, y0, z), new LinePoint(x0 + size, y0 + size, z),
            new LinePoint(x0, y0 + size, z), new LinePoint(x0, y0, z)
        });

        [Fact]
        public void ThePlugInFileRegistersTheSpatialQueryServiceOnLoad()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.SpatialQueryService.tbp")));
            // Single() fails the test if the file declares no application plug-in or more than
            // one.
            var definition = tbp.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single();
            var plugIn = Assert.IsType<SpatialQueryServicePlugIn>(new PlugIn(definition).CreateInstance());

            // OnLoad is called directly with a null sender. The registration happens here, not
            // while the file is read.
            plugIn.OnLoad(null, EventArgs.Empty);

            // GlobalServices is reached through the type, so this registration is process-wide
            // state shared with other tests.
            Assert.IsType<OracleSpatialService>(ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)));
        }

        [Fact]
        public void RelationChecksOfPolygonsFollowTheRelationsOfThisVersion()
        {
            // outer spans 0..10, inner spans 2..5 and lies wholly within it, and far spans 50..53
            // and touches neither.
            Polygon outer = Square(0, 0, 10, 5);
            Polygon inner = Square(2, 2, 3, 5);
            Polygon far = Square(50, 50, 3, 5);

            Assert.True(SpatialRelationChecker.CheckRelation(inner, outer, SpatialRelation.Inside, Tol));
            Assert.True(SpatialRelationChecker.CheckRelation(outer, inner, SpatialRelation.Contains, Tol));
            // Inside is not symmetric: the larger square is not inside the smaller one.
            Assert.False(SpatialRelationChecker.CheckRelation(outer, inner, SpatialRelation.Inside, Tol));
            Assert.True(SpatialRelationChecker.CheckRelation(far, outer, SpatialRelation.Disjoint, Tol));
            // A newly built square with the same corners counts as Equal, so equality is decided
            // by geometry, not by reference.
            Assert.True(SpatialRelationChecker.CheckRelation(outer, Square(0, 0, 10, 5), SpatialRelation.Equal, Tol));
        }

        [Fact]
        public void EqualPolygonsWithEqualHolesRelateAsEqual()
        {
            Polygon one = Square(0, 0, 10, 5);
            // Both polygons get the same hole, 2..5 in x and y, so inner rings are compared as
            // well as outer ones.
            one.AddHole(Square(2, 2, 3, 5));
            Polygon two = Square(0, 0, 10, 5);
            two.AddHole(Square(2, 2, 3, 5));

            // Relate returns the relation it finds, where CheckRelation tests a given one. Both
            // polygons are first turned into their 3D form.
            Assert.Equal(SpatialRelation.Equal, SpatialRelationDecision.Relate(one.ToPolygon3D(), two.ToPolygon3D(), Tol));
        }

        [Fact]
        public void APointIsInsideAPolygonButNotInsideAFarOne()
        {
            // (3, 3) lies within the 0..10 square and outside the 50..53 square, at the same
            // height 5.
            var point = new Point(3, 3, 5);
            Assert.True(SpatialRelationChecker.CheckRelation(point, Square(0, 0, 10, 5), SpatialRelation.Inside, Tol));
            Assert.False(SpatialRelationChecker.CheckRelation(point, Square(50, 50, 3, 5), SpatialRelation.Inside, Tol));
        }
    }
}
