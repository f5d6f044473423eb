/*
 * Checks that the running product can be set only once. An undefined Product value is refused and
 * leaves the client product name in place. A valid value switches the current name and the admin
 * flag, and a second call throws.
 */
using System;
using Autodesk.Map.IM.Config;
using Xunit;

namespace Autodesk.Map.IM.Config.Tests
{
    public class ProductInfoTests
    {
        [Fact]
        public void TheStartSetsTheRunningProductOnceAndItsNameFollows()
        {
            // 42 is no defined Product value, so the call throws ArgumentException before the
            // product changes.
            Assert.Throws<ArgumentException>(() => ProductInfo.SetCurrentlyRunningProduct((Product)42));
            Assert.Equal(ProductInfo.ClientProductName, ProductInfo.CurrentProductName);

            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);

            Assert.Equal("Map 3D Editor", ProductInfo.CurrentProductName);
            Assert.True(ProductInfo.IsCurrentlyRunningAdminProduct);
            Assert.Throws<InvalidOperationException>(() => ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor));
        }
    }
}
