/*
 * Drives the item cost page through its helper, using a linear item whose material cost is already
 * set. PopulateDataToControl fills the page's boxes from the item. Typing into the labour box is
 * then checked to raise DataChanged, to enable that box's "per" combo box and to appear in
 * CostComputationInfo. Emptying the box is checked to undo the last two. The handler is attached
 * only after populating, so the counter holds only edits typed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.Entities.UIHelper;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The item cost page: an item's quantities, unit costs and time are shown in the page's boxes, and a
    // unit cost typed in is read back with its "per" choice, which comes alive with its first value.
    public class ItemCostPageTests
    {
        [Fact]
        public void ItemsCostsAreShownAndATypedLabourCostIsReadBackPerTheFirstQuantity()
        {
            // The project fake gets its settings under their member name. The instance below
            // likewise carries the core, active project and settings that the item builder and the
            // helper reach.
            Dictionary<string, object> project = new Dictionary<string, object> { { "ProjectSettings", Fake<ITakeoffProjectSettings>.Of() } };
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", Fake<ITakeoffCore>.Of() }, { "ActiveProject", Fake<ITakeoffProject>.Of(project) }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() }
            });
            ITakeoffItem item = TakeoffEntityBuilder.CreateTakeoffItem(instance, TakeoffEntityType.Linear, "Baseboard");
            item.MaterialCost.UnitCost = 12.5;
            // The material cost's "per" choice is set directly to One, so the page should show it
            // as given. The labour cost starts with no value.
            item.MaterialCost.QuantityType = TakeoffQuantityType.One;

            using (TakeoffItemCostPropertyControl page = new TakeoffItemCostPropertyControl())
            {
                TakeoffItemCostPropertyHelper helper = new TakeoffItemCostPropertyHelper(TakeoffEntityType.Linear, item, page);
                helper.PopulateDataToControl();
                // The page's owner listens once the item is shown.
                int changes = 0;
                helper.DataChanged += (sender, e) => changes++;

                // A linear item is measured by length, so its measured quantity name is the length
                // quantity.
                Assert.Equal(EntityProperties.LENGTHQUANTITY, helper.QuantityInfo.MeasuredQuantityName);
                Assert.Equal(12.5.ToString(CultureInfo.CurrentCulture), page.TextBoxMaterialCost.Text);
                Assert.Equal(TakeoffQuantityType.One, helper.CostComputationInfo.MaterialCostQuantityType);
                // While the labour box is empty, its "per" choice stays disabled.
                Assert.False(page.ComboBoxLaborCostQuantityType.Enabled);

                page.TextBoxLaborCost.Text = 30.ToString(CultureInfo.CurrentCulture);

                Assert.True(changes > 0);
                Assert.True(page.ComboBoxLaborCostQuantityType.Enabled);
                CostComputationInfo costs = helper.CostComputationInfo;
                Assert.Equal(30, costs.LaborUnitCost);
                // Once 30 is typed, the labour "per" choice takes Quantity1, the first quantity.
                // The material cost of 12.5 is read back unchanged.
                Assert.Equal(TakeoffQuantityType.Quantity1, costs.LaborCostQuantityType);
                Assert.Equal(12.5, costs.MaterialUnitCost);

                // Emptying the value takes its "per" choice away again.
                page.TextBoxLaborCost.Text = string.Empty;
                Assert.False(page.ComboBoxLaborCostQuantityType.Enabled);
                Assert.Equal(TakeoffQuantityType.Undefined, helper.CostComputationInfo.LaborCostQuantityType);
            }
        }
    }
}
