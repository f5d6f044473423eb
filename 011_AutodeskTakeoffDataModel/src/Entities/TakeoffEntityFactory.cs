using Autodesk.Takeoff.Common.Interfaces;
using System;

namespace Autodesk.Takeoff.DataModel.Entities
{
   /// <summary>
   /// Defines and creates a TakeoffEntity object for data model to create.
   /// </summary>
   /// <remarks>
   /// By default, data model has 6 types of entities
   ///   a) Area object
   ///   b) Count object
   ///   c) Linear object
   ///   d) Undefined object
   ///   e) Volume object
   ///   f) Group object
   /// If the data model can have another type of entity object, modify the list below.
   /// </remarks>
   /// <example>
   /// The following code snippets show how to use a TakeoffEntityFactory in data model
   /// <code>
   ///   IAreaTakeoffObject takeoffObject = TakeoffEntityFactory.CreateAreaObjectEntity(name, guid);
   /// </code>
   /// </example>
   ///
   [Obsolete("You should never use this class except from builder OR creating component/assembly from ITakeoffEntityProcessor", false)]
   public class TakeoffEntityFactory
   {
      /// <summary>
      /// Each factory method constructs the concrete internal type and returns it only through its
      /// interface.
      /// </summary>
      public static ITakeoffGroup CreateGroupEntity(string name)
      {
         ITakeoffGroup takeoffGroup = new TakeoffGroup(name);
         return takeoffGroup;
      }

      /// <summary>
      /// Item creators take only a name; the item constructor sets its entity type and quantities.
      /// </summary>
      public static IAreaTakeoffItem CreateAreaItemEntity(string name)
      {
         IAreaTakeoffItem areaTakeoffItem = new AreaTakeoffItem(name);
         return areaTakeoffItem;
      }

      public static ICountTakeoffItem CreateCountItemEntity(string name)
      {
         ICountTakeoffItem countTakeoffItem = new CountTakeoffItem(name);
         return countTakeoffItem;
      }

      public static ILinearTakeoffItem CreateLinearItemEntity(string name)
      {
         ILinearTakeoffItem linearTakeoffItem = new LinearTakeoffItem(name);
         return linearTakeoffItem;
      }
      
      public static IUndefinedTakeoffItem CreateUndefinedItemEntity(string name)
      {
         IUndefinedTakeoffItem undefinedTakeoffItem = new UndefinedTakeoffItem(name);
         return undefinedTakeoffItem;
      }

      public static IVolumeTakeoffItem CreateVolumeItemEntity(string name)
      {
         IVolumeTakeoffItem volumeTakeoffItem = new VolumeTakeoffItem(name);
         return volumeTakeoffItem;
      }

      /// <summary>
      /// Object creators take a name and a guid; the guid is stored as given and is not checked.
      /// </summary>
      public static IAreaTakeoffObject CreateAreaObjectEntity(string name, string guid)
      {
         IAreaTakeoffObject areaTakeoffObject = new AreaTakeoffObject(name, guid );
         return areaTakeoffObject;
      }

      public static ICountTakeoffObject CreateCountObjectEntity(string name, string guid)
      {
         ICountTakeoffObject countTakeoffObject = new CountTakeoffObject(name, guid);
         return countTakeoffObject;
      }

      public static ILinearTakeoffObject CreateLinearObjectEntity(string name, string guid)
      {
         ILinearTakeoffObject linearTakeoffObject = new LinearTakeoffObject(name,guid);
         return linearTakeoffObject;
      }

      public static IUndefinedTakeoffObject CreateUndefinedObjectEntity(string name, string guid)
      {
         IUndefinedTakeoffObject undefinedTakeoffObject = new UndefinedTakeoffObject(name, guid);
         return undefinedTakeoffObject;
      }

      public static IVolumeTakeoffObject CreateVolumeObjectEntity(string name, string guid)
      {
         IVolumeTakeoffObject volumeTakeoffObject = new VolumeTakeoffObject(name, guid);
         return volumeTakeoffObject;
      }

      /// <summary>
      /// Internal: only this assembly can create components and assemblies.
      /// </summary>
      internal static ITakeoffComponent CreateComponent(ITakeoffItem owner, ITakeoffItem referenceItem)
      {
         return new TakeoffComponent(owner, referenceItem);
      }

      internal static ITakeoffAssembly CreateAssembly()
      {
         return new TakeoffAssembly();
      }
   }
}
