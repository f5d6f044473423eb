/*
 * A base helper for takeoff entities: it copies an entity's common fields into an interop record
 * and stores it, deletes a stored record, and reads or clears the mapped-property names on
 * objects. The takeoff instance is the only state, and every database call goes through
 * `ActiveProject.ActiveDbConnection`. Storing works in two steps: a subclass fills a record with
 * `_updateInteropEntityProperty` and its own fields, then writes it with `_doStore`. Redefining an
 * object chains three calls: `CreateTakeoffObject` (overridden per kind) makes the replacement,
 * `GetMapItem` reads the old object's mapping, and the new object's `DoMapping` applies it. The
 * base versions of `Store`, `Modify` and `CreateTakeoffObject` do nothing, so on their own they
 * only report failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// What every entity helper shares: the entity's fields copied into its database record, the
    /// record written under the entity's parent, deletion with everything stored under it, and the
    /// object properties of the entity's objects. The takeoff instance is the application's: it is
    /// not written when a helper is serialized, and comes back from the copy-paste stream context.
    /// </summary>
    [Serializable]
    public class TakeoffEntityHelper : IEntityHelperPrivate, ISerializable
    {
        /// <summary>
        /// The instance is not written by `GetObjectData`. It is set again only when the
        /// deserializing context is an `ICopyPasteStreamContext`. A helper deserialized any other
        /// way keeps null here, and so it cannot reach the database through `Delete`, `Store` or
        /// the markup code.
        /// </summary>
        [NonSerialized]
        protected ITakeoffInstance mTakeoffInstance;

        public TakeoffEntityHelper(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
        }

        protected TakeoffEntityHelper(SerializationInfo info, StreamingContext context)
        {
            // `as` gives null when `context.Context` is null or of another type, and the instance
            // then stays unset.
            ICopyPasteStreamContext streamContext = context.Context as ICopyPasteStreamContext;
            if (streamContext != null)
            {
                mTakeoffInstance = streamContext.TakeoffInstance;
            }
        }

        /// <summary>
        /// Nothing is written, so the deserialization constructor has nothing to read from `info`
        /// and takes the instance only from the context.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        #region IEntityHelper

        /// <summary>
        /// The base helper offers no default mapping strings and ignores `href`.
        /// </summary>
        public virtual IList<string> GetDefaultMappingStrs(string href)
        {
            return new List<string>();
        }

        /// <summary>
        /// Returns true only when the entity's WBS equals the uncategorized name for its type. A
        /// null entity, or a type with no such name (null or empty), gives false. The comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        public virtual bool IsUncategorized(ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return false;
            }
            string name = UncategorizedEntityNames.GetUncategorizedItemName(entity.Type);
            return !string.IsNullOrEmpty(name) && entity.WBS == name;
        }

        public virtual string GetNameOfEntityType()
        {
            // The base helper reports the group type name, and each kind's helper overrides it.
            return Properties.Resources.STR_TYPENAME_GROUP;
        }

        /// <summary>
        /// The base helper has no interop record type, so there is nothing to wrap.
        /// </summary>
        public virtual object GenerateInteropWrapper(ITakeoffEntity entity)
        {
            return null;
        }

        /// <summary>
        /// Returns the property name the object has mapped to that dimension. It returns null for a
        /// null object or for any value type outside the six with a map field. `RedefineObject`
        /// uses it to carry an old mapping over.
        /// </summary>
        public virtual string GetMapItem(ITakeoffObject takeoffObject, TakeoffValueType valueType)
        {
            if (takeoffObject == null)
            {
                return null;
            }
            switch (valueType)
            {
                case TakeoffValueType.Length: return takeoffObject.MapLength;
                case TakeoffValueType.Area: return takeoffObject.MapArea;
                case TakeoffValueType.Volume: return takeoffObject.MapVolume;
                case TakeoffValueType.Height: return takeoffObject.MapHeight;
                case TakeoffValueType.Thickness: return takeoffObject.MapThickness;
                case TakeoffValueType.Perimeter: return takeoffObject.MapPerimeter;
                default: return null;
            }
        }

        /// <summary>
        /// The objects under an item take the item's quantity formulas; an object keeps its own.
        /// </summary>
        public virtual void SetFormulaObjectProperties(ITakeoffEntity entity, string q1Formula, string q2Formula)
        {
            // Groups, objects and null pass no formulas down; only an item does.
            if (!(entity is ITakeoffItem))
            {
                return;
            }
            foreach (ITakeoffEntity child in entity.Children)
            {
                ITakeoffObject takeoffObject = child as ITakeoffObject;
                if (takeoffObject == null)
                {
                    continue;
                }
                // A null formula leaves that quantity's default formula unchanged, and objects
                // lacking that quantity are skipped. Overridden formulas are not touched.
                if (q1Formula != null && takeoffObject.Quantity1 != null)
                {
                    takeoffObject.Quantity1.DefaultFormula = q1Formula;
                }
                if (q2Formula != null && takeoffObject.Quantity2 != null)
                {
                    takeoffObject.Quantity2.DefaultFormula = q2Formula;
                }
            }
        }

        /// <summary>
        /// The names follow the order `GetAllObjectProperties` gives. Because that call is virtual,
        /// a subclass override also changes this list.
        /// </summary>
        public virtual IList<string> GetObjectPropertyNamesBySheet(ITakeoffEntity entity)
        {
            List<string> names = new List<string>();
            foreach (InstanceDwfProperty property in GetAllObjectProperties(entity))
            {
                names.Add(property.Name);
            }
            return names;
        }

        #endregion

        #region IEntityHelperPrivate

        /// <summary>A helper with no record kind of its own stores nothing.</summary>
        public virtual bool Store(ITakeoffEntity te)
        {
            return false;
        }

        public virtual bool Modify(ITakeoffEntity te)
        {
            return false;
        }

        public virtual bool Delete(ITakeoffEntity takeoffEntity)
        {
            // A negative `DatabaseID` means the entity has no stored record, so there is nothing
            // to delete.
            if (takeoffEntity == null || takeoffEntity.DatabaseID < 0)
            {
                return false;
            }
            if (!NativeEntityInterface.DeleteEntity(mTakeoffInstance.ActiveProject.ActiveDbConnection, takeoffEntity.DatabaseID))
            {
                return false;
            }
            // The ID is reset to -1 after a successful delete. A second `Delete` then returns
            // false, and the subclasses' `Modify` rejects the entity until it is stored again.
            takeoffEntity.DatabaseID = -1;
            return true;
        }

        /// <summary>
        /// Same as the overload below, with the new object discarded.
        /// </summary>
        public bool RedefineObject(ITakeoffItem newParent, ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties)
        {
            ITakeoffObject newTakeoffObj;
            return RedefineObject(newParent, OldTakeoffObj, DwfProperties, out newTakeoffObj);
        }

        /// <summary>
        /// Makes an object of this helper's kind in place of the old one: same name, identity,
        /// complexity and markups, mapped on the helper's default dimension with the property the
        /// old object mapped there, read from the properties given.
        /// </summary>
        public virtual bool RedefineObject(ITakeoffItem newParent, ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties, out ITakeoffObject newTakeoffObj)
        {
            // `newTakeoffObj` is null on every failure path. Because the base
            // `CreateTakeoffObject` returns null, the base helper always returns false here.
            newTakeoffObj = null;
            if (newParent == null || OldTakeoffObj == null)
            {
                return false;
            }
            string defaultMappingDimension;
            newTakeoffObj = CreateTakeoffObject(out defaultMappingDimension, OldTakeoffObj.Source);
            if (newTakeoffObj == null)
            {
                return false;
            }
            newTakeoffObj.Name = OldTakeoffObj.Name;
            newTakeoffObj.Guid = OldTakeoffObj.Guid;
            newTakeoffObj.Complexity = OldTakeoffObj.Complexity;
            newTakeoffObj.MarkupInstanceBrokerList = OldTakeoffObj.MarkupInstanceBrokerList;
            newTakeoffObj.ObjectProperties = OldTakeoffObj.ObjectProperties;
            TakeoffValueType valueType;
            // Example: the Area helper gives "Area", which parses to `TakeoffValueType.Area`, so
            // the new object is mapped with the old object's `MapArea`. The Undefined helper gives
            // null, the parse fails, and the mapping value is null. This parse is case-sensitive.
            string mappingValue = Enum.TryParse(defaultMappingDimension, out valueType) ? GetMapItem(OldTakeoffObj, valueType) : null;
            newTakeoffObj.DoMapping(defaultMappingDimension, mappingValue, DwfProperties);
            return true;
        }

        /// <summary>
        /// With no dimension the object is mapped to nothing: every mapping is cleared.
        /// </summary>
        public virtual bool DoMapping(ITakeoffObject takeoffObject, string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties)
        {
            // `dimensionName`, `mappingValue` and `objProperties` are ignored here. Only a null
            // object gives false.
            if (takeoffObject == null)
            {
                return false;
            }
            string none = Properties.Resources.STR_NOVALUE;
            takeoffObject.MapLength = none;
            takeoffObject.MapArea = none;
            takeoffObject.MapVolume = none;
            takeoffObject.MapHeight = none;
            takeoffObject.MapThickness = none;
            takeoffObject.MapPerimeter = none;
            return true;
        }

        /// <summary>
        /// The mapping an object holds is its history: it is kept on the object by DoMapping and
        /// stored with the object's record.
        /// </summary>
        public virtual void AddMappingToHistory(ITakeoffObject takeoffObject)
        {
        }

        public virtual void AddMappingToHistory(ITakeoffObject takeoffObject, IList<InstanceDwfProperty> objProperties)
        {
            // The property list is dropped, so overriding the one-argument version also covers
            // this one.
            AddMappingToHistory(takeoffObject);
        }

        /// <summary>
        /// The result is a new list. Adding to it or removing from it leaves the object's property
        /// dictionary as it was. Items, groups and objects without a property dictionary give an
        /// empty list.
        /// </summary>
        public virtual ICollection<InstanceDwfProperty> GetAllObjectProperties(ITakeoffEntity entity)
        {
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            if (takeoffObject == null || takeoffObject.ObjectProperties == null)
            {
                return new List<InstanceDwfProperty>();
            }
            return new List<InstanceDwfProperty>(takeoffObject.ObjectProperties.Values);
        }

        /// <summary>
        /// The result holds at most one entry, keyed by the object itself, and is empty for
        /// anything that is not an object. It goes through the virtual `GetAllObjectProperties`.
        /// </summary>
        public virtual IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(ITakeoffEntity entity)
        {
            IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> result = new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            if (takeoffObject != null)
            {
                result.Add(takeoffObject, new List<InstanceDwfProperty>(GetAllObjectProperties(takeoffObject)));
            }
            return result;
        }

        public virtual ICollection<InstanceDwfProperty> GetAllObjectProperties(ITakeoffEntity entity, string href)
        {
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            // Objects not on the section named by `href` give an empty list. Otherwise the result
            // is the same as the unfiltered version.
            if (takeoffObject == null || !takeoffObject.IsOnSection(href))
            {
                return new List<InstanceDwfProperty>();
            }
            return GetAllObjectProperties(entity);
        }

        public virtual IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(ITakeoffEntity entity, string href)
        {
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            // The same section filter as above, applied to the mapped-properties dictionary.
            if (takeoffObject == null || !takeoffObject.IsOnSection(href))
            {
                return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();
            }
            return GetAllMappedObjectProperties(entity);
        }

        #endregion

        /// <summary>
        /// The object an item of this helper's kind is made of; none for a helper that makes none.
        /// </summary>
        protected virtual ITakeoffObject CreateTakeoffObject(out string defaultMappingDimension, EntitySource source)
        {
            // No object and no dimension, so `RedefineObject` fails for helpers that do not
            // override this.
            defaultMappingDimension = null;
            return null;
        }

        /// <summary>
        /// Copies the fields every entity stores, with each of its values as a dimension.
        /// </summary>
        protected void _updateInteropEntityProperty(ITakeoffEntity te, InteropTakeoffEntity interopEntity)
        {
            interopEntity.DatabaseID = te.DatabaseID;
            // A root entity gets -1. A parent that is not yet stored also has -1, so a parent must
            // be stored before its children for their records to point to it.
            interopEntity.ParentID = te.Parent == null ? -1 : te.Parent.DatabaseID;
            interopEntity.DisplayName = te.Name;
            interopEntity.WBS = te.WBS;
            interopEntity.Remarks = te.Remarks;
            interopEntity.Visible = te.Visible;
            interopEntity.Locked = te.Locked;
            interopEntity.Source = (int)te.Source;
            interopEntity.ID = te.ID;
            interopEntity.AutoTakeoffPath = te.AutoTakeoffPath;
            interopEntity.TemplatePath = te.TemplatePath;
            // With no modification time, null is stored.
            interopEntity.LastModified = te.LastModifiedTime == null ? null : te.LastModifiedTime.ToString(LastModifiedTime.StringType.DataString);
            // Every value type is tried. Types the entity holds no value for (null) are left out
            // of the record.
            foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
            {
                IOverridableValue value = te.GetValue(type);
                if (value != null)
                {
                    interopEntity.SetDimension(type, value.OriginalValue, value.OverrideValue, value.UOM, value.IsOverridden);
                }
            }
        }

        /// <summary>
        /// Writes a new record for the entity under its parent and gives the entity the record's ID.
        /// </summary>
        protected bool _doStore(IDbConnection connection, ITakeoffEntity te, InteropTakeoffEntity interopEntity)
        {
            // Setting -1 makes the record be written as a new one, even when the entity already
            // carried an ID.
            interopEntity.DatabaseID = -1;
            if (!NativeEntityInterface.Store(connection as DbConnection, interopEntity))
            {
                return false;
            }
            // On failure the entity keeps its previous `DatabaseID`.
            te.DatabaseID = interopEntity.DatabaseID;
            return true;
        }
    }
}
