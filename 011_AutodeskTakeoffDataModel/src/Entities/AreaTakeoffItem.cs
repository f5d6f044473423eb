/*
 * Models an area takeoff item: its first quantity is labelled as an area with unit type Area, its
 * second starts with an undefined unit type, and its base dimensions begin with a zero thickness.
 * Child rules widen the base class rules so that object-level area entities can be added. A hatch
 * pattern is carried alongside; Clone builds a fresh item by name and then copies state into it,
 * giving the copy its own cloned hatch. Serialization adds the hatch after the base data under one
 * fixed key.
 */
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.DataModel.Quantity;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.DataModel.Values;

namespace Autodesk.Takeoff.DataModel.Entities
{
   [Serializable()]
   internal class AreaTakeoffItem : TakeoffItem, IAreaTakeoffItem
   {
      private ITakeoffHatch mHatchPattern;
      
      /// <summary>
      /// The deserializing constructor and GetObjectData must use this same key, or the hatch is
      /// lost on a round trip.
      /// </summary>
      private const string IdentifyTakeoffHatch = "TakeoffHatch";

      public AreaTakeoffItem():this(Resources.STR_NEW_AREA_ITEM)
      {
      }

      public AreaTakeoffItem(string name)
         : base(name)
      {
         mType = TakeoffEntityType.Area;
         mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Area), UnitType.Area, true);
         mQuantity2 = new TakeoffQuantity(UnitType.Underfinded, true);
         // Thickness starts as 0 in the as-published unit and is stored with the other base
         // dimension values.
         InitializeDimensionTotalValues();
      }

      protected AreaTakeoffItem(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
         mHatchPattern = (ITakeoffHatch)info.GetValue(IdentifyTakeoffHatch, typeof(ITakeoffHatch));
      }

      protected void InitializeDimensionTotalValues()
      {
         IOverridableValue thicknessDimension = ValueFactory.CreateLinearValue(0, UnitOfMeasurement.AsPublished);
         mBaseDimensionValues.Add( TakeoffValueType.Thickness, thicknessDimension);
      }
  
      public override bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
      {
         // Object-level Area children are accepted whatever isAutoTakeoff is; every other
         // combination is left to the base rules.
         if (childLevel == TakeoffEntityLevel.Object && childType == TakeoffEntityType.Area)
         {
            return true;
         }

         return (base.CanAddChild(childLevel, childType, isAutoTakeoff));
      }

      public override bool AppendChild(ITakeoffEntity te)
      {
         // A child that CanAddChild rejects is not appended, and false is returned.
         if (CanAddChild(te) == false)
            return false;

         return base.AppendChild(te);
      }

      #region ICloneable Members

      public override ITakeoffEntity Clone(bool bCloneObjects)
      {
         // The name-only constructor first sets the default quantities and thickness; CloneData
         // then overwrites them with this item's state.
         TakeoffEntity retVal = new AreaTakeoffItem(mName);
         CloneData(retVal, bCloneObjects);
         return retVal;
      }

      protected override void CloneData(TakeoffEntity entity, bool bCloneObjects)
      {
         base.CloneData(entity, bCloneObjects);

         IAreaTakeoffItem areaTakeoffItem = entity as IAreaTakeoffItem;
         if (areaTakeoffItem != null)
         {
            // A null hatch leaves the clone's hatch null; otherwise the copy gets its own clone,
            // so the two items do not share one pattern.
            if (Hatch != null)
               areaTakeoffItem.Hatch = ((ICloneable)Hatch).Clone() as ITakeoffHatch;
         }
      }
      #endregion ICloneable Members
      #region IAreaTakeoffItem Members

      public ITakeoffHatch Hatch
      {
         get { return mHatchPattern; }
         set
         {
            if (mHatchPattern != value)
            {
               mHatchPattern = value;
            }
         }
      }
      #endregion IAreaTakeoffItem Members

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         // Written after the base data, under the key the deserializing constructor reads.
         info.AddValue(IdentifyTakeoffHatch, mHatchPattern);
      }
   }
}
