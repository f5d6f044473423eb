/*
 * Checks rules of the coordinate system pages that run without WPF. They cover which code names
 * each definition type accepts and how ellipsoid values are derived from one another. They also
 * cover how the analytical method and the grid file list are written to and read from the platform
 * transformation objects. The last cases cover how definitions sort by EPSG code and when two
 * transformation settings count as the same entry.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using Xunit;
using EllipsoidDefinition = Autodesk.Gis.UI.CoordinateSystem.ViewModel.EllipsoidDefinition;

namespace Autodesk.Gis.UI.CoordinateSystem.Tests
{
    // The rules of the definition pages and wizards that do not need WPF at run time.
    public class DefinitionRulesTests
    {
        /// <summary>
        /// Digits alone, a doubled space and 24 letters for a datum are rejected. Twenty-three
        /// letters in parentheses pass for a datum and 24 letters pass for a path, so the length
        /// rule depends on the definition type.
        /// </summary>
        [Theory]
        [InlineData("2D_UTM 33", DefinitionType.Datum, true)]
        [InlineData("123", DefinitionType.Datum, false)]
        [InlineData("A  B", DefinitionType.Datum, false)]
        [InlineData("(ABCDEFGHIJKLMNOPQRSTUVW)", DefinitionType.Datum, true)]
        [InlineData("ABCDEFGHIJKLMNOPQRSTUVWX", DefinitionType.Datum, false)]
        [InlineData("ABCDEFGHIJKLMNOPQRSTUVWX", DefinitionType.Path, true)]
        public void CodeNamesFollowTheLibraryRules(string code, DefinitionType type, bool valid)
        {
            Assert.Equal(valid, UIHelper.IsValidCodeName(code, type));
        }

        [Fact]
        public void EllipsoidValuesAreDerivedFromEachOther()
        {
            EllipsoidDefinition ellipsoid = EllipsoidDefinition.CreateEllipsoidDefinition();
            ellipsoid.EquatorialRadius = 6378137;
            ellipsoid.PolarRadius = 6356752.314245;
            // Eccentricity is sqrt(1 - b²/a²): with a = 6378137 and b = 6356752.314245 this is
            // about 0.0818191908.
            Assert.Equal(0.0818191908, ellipsoid.EccentricityFromRadius(), 9);
            // InverseFromRadius gives the flattening (a - b) / a, about 0.00335, not its inverse
            // of about 298.
            Assert.Equal(1 / 298.257223563, ellipsoid.InverseFromRadius(), 12);

            // InverseFlattening is set to the flattening itself, the same kind of value
            // InverseFromRadius returns.
            ellipsoid.InverseFlattening = 1 / 298.257223563;
            // The polar radius is rebuilt as a × (1 - f): 6378137 × (1 - 1/298.257223563) is about
            // 6356752.314.
            Assert.Equal(6356752.314, ellipsoid.PolarRadiusFromEquatorialRadiusFlatteningRatio(), 3);

            ellipsoid.PolarRadius = 6000000;
            // With this polar radius the method returns 0 instead of an eccentricity.
            Assert.Equal(0, ellipsoid.EccentricityFromRadius());
        }

        [Fact]
        public void AnalyticalMethodDecidesWhichParametersAreSavedAndLoaded()
        {
            var param = new AnalyticalParam { DeltaX = 1, Scale = 5 };
            var saved = new GeodeticTransformationAnalytical { Scale = 9 };
            // A new AnalyticalParam saves with the 2D geodetic method. That method writes DeltaX
            // but leaves the target's Scale of 9 as it was instead of writing 5.
            Assert.True(param.SaveToAdSrParams(saved));
            Assert.Equal(TransformationAnalyticalMethodCode.Analytical2DGEODETIC, saved.Method);
            Assert.Equal(new[] { 1d, 9d }, new[] { saved.DeltaX, saved.Scale });

            saved.Method = TransformationAnalyticalMethodCode.AnalyticalMolodensky;
            saved.TranslateZ = 3;
            var read = new AnalyticalParam();
            // Under the Molodensky method both Scale and TranslateZ are read, and the method name
            // comes from the library's method-code table.
            read.InitValue(saved);
            Assert.Equal(CSDefinitionLibrary.Instance.ConvertionMethodCodes[TransformationAnalyticalMethodCode.AnalyticalMolodensky], read.MethodName);
            Assert.Equal(new[] { 9d, 3d }, new[] { read.Scale, read.TranslationZ });
            // InitValue takes only analytical transformations and throws ArgumentException for a
            // grid interpolation one.
            Assert.Throws<ArgumentException>(() => read.InitValue(new GeodeticTransformationInterpolation()));
        }

        [Fact]
        public void GridFilesKeepTheirOrderThroughSaveAndLoad()
        {
            var param = new GridFileParam();
            param.AddGridFile("a.gsb", Resources.ID_GRIDFORMAT_NTV2, false);
            param.AddGridFile("b.las", Resources.ID_GRIDFORMAT_NADCON, true);
            // Moving the second file up puts b.las first, and that order is what the save writes
            // and the load returns.
            param.MoveUp(param.GridFiles[1]);
            // The fallback id is set on the target beforehand and survives the save, so saving the
            // grid files leaves it in place.
            var saved = new GeodeticTransformationInterpolation { FallbackTransformationId = "KEEP" };
            Assert.True(param.SaveToAdSrParams(saved));

            var read = new GridFileParam();
            read.InitValue(saved);
            Assert.Equal("KEEP", read.FallBackMethod);
            Assert.Equal(new[] { "b.las", "a.gsb" }, read.GridFiles.Select(f => f.FileName));
            Assert.Equal("NADCON NTV2", string.Join(" ", read.GridFiles.Select(f => f.FileFormat)));
            // The read value still does not equal the edited one, although file names and order
            // match.
            Assert.False(read.Equals(param));
        }

        [Fact]
        public void DefinitionsSortByEpsgCodeWithMissingCodesLast()
        {
            var definitions = new[] { 7030L, (long?)null, 7019L }.Select(code =>
            {
                EllipsoidDefinition ellipsoid = EllipsoidDefinition.CreateEllipsoidDefinition();
                ellipsoid.DefinitionName = "E" + code;
                ellipsoid.EPSGCode = code;
                return (ICoordinateSystemDefinition)ellipsoid;
            }).ToList();
            // Descending order puts 7030 before 7019, and the missing code stays last rather than
            // moving first.
            var comparer = new DefinitionComparer { SortBy = "EPSG", SortDirection = ListSortDirection.Descending };

            definitions.Sort(comparer);

            Assert.Equal(new long?[] { 7030, 7019, null }, definitions.Select(d => ((CoordSysDefinitionBase)d).EPSGCode));
        }

        [Fact]
        public void TransformationSettingsMatchOnTheirCodesIgnoringCaseAndOnTheirTarget()
        {
            var item = new CSTransformationConfigItem { SourceCode = "LL84", TargetCode = "UTM84-32N", TransformationName = "X" };
            var other = new CSTransformationConfigItem { SourceCode = "ll84", TargetCode = "utm84-32n", TransformationName = "Y" };
            // The operator compares source and target codes without regard to case and ignores
            // TransformationName.
            Assert.True(item == other);
            // Both codes exist in the host's dictionary, so both flags are true.
            Assert.True(item.IsSourceCSExist && item.IsTargetCSExist);

            other.TransformationConfigTargetType = AcMapTransformationConfigTargetType.Geographical;
            // The target type takes part in the comparison, so changing it on one side makes the
            // items differ.
            Assert.True(item != other);
            Assert.False(new CSTransformationConfigItem { SourceCode = "NO-SUCH-CS" }.IsSourceCSExist);
        }
    }
}
