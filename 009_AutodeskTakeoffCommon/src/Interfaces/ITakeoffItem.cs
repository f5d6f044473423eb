/*
 * Declares a takeoff item: an entity with cost and time breakdowns, display style, an assembly of
 * components, assignment state, and the ability to redefine one of its objects from new instance
 * properties. It keeps base dimension values keyed by TakeoffValueType apart from the entity-level
 * values, along with quantity and time values that have complexity applied.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffItem : ITakeoffEntity
    {
        ICost MaterialCost { get; }

        ICost LaborCost { get; }

        ICost SubcontractorCost { get; }

        ICost EquipmentCost { get; }

        ITime Time { get; }

        double Opacity { get; }

        double LineWidth { get; set; }

        Color Color { get; set; }

        int Symbol { get; set; }

        int SymbolSize { get; set; }

        /// <summary>
        /// The assembly is settable, so an item's component set can be replaced as a whole.
        /// </summary>
        ITakeoffAssembly Assembly { get; set; }

        bool EmptyByAssignment { get; set; }

        bool Assigned { get; }

		/// <summary>
		/// if defined object success assign this item ,return true,else return false
		/// </summary>
		/// <param name="item"></param>
		/// <returns>true if sucess</returns>
		IList<ITakeoffItem> AssignedItem { get; }

        /// <summary>
        /// The two RedefineObject overloads differ only in the out parameter that returns the
        /// replacement object.
        /// </summary>
        bool RedefineObject(ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties);

        bool RedefineObject(ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties, out ITakeoffObject newTakeoffObj);

        double Quantity1WithComplexity { get; set; }

        double Quantity2WithComplexity { get; set; }

        double TimeWithComplexity { get; set; }

        double OneWithComplexity { get; set; }

        /// <summary>
        /// This base-dimension store is separate from ITakeoffEntity.GetValue and SetValue, though
        /// both use TakeoffValueType keys; DimensionValues exposes these pairs as a sequence.
        /// </summary>
        IOverridableValue GetBaseDimensionValue(TakeoffValueType type);

        void SetBaseDimensionValue(TakeoffValueType type, IOverridableValue value);

        IEnumerable<KeyValuePair<TakeoffValueType, IOverridableValue>> DimensionValues { get; }

    }
}
