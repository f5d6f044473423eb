/*
 * Checks that a raster procedure's override collection is keyed by source file. Lookup by name is
 * case-sensitive, a second override for a listed file throws, the non-generic IList refuses items
 * that are not overrides, and removing by file name drops only that entry.
 */
using System;
using Autodesk.MisaLor.Studio.Load;
using Xunit;

namespace Autodesk.MisaLor.Studio.Load.Tests
{
    public class GeoReferenceOverrideCollectionTests
    {
        [Fact]
        public void OverridesAreFoundByTheirSourceFileAndASecondOneForTheSameFileIsRefused()
        {
            GeoReferenceOverrideCollection overrides = new RasterLoadProcedure().GeoReferenceOverrides;
            overrides.Add(new GeoReferenceOverride("a.tif", 1, 2, 0.5, 0.5));
            overrides.Add(new GeoReferenceOverride("b.tif", 3, 4, 1, 1));

            Assert.Equal(3, overrides["b.tif"].LocationX);
            Assert.Equal(1, overrides.IndexOf("b.tif"));
            // An unlisted name, here one differing only in case, returns null rather than
            // throwing.
            Assert.Null(overrides["A.TIF"]);
            Assert.Throws<InvalidOperationException>(() => overrides.Add(new GeoReferenceOverride("a.tif", 0, 0, 1, 1)));
            Assert.Throws<InvalidCastException>(() => ((System.Collections.IList)overrides).Add("c.tif"));
        }

        [Fact]
        public void RemovingAFileDropsOnlyItsOverride()
        {
            GeoReferenceOverrideCollection overrides = new RasterLoadProcedure().GeoReferenceOverrides;
            overrides.Add(new GeoReferenceOverride("a.tif", 1, 2, 1, 1));
            overrides.Add(new GeoReferenceOverride("b.tif", 3, 4, 1, 1));
            // IndexOf returns -1 for an absent file.
            Assert.Equal(-1, overrides.IndexOf("missing.tif"));
            overrides.Remove("a.tif");
            // After the removal, the remaining override moves to index 0.
            Assert.Equal(new[] { "b.tif" }, new[] { overrides[0].SourceFile });
        }
    }
}
