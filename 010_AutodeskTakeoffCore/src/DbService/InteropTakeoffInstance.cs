/*
 * Holds the stored form of takeoff objects on a drawing. InteropTakeoffInstance carries identity,
 * quantity-mapping strings, two quantities and a list of markups, and each subclass adds the
 * measured values of its kind and names its entity type. The instance is written as one binary
 * record, but its markups are kept apart. The markup list is left out of serialization and stored
 * row by row through InteropInstanceMarkup.Store or NativeEntityInterface.StoreMarkups, then read
 * back into Markup when children are loaded. Quantities are built by the same factory the takeoff
 * items use, so both kinds of record hold the same Quantity type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// One stored markup of a takeoff object or zone: where it stands and how its label is drawn.
    /// Store inserts the markup when it has no database ID yet and updates it otherwise.
    /// </summary>
    [Serializable]
    public class InteropInstanceMarkup
    {
        /// <summary>
        /// A markup made this way has no owner yet; StoreMarkups replaces the -1 with the object's
        /// ID when it writes the markup.
        /// </summary>
        public InteropInstanceMarkup()
            : this(-1)
        {
        }

        public InteropInstanceMarkup(int ownerID)
        {
            OwnerID = ownerID;
            // -1 marks an unstored markup: StoreMarkup inserts a row for any ID not above 0 and
            // then writes the new row ID back here.
            DatabaseID = -1;
        }

        public int DatabaseID { get; set; }
        public int OwnerID { get; set; }
        public string InstanceView { get; set; }
        /// <summary>
        /// Together with NodeID this is what GetInstanceID searches to find the owning object from
        /// a markup on a sheet.
        /// </summary>
        public string SectionHREF { get; set; }
        public int NodeID { get; set; }
        public long DWFObjectID { get; set; }
        public string LineWeight { get; set; }
        public string TextColor { get; set; }
        public string FontSize { get; set; }
        public string LabelPosition { get; set; }
        public string LabelStyle { get; set; }

        /// <summary>
        /// Updates the row when DatabaseID is above 0, returning false if no row had that ID;
        /// otherwise it inserts a row and the markup receives its new ID.
        /// </summary>
        public bool Store(IntPtr nativeConnection)
        {
            return NativeEntityInterface.StoreMarkup(DbConnection.FromNative(nativeConnection), this);
        }
    }

    /// <summary>
    /// The stored record of a takeoff object: its identity, mappings, quantities and markups.
    /// </summary>
    [Serializable]
    public abstract class InteropTakeoffInstance : InteropTakeoffEntity
    {
        /// <summary>
        /// Left out of the binary record, so markups live only in their own table; a deserialized
        /// instance comes back with this field null, since field initializers do not run when
        /// BinaryFormatter rebuilds the object.
        /// </summary>
        [NonSerialized]
        private List<InteropInstanceMarkup> mMarkup = new List<InteropInstanceMarkup>();

        public string GUID { get; set; }
        public double Complexity { get; set; }
        public string MapLength { get; set; }
        public string MapArea { get; set; }
        public string MapVolume { get; set; }
        public string MapHeight { get; set; }
        public string MapThickness { get; set; }
        public string MapPerimeter { get; set; }
        public string AssignHistory { get; set; }
        public Quantity Quantity1 { get; private set; }
        public Quantity Quantity2 { get; private set; }

        /// <summary>The object's markups, read from their own table.</summary>
        public IList<InteropInstanceMarkup> Markup
        {
            // Recreates the list on first use after deserialization; ReadMarkups appends to
            // whatever list is here without clearing it.
            get { return mMarkup ?? (mMarkup = new List<InteropInstanceMarkup>()); }
        }

        public void SetQuantity1(UnitOfMeasurement uom, UnitType unitType, string originalFormula, string overriddenFormula, bool isOverridden)
        {
            // Each call replaces the whole Quantity with a new one; until the first call the
            // property is null.
            Quantity1 = InteropTakeoffObject.MakeQuantity(uom, unitType, originalFormula, overriddenFormula, isOverridden);
        }

        public void SetQuantity2(UnitOfMeasurement uom, UnitType unitType, string originalFormula, string overriddenFormula, bool isOverridden)
        {
            Quantity2 = InteropTakeoffObject.MakeQuantity(uom, unitType, originalFormula, overriddenFormula, isOverridden);
        }
    }

    [Serializable]
    public class InteropTakeoffInstanceArea : InteropTakeoffInstance
    {
        public double Area { get; set; }
        public UnitOfMeasurement AreaUOM { get; set; }
        public double Perimeter { get; set; }
        public UnitOfMeasurement PerimeterUOM { get; set; }

        /// <summary>
        /// This value is written to the EntityType column on every store, so it is what
        /// GetEntityTypeFromEntityID reports for the row.
        /// </summary>
        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Area; }
        }
    }

    [Serializable]
    public class InteropTakeoffInstanceCount : InteropTakeoffInstance
    {
        public double NumItems { get; set; }
        public UnitOfMeasurement NumItemsUOM { get; set; }

        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Count; }
        }
    }

    [Serializable]
    public class InteropTakeoffInstanceLinear : InteropTakeoffInstance
    {
        public double Length { get; set; }
        public UnitOfMeasurement LengthUOM { get; set; }

        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Linear; }
        }
    }

    [Serializable]
    public class InteropTakeoffInstanceVolume : InteropTakeoffInstance
    {
        public double Volume { get; set; }
        public UnitOfMeasurement VolumeUOM { get; set; }

        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Volume; }
        }
    }

    [Serializable]
    public class InteropTakeoffInstanceUndefined : InteropTakeoffInstance
    {
        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.Undefined; }
        }
    }
}
