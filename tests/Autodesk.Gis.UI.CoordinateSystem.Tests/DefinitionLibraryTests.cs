/*
 * Exercises the shared CSDefinitionLibrary.Instance in several ways. It looks definitions up by
 * code regardless of case, adds new ellipsoids, datums, transformations and systems, and reads
 * them back through the platform types. It also replaces a definition on update, removes
 * categories and matches transformations along a geodetic path. Every test writes into the same
 * library instance, so each new definition uses its own TEST- code. Assertions look only at codes
 * the same test created, or at LL84 and WGS84.
 */
using System.Linq;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using Xunit;
using adDatum = Autodesk.Infrastructure.SpatialReferenceMgd.DatumDefinition;
using DatumDefinition = Autodesk.Gis.UI.CoordinateSystem.ViewModel.DatumDefinition;
using EllipsoidDefinition = Autodesk.Gis.UI.CoordinateSystem.ViewModel.EllipsoidDefinition;
using GeodeticPathDefinition = Autodesk.Gis.UI.CoordinateSystem.ViewModel.GeodeticPathDefinition;

namespace Autodesk.Gis.UI.CoordinateSystem.Tests
{
    // The definitions library over the host's dictionary (its stand-in starts with the map
    // platform stand-in's systems), as the dialogs, pages and wizards use it.
    public class DefinitionLibraryTests
    {
        [Fact]
        public void LibraryHoldsTheDictionaryDefinitionsByCodeIgnoringCase()
        {
            // The lower-case key still finds the LL84 system, so the collection compares codes
            // without regard to case.
            CoordSysDefinitionBase system = CSDefinitionLibrary.Instance.CoordinateSystems["ll84"];

            Assert.Equal(DefinitionType.Geographic, system.Type);
            Assert.Equal(StatusType.UpToDate, system.Status);
            // The geographic system refers to exactly one other definition, its datum, keyed by
            // the datum's code.
            Assert.Equal(new[] { "WGS84" }, system.ReferenceDefinitions.Select(r => r.Key));
            Assert.True(UIHelper.ExistDatum("wgs84") && UIHelper.ExistEllipsoid("WGS84"));
            // An unknown code gives false rather than throwing.
            Assert.False(UIHelper.ExistCS("NO-SUCH-CS"));
        }

        [Fact]
        public void NewDatumIsSavedWithItsNewEllipsoidAndReadBack()
        {
            // Only the datum is passed to the library below; the ellipsoid reaches it only through
            // ReferenceEllipsoid.
            EllipsoidDefinition ellipsoid = EllipsoidDefinition.CreateEllipsoidDefinition();
            ellipsoid.DefinitionName = "TEST-ELL";
            ellipsoid.EquatorialRadius = 6378000;
            ellipsoid.PolarRadius = 6357000;
            DatumDefinition datum = DatumDefinition.CreateDatumDefinition();
            datum.DefinitionName = "TEST-DATUM";
            datum.ReferenceEllipsoid = ellipsoid;

            // AddNewDefinition returns true on success, and the ellipsoid check that follows shows
            // that saving the datum also saved the new ellipsoid it refers to.
            Assert.True(CSDefinitionLibrary.Instance.AddNewDefinition(datum));

            Assert.True(UIHelper.ExistEllipsoid("test-ell"));
            // GetAdSrDefinition maps the view-model datum to the platform datum held by the
            // library, which InitValue then copies into a fresh view model.
            var saved = (adDatum)CSDefinitionLibrary.Instance.GetAdSrDefinition(datum);
            DatumDefinition readBack = DatumDefinition.CreateDatumDefinition();
            readBack.InitValue(saved);
            // The saved datum reads back as user-defined, unlike the up-to-date LL84 checked
            // above.
            Assert.Equal(StatusType.UserDefined, readBack.Status);
            Assert.Equal(6357000, ((EllipsoidDefinition)readBack.ReferenceEllipsoid).PolarRadius);
            // IsDefinitionReallyEqual compares the read copy with the edited datum, whose
            // ellipsoid radii have just been checked.
            Assert.True(readBack.IsDefinitionReallyEqual(datum));
        }

        [Fact]
        public void AnalyticalTransformationIsSavedAndReadBack()
        {
            GeodeticTransformDefinition transformation = GeodeticTransformDefinition.CreateGeodeticTransformDefinition();
            transformation.DefinitionName = "TEST-T";
            transformation.SourceDatum = "WGS84";
            transformation.TargetDatum = "P-X";
            transformation.TransformationType = TransformationDefinitionType.Analytical;
            transformation.AnalyticalParams.DeltaX = 12;
            CSDefinitionLibrary.Instance.AddNewDefinition(transformation);

            GeodeticTransformDefinition readBack = GeodeticTransformDefinition.CreateGeodeticTransformDefinition();
            // Load is given the code in lower case, so the platform lookup also finds it without
            // regard to case.
            readBack.InitValue(GeodeticTransformationDefinition.Load("test-t"));
            Assert.Equal(12, readBack.AnalyticalParams.DeltaX);
            // The description is rebuilt from the stored WGS84 datum, not copied from the edited
            // transformation.
            Assert.Equal("WGS84 (WGS84)", readBack.SourceDatumDescription);
            Assert.True(readBack.IsDefinitionReallyEqual(transformation));
        }

        [Fact]
        public void UpdateReplacesTheOriginalDefinition()
        {
            EllipsoidDefinition original = EllipsoidDefinition.CreateEllipsoidDefinition();
            original.DefinitionName = "TEST-OLD";
            CSDefinitionLibrary.Instance.AddNewDefinition(original);
            EllipsoidDefinition edited = EllipsoidDefinition.CreateEllipsoidDefinition();
            edited.DefinitionName = "TEST-NEW";

            // The edited definition comes first and the one it replaces second; with a new code,
            // the old code disappears from both the library and the platform dictionary.
            Assert.True(CSDefinitionLibrary.Instance.UpdateDefinition(edited, original));

            Assert.False(UIHelper.ExistEllipsoid("TEST-OLD"));
            Assert.Null(DefinitionDictionary.Get<Infrastructure.SpatialReferenceMgd.EllipsoidDefinition>("TEST-OLD"));
            Assert.True(UIHelper.ExistEllipsoid("TEST-NEW"));
        }

        [Fact]
        public void SavedSystemJoinsItsCategoryUntilTheCategoryIsRemoved()
        {
            CoordinateSystemDefinition system = CoordinateSystemDefinition.CreateCoordinateSystemDefinition();
            system.DefinitionName = "TEST-CS";
            // The category is new; adding the system creates it in the library's category list.
            system.AddCategory("Zz Test");
            CSDefinitionLibrary.Instance.AddNewDefinition(system);

            // The library's own category keeps first place in the ordered list whatever other
            // categories exist.
            Assert.Equal(CSDefinitionLibrary.LibraryCategory, CSDefinitionLibrary.Instance.OrderedCategoryList[0]);
            Assert.Contains("Zz Test", CSDefinitionLibrary.Instance.OrderedCategoryList);
            CoordinateSystemDefinition readBack = CoordinateSystemDefinition.CreateCoordinateSystemDefinition();
            // InitSimple fills the copy from the stored system, including its categories as one
            // string.
            readBack.InitSimple(CoordinateReferenceSystemDefinition.Load("test-cs"));
            Assert.Equal("Zz Test", readBack.Categories);

            // Removal matches the category name without regard to case and returns true when it
            // removed something.
            Assert.True(CSDefinitionLibrary.Instance.RemoveCategory("zz test"));
            Assert.False(UIHelper.ExistCategory("Zz Test"));
            // The library also removes the category from the system object it was given, so the
            // caller's instance changes too.
            Assert.Empty(system.CategoryList);
            // A second removal finds nothing and returns false.
            Assert.False(CSDefinitionLibrary.Instance.RemoveCategory("Zz Test"));
        }

        [Fact]
        public void PathOffersTheTransformationsThatJoinItsTargetDatum()
        {
            // Each row is code, source datum and target datum: A to B, C to B and C to D.
            foreach (string[] t in new[] { new[] { "TEST-AB", "P-A", "P-B" }, new[] { "TEST-CB", "P-C", "P-B" }, new[] { "TEST-CD", "P-C", "P-D" } })
            {
                GeodeticTransformDefinition transformation = GeodeticTransformDefinition.CreateGeodeticTransformDefinition();
                transformation.DefinitionName = t[0];
                transformation.SourceDatum = t[1];
                transformation.TargetDatum = t[2];
                CSDefinitionLibrary.Instance.AddNewDefinition(transformation);
            }

            GeodeticPathDefinition path = GeodeticPathDefinition.CreateGeodeticPathDefinition();
            path.AddTransformation("TEST-AB", false);
            // TEST-CB is offered because it also ends at P-B, the path's current target. TEST-CD
            // touches neither end and TEST-AB is already in the path.
            PathElement toC = path.MatchingTransforms.Single(m => m.Transform == "TEST-CB");
            Assert.DoesNotContain(path.MatchingTransforms, m => m.Transform == "TEST-CD" || m.Transform == "TEST-AB");
            // The second argument chooses the direction: TEST-CB fits only when taken from its
            // target datum to its source, P-B to P-C.
            Assert.True(path.IsMatchTransform(toC, true));
            Assert.False(path.IsMatchTransform(toC, false));

            // Added in that direction, TEST-CB moves the path's target from P-B to P-C, which is
            // what brings TEST-CD into the offered list.
            path.AddTransformation("TEST-CB", true);
            Assert.Equal("P-C", path.TargetDatum);
            Assert.Contains(path.MatchingTransforms, m => m.Transform == "TEST-CD");

            // RemoveTransformation drops the last step, so the target returns to the end of
            // TEST-AB.
            path.RemoveTransformation();
            Assert.Equal("P-B", path.TargetDatum);
        }
    }
}
