/*
 * Checks the ModelRefreshStatus flag helpers. CombineOverridden with true adds Overridden, and
 * CombineError with false strips Error. CombineChangedOrDeleted replaces Changed with Deleted but
 * keeps Error, and SumModelRefreshStatus joins the flags of both arguments.
 */
using Xunit;

namespace Autodesk.Pelvotor.Api.Takeoff.Tests
{
    using RefreshStatusUtility = Autodesk.Pelvotor.Api.Interop.LcTkModelRefreshStatusUtility;

    public class ModelRefreshStatusTests
    {
        [Fact]
        public void RefreshStatusesCombineAsFlags()
        {
            Assert.Equal(ModelRefreshStatus.Changed | ModelRefreshStatus.Overridden,
                RefreshStatusUtility.CombineOverridden(ModelRefreshStatus.Changed, true));
            Assert.Equal(ModelRefreshStatus.Changed,
                RefreshStatusUtility.CombineError(ModelRefreshStatus.Changed | ModelRefreshStatus.Error, false));
            Assert.Equal(ModelRefreshStatus.Deleted | ModelRefreshStatus.Error,
                RefreshStatusUtility.CombineChangedOrDeleted(ModelRefreshStatus.Changed | ModelRefreshStatus.Error, ModelRefreshStatus.Deleted));
            Assert.Equal(ModelRefreshStatus.Changed | ModelRefreshStatus.Overridden,
                RefreshStatusUtility.SumModelRefreshStatus(ModelRefreshStatus.Changed, ModelRefreshStatus.Overridden));
        }
    }
}
