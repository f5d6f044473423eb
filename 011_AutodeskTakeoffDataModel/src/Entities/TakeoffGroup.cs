using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.DataModel.Entities
{
   /// <summary>
   /// Class for Group Item. 
   /// Group Item will have informatin about all the elements in that group and thier respective condition, measurement etc.
   /// </summary>
   [Serializable]
   internal class TakeoffGroup : TakeoffEntity, ITakeoffGroup
   {
      #region Constructor

      /// <summary>
      /// Default constructor.
      /// Create one Group objects
      /// </summary>
      public TakeoffGroup() : this(string.Empty){}

      /// <summary>
      /// constructor.
      /// Create one Group objects
      /// </summary>
      /// <param name="name">Group name</param>
      public TakeoffGroup(string name): base(name)
      {
         // The label is always the default, whatever name is given.
         mWBS = Properties.Resources.STR_NEWGROUP;
      }

      /// <summary>
      /// Deserialization calls this; all state is restored by the base.
      /// </summary>
      protected TakeoffGroup(SerializationInfo info, StreamingContext context)
          : base(info, context)
      {

      }

      #endregion

      #region Public Methods

      public override ITakeoffEntity Clone(bool bCloneObjects)
      {
         // The copy starts with an empty name and the default label; CloneData then overwrites
         // whatever it copies.
         TakeoffGroup newGroup = new TakeoffGroup();
         CloneData(newGroup, bCloneObjects);
         return newGroup;
      }

      /// <summary>
      /// Returns whether a child item can be added to current entity
      /// </summary>
      public override bool CanAddChild(ITakeoffEntity child)
      {
         //Child is of item type. Then do not allow addition
         if (child is ITakeoffObject)
            return false;
         return base.CanAddChild(child);
      }

      public override bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
      {
         // INSTANCE and SUPERRESOURCE children are accepted here without asking the base, whatever
         // the type or auto-takeoff flag.
         if (childLevel == TakeoffEntityLevel.Group || childLevel == TakeoffEntityLevel.Item)
            //Take off groups can have group as child.
            return true;

         return base.CanAddChild(childLevel, childType, isAutoTakeoff);
      }

      public override System.Collections.Generic.IEnumerable<ITakeoffEntity> Children 
      {
         get
         {
           // Assigned items are left out, so this can list fewer entries than the group actually
           // holds.
           return GetChilrenWithoutAssignedItem();
         }
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
      }
      #endregion
   }
}
