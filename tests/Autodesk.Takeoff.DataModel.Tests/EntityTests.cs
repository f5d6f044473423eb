/*
 * Exercises the data-model entities made by TakeoffEntityFactory and values made by ValueFactory.
 * It covers which children an entity accepts, quantity formula overrides, unit conversion of
 * values and their overrides, cloning, assignment history order, and round trips through
 * EntityBinarySerializer. Each test builds its own entities and shares no state with the others.
 */
using System;
using System.Linq;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Assignment;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Processor;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.DataModel.Tests
{
    public class EntityTests
    {
        [Fact]
        public void ItemsTakeObjectsOfTheirOwnKindOnly()
        {
            // AppendChild is called through a TakeoffEntity cast and reports a refused child by
            // returning false rather than throwing.
            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Walls");
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            IAreaTakeoffObject area = TakeoffEntityFactory.CreateAreaObjectEntity("Area 1", Guid.NewGuid().ToString());

            Assert.True(((TakeoffEntity)group).AppendChild(item));
            Assert.True(((TakeoffEntity)item).AppendChild(line));
            // A linear item refuses an area object; a group is only asked through CanAddChild, so
            // nothing is appended.
            Assert.False(((TakeoffEntity)item).AppendChild(area));
            Assert.False(group.CanAddChild(line));

            // The refused area leaves the line as the item's only child, with its parent link set.
            Assert.Same(item, line.Parent);
            Assert.Equal(new ITakeoffEntity[] { line }, item.Children.ToArray());
        }

        [Fact]
        public void OverriddenFormulaReplacesTheDefaultUntilCleared()
        {
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            IQuantity quantity = item.Quantity1;
            string defaultFormula = quantity.Formula;

            // The value and the formula are overridden separately; Value reads the override (42)
            // while Formula reads the new text.
            quantity.OverrideValue = 42;
            quantity.OveriddenFormula = "Area * 2";
            Assert.True(quantity.IsOverridden);
            Assert.Equal("Area * 2", quantity.Formula);
            Assert.Equal(42, quantity.Value);

            // Clearing the formula also clears IsOverridden and brings back the formula the
            // quantity started with.
            quantity.ClearOverrideFormula();
            Assert.False(quantity.IsOverridden);
            Assert.Equal(defaultFormula, quantity.Formula);
        }

        [Fact]
        public void ValuesAndOverridesConvertBetweenUnits()
        {
            IOverridableValue value = ValueFactory.CreateLinearValue(10, UnitOfMeasurement.Feet);
            // 10 feet at 12 inches per foot gives 120 inches; the last argument is the number of
            // decimal places compared.
            Assert.Equal(120, value.GetValueAs(UnitOfMeasurement.Inches), 9);

            value.OverrideValue = 2;
            // Transform converts the stored numbers along with the unit: the 2-foot override
            // becomes 24 inches and the 10-foot original becomes 120.
            value.Transform(UnitOfMeasurement.Inches);
            Assert.Equal(UnitOfMeasurement.Inches, value.UOM);
            Assert.Equal(24, value.Value, 9);
            Assert.Equal(120, value.OriginalValue, 9);

        }

        /// <summary>
        /// Each row is one unit read in another: 1 square yard is 9 square feet, 1 cubic metre is
        /// 100³ = 1,000,000 cubic centimetres, and 1 week is 40 hours. The last row expects a unit
        /// of another kind to return the number unchanged.
        /// </summary>
        [Theory]
        [InlineData(UnitType.Linear, UnitOfMeasurement.Feet, UnitOfMeasurement.Inches, 12.0)]
        [InlineData(UnitType.Area, UnitOfMeasurement.Yards, UnitOfMeasurement.Feet, 9.0)]
        [InlineData(UnitType.Volume, UnitOfMeasurement.Meters, UnitOfMeasurement.Centimeters, 1000000.0)]
        [InlineData(UnitType.Time, UnitOfMeasurement.Week, UnitOfMeasurement.Hour, 40.0)]
        [InlineData(UnitType.Linear, UnitOfMeasurement.Inches, UnitOfMeasurement.Kilogram, 1.0)]
        public void OneUnitReadInAnotherUnit(UnitType type, UnitOfMeasurement from, UnitOfMeasurement to, double expected)
        {
            // Any type not matched earlier, Linear included, falls through to a linear value.
            IOverridableValue value = type == UnitType.Time ? ValueFactory.CreateTimeValue(1, from)
                : type == UnitType.Area ? ValueFactory.CreateAreaValue(1, from)
                : type == UnitType.Volume ? ValueFactory.CreateVolumeValue(1, from)
                : ValueFactory.CreateLinearValue(1, from);
            Assert.Equal(expected, value.GetValueAs(to), 6);
        }

        [Fact]
        public void ACloneKeepsCostsAndOverriddenQuantities()
        {
            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Walls");
            group.SubcontractorTotalCost = 250;
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            item.Quantity1.OverrideValue = 42;
            item.Quantity1.OveriddenFormula = "Area * 2";

            // Clone(true) keeps the group's subcontractor cost and the item's overridden quantity
            // value.
            Assert.Equal(250, group.Clone(true).SubcontractorTotalCost);
            Assert.Equal(42, item.Clone(true).Quantity1.Value);
            // A quantity cloned on its own also keeps its override of 42.
            Assert.Equal(42, ((IQuantity)item.Quantity1.Clone()).Value);
        }

        [Fact]
        public void AssignmentHistoryReadsBackNewestFirst()
        {
            AssignmentHistory history = new AssignmentHistory();
            history.Push(3);
            history.Push(5);

            // Rebuilt from GetHistory, the copy still pops the last pushed value first: 5, then 3.
            AssignmentHistory restored = new AssignmentHistory(history.GetHistory());

            Assert.Equal(5, restored.Pop());
            Assert.Equal(3, restored.Pop());
        }

        [Fact]
        public void EntityTreeSurvivesSerialization()
        {
            // Objects carry sheet geometry and are copied through the running program; groups and
            // items copy on their own.
            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Electrical");
            ICountTakeoffItem item = TakeoffEntityFactory.CreateCountItemEntity("Outlets");
            item.Remarks = "kitchen";
            ((TakeoffEntity)group).AppendChild(item);

            // Serialize returns a string, so the tree is written out and read back in full.
            ITakeoffEntity copy = EntityBinarySerializer.Deserialize<ITakeoffEntity>(EntityBinarySerializer.Serialize<ITakeoffEntity>(group));

            Assert.Equal("Electrical", copy.Name);
            ITakeoffEntity copiedItem = copy.Children.Single();
            Assert.Equal("Outlets", copiedItem.Name);
            Assert.Equal("kitchen", copiedItem.Remarks);
            // The parent link is rebuilt to point at the copied group, not at the source group.
            Assert.Same(copy, copiedItem.Parent);
        }

        [Fact]
        public void SerializedDataNamingAnotherTypeIsRefused()
        {
            // Any serializable object can be written, but reading data that names a type other
            // than the entities throws SerializationException, even when object is asked for.
            string data = EntityBinarySerializer.Serialize(new System.Collections.Specialized.StringCollection());
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => EntityBinarySerializer.Deserialize<object>(data));
        }
    }
}
