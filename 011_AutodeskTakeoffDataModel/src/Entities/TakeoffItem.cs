/*
 * Base class for takeoff items. It holds an item's display settings (color, line width, symbol),
 * four cost buckets, a time value, and two dictionaries of overridable dimension values keyed by
 * value type. It also holds an optional assembly whose components point back to the item that owns
 * them. The deserialization constructor reads back exactly the keys GetObjectData writes, while
 * the assigned-item list and the empty-by-assignment flag are rebuilt empty instead of being
 * persisted. CloneData deep-copies costs, time, assembly and base dimension values into another
 * item, whereas CopyPropertyFrom copies only display settings, the assembly and assigned items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using Autodesk.Takeoff.DataModel.Time;
using Autodesk.Takeoff.DataModel.Cost;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;
using System.Collections;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable()]
    internal abstract class TakeoffItem : TakeoffEntity, ITakeoffItem
    {
        /// <summary>
        /// Keys shared by GetObjectData and the deserialization constructor; each must stay
        /// identical in both places, and renaming one stops previously saved data from loading,
        /// since SerializationInfo.GetValue throws when a key is missing.
        /// </summary>
        private const string IdentifyColor = "Color";
        private const string IdentifyMaterialCost = "MaterialCost";
        private const string IdentifyLaborCost = "LaborCost";
        private const string IdentifySubcontractorCost = "SubcontractorCost";
        private const string IdentifyEquipmentCost = "EquipmentCost";
        private const string IdentifyTime = "Time";
        private const string IdentifyLineWidth = "LineWidth";
        private const string IdentifySymbol = "Symbol";
        private const string IdentifySymbolSize = "SymbolSize";
        private const string IdentifyDimensionValues = "DimensionValues";
        private const string IdentifyBaseDimensionValues = "BaseDimensionValues";
        private const string IdentifyAssembly = "Assembly";

        /// <summary>
        /// Not set by any constructor, so a new item starts with default(Color), whose alpha is 0
        /// and whose Opacity is therefore 0.
        /// </summary>
        protected Color mColor;
        protected ICost mMaterialCost;
        protected ICost mLaborCost;
        protected ICost mSubcontractorCost;
        protected ICost mEquipmentCost;
        protected ITime mTime;
        protected double mLineWidth;
        /// <summary>
        /// Symbol and size start from the UI settings defaults, and deserialization overwrites them
        /// with the saved values.
        /// </summary>
        protected int mSymbol = TakeoffUISettings.Symbols.DefaultSymbol;
        protected int mSymbolSize = TakeoffUISettings.Symbols.DefaultSymbolSize;
        protected IDictionary<TakeoffValueType, IOverridableValue> mDimensionValues;
        protected IDictionary<TakeoffValueType, IOverridableValue> mBaseDimensionValues;
        protected ITakeoffAssembly mAssembly;
        /// <summary>
        /// Items assigned to this one; not serialized, so both constructors create an empty list
        /// and Assigned is false after loading.
        /// </summary>
        [NonSerialized] protected List<ITakeoffItem> mAssignedItem;

        /// <summary>
        /// Complexity-adjusted figures set from outside through their properties; GetObjectData
        /// does not write them and the deserialization constructor does not read them, so a loaded
        /// item has them at 0.
        /// </summary>
        protected double mQuantity1WithComplexity;
        protected double mQuantity2WithComplexity;
        protected double mOneWithComplexity;
        protected double mTimeWithComplexity;

        /// <summary>
        /// Runtime-only flag, reset to false by the deserialization constructor.
        /// </summary>
        [NonSerialized]
        protected bool mEmptyByAssignment;

        #region Constructors/Destructor

        /// <summary>
        /// Chains to the named constructor with an empty name so both paths set up the same
        /// defaults.
        /// </summary>
        public TakeoffItem()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Builds an empty item: costs and time start at zero with undefined quantity type and
        /// unit, both dimension dictionaries and the assigned list are empty, and the assembly
        /// stays null so IsAssembly is false.
        /// </summary>
        public TakeoffItem(string name)
            : base(name)
        {
            // mWBS is inherited; a new item starts with the STR_NEWITEM resource text.
            mWBS = Autodesk.Takeoff.DataModel.Properties.Resources.STR_NEWITEM;
            mMaterialCost = new TakeoffCost(0.0, TakeoffQuantityType.Undefined);
            mLaborCost = new TakeoffCost(0.0, TakeoffQuantityType.Undefined);
            mSubcontractorCost = new TakeoffCost(0.0, TakeoffQuantityType.Undefined);
            mEquipmentCost = new TakeoffCost(0.0, TakeoffQuantityType.Undefined);

            mTime = new TakeoffTime(Utilities.UOM.UnitOfMeasurement.Undefined, 0.0, TakeoffQuantityType.Undefined);
            mDimensionValues = new Dictionary<TakeoffValueType, IOverridableValue>();
            mBaseDimensionValues = new Dictionary<TakeoffValueType, IOverridableValue>();
            mAssignedItem = new List<ITakeoffItem>();
        }

        /// <summary>
        /// Restores this class's fields after the base restores its own, using the same keys
        /// GetObjectData writes.
        /// </summary>
        protected TakeoffItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            mColor = (Color)info.GetValue(IdentifyColor, typeof(Color));
            mMaterialCost = (ICost)info.GetValue(IdentifyMaterialCost, typeof(ICost));
            mLaborCost = (ICost)info.GetValue(IdentifyLaborCost, typeof(ICost));
            mSubcontractorCost = (ICost)info.GetValue(IdentifySubcontractorCost, typeof(ICost));
            mEquipmentCost = (ICost)info.GetValue(IdentifyEquipmentCost, typeof(ICost));
            mTime = (ITime)info.GetValue(IdentifyTime, typeof(ITime));
            mLineWidth = (double)info.GetValue(IdentifyLineWidth, typeof(double));
            mSymbol = (int)info.GetValue(IdentifySymbol, typeof(int));
            mSymbolSize = (int)info.GetValue(IdentifySymbolSize, typeof(int));
            mDimensionValues = (IDictionary<TakeoffValueType, IOverridableValue>)info.GetValue(IdentifyDimensionValues, typeof(IDictionary<TakeoffValueType, IOverridableValue>));
            mBaseDimensionValues = (IDictionary<TakeoffValueType, IOverridableValue>)info.GetValue(IdentifyBaseDimensionValues, typeof(IDictionary<TakeoffValueType, IOverridableValue>));
            mAssembly = (TakeoffAssembly)info.GetValue(IdentifyAssembly, typeof(ITakeoffAssembly));

            mAssignedItem = new List<ITakeoffItem>();
            mEmptyByAssignment = false;
        }
        #endregion

        #region ITakeoffItem Members
        /// <summary>
        /// An Object-level Note child is allowed outright only when the add comes from auto
        /// takeoff; every other case, including a manual Note, is left to the base rule.
        /// </summary>
        public override bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
        {
            if (childLevel.Equals(TakeoffEntityLevel.Object) && childType == TakeoffEntityType.Note)
            {
                if (isAutoTakeoff == true)
                {
                    return true;
                }
            }
            return base.CanAddChild(childLevel, childType, isAutoTakeoff);
        }

        /// <summary>
        /// Accepts a child only when the base allows it and the child is an ITakeoffObject that
        /// matches this item's Type, is a Note, or comes from auto takeoff; an auto-takeoff object
        /// of another type passes, while a non-object entity never does.
        /// </summary>
        public override bool CanAddChild(ITakeoffEntity child)
        {
            bool bRet = base.CanAddChild(child);
            if (bRet)
            {
                if (child is ITakeoffObject && (child.Type == Type ||
                    child.Type == TakeoffEntityType.Note ||
                    child.IsAutoTakeoff == true))
                {
                    return bRet;
                }
            }
            bRet = false;
            return bRet;
        }

        /// <summary>
        /// Copies this item's state into entity after the base copy; if entity is not a
        /// TakeoffItem, only the base part is copied.
        /// </summary>
        protected override void CloneData(TakeoffEntity entity, bool bCloneObjects = true)
        {
            base.CloneData(entity, bCloneObjects);
            TakeoffItem takeoffItem = entity as TakeoffItem;
            if (takeoffItem != null)
            {
                // When this item has no assembly, the target keeps whatever assembly it already
                // had.
                if (mAssembly != null)
                {
                    takeoffItem.mAssembly = mAssembly.Clone();
                    if (takeoffItem.mAssembly.Components != null)
                    {
                        // Re-points each cloned component's Owner at the new item, so the copy's
                        // components refer to the copy and not to whatever owner Clone left on
                        // them.
                        foreach (ITakeoffComponent comp in takeoffItem.mAssembly.Components)
                        {
                            comp.Owner = takeoffItem;
                        }
                    }
                }
                    // Costs and time come from each object's Clone instead of being shared by
                    // reference.
                    takeoffItem.mMaterialCost = mMaterialCost.Clone() as ICost;
                    takeoffItem.mLaborCost = mLaborCost.Clone() as ICost;
                    takeoffItem.mSubcontractorCost = mSubcontractorCost.Clone() as ICost;
                    takeoffItem.mEquipmentCost = mEquipmentCost.Clone() as ICost;
                    takeoffItem.mTime = mTime.Clone() as ITime;
                    takeoffItem.mColor = mColor;
                    CloneDimensionValues(mDimensionValues, ref takeoffItem.mDimensionValues);
                    takeoffItem.mLineWidth = mLineWidth;
                    takeoffItem.mSymbol = mSymbol;
                    takeoffItem.mSymbolSize = mSymbolSize;
                    // Base dimension values are merged key by key: non-null entries whose clone is
                    // an IOverridableValue overwrite the target's entry, and keys the target has
                    // but this item lacks are kept.
                    foreach (KeyValuePair<TakeoffValueType, IOverridableValue> item in mBaseDimensionValues)
                    {
                        if (item.Value != null)
                        {
                            IOverridableValue value = item.Value.Clone() as IOverridableValue;
                            if (value != null)
                                takeoffItem.mBaseDimensionValues[item.Key] = value;
                        }
                    }
                
            }
        }

        #region Dimensions

        /// <summary>
        /// Exposes the live dimension dictionary as an enumeration of pairs, without copying it.
        /// </summary>
        public IEnumerable<KeyValuePair<TakeoffValueType, IOverridableValue>> DimensionValues
        {
            get { return mDimensionValues; }
        }

        /// <summary>
        /// Returns null both when the dictionary is missing and when nothing is stored for type.
        /// </summary>
        public override IOverridableValue GetValue(TakeoffValueType type)
        {
            IOverridableValue value = null;
            if (mDimensionValues != null && mDimensionValues.TryGetValue(type, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// A null value is ignored, so this cannot clear an entry; an existing entry for type is
        /// replaced.
        /// </summary>
        public override void SetValue(TakeoffValueType type, IOverridableValue value)
        {
            if (mDimensionValues != null && value != null)
            {
                mDimensionValues[type] = value;
            }
        }

        /// <summary>
        /// Same lookup as GetValue, but against the base dimension dictionary; returns null when
        /// absent.
        /// </summary>
        public IOverridableValue GetBaseDimensionValue(TakeoffValueType type)
        {
            IOverridableValue value = null;
            if (mBaseDimensionValues != null && mBaseDimensionValues.TryGetValue(type, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Same rule as SetValue: null is ignored and an existing key is overwritten.
        /// </summary>
        public void SetBaseDimensionValue(TakeoffValueType type, IOverridableValue value)
        {
            if (mBaseDimensionValues != null && value != null)
            {
                mBaseDimensionValues[type] = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns the internal list itself, so callers' additions and removals change Assigned.
        /// </summary>
        public IList<ITakeoffItem> AssignedItem
        {
            get { return mAssignedItem; }
        }

        public bool Assigned
        {
            // True once at least one item is in the assigned list.
            get { return mAssignedItem.Count > 0; }
        }

        public bool EmptyByAssignment
        {
            get { return mEmptyByAssignment; }
            set { mEmptyByAssignment = value; }
        }

        public Color Color
        {
            get { return mColor; }
            set { mColor = value; }
        }


        /// <summary>
        /// The getter reads the cost's Value while the setter writes OriginalValue; how the two
        /// relate is decided by the ICost implementation.
        /// </summary>
        public override double MaterialTotalCost
        {
            get
            {
                return mMaterialCost.Value;
            }
            set
            {
                // NaN and positive or negative infinity are stored as 0.0 instead; for example, a
                // total computed as 0.0/0.0 is NaN and is saved as 0.0.
                if (double.IsNaN(value) || double.IsInfinity(value) == true)
                {
                    mMaterialCost.OriginalValue = 0.0;
                    return;
                }
                mMaterialCost.OriginalValue = value;
            }
        }

        public override double LaborTotalCost
        {
            get
            {
                return mLaborCost.Value;
            }
            set
            {
                // Same NaN and infinity rule as MaterialTotalCost.
                if (double.IsNaN(value) || double.IsInfinity(value) == true)
                {
                    mLaborCost.OriginalValue = 0.0;
                    return;
                }
                mLaborCost.OriginalValue = value;
            }
        }

        public override double SubcontractorTotalCost
        {
            get
            {
                return mSubcontractorCost.Value;
            }
            set
            {
                // Same NaN and infinity rule as MaterialTotalCost.
                if (double.IsNaN(value) || double.IsInfinity(value) == true)
                {
                    mSubcontractorCost.OriginalValue = 0.0;
                    return;
                }
                mSubcontractorCost.OriginalValue = value;
            }
        }

        public override double EquipmentTotalCost
        {
            get
            {
                return mEquipmentCost.Value;
            }
            set
            {
                // Same NaN and infinity rule as MaterialTotalCost.
                if (double.IsNaN(value) || double.IsInfinity(value) == true)
                {
                    mEquipmentCost.OriginalValue = 0.0;
                    return;
                }
                mEquipmentCost.OriginalValue = value;
            }
        }

        public override double TotalTime
        {
            get
            {
                return mTime.Value;
            }
            // Unlike the cost setters, no NaN or infinity check is applied, so such values reach
            // OriginalValue unchanged.
            set
            {
                mTime.OriginalValue = value;
            }
        }

        public double Opacity
        {
            get
            {
                // Maps alpha 0–255 to 0–100 with integer arithmetic because Color.A is a byte: A =
                // 128 gives 12800 / 255 = 50, and A = 255 gives 100.
                return this.Color.A * 100 / 255;
            }
        }

        public virtual double LineWidth
        {
            get
            {
                return mLineWidth;
            }
            set { mLineWidth = value; }
        }

        public int Symbol
        {
            get { return mSymbol; }
            set { mSymbol = value; }
        }  

        public int SymbolSize
        {
            get { return mSymbolSize; }
            set { mSymbolSize = value; }
        }

        /// <summary>
        /// The cost and time getters return the objects themselves, so changes made through them
        /// affect this item directly.
        /// </summary>
        public ICost MaterialCost
        {
            get { return mMaterialCost; }
        }

        public ICost LaborCost
        {
            get { return mLaborCost; }
        }

        public ICost SubcontractorCost
        {
            get { return mSubcontractorCost; }
        }

        public ICost EquipmentCost
        {
            get { return mEquipmentCost; }
        }

        public ITime Time
        {
            get { return mTime; }
        }

        /// <summary>
        /// Setting this does not update component owners; CloneData and CopyPropertyFrom do that
        /// themselves.
        /// </summary>
        public virtual ITakeoffAssembly Assembly
        {
            get
            {
                return mAssembly;
            }
            set
            {
                mAssembly = value;
            }
        }

        public override bool IsAssembly
        {
            get
            {
                // An assembly with no components does not count, so an empty assembly still
                // reports false.
                if (mAssembly != null && mAssembly.ComponentCount > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public double Quantity1WithComplexity
        {
            get { return mQuantity1WithComplexity; }
            set { mQuantity1WithComplexity = value; }
        }

        public double Quantity2WithComplexity
        {
            get { return mQuantity2WithComplexity; }
            set { mQuantity2WithComplexity = value; }
        }

        public double TimeWithComplexity
        {
            get { return mTimeWithComplexity; }
            set
            {
                mTimeWithComplexity = value;
            }
        }

        public double OneWithComplexity
        {
            get { return mOneWithComplexity; }
            set { mOneWithComplexity = value; }
        }

        /// <summary>
        /// Delegates to the inherited entity helper; without one, nothing is redefined and false is
        /// returned.
        /// </summary>
        public virtual bool RedefineObject(ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties)
        {
            if (mEntityHelper == null)
                return false;
            else
            {
                return mEntityHelper.RedefineObject(this, OldTakeoffObj, DwfProperties);
            }
        }
        /// <summary>
        /// Same delegation; newTakeoffObj is null whenever no helper is present.
        /// </summary>
        public virtual bool RedefineObject(ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties, out ITakeoffObject newTakeoffObj)
        {
            if (mEntityHelper == null)
            {
                newTakeoffObj = null;
                return false;
            }
            else
                return mEntityHelper.RedefineObject(this, OldTakeoffObj, DwfProperties, out newTakeoffObj);
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes the keys the deserialization constructor reads, after the base entries; the
        /// complexity values, assigned items and empty-by-assignment flag are not written.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(IdentifyColor, mColor);
            info.AddValue(IdentifyMaterialCost, mMaterialCost);
            info.AddValue(IdentifyLaborCost, mLaborCost);
            info.AddValue(IdentifySubcontractorCost, mSubcontractorCost);
            info.AddValue(IdentifyEquipmentCost, mEquipmentCost);
            info.AddValue(IdentifyTime, mTime);
            info.AddValue(IdentifyLineWidth, mLineWidth);
            info.AddValue(IdentifySymbol, mSymbol);
            info.AddValue(IdentifySymbolSize, mSymbolSize);
            info.AddValue(IdentifyDimensionValues, mDimensionValues);
            info.AddValue(IdentifyBaseDimensionValues, mBaseDimensionValues);
            info.AddValue(IdentifyAssembly, mAssembly);
        }
        #endregion

        #region ITakeoffEntity Members

        /// <summary>
        /// After the base copy, takes display settings, assembly and assigned items from any
        /// ITakeoffItem; costs, time and dimension values are not copied here, and a non-item
        /// source gets only the base copy.
        /// </summary>
        public override void CopyPropertyFrom(ITakeoffEntity sourceEntity)
        {
            base.CopyPropertyFrom(sourceEntity);
            ITakeoffItem takeoffItem = sourceEntity as ITakeoffItem;
            if (takeoffItem != null)
            {
                Color = takeoffItem.Color;
                LineWidth = takeoffItem.LineWidth;
                Symbol = takeoffItem.Symbol;
                SymbolSize = takeoffItem.SymbolSize;
                // The source's Assembly is taken as returned, without Clone, unlike CloneData.
                Assembly = takeoffItem.Assembly;
                // Replaces the assigned list instead of merging into it; the entries are the same
                // item references the source holds.
                AssignedItem.Clear();
                foreach (var item in takeoffItem.AssignedItem)
                {
                    AssignedItem.Add(item);

                }
                // Components are re-owned to this item; if the assembly object is shared with the
                // source, the source's components now report this item as owner too.
                if (Assembly != null)
                {
                    foreach (ITakeoffComponent comp in Assembly.Components)
                    {
                        comp.Owner = this;
                    }
                }
            }
        }
        #endregion

    }
}
