/*
 * Defines the stored record of a takeoff item and its parts: Cost, Quantity and Time are plain
 * serializable holders. InteropTakeoffObject keeps four costs, two quantities, a time, a colour
 * and a list of assigned database IDs. Each Set method builds a new holder through the static
 * MakeCost or MakeQuantity, which InteropTakeoffInstance also uses for its quantities. The
 * subclasses add the sizes and drawing settings of each kind and name the entity type that Store
 * writes beside the binary record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// Both the unit cost and the user's override travel in the record with the flag beside them;
    /// nothing in this class picks one of them.
    /// </summary>
    [Serializable]
    public class Cost
    {
        public TakeoffQuantityType quantityType;
        public double unitCost;
        public double overriddenCost;
        public bool isOverridden;
    }

    [Serializable]
    public class Quantity
    {
        public UnitOfMeasurement quantityUOM;
        public UnitType unitType;
        /// <summary>
        /// Quantities are kept as formula text, not as numbers, with the original and the
        /// overridden formula stored side by side.
        /// </summary>
        public string originalFormula;
        public string overriddenFormula;
        public bool isOverridden;
    }

    [Serializable]
    public class Time
    {
        public TakeoffQuantityType quantityType;
        public double unitValue;
        public double overriddenValue;
        public UnitOfMeasurement UOM;
        public bool isOverridden;
    }

    /// <summary>
    /// The stored record of a takeoff item: its costs, quantities, time, colour and assignments.
    /// </summary>
    [Serializable]
    public abstract class InteropTakeoffObject : InteropTakeoffEntity
    {
        private readonly List<int> mAssignedItems = new List<int>();
        /// <summary>
        /// The colour is kept as a packed ARGB integer; before any set it is 0, which reads back as
        /// fully transparent black.
        /// </summary>
        private int mColor;

        public Cost MaterialCost { get; private set; }
        public Cost LaborCost { get; private set; }
        public Cost EquipmentCost { get; private set; }
        public Cost SubcontractorCost { get; private set; }
        public Quantity Quantity1 { get; private set; }
        public Quantity Quantity2 { get; private set; }
        public Time ItemTime { get; set; }
        public bool EmtpyByAssignment { get; set; }

        public Color Color
        {
            // FromArgb gives a colour without a known-colour name, so a named colour set here
            // reads back with the same ARGB value but not as the named colour.
            get { return Color.FromArgb(mColor); }
            set { mColor = value.ToArgb(); }
        }

        /// <summary>
        /// Exposes the list itself, not a copy, so a caller holding it sees later AddAssignedItem
        /// and ClearAssignedItems calls.
        /// </summary>
        public IEnumerable<int> AssignedItemList
        {
            get { return mAssignedItems; }
        }

        public void ClearAssignedItems()
        {
            mAssignedItems.Clear();
        }

        public void AddAssignedItem(int databaseID)
        {
            // IDs are appended as given; duplicates and unstored IDs such as -1 are not filtered.
            mAssignedItems.Add(databaseID);
        }

        public void SetMaterialCost(TakeoffQuantityType quantityType, double unitCost, double overriddenCost, bool isOverridden)
        {
            // Replaces the whole Cost; MaterialCost and the other costs stay null until their own
            // Set method is called.
            MaterialCost = MakeCost(quantityType, unitCost, overriddenCost, isOverridden);
        }

        public void SetLaborCost(TakeoffQuantityType quantityType, double unitCost, double overriddenCost, bool isOverridden)
        {
            LaborCost = MakeCost(quantityType, unitCost, overriddenCost, isOverridden);
        }

        public void SetEquipmentCost(TakeoffQuantityType quantityType, double unitCost, double overriddenCost, bool isOverridden)
        {
            EquipmentCost = MakeCost(quantityType, unitCost, overriddenCost, isOverridden);
        }

        public void SetSubcontractorCost(TakeoffQuantityType quantityType, double unitCost, double overriddenCost, bool isOverridden)
        {
            SubcontractorCost = MakeCost(quantityType, unitCost, overriddenCost, isOverridden);
        }

        public void SetQuantity1(UnitOfMeasurement uom, UnitType unitType, string originalFormula, string overriddenFormula, bool isOverridden)
        {
            Quantity1 = MakeQuantity(uom, unitType, originalFormula, overriddenFormula, isOverridden);
        }

        public void SetQuantity2(UnitOfMeasurement uom, UnitType unitType, string originalFormula, string overriddenFormula, bool isOverridden)
        {
            Quantity2 = MakeQuantity(uom, unitType, originalFormula, overriddenFormula, isOverridden);
        }

        /// <summary>
        /// Internal so that InteropTakeoffInstance can build the same holder types; each call
        /// returns a new object, so two records never share a holder through these methods.
        /// </summary>
        internal static Cost MakeCost(TakeoffQuantityType quantityType, double unitCost, double overriddenCost, bool isOverridden)
        {
            return new Cost { quantityType = quantityType, unitCost = unitCost, overriddenCost = overriddenCost, isOverridden = isOverridden };
        }

        internal static Quantity MakeQuantity(UnitOfMeasurement uom, UnitType unitType, string originalFormula, string overriddenFormula, bool isOverridden)
        {
            return new Quantity { quantityUOM = uom, unitType = unitType, originalFormula = originalFormula, overriddenFormula = overriddenFormula, isOverridden = isOverridden };
        }
    }

    [Serializable]
    public class InteropTakeoffObjectArea : InteropTakeoffObject
    {
        public double Thickness { get; set; }
        public UnitOfMeasurement ThicknessUOM { get; set; }
        public double HatchAngle { get; set; }
        public double HatchScale { get; set; }
        public string HatchName { get; set; }

        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Area; }
        }
    }

    [Serializable]
    public class InteropTakeoffObjectCount : InteropTakeoffObject
    {
        public double Thickness { get; set; }
        public UnitOfMeasurement ThicknessUOM { get; set; }
        public double Height { get; set; }
        public UnitOfMeasurement HeightUOM { get; set; }
        public double Width { get; set; }
        public UnitOfMeasurement WidthUOM { get; set; }
        public int Symbol { get; set; }
        public int SymbolSize { get; set; }

        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Count; }
        }
    }

    [Serializable]
    public class InteropTakeoffObjectLinear : InteropTakeoffObject
    {
        public double Thickness { get; set; }
        public UnitOfMeasurement ThicknessUOM { get; set; }
        public double Height { get; set; }
        public UnitOfMeasurement HeightUOM { get; set; }
        public double LineWidth { get; set; }

        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Linear; }
        }
    }

    [Serializable]
    public class InteropTakeoffObjectVolume : InteropTakeoffObject
    {
        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Volume; }
        }
    }

    [Serializable]
    public class InteropTakeoffObjectUndefined : InteropTakeoffObject
    {
        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Undefined; }
        }
    }

    /// <summary>
    /// The stored link of a component item into its owner's assembly.
    /// </summary>
    [Serializable]
    public class InteropTakeoffObjectComponent : InteropTakeoffObject
    {
        /// <summary>
        /// OwnerID and ComponentID live only inside the binary record; the TakeoffEntity table's
        /// ParentId column is filled from ParentID instead.
        /// </summary>
        public int OwnerID { get; set; }
        public int ComponentID { get; set; }
        /// <summary>
        /// This is eEntityType, a different enum from the TakeoffEntityType returned below.
        /// </summary>
        public eEntityType ComponentType { get; set; }

        /// <summary>
        /// Returns None like InteropTakeoffGroup, so the EntityType column cannot tell a component
        /// link from a group, and GetEntityTypeFromEntityID also gives None for a missing row.
        /// </summary>
        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.None; }
        }
    }
}
