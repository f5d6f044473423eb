using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Calculate.Calculator;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate
{
    /// <summary>
    /// Hands out the calculator for an entity under the given engine; none for no entity.
    /// </summary>
    public static class TakeoffCalculatorManager
    {
        public static TakeoffEntityCalculator GetTakeoffCalculator(ITakeoffEntity entity, Engine.Engine engine)
        {
            return entity == null ? null : new TakeoffEntityCalculator(engine);
        }

        /// <summary>
        /// An object's share of one component of its assembly item: the component's two quantity
        /// formulas worked out from the object's values, the time and the four costs of the item
        /// the component references, charged on those quantities as the item's types say. All stay
        /// 0 for an object the engine does not count. Returns the total cost.
        /// </summary>
        public static double GetTakeoffObjectCostForComponent(ITakeoffObject takeoffObject, ITakeoffComponent component, Engine.Engine engine,
            ref double quantity1, ref double quantity2, ref double time,
            ref double materialCost, ref double equipmentCost, ref double laborCost, ref double subcontractorCost)
        {
            ITakeoffItem reference = component == null ? null : component.Reference;
            if (takeoffObject == null || reference == null || (engine != null && !engine.Counts(takeoffObject)))
            {
                return 0.0;
            }

            Dictionary<string, double> values = new Dictionary<string, double>();
            foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
            {
                IOverridableValue value = takeoffObject.GetValue(type);
                if (value != null)
                {
                    values[TakeoffValueConverter.ValueTypeToString(type)] = value.Value;
                }
            }
            quantity1 = Evaluate(((ITakeoffEntity)component).Quantity1, values);
            quantity2 = Evaluate(((ITakeoffEntity)component).Quantity2, values);
            time = reference.Time == null ? 0.0 : reference.Time.UnitTime * Charged(reference.Time.QuantityType, quantity1, quantity2, 0.0);
            materialCost = Cost(reference.MaterialCost, quantity1, quantity2, time);
            equipmentCost = Cost(reference.EquipmentCost, quantity1, quantity2, time);
            laborCost = Cost(reference.LaborCost, quantity1, quantity2, time);
            subcontractorCost = Cost(reference.SubcontractorCost, quantity1, quantity2, time);
            return materialCost + equipmentCost + laborCost + subcontractorCost;
        }

        private static double Evaluate(IQuantity quantity, IDictionary<string, double> values)
        {
            if (quantity == null || string.IsNullOrEmpty(quantity.Formula))
            {
                return 0.0;
            }
            double result;
            new Autodesk.Takeoff.Formula.Formula(quantity.Formula, null).Calculate(values, null, out result);
            return double.IsNaN(result) || double.IsInfinity(result) ? 0.0 : result;
        }

        private static double Charged(TakeoffQuantityType type, double quantity1, double quantity2, double time)
        {
            switch (type)
            {
                case TakeoffQuantityType.Quantity1:
                    return quantity1;
                case TakeoffQuantityType.Quantity2:
                    return quantity2;
                case TakeoffQuantityType.One:
                    return 1.0;
                case TakeoffQuantityType.Hours:
                    return time;
                default:
                    return 0.0;
            }
        }

        private static double Cost(ICost cost, double quantity1, double quantity2, double time)
        {
            return cost == null ? 0.0 : cost.UnitCost * Charged(cost.QuantityType, quantity1, quantity2, time);
        }
    }
}
