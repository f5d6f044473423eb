/*
 * Base for leaf takeoff objects, which never accept children. It holds a guid, drawing markups,
 * per-dimension values, quantities, complexity, six dimension mapping strings and instance
 * properties. Reads of dimension values and of Quantity1/Quantity2 pull formula, unit and original
 * values from the parent item, changing the stored objects in place. Copy-paste serialization
 * needs an ICopyPasteStreamContext. GetObjectData writes the first markup's geometry and, for
 * sheet sections, its drawing unit. The deserializing constructor passes these to the markup
 * copy-paste processor. Mapping strings are stored with UndefinedMapping.Mapping standing for
 * "undefined" but are shown as UndefinedMapping.DisplayText.
 */
using System;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Assignment;
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.Common;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.DataModel.Entities
{
   [Serializable()]
   internal abstract class TakeoffObject : TakeoffEntity, ITakeoffObject
   {
      /// <summary>
      /// Serialization keys: the deserializing constructor reads each entry under the same name
      /// GetObjectData writes it.
      /// </summary>
      private const string IdentifyGuid = "Guid";
      private const string IdentifyMarkupInstanceBrokerList = "MarkupInstanceBrokerList";
      private const string IdentifyDimensionValues = "DimensionValues";
      private const string IdentifyQuantities = "Quantities";
      private const string IdentifyComplexity = "Complexity";
      private const string IdentifyMapItem = "MapItem";
      private const string IdentifyMapArea = "MapArea";
      private const string IdentifyMapHeight = "MapHeight";
      private const string IdentifyMapThickness = "MapThickness";
      private const string IdentifyMapVolume = "MapVolume";
      private const string IdentifyMapPerimeter = "MapPerimeter";
      private const string IdentifyMapLength = "MapLength";
      private const string IdentifyObjectProperties = "ObjectProperties";
      private const string IdentifyGeoData = "GeoData";
      private const string IdentifySectionDrawingUnit = "IdentifySectionDrawingUnit";

      protected string mGuid;
      /// <summary>
      /// Each markup's TakeoffObject is pointed back at its owner after deserializing, cloning and
      /// CopyPropertyFrom.
      /// </summary>
      private IList<Markup> mMarkupInstanceBrokerList;
      /// <summary>
      /// GetValue returns null for any value type that has no entry here.
      /// </summary>
      protected IDictionary<TakeoffValueType, IOverridableValue> mDimensionValues;
      protected IDictionary<TakeoffQuantityType, IQuantity> mQuantities;
      protected double mComplexity;
      /// <summary>
      /// Raw stored mapping strings; the Map* properties translate between the stored undefined
      /// marker and its display text.
      /// </summary>
      protected string mMapArea;
      protected string mMapHeight;
      protected string mMapThickness;
      protected string mMapVolume;
      protected string mMapLength;
      protected string mMapPerimeter;
      protected IDictionary<string, InstanceDwfProperty> mObjectProperties;
      /// <summary>
      /// Not persisted; the deserializing constructor gives each restored object a new, empty
      /// history.
      /// </summary>
      [NonSerialized]
      protected IAssignmentHistory mAssignmentHistory;

      public TakeoffObject():this(string.Empty, string.Empty)
      { }

      public TakeoffObject(string name, string guid)
         : base(name)
      {
         mWBS = Resources.STR_NEWITEM;
         mGuid = guid;

         mMarkupInstanceBrokerList = new List<Markup>();
         mDimensionValues = new Dictionary<TakeoffValueType, IOverridableValue>();
         mQuantities = new Dictionary<TakeoffQuantityType, IQuantity>();
         // Complexity starts at 1 for newly built objects.
         mComplexity = 1;
         mAssignmentHistory = new AssignmentHistory();
      }

      protected TakeoffObject(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
         // StreamingContext.Context must be an ICopyPasteStreamContext; any other context leaves
         // streamContext null, and the next line throws.
         ICopyPasteStreamContext streamContext = context.Context as ICopyPasteStreamContext;
         ITakeoffInstance takeoffInstance = streamContext.TakeoffInstance;

         bool isSectionOperation = streamContext.IsSectionOperation;
         mGuid = (string)info.GetValue(IdentifyGuid, typeof(string));
         mMarkupInstanceBrokerList = (IList<Markup>)info.GetValue(IdentifyMarkupInstanceBrokerList, typeof(IList<Markup>));
         mDimensionValues = (IDictionary<TakeoffValueType, IOverridableValue>)info.GetValue(IdentifyDimensionValues, typeof(IDictionary<TakeoffValueType, IOverridableValue>));
         mQuantities = (IDictionary<TakeoffQuantityType, IQuantity>)info.GetValue(IdentifyQuantities, typeof(IDictionary<TakeoffQuantityType, IQuantity>));
         mComplexity = (double)info.GetValue(IdentifyComplexity, typeof(double));

         mMapArea = (string)info.GetValue(IdentifyMapArea, typeof(string));
         mMapHeight = (string)info.GetValue(IdentifyMapHeight, typeof(string));
         mMapThickness = (string)info.GetValue(IdentifyMapThickness, typeof(string));
         mMapVolume = (string)info.GetValue(IdentifyMapVolume, typeof(string));
         mMapLength = (string)info.GetValue(IdentifyMapLength, typeof(string));
         mMapPerimeter = (string)info.GetValue(IdentifyMapPerimeter, typeof(string));

         mObjectProperties = (IDictionary<string, InstanceDwfProperty>)info.GetValue(IdentifyObjectProperties,
                                                                               typeof(IDictionary<string, InstanceDwfProperty>));

         // Since auto takeoff does not have any sheet or section, AbsoluteHref value has empty value.
         if (!isSectionOperation || !IsAutoTakeoff)
         {
            // Back-links are set in every case except a section operation on an auto-takeoff
            // object.
            foreach (Markup tempMarkup in mMarkupInstanceBrokerList)
            {
               tempMarkup.TakeoffObject = this;
            }
         }

         // Matches GetObjectData, which writes geometry data only when there is at least one
         // markup and the object is not auto takeoff.
         if (mMarkupInstanceBrokerList.Count > 0)
         {
            if (IsAutoTakeoff)
            {
               foreach (Markup tempMarkup in mMarkupInstanceBrokerList)
               {
                  takeoffInstance.TakeoffCore.MarkupCCPProcessor.AddAutoTakeoffData(tempMarkup);
               }
            }
            else
            {
               // Only the first markup's geometry was serialized, so it is paired with markup 0.
               object geoObject = info.GetValue(IdentifyGeoData, typeof(object));
               takeoffInstance.TakeoffCore.MarkupCCPProcessor.AddGeoData(mMarkupInstanceBrokerList[0], geoObject);
               
               // GetObjectData writes this entry only when the markup's section is a sheet
               // section; when it is missing, no drawing unit is handed on.
               if (HasEntry(info, IdentifySectionDrawingUnit))
               {
                  UnitOfMeasurement uom = (UnitOfMeasurement)info.GetValue(IdentifySectionDrawingUnit, typeof(UnitOfMeasurement));
               
                  takeoffInstance.TakeoffCore.MarkupCCPProcessor.AddDrawingUnitData(this, uom);
               }
            }
         }

         // Recreated because the field is marked NonSerialized.
         mAssignmentHistory = new AssignmentHistory();
      }

      public override bool AppendChild(ITakeoffEntity te)
      {
         // This object doesn't support the children.
         return false;
      }

      /// <summary>
      /// bCloneObjects defaults to true when called without it.
      /// </summary>
      protected override void CloneData(TakeoffEntity entity, bool bCloneObjects = true)
      {
         base.CloneData(entity, bCloneObjects);

         TakeoffObject takeoffObject = entity as TakeoffObject;

         if (takeoffObject != null)
         {
            if (mMarkupInstanceBrokerList != null)
            {
               // Markups are copied into the clone's list, and the copies are then re-pointed at
               // the clone instead of at this object.
               CloneMarkups(mMarkupInstanceBrokerList, ref takeoffObject.mMarkupInstanceBrokerList);
               // Markup AbsoluteHref needs to be corrected when cloning object.
               foreach (Markup tempMarkup in takeoffObject.mMarkupInstanceBrokerList)
               {
                  tempMarkup.TakeoffObject = takeoffObject;
               }
            }

            CloneDimensionValues(mDimensionValues, ref takeoffObject.mDimensionValues);

            if (mObjectProperties != null)
            {
               // A new dictionary with the same entries, so adding or removing keys on the clone
               // does not touch this object's map.
               takeoffObject.mObjectProperties = new Dictionary<string, InstanceDwfProperty>(mObjectProperties);
            }

            takeoffObject.mComplexity = mComplexity;
            // Mapping fields are copied raw, bypassing GetMapping/SetMapping, so the stored
            // undefined marker stays as it is.
            takeoffObject.mMapLength = mMapLength;
            takeoffObject.mMapArea = mMapArea;
            takeoffObject.mMapVolume = mMapVolume;
            takeoffObject.mMapHeight = mMapHeight;
            takeoffObject.mMapThickness = mMapThickness;
            takeoffObject.mMapPerimeter = mMapPerimeter;
         }
      }

      /// <summary>
      /// Returns the stored value object itself after changing it in place to match the parent
      /// item, so each read picks up parent changes. A missing type gives null; with no parent
      /// item, the value is returned unchanged. For example, a successive Thickness on a
      /// non-auto-takeoff object is unmapped: it takes the parent's original value and, if not
      /// overridden, the parent's unit.
      /// </summary>
      public override IOverridableValue GetValue(TakeoffValueType type)
      {
         IOverridableValue valueObj = null;
         if (mDimensionValues != null && mDimensionValues.TryGetValue(type, out valueObj))
         {
            ITakeoffItem takeoffItem = mParent as ITakeoffItem;
            if (takeoffItem != null)
            {
               if (IsSuccessiveDimension(type))
               {
                  IOverridableValue parentValue = takeoffItem.GetBaseDimensionValue(type);
                  if (parentValue != null)
                  {
                     // An unmapped successive dimension always mirrors the parent's original
                     // value; a mapped one keeps its own.
                     if (!IsMapped(type))
                        valueObj.OriginalValue = parentValue.OriginalValue;

                     // An unmapped value that is not overridden simply adopts the parent's unit; a
                     // mapped or overridden value is converted to that unit so that its number
                     // stays meaningful.
                     if (!IsMapped(type) && !valueObj.IsOverridden)
                     {
                        valueObj.UOM = parentValue.UOM;
                     }
                     else
                     {
                        valueObj.Transform(parentValue.UOM);
                     }
                  }
               }
               else
               {
                  // Non-successive dimensions keep their own value but are converted to the unit
                  // of the parent's value for the same type.
                  IOverridableValue parentDimensionValue = ((ITakeoffEntity)takeoffItem).GetValue(type);
                  if (parentDimensionValue != null)
                  {
                     valueObj.Transform(parentDimensionValue.UOM);
                  }
               }
            }
            return valueObj;
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// Null here; subclasses may override it to supply a default.
      /// </summary>
      public virtual IOverridableValue DefaultDimensionValue { get { return null; } }

      /// <summary>
      /// A null value is ignored; an existing entry for the type is replaced.
      /// </summary>
      public override void SetValue(TakeoffValueType type, IOverridableValue value)
      {
         if (null != mDimensionValues && null != value)
         {
            mDimensionValues[type] = value;
         }
      }
      
      /// <summary>
      /// Each read copies the parent's default formula, unit and unit type onto this object's
      /// quantity, so changes made to these directly on the object last only until the next read.
      /// </summary>
      public override IQuantity Quantity1
      {
         get
         {
            if (mParent != null)
            {
               IQuantity parentQuantity = mParent.Quantity1;
               if (parentQuantity != null)
               {
                  mQuantity1.Formula = parentQuantity.DefaultFormula;
                  mQuantity1.UOM = parentQuantity.UOM;
                  mQuantity1.UpdateUnitType(parentQuantity.UnitType);
               }
            }
            return mQuantity1;
         }
      }

      /// <summary>
      /// Same parent alignment as Quantity1, using the parent's second quantity.
      /// </summary>
      public override IQuantity Quantity2
      {
         get
         {
            if (mParent != null)
            {
               IQuantity parentQuantity = mParent.Quantity2;
               if (parentQuantity != null)
               {
                  mQuantity2.Formula = parentQuantity.DefaultFormula;
                  mQuantity2.UOM = parentQuantity.UOM;
                  mQuantity2.UpdateUnitType(parentQuantity.UnitType);
               }
            }
            return mQuantity2;
         }
      }

      /// <summary>
      /// Leaf entity: every child is refused, whatever its level or type.
      /// </summary>
      public override bool CanAddChild(ITakeoffEntity entity)
      {
         // This object doesn't support the children.
         return false;
      }

      public override bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
      {
         return (base.CanAddChild(childLevel, childType, isAutoTakeoff));
      }

      public IAssignmentHistory AssignmentHistory
      {
         get { return mAssignmentHistory; }
      }

      #region ITakeoffObject Members
      public string Guid
      {
         get { return mGuid; }
         set { mGuid = value; }
      }

      public virtual IDictionary<string, InstanceDwfProperty> ObjectProperties
      {
         get { return mObjectProperties; }
         set { mObjectProperties = value; }
      }

      public double Complexity
      {
         get { return mComplexity; }
         set { mComplexity = value; }
      }

      /// <summary>
      /// Setting UndefinedMapping.DisplayText stores UndefinedMapping.Mapping; reading the stored
      /// marker returns the display text, so callers only ever see the display form.
      /// </summary>
      public string MapArea
      {
         get
         { return GetMapping(mMapArea); }
         set
         { SetMapping(ref mMapArea, value); }
      }

      public string MapLength
      {
         get
         { return GetMapping(mMapLength); }
         set
         { SetMapping(ref mMapLength, value); }
      }

      public string MapHeight
      {
         get
         { return GetMapping(mMapHeight); }
         set
         { SetMapping(ref mMapHeight, value); }
      }

      public string MapPerimeter
      {
         get
         { return GetMapping(mMapPerimeter); }
         set
         { SetMapping(ref mMapPerimeter, value); }
      }

      public string MapVolume
      {
         get
         { return GetMapping(mMapVolume); }
         set
         { SetMapping(ref mMapVolume, value); }
      }


      public string MapThickness
      {
         get
         { return GetMapping(mMapThickness); }
         set
         { SetMapping(ref mMapThickness, value); }
      }

      /// <summary>
      /// Empty here, so Defined is false for auto-takeoff objects unless a subclass overrides this.
      /// </summary>
      virtual public string PrimaryMap
      {
         get
         {
            return string.Empty;
         }
      }

      /// <summary>
      /// Objects that are not auto takeoff always count as defined; auto-takeoff ones need a
      /// primary mapping that is neither empty nor the undefined display text.
      /// </summary>
      public virtual bool Defined
      {
         get
         {
            if (!IsAutoTakeoff)
            {
               return true;
            }

            if (string.IsNullOrEmpty(PrimaryMap) || PrimaryMap == UndefinedMapping.DisplayText)
            {
               return false;
            }

            return true;
         }
      }

      public IList<Markup> MarkupInstanceBrokerList
      {
         get { return mMarkupInstanceBrokerList; }
         set { mMarkupInstanceBrokerList = value; }
      }

      /// <summary>
      /// An empty or null href is never on a section; otherwise true as soon as any markup's URI
      /// equals the href exactly.
      /// </summary>
      public virtual bool IsOnSection(string href)
      {
         if (string.IsNullOrEmpty(href)) return false;

         foreach (Markup markup in MarkupInstanceBrokerList)
         {
            if (markup.URI == href)
               return true;
         }
         return false;
      }

      /// <summary>
      /// Only auto-takeoff objects can be mapped. Because the Map* getters turn the stored
      /// undefined marker into its display text, an undefined mapping counts as unmapped. Value
      /// types outside the six listed cases always return false.
      /// </summary>
      public bool IsMapped(TakeoffValueType type)
      {
         if (!IsAutoTakeoff)
         {
            return false;
         }

         switch (type)
         {
            case TakeoffValueType.Area:
               if (MapArea != string.Empty && MapArea != UndefinedMapping.DisplayText)
               {
                  return true;
               }
               break;
            case TakeoffValueType.Length:
               if (MapLength != string.Empty && MapLength != UndefinedMapping.DisplayText)
               {
                  return true;
               }

               break;
            case TakeoffValueType.Thickness:
               if (MapThickness != string.Empty && MapThickness != UndefinedMapping.DisplayText)
               {
                  return true;
               }
               break;
            case TakeoffValueType.Volume:
               if (MapVolume != string.Empty && MapVolume != UndefinedMapping.DisplayText)
               {
                  return true;
               }
               break;
            case TakeoffValueType.Height:
               if (MapHeight != string.Empty && MapHeight != UndefinedMapping.DisplayText)
               {
                  return true;
               }
               break;
            case TakeoffValueType.Perimeter:
               if (MapPerimeter != string.Empty && MapPerimeter != UndefinedMapping.DisplayText)
               {
                  return true;
               }
               break;
         }

         return false;
      }

      /// <summary>
      /// No entity helper means no mapping; the properties are recorded in history only when the
      /// helper reports success.
      /// </summary>
      public bool DoMapping(string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties)
      {
         if (mEntityHelper == null)
         {
            return false;
         }

         if (mEntityHelper.DoMapping(this, dimensionName, mappingValue, objProperties))
         {
            mEntityHelper.AddMappingToHistory(this, objProperties);
            return true;
         }

         return false;
      }

      #endregion ITakeoffObject Members

      /// <summary>
      /// Needs the same ICopyPasteStreamContext as the deserializing constructor, and writes the
      /// base data first.
      /// </summary>
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         ICopyPasteStreamContext streamContext = context.Context as ICopyPasteStreamContext;
         ITakeoffInstance takeoffInstance = streamContext.TakeoffInstance;
         // Geometry and drawing unit are written only for manual takeoff with markups; the reader
         // mirrors this condition.
         if (mMarkupInstanceBrokerList.Count > 0 && !IsAutoTakeoff)
         {
            object geoObject = takeoffInstance.TakeoffCore.GeometryProcessor.CopyGeometryData(mMarkupInstanceBrokerList[0]);
            info.AddValue(IdentifyGeoData, geoObject);

            ISection markupSourceDocument = takeoffInstance.ActiveProject.DocumentManager.FindSection(mMarkupInstanceBrokerList[0].URI);
            ISheetSection sheetSection = markupSourceDocument as ISheetSection;
            // The drawing unit is written only when the first markup's URI resolves to a sheet
            // section, which is why the reader checks HasEntry.
            if(sheetSection != null)
            {
               info.AddValue(IdentifySectionDrawingUnit, sheetSection.DrawingUnit);
            }
         }

         info.AddValue(IdentifyGuid, mGuid);
         info.AddValue(IdentifyMarkupInstanceBrokerList, mMarkupInstanceBrokerList);
         info.AddValue(IdentifyDimensionValues, mDimensionValues);
         info.AddValue(IdentifyQuantities, mQuantities);
         info.AddValue(IdentifyComplexity, mComplexity);

         info.AddValue(IdentifyMapArea, mMapArea);
         info.AddValue(IdentifyMapHeight, mMapHeight);
         info.AddValue(IdentifyMapThickness, mMapThickness);
         info.AddValue(IdentifyMapVolume, mMapVolume);
         info.AddValue(IdentifyMapLength, mMapLength);
         info.AddValue(IdentifyMapPerimeter, mMapPerimeter);

         info.AddValue(IdentifyObjectProperties, mObjectProperties);
      }

      /// <summary>
      /// False here; a subclass opts a dimension in so that GetValue mirrors the parent's base
      /// dimension for it.
      /// </summary>
      virtual protected bool IsSuccessiveDimension(TakeoffValueType type)
      {
         return false;
      }

      /// <summary>
      /// The source's markup instances are moved, not cloned: they are re-pointed at this object
      /// and appended to the existing list without duplicate checks, though the source list still
      /// holds them.
      /// </summary>
      public override void CopyPropertyFrom(ITakeoffEntity sourceEntity)
      {
         base.CopyPropertyFrom(sourceEntity);
         ITakeoffObject sourceObject = sourceEntity as ITakeoffObject;
         if (null != sourceObject)
         {
            Guid = sourceObject.Guid;
            Complexity = sourceObject.Complexity;

            if (null != sourceObject.MarkupInstanceBrokerList)
            {
               foreach (Markup sourceMarkup in sourceObject.MarkupInstanceBrokerList)
               {
                  sourceMarkup.TakeoffObject = this;
                  MarkupInstanceBrokerList.Add(sourceMarkup);
               }
            }
            AssignmentHistory.CopyFrom(sourceObject.AssignmentHistory);
         }
      }

      /// <summary>
      /// The undefined display text is stored as the internal marker; every other value is stored
      /// as given.
      /// </summary>
      private void SetMapping(ref string key, string value)
      {
         if (value == UndefinedMapping.DisplayText)
         {
            key = UndefinedMapping.Mapping;
            return;
         }

         key = value;
      }

      /// <summary>
      /// Linear scan over the entries; needed because SerializationInfo.GetValue throws for a name
      /// that was never written.
      /// </summary>
      private static bool HasEntry(SerializationInfo info, string name)
      {
         foreach (SerializationEntry entry in info)
         {
            if (entry.Name == name)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Turns the stored undefined marker back into its display text; other keys pass through
      /// unchanged.
      /// </summary>
      private string GetMapping(string key)
      {
         if (key == UndefinedMapping.Mapping)
         {
            return UndefinedMapping.DisplayText;
         }

         return key;
      }

   }
}
