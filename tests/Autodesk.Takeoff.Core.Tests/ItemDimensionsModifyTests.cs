/*
 * Runs the item value modify command on a linear item whose height is 3 feet, with a dialog fake
 * offering a height of 4.5 in the same unit. Execute should write the dialog's height into the
 * item's base dimensions. It should also notify the event manager with data-change args naming
 * only the height. Undo then brings back the 3.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The item dialog's dimensions (height, width, thickness) become the item's base dimensions; undo gives the old ones back.
    public class ItemDimensionsModifyTests
    {
        [Fact]
        public void DialogDimensionsBecomeTheItemsBaseDimensionsUntilUndone()
        {
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Wall");
            item.SetBaseDimensionValue(TakeoffValueType.Height, ValueFactory.CreateLinearValue(3, UnitOfMeasurement.Feet));
            // The unit string is taken from the item's own value, so the dialog names exactly the
            // abbreviation the item uses for feet.
            string feet = item.GetBaseDimensionValue(TakeoffValueType.Height).UomAbbreviation;
            ITakeoffItemGeneralData dialog = Fake<ITakeoffItemGeneralData>.Of(new Dictionary<string, object>
            {
                { "HeightValue", 4.5.ToString(CultureInfo.CurrentCulture) }, { "HeighUOM", feet },
            });
            List<object> notices = new List<object>();
            // Only the second argument of each Notify call, the event args, is kept for the check
            // below.
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { notices.Add(a[1]); return null; }) } });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "TakeoffEventManager", events } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });

            TakeoffItemValueModifyCmd command = new TakeoffItemValueModifyCmd(instance, item, dialog);
            command.Execute();
            // The last argument compares to nine decimal places, because the value is a double
            // converted from the dialog's text.
            Assert.Equal(4.5, item.GetBaseDimensionValue(TakeoffValueType.Height).Value, 9);
            Assert.Equal(UnitOfMeasurement.Feet, item.GetBaseDimensionValue(TakeoffValueType.Height).UOM);
            DataChangeEventArgs changed = Assert.IsType<DataChangeEventArgs>(notices[0]);
            // Only the height was offered, so the change names only the height dimension.
            Assert.Equal(new[] { TakeoffValueType.Height }, changed.GetDimensionTypes(item));

            command.Undo();
            Assert.Equal(3, item.GetBaseDimensionValue(TakeoffValueType.Height).Value, 9);
        }
    }
}
