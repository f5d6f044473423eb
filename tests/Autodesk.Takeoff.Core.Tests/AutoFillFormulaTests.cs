/*
 * Executes and then undoes an AutoFillFormulaCommand directly on a real item that has one linear
 * object. The test checks that the formula and unit land on the object's Quantity1 and that the
 * unit also reaches the parent item's Quantity1. It then checks that Undo restores the earlier
 * formula and takes both units back to Undefined.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    public class AutoFillFormulaTests
    {
        [Fact]
        public void FormulaAndUnitGoToTheObjectAndItsItemUntilUndone()
        {
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ((TakeoffEntity)item).AppendChild(line);
            line.DatabaseID = 7;
            // Captured before execution so that Undo can be compared with the formula the factory
            // gave the object.
            string formula = line.Quantity1.Formula;

            // The faked entity processor answers GetTakeoffEntity with this line, whatever it is
            // asked.
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "GetTakeoffEntity", line } }) } });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });
            // The command receives the unit as a display string, so the test builds it through the
            // same converter from Feet, linear and singular.
            string feet = UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Feet, UnitType.Linear, Quantifier.Singular);
            AutoFillFormulaCommand command = new AutoFillFormulaCommand(instance,
                new Dictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> { { line, new[] { TakeoffQuantityType.Quantity1 } } }, "Length * 2", feet);

            command.DoExecute();
            Assert.Equal("Length * 2", line.Quantity1.Formula);
            Assert.Equal(UnitOfMeasurement.Feet, line.Quantity1.UOM);
            Assert.Equal(UnitOfMeasurement.Feet, item.Quantity1.UOM);

            command.Undo();
            Assert.Equal(formula, line.Quantity1.Formula);
            // Neither unit was set before execution, and Undo takes both of them back to Undefined
            // rather than leaving Feet.
            Assert.Equal(UnitOfMeasurement.Undefined, line.Quantity1.UOM);
            Assert.Equal(UnitOfMeasurement.Undefined, item.Quantity1.UOM);
        }
    }
}
