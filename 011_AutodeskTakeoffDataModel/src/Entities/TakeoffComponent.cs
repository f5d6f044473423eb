/*
 * Models a component of a takeoff item: a leaf entity that wraps a reference item (the source of
 * its name, display settings, dimensions and unit costs) and an owner item (its parent and the
 * source of object-property queries). It keeps its own cost, time and quantity objects, seeded
 * from the reference's unit values, and the cost and time getters copy the reference's current
 * unit cost, quantity type and unit of measure into them on every read. Most display and identity
 * properties pass through to the reference and fall back to fixed defaults when no reference is
 * set. Serialization stores the reference only as its DatabaseID, and deserialization looks it up
 * again in the active project before registering the component with the entity processor. Store,
 * modify and delete go through an entity helper and report false when none is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;


namespace Autodesk.Takeoff.DataModel.Entities
{
    using Cost = Autodesk.Takeoff.DataModel.Cost.TakeoffCost;
    using Time = Autodesk.Takeoff.DataModel.Time.TakeoffTime;
    using Quantity = Autodesk.Takeoff.DataModel.Quantity.TakeoffQuantity;

    /// <summary>
    /// Because the class implements ISerializable, serialization uses GetObjectData and the
    /// protected constructor below, not the default field-by-field copy, so both must keep the same
    /// keys and value types.
    /// </summary>
    [Serializable]
    class TakeoffComponent : Observable, ITakeoffComponent, ISerializable
    {
        #region constructor

        /// <summary>
        /// Builds an empty component: with no reference, every cost starts at 0.0 with an Undefined
        /// quantity type, and time and quantities are undefined.
        /// </summary>
        public TakeoffComponent() : this(null, null) {}

        /// <summary>
        /// Only the owner and reference are set here; every other local value is built from the
        /// reference's unit data. A DatabaseID of -1 marks the component as not yet stored.
        /// </summary>
        public TakeoffComponent(ITakeoffItem owner, ITakeoffItem referenceItem)
        {
            mOwner = owner;
            mReferenceItem = referenceItem;
            mDatabaseID = -1;

            #region Init member variables.
            if (referenceItem != null)
            {
                // Only unit cost and quantity type are taken from the reference; the reference's
                // totals are not copied, so the new component's cost values come from whatever the
                // Cost constructor does with these two arguments.
                mMaterialCost = new Cost(referenceItem.MaterialCost.UnitCost, referenceItem.MaterialCost.QuantityType);
                mLaborCost = new Cost(referenceItem.LaborCost.UnitCost, referenceItem.LaborCost.QuantityType);
                mSubcontractorCost = new Cost(referenceItem.SubcontractorCost.UnitCost, referenceItem.SubcontractorCost.QuantityType);
                mEquipmentCost = new Cost(referenceItem.EquipmentCost.UnitCost, referenceItem.EquipmentCost.QuantityType);
                mTime = new Time(referenceItem.Time.UOM, referenceItem.Time.UnitTime, referenceItem.Time.QuantityType);
                // Quantities copy only the reference's UOM and unit type; the first argument is
                // always the empty string here.
                mQuantity1 = new Quantity(String.Empty, referenceItem.Quantity1.UOM, referenceItem.Quantity1.UnitType);
                mQuantity2 = new Quantity(String.Empty, referenceItem.Quantity2.UOM, referenceItem.Quantity2.UnitType);
            }
            else
            {
                // This is empty component.
                mMaterialCost = new Cost(0.0, TakeoffQuantityType.Undefined);
                mLaborCost = new Cost(0.0, TakeoffQuantityType.Undefined);
                mSubcontractorCost = new Cost(0.0, TakeoffQuantityType.Undefined);
                mEquipmentCost = new Cost(0.0, TakeoffQuantityType.Undefined);
                mTime = new Time(UnitOfMeasurement.Undefined, 0.0, TakeoffQuantityType.Undefined);
                mQuantity1 = new Quantity(UnitType.Underfinded);
                mQuantity2 = new Quantity(UnitType.Underfinded);
            }
            #endregion
        }

        /// <summary>
        /// Deserialization constructor. The streaming context must carry an
        /// ICopyPasteStreamContext, because its TakeoffInstance is read without a null check. The
        /// reference is rebuilt by looking up its stored DatabaseID in the active project, and only
        /// when an instance exists and the id is not -1; otherwise it stays null and the component
        /// behaves like an empty one for all pass-through properties.
        /// </summary>
        protected TakeoffComponent(SerializationInfo info, StreamingContext context)
        {
            int id = (int)info.GetValue(IdentifyReferenceItemDatabaseID, typeof(int));
            ICopyPasteStreamContext streamContext = context.Context as ICopyPasteStreamContext;
            ITakeoffInstance instance = streamContext.TakeoffInstance;
            if (instance != null && id != -1)
            {
                mReferenceItem = instance.ActiveProject.EntityProcessor.GetTakeoffEntity(id) as ITakeoffItem;
            }
            // The owner and value objects were serialized as whole objects, so they come back as
            // new deserialized instances rather than links to live project entities.
            mOwner = (ITakeoffItem)info.GetValue(IdentifyOwner, typeof(ITakeoffItem));

            mComponentUnit = (string)info.GetValue(IdentifyComponentUnit, typeof(string));
            mQuantity1 = (IQuantity)info.GetValue(IdentifyQuantity1, typeof(IQuantity));
            mQuantity2 = (IQuantity)info.GetValue(IdentifyQuantity2, typeof(IQuantity));
            mMaterialCost = (ICost)info.GetValue(IdentifyMaterialCost, typeof(ICost));
            mLaborCost = (ICost)info.GetValue(IdentifyLaborCost, typeof(ICost));
            mSubcontractorCost = (ICost)info.GetValue(IdentifySubcontractorCost, typeof(ICost));
            mEquipmentCost = (ICost)info.GetValue(IdentifyEquipmentCost, typeof(ICost));
            mTime = (ITime)info.GetValue(IdentifyTime, typeof(ITime));
            mTotalCost = (double)info.GetValue(IdentifyTotalCost, typeof(double));
            // The component's own id is not written by GetObjectData, so every deserialized copy
            // starts as not stored, even when the source was stored.
            mDatabaseID = -1;
            mEntityHelper = (IEntityHelperPrivate)info.GetValue(IdentifyEntityHelper, typeof(IEntityHelperPrivate));
            // Registration runs last so the entity processor sees a fully restored component. It
            // is skipped when no reference was found, and instance is known to be non-null here
            // because mReferenceItem is only set when it is.
            if (mReferenceItem != null)
            {
                instance.ActiveProject.EntityProcessor.FillTakeoffComponentMap(this);
            }
        }
        #endregion

        #region ITakeoffItem Members

        /// <summary>
        /// The item this component belongs to. Parent returns the same field, and Locked and the
        /// object-property queries also read it.
        /// </summary>
        public ITakeoffItem Owner
        {
            get
            {
                return mOwner;
            }
            set
            {
                mOwner = value;
            }
        }

        public ITakeoffItem Reference
        {
            get
            {
                return mReferenceItem;
            }
            set
            {
                mReferenceItem = value;
            }
        }

        /// <summary>
        /// Components are never assigned, so this returns null rather than an empty list; callers
        /// must check for null.
        /// </summary>
        public IList<ITakeoffItem> AssignedItem
        {
            get
            {
                return null;
            }
        }

        public bool Assigned
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Always false, and assignments are discarded.
        /// </summary>
        public bool EmptyByAssignment
        { 
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Read-only pass-through; with no reference the component reports 0 (fully transparent).
        /// </summary>
        public double Opacity
        {
            get
            {
                if (mReferenceItem == null) return 0;
                return mReferenceItem.Opacity;
            }
        }

        /// <summary>
        /// Reads return -1 when no reference is set. Writes go straight to the reference item
        /// instead of being stored on the component, and are dropped when there is none.
        /// </summary>
        public double LineWidth
        {
            get
            {
                if (mReferenceItem == null) return -1;
                return mReferenceItem.LineWidth;
            }
            set
            {
                if (mReferenceItem != null)
                    mReferenceItem.LineWidth = value;
            }
        }

        /// <summary>
        /// Same pattern as LineWidth: -1 without a reference, and writes change the reference's
        /// symbol.
        /// </summary>
        public int Symbol
        {
            get
            {
                if (mReferenceItem == null) return -1;
                return mReferenceItem.Symbol;
            }
            set
            {
                if (mReferenceItem != null)
                    mReferenceItem.Symbol = value;
            }
        }

        /// <summary>
        /// Same pattern as LineWidth for symbol size: -1 without a reference, and writes go to the
        /// reference.
        /// </summary>
        public int SymbolSize
        {
            get
            {
                if (mReferenceItem == null) return -1;
                return mReferenceItem.SymbolSize;
            }
            set
            {
                if (mReferenceItem != null)
                    mReferenceItem.SymbolSize = value;
            }
        }

        /// <summary>
        /// Without a reference the component draws as Color.Blue; writes change the reference's
        /// color.
        /// </summary>
        public Color Color
        {
            get
            {
                if (mReferenceItem == null) return Color.Blue;
                return mReferenceItem.Color;
            }
            set
            {
                if (mReferenceItem != null)
                    mReferenceItem.Color = value;
            }
        }

        /// <summary>
        /// A component never belongs to an assembly; the setter ignores its value.
        /// </summary>
        public ITakeoffAssembly Assembly
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        public bool HasComponent
        {
            get
            {
                return false;
            }
        }
		/// <summary>
		/// Both directions use the reference, so setting a component's ID renames the reference
		/// item's ID. Without a reference, reads give the empty string and writes are lost.
		/// </summary>
		public string ID
		{
            get
            {
                if(mReferenceItem != null)
                    return mReferenceItem.ID;
				return string.Empty;
            }
            set
            {
                if (mReferenceItem != null)
                    mReferenceItem.ID = value;
            }
		}

        /// <summary>
        /// Components have no map item; writes are discarded.
        /// </summary>
        public string MapItem
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }
        /// <summary>
        /// Held on the component itself, not the reference. It is not serialized, so it is false
        /// after deserialization, but Clone copies it.
        /// </summary>
        public bool Filtered
        {
            get
            {
                return mFiltered;
            }
            set
            {
                mFiltered = value;
            }
        }

        #endregion

        #region ITakeoffEntity Members

        /// <summary>
        /// Read-only; empty without a reference.
        /// </summary>
        public string NameOfType
        {
            get
            {
                if (mReferenceItem != null)
                    return mReferenceItem.NameOfType;
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads come from the reference; writes are ignored.
        /// </summary>
        public string TemplatePath
        {
            get
            {
                if (mReferenceItem != null)
                    return mReferenceItem.TemplatePath;
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// False when there is no reference, so the null case needs no separate check.
        /// </summary>
        public bool FromTemplate
        {
            get
            {
                return mReferenceItem != null && mReferenceItem.FromTemplate;
            }
        }

        public string PathFromRoot
        {
            get 
            {
                if (mReferenceItem != null)
                    return mReferenceItem.PathFromRoot;
                return string.Empty;
            }
        }

        public string PathFromRootWithWBS
        {
            get 
            {
                if (mReferenceItem != null)
                    return mReferenceItem.PathFromRootWithWBS;
                return string.Empty;
            }
        }

        /// <summary>
        /// Computed on each read from the reference through ConcatenatedWBS rather than stored; the
        /// setter discards values, so a WBS change has to be made on the items it is built from.
        /// </summary>
        public string WBS
        {
            get
            {
                if (mReferenceItem == null)
                    return string.Empty;
                return Autodesk.Takeoff.Common.Data.ConcatenatedWBS.getConcatenatedWBS(mReferenceItem);
            }
            set
            {
            }
        }

        /// <summary>
        /// Name is read-only in practice: the setter does nothing, so renaming must be done on the
        /// reference item.
        /// </summary>
        public string Name
        {
            get
            {
                if (mReferenceItem == null)
                    return string.Empty;
                return mReferenceItem.Name;
            }
            set
            {
            }
        }

        public TakeoffEntityType Type
        {
            get
            {
                if (mReferenceItem == null)
                    return TakeoffEntityType.None;
                return mReferenceItem.Type;
            }
            set
            {

            }
        }

        public string Description
        {
            get
            {
                if (mReferenceItem == null)
                    return string.Empty;
                return mReferenceItem.Description;
            }
            set
            {
            }
        }

        /// <summary>
        /// When either owner or reference is missing, each read builds a new timestamp from the
        /// current clock, so two reads return different times. The setter is ignored.
        /// </summary>
        public LastModifiedTime LastModifiedTime
        {
            get
            {
                if (Owner == null || mReferenceItem == null)
                    return new LastModifiedTime(System.DateTime.Now);
                return mReferenceItem.LastModifiedTime;
            }
            set
            {
            }
        }

        /// <summary>
        /// Remarks come from the reference and cannot be set through the component.
        /// </summary>
        public string Remarks
        {
            get
            {
                if (mReferenceItem == null)
                    return string.Empty;
                return mReferenceItem.Remarks;
            }
            set
            {
            }
        }

        #endregion

        #region IOverridableValueCollection Members

        /// <summary>
        /// The getter reads the local cost's Value, while the setter writes its OriginalValue. NaN
        /// and infinities are stored as 0.0; for example, assigning 5.0 / 0.0 (positive infinity)
        /// stores 0.0. The field is used directly, so neither direction resyncs unit cost from the
        /// reference the way the MaterialCost getter does.
        /// </summary>
        public double MaterialTotalCost
        {
            get
            {
                return mMaterialCost.Value;
            }
            set
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                    mMaterialCost.OriginalValue = 0.0;
                else
                    mMaterialCost.OriginalValue = value;
            }
        }

        /// <summary>
        /// Same rule as MaterialTotalCost: non-finite input is stored as 0.0 in the labor cost's
        /// OriginalValue.
        /// </summary>
        public double LaborTotalCost
        {
            get
            {
                return mLaborCost.Value;
            }
            set
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                    mLaborCost.OriginalValue = 0.0;
                else
                    mLaborCost.OriginalValue = value;
            }
        }

        /// <summary>
        /// Same rule as MaterialTotalCost for the subcontractor cost.
        /// </summary>
        public double SubcontractorTotalCost
        {
            get
            {
                return mSubcontractorCost.Value;
            }
            set
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                    mSubcontractorCost.OriginalValue = 0.0;
                else
                    mSubcontractorCost.OriginalValue = value;
            }
        }

        /// <summary>
        /// Same rule as MaterialTotalCost for the equipment cost.
        /// </summary>
        public double EquipmentTotalCost
        {
            get
            {
                return mEquipmentCost.Value;
            }
            set
            {
                if (double.IsNaN(value) || double.IsInfinity(value))
                    mEquipmentCost.OriginalValue = 0.0;
                else
                    mEquipmentCost.OriginalValue = value;
            }
        }

        /// <summary>
        /// Unlike the cost setters, this passes NaN or infinity straight to the time's
        /// OriginalValue.
        /// </summary>
        public double TotalTime
        {
            get
            {
                return mTime.Value;
            }
            set
            {
                mTime.OriginalValue = value;
            }
        }

        /// <summary>
        /// A plain stored number that does not track the four category costs; it is serialized and
        /// restored, but Clone does not copy it.
        /// </summary>
        public double TotalCost
        {
            get
            {
                return mTotalCost;
            }
            set
            {
                mTotalCost = value;
            }
        }
        #endregion

        #region ITakeoffItem Members


        /// <summary>
        /// Components carry no user-defined fields: reads return null and writes are discarded.
        /// </summary>
        public IList<UserDefinedField> UserDefinedList
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Components carry no catalog parameters: reads return null and writes are discarded.
        /// </summary>
        public IList<CatalogParameter> CatalogParameters
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        #endregion

        #region IDimensionalValues Members

        /// <summary>
        /// Dimension values belong to the reference item; without one, callers get null.
        /// </summary>
        public IOverridableValue GetValue(TakeoffValueType type)
        {
            if (mReferenceItem == null)
                return null;
            return mReferenceItem.GetValue(type);
        }

        /// <summary>
        /// Writes the dimension value into the reference item; with no reference the call does
        /// nothing.
        /// </summary>
        public void SetValue(TakeoffValueType type, IOverridableValue value)
        {
            if (mReferenceItem == null)
                return;
            mReferenceItem.SetValue(type, value);
        }

        /// <summary>
        /// Base dimensions are not supported: reads return null and writes are ignored.
        /// </summary>
        public IOverridableValue GetBaseDimensionValue(TakeoffValueType type)
        {
            return null;
        }

        public void SetBaseDimensionValue(TakeoffValueType type, IOverridableValue value)
        {
        }

        /// <summary>
        /// Returns null rather than an empty sequence, so enumerating it without a null check
        /// throws.
        /// </summary>
        public IEnumerable<KeyValuePair<TakeoffValueType, IOverridableValue>> DimensionValues
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region ITakeoffObject Members

        /// <summary>
        /// -1 after every constructor, and changed only through this setter; StoreInDatabase does
        /// not set it.
        /// </summary>
        public int DatabaseID
        {
            get
            {
                return mDatabaseID;
            }
            set
            {
                mDatabaseID = value;
            }
        }

        /// <summary>
        /// Local and not serialized; Clone does not copy it either, so clones and deserialized
        /// copies start unselected.
        /// </summary>
        public bool Selected
        {
            get
            {
                return mSelected;
            }
            set
            {
                mSelected = value;
            }
        }

        /// <summary>
        /// Locked when either the reference or the owner is locked, and false whenever either is
        /// missing. The setter only reaches the reference, so setting false while the owner is
        /// locked still reads back true.
        /// </summary>
        public bool Locked
        {
            get
            {
                if (mReferenceItem == null || mOwner == null)
                    return false;
                return mReferenceItem.Locked || mOwner.Locked;
            }
            set
            {
                if (mReferenceItem != null) 
                    mReferenceItem.Locked = value;
            }
        }

        /// <summary>
        /// Pass-through; hidden (false) when there is no reference, and writes without a reference
        /// are dropped.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (mReferenceItem == null)
                    return false;
                return mReferenceItem.Visible;
            }
            set
            {
                if (mReferenceItem != null)
                    mReferenceItem.Visible = value;
            }
        }

        /// <summary>
        /// Components never expand; writes are ignored.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Components have no auto-takeoff path; writes are ignored.
        /// </summary>
        public string AutoTakeoffPath
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Both flags come from the reference and are false when there is none.
        /// </summary>
        public bool IsAutoTakeoff
        {
            get
            {
                return mReferenceItem != null && mReferenceItem.IsAutoTakeoff;
            }
        }

        public bool IsModelTakeoff
        {
            get
            {
                return mReferenceItem != null && mReferenceItem.IsModelTakeoff;
            }
        }

        /// <summary>
        /// Unknown without a reference; writes go to the reference's Source.
        /// </summary>
        public EntitySource Source
        {
            get 
            {
                if (mReferenceItem != null)
                    return mReferenceItem.Source;
                else
                    return EntitySource.Unknown;
            }
            set
            {
                if (mReferenceItem != null)
                    mReferenceItem.Source = value;
            }
        }
        #endregion

        #region ITakeoffEntity Organization Members

        /// <summary>
        /// The members in this region make the component a leaf: no children, no siblings, and
        /// every add or membership test fails.
        /// </summary>
        public bool IsAssembly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a new empty collection on each call, while GetVisibleChildren returns null, so
        /// callers must handle both shapes.
        /// </summary>
        public IEnumerable<ITakeoffEntity> Children
        {
            get { return new System.Collections.ObjectModel.Collection<ITakeoffEntity>(); }
        }

        /// <summary>
        /// The parent is the owner; the setter ignores its value, so re-parenting must go through
        /// Owner.
        /// </summary>
        public ITakeoffEntity Parent
        {
            get
            {
                return mOwner;
            }
            set
            {
                
            }
        }

        public ITakeoffEntity PreviousSibling
        {
            get
            {
                return null;
            }
        }

        public ITakeoffEntity NextSibling
        {
            get
            {
                return null;
            }
        }

        public ITakeoffEntity PreviousVisibleSibling
        {
            get
            {
                return null;
            }
        }

        public ITakeoffEntity NextVisibleSibling
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Consistent with Children: zero children, so IndexOf gives -1 and GetChild gives null for
        /// any index.
        /// </summary>
        public int Count
        {
            get
            {
                return 0;
            }
        }

        public int IndexOf(ITakeoffEntity te)
        {
            return -1;
        }

        public ITakeoffEntity GetChild(int index)
        {
            return null;
        }

        public void RemoveChild(ITakeoffEntity te)
        {
        }

        public void RemoveAll()
        {
        }

        /// <summary>
        /// Appending always fails and leaves the component unchanged.
        /// </summary>
        public bool AppendChild(ITakeoffEntity te)
        {
            return false;
        }

        public bool ContainsChild(ITakeoffEntity te)
        {
            return false;
        }

        public bool CanAddChild()
        {
            return false;
        }

        public bool CanAsChild()
        {
            return false;
        }
        /// <summary>
        /// A leaf is never an ancestor of anything.
        /// </summary>
        public bool IsAncestorOf(ITakeoffEntity entity)
        {
            return false;
        }

        /// <summary>
        /// The virtual overloads also refuse, but subclasses may override them.
        /// </summary>
        public virtual bool CanAddChild(ITakeoffEntity child)
        {
            return false;
        }

        public virtual bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
        {
            return false;
        }

        public virtual bool CanAsChild(ITakeoffEntity parent)
        {
            return false;
        }

        /// <summary>
        /// Returns null, not an empty sequence, unlike Children.
        /// </summary>
        public IEnumerable<ITakeoffEntity> GetVisibleChildren()
        {
            return null;
        }

        /// <summary>
        /// bCloneObjects is not used. The clone is built through the owner/reference constructor,
        /// so its value objects are fresh and seeded from the reference; unit, filter flag and the
        /// same helper instance are then copied over. DatabaseID stays -1, and Selected, TotalCost
        /// and the complexity values keep their defaults.
        /// </summary>
        public ITakeoffEntity Clone(bool bCloneObjects)
        {
            TakeoffComponent takeoffComponent = new TakeoffComponent(mOwner, mReferenceItem);
            takeoffComponent.mComponentUnit = mComponentUnit;
            takeoffComponent.mFiltered = mFiltered;
            takeoffComponent.mEntityHelper = mEntityHelper;

            // The clone's cost and time are read through their getters, which first sync unit data
            // from the reference; AssignValue then copies this component's values over them. With
            // no reference the clone's getters skip that sync.
            AssignValue(takeoffComponent.Quantity1, mQuantity1);
            AssignValue(takeoffComponent.Quantity2, mQuantity2);
            AssignValue(takeoffComponent.MaterialCost, mMaterialCost);
            AssignValue(takeoffComponent.LaborCost, mLaborCost);
            AssignValue(takeoffComponent.SubcontractorCost, mSubcontractorCost);
            AssignValue(takeoffComponent.EquipmentCost, mEquipmentCost);
            AssignValue(takeoffComponent.Time, mTime);
            return takeoffComponent;
        }

        #endregion

        #region IComponent Members

        /// <summary>
        /// A null assignment is stored as the empty string, so values set here never read back as
        /// null.
        /// </summary>
        public string Unit
        {
            get
            {
                return mComponentUnit;
            }
            set
            {
                if (value == null)
                    mComponentUnit = string.Empty;
                else
                    mComponentUnit = value;
            }
        }

        /// <summary>
        /// Returns the live object, so changes made through it change this component directly;
        /// Clone copies it instead of sharing it.
        /// </summary>
        public IQuantity Quantity1
        {
            get
            {
                return mQuantity1;
            }
        }

        public IQuantity Quantity2
        {
            get
            {
                return mQuantity2;
            }
        }
        #endregion

        #region ITakeoffEntity Members


        /// <summary>
        /// The setter keeps the value only if it also implements IEntityHelperPrivate; any other
        /// helper is stored as null, which makes Store, Modify and Delete return false.
        /// </summary>
        public IEntityHelper EntityHelper
        {
            get
            {
                return mEntityHelper;
            }
            set
            {
                mEntityHelper = value as IEntityHelperPrivate;
            }
        }
        #endregion

        #region Generic DB Methods

        /// <summary>
        /// Copies nothing: components take their properties from the reference, not from other
        /// entities.
        /// </summary>
        public virtual void CopyPropertyFrom(ITakeoffEntity sourceEntity)
        {
            // Just ignore the source entity.
        }
        /// <summary>
        /// The three database methods hand the component to the helper and return its result, or
        /// false when no helper is set.
        /// </summary>
        public virtual bool StoreInDatabase()
        {
            if (mEntityHelper == null)
                return false;
            return mEntityHelper.Store(this);
        }

        public virtual bool ModifyInDatabase()
        {
            if (mEntityHelper == null)
                return false;
            return mEntityHelper.Modify(this);
        }

        public virtual bool DeleteFromDatabase()
        {
            if (mEntityHelper == null)
                return false;
            return mEntityHelper.Delete(this);
        }

        /// <summary>
        /// Redefinition is not supported; the out overload also sets newTakeoffObj to null.
        /// </summary>
        public virtual bool RedefineObject(ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties)
        {
            return false;
        }

        public virtual bool RedefineObject(ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties, out ITakeoffObject newTakeoffObj)
        {
            newTakeoffObj = null;
            return false;
        }


        /// <summary>
        /// Object-property queries go to the owner, not the reference. Without an owner, each call
        /// returns a new empty collection rather than null.
        /// </summary>
        public virtual ICollection<InstanceDwfProperty> GetAllObjectProperties()
        {
            if (mOwner == null)
            {
                return new List<InstanceDwfProperty>();
            }

            return mOwner.GetAllObjectProperties();
        }


        /// <summary>
        /// Forwards to the owner, or returns a new empty dictionary when there is none.
        /// </summary>
        public virtual IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties()
        {
            if (mOwner == null)
            {
                return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();
            }

            return mOwner.GetAllMappedObjectProperties();
        }

        /// <summary>
        /// Forwards to the owner, or returns a new empty list when there is none.
        /// </summary>
        public virtual IList<string> GetAllObjectPropertyNames()
        {
            if (mOwner == null)
            {
                return new List<string>();
            }

            return mOwner.GetAllObjectPropertyNames();
        }

        /// <summary>
        /// The href overloads follow the same rule: forward to the owner, otherwise return a new
        /// empty result.
        /// </summary>
        public virtual ICollection<InstanceDwfProperty> GetAllObjectProperties(string href)
        {
            if (mOwner == null)
            {
                return new List<InstanceDwfProperty>();
            }

            return mOwner.GetAllObjectProperties(href);
        }


        public virtual IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(string href)
        {
            if (mOwner == null)
            {
                return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();
            }

            return mOwner.GetAllMappedObjectProperties(href);
        }

        public virtual IList<string> GetAllObjectPropertyNames(string href)
        {
            if (mOwner == null)
            {
                return new List<string>();
            }

            return mOwner.GetAllObjectPropertyNames(href);
        }

        #endregion

        #region ToString methods

        /// <summary>
        /// Uses the plain entity-name style.
        /// </summary>
        public override string ToString()
        {
            return ToString(EntityNameStyle.EntityName);
        }

        /// <summary>
        /// The label comes entirely from the reference, so a component without one prints as the
        /// empty string.
        /// </summary>
        public string ToString(EntityNameStyle labelStyle)
        {
            if (mReferenceItem != null)
            {
                return mReferenceItem.ToString(labelStyle);
            }

            return String.Empty;
        }
        #endregion

        #region TakeoffComponent specified functions.
        /// <summary>
        /// Each read copies the reference's current unit cost and quantity type into the local cost
        /// object before returning it, so a unit cost set on the returned object is overwritten on
        /// the next read. Its total (OriginalValue) is not touched. MaterialTotalCost reads the
        /// field directly and sees whatever unit cost was last copied here.
        /// </summary>
        public ICost MaterialCost
        {
            get
            {
                if (mMaterialCost != null && mReferenceItem != null)
                {
                    mMaterialCost.UnitCost = mReferenceItem.MaterialCost.UnitCost;
                    mMaterialCost.QuantityType = mReferenceItem.MaterialCost.QuantityType;
                }
                return mMaterialCost;
            }
        }

        /// <summary>
        /// Same sync-on-read as MaterialCost, for the labor cost.
        /// </summary>
        public ICost LaborCost
        {
            get
            {
                if (mLaborCost != null && mReferenceItem != null)
                {
                    mLaborCost.UnitCost = mReferenceItem.LaborCost.UnitCost;
                    mLaborCost.QuantityType = mReferenceItem.LaborCost.QuantityType;
                }
                return mLaborCost;
            }
        }

        /// <summary>
        /// Same sync-on-read as MaterialCost, for the subcontractor cost.
        /// </summary>
        public ICost SubcontractorCost
        {
            get
            {
                if (mSubcontractorCost != null && mReferenceItem != null)
                {
                    mSubcontractorCost.UnitCost = mReferenceItem.SubcontractorCost.UnitCost;
                    mSubcontractorCost.QuantityType = mReferenceItem.SubcontractorCost.QuantityType;
                }
                return mSubcontractorCost;
            }
        }

        /// <summary>
        /// Same sync-on-read as MaterialCost, for the equipment cost.
        /// </summary>
        public ICost EquipmentCost
        {
            get
            {
                if (mEquipmentCost != null && mReferenceItem != null)
                {
                    mEquipmentCost.UnitCost = mReferenceItem.EquipmentCost.UnitCost;
                    mEquipmentCost.QuantityType = mReferenceItem.EquipmentCost.QuantityType;
                }
                return mEquipmentCost;
            }
        }

        /// <summary>
        /// Like the cost getters, but also copies the unit of measure, because the time object
        /// carries a UOM of its own.
        /// </summary>
        public ITime Time
        {
            get
            {
                if (mTime != null && mReferenceItem != null)
                {
                    mTime.UnitTime = mReferenceItem.Time.UnitTime;
                    mTime.QuantityType = mReferenceItem.Time.QuantityType;
                    mTime.UOM = mReferenceItem.Time.UOM;
                }
                return mTime;
            }
        }

        /// <summary>
        /// The four complexity values are plain stored numbers. They start at 0 in every
        /// constructor and are neither serialized nor copied by Clone.
        /// </summary>
        public double Quantity1WithComplexity
        {
            get
            {
                return mQuantity1WithComplexity;
            }
            set
            {
                mQuantity1WithComplexity = value;
            }
        }

        public double Quantity2WithComplexity
        {
            get
            {
                return mQuantity2WithComplexity;
            }
            set
            {
                mQuantity2WithComplexity = value;
            }
        }

        public double TimeWithComplexity
        {
            get
            {
                return mTimeWithComplexity;
            }
            set
            {
                mTimeWithComplexity = value;
            }
        }

        public double OneWithComplexity
        {
            get
            {
                return mOneWithComplexity;
            }
            set
            {
                mOneWithComplexity = value;
            }
        }
        #endregion

        #region Override ISerializable Members

        /// <summary>
        /// Writes the reference only as its DatabaseID (-1 when there is none); the constructor
        /// above looks it up again. For example, a reference with DatabaseID 42 is written as 42
        /// and restored by fetching entity 42 from the active project. The component's own id, the
        /// flags and the complexity values are not written.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(IdentifyReferenceItemDatabaseID, mReferenceItem != null ? mReferenceItem.DatabaseID : -1);
            info.AddValue(IdentifyOwner, mOwner);

            info.AddValue(IdentifyComponentUnit, mComponentUnit);
            info.AddValue(IdentifyQuantity1, mQuantity1);
            info.AddValue(IdentifyQuantity2, mQuantity2);
            info.AddValue(IdentifyMaterialCost, mMaterialCost);
            info.AddValue(IdentifyLaborCost, mLaborCost);
            info.AddValue(IdentifySubcontractorCost, mSubcontractorCost);
            info.AddValue(IdentifyEquipmentCost, mEquipmentCost);
            info.AddValue(IdentifyTime, mTime);
            info.AddValue(IdentifyTotalCost, mTotalCost);
            info.AddValue(IdentifyEntityHelper, mEntityHelper);
        }
        #endregion

        #region protected Methods
        /// <summary>
        /// Copies from oldValue into newValue, so the argument order sets the direction. A null on
        /// either side skips the copy silently.
        /// </summary>
        protected void AssignValue(IValue newValue, IValue oldValue)
        {
            if (newValue == null || oldValue == null)
                return;
            oldValue.AssignTo(newValue);
        }
        #endregion

        #region private member constants
        /// <summary>
        /// Not serialized, so it is false after deserialization.
        /// </summary>
        [NonSerialized]
        private bool mFiltered;

        /// <summary>
        /// Key names shared by GetObjectData and the deserialization constructor; renaming one
        /// breaks reading of data written with the old key.
        /// </summary>
        private const string IdentifyReferenceItemDatabaseID = "ReferenceItemDatabaseID";
        private const string IdentifyOwner = "Owner";
        private const string IdentifyComponentUnit = "ComponentUnit";
        private const string IdentifyQuantity1 = "Quantity1";
        private const string IdentifyQuantity2 = "Quantity2";
        private const string IdentifyMaterialCost = "MaterialCost";
        private const string IdentifyLaborCost = "LaborCost";
        private const string IdentifySubcontractorCost = "SubcontractorCost";
        private const string IdentifyEquipmentCost = "EquipmentCost";
        private const string IdentifyTime = "Time";
        private const string IdentifyTotalCost = "TotalCost";
        private const string IdentifyEntityHelper = "EntityHelper";
        #endregion

        #region protected member variables
        /// <summary>
        /// Never serialized as an object; it is restored by DatabaseID lookup, and a null here
        /// makes nearly every pass-through property fall back to its default.
        /// </summary>
        [NonSerialized]
        ITakeoffItem mReferenceItem;

        [NonSerialized]
        protected bool mSelected = false;

        /// <summary>
        /// -1 means the component has no database id; every constructor sets -1.
        /// </summary>
        protected int mDatabaseID;

        /// <summary>
        /// Unlike the reference, the owner and value objects are written as whole objects by
        /// GetObjectData.
        /// </summary>
        protected ITakeoffItem mOwner = null;
        protected string mComponentUnit = string.Empty;
        protected IQuantity mQuantity1 = null;
        protected IQuantity mQuantity2 = null;
        protected ICost mMaterialCost = null;
        protected ICost mLaborCost = null;
        protected ICost mSubcontractorCost = null;
        protected ICost mEquipmentCost = null;
        protected ITime mTime = null;
        /// <summary>
        /// Independent of the category costs; only the TotalCost property and deserialization
        /// change it.
        /// </summary>
        protected double mTotalCost = 0;
        protected double mQuantity1WithComplexity = 0;
        protected double mQuantity2WithComplexity = 0;
        protected double mOneWithComplexity = 0;
        protected double mTimeWithComplexity = 0;

        /// <summary>
        /// GetObjectData writes this helper explicitly and the deserialization constructor reads it
        /// back, so under the class's own ISerializable code it is saved despite the NonSerialized
        /// mark.
        /// </summary>
        [NonSerialized]
        protected IEntityHelperPrivate mEntityHelper;
        #endregion
    }
}
