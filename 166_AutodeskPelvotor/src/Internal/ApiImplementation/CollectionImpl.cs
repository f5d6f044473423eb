using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
   /// <summary>
   /// Implementation details for an ICollection{int}
   /// that is also wrapping an LcUInt32Vector
   /// </summary>
   /// <remarks>
   /// Unfortunately, the double inheritance required here
   /// makes it harder to separate the hand wrapped and
   /// hand managed parts of a collection as there is no
   /// second level inheritance to enable this simply.
   /// So these methods are statics that are then called
   /// from 2-level specializations to leave the final
   /// concrete classes almost blank.
   /// </remarks>
   public class CollectionIntImpl
   {
      /// <summary>
      /// Copies this collection to another
      /// </summary>
      /// <param name="that">This collection</param>
      /// <param name="to">The other collection on the interop layer</param>
      /// <remarks>
      /// This method replaces the contents of the other
      /// collection with the contents of this collection
      /// </remarks>
      public static void CopyTo
      (
         IEnumerable<int> that,
         Autodesk.Pelvotor.Api.Interop.LcUInt32Vector to
      )
      {
         if(to == null)
            throw new ArgumentNullException("to");

         // The target is cleared first, so a null source throws from the loop after the target is
         // already empty.
         to.Clear();

         foreach(int item in that)
            to.PushBack(item);
      }

      /// <summary>
      /// Copies this collection from another
      /// </summary>
      /// <param name="that">This collection</param>
      /// <param name="from">The other collection on the interop layer</param>
      public static void CopyFrom
      (
         ICollection<int> that, 
         Autodesk.Pelvotor.Api.Interop.LcUInt32Vector from
      )
      {
         if(from == null)
            throw new ArgumentNullException("from");

         // The target is emptied before reading, so the result holds exactly the Size() values of
         // the source.
         that.Clear();

         int count = from.Size();

         for(int index = 0; index < count; ++index)
            that.Add(from.ItemAt(index));
      }

      /// <summary>
      /// Empty private constructor
      /// </summary>
      private CollectionIntImpl() { }
   }

   /// <summary>
   /// Utility methods for defining collections of
   /// SavedItemS
   /// </summary>
   /// <typeparam name="T">
   /// The type of the items in the collection.  Must
   /// be a type derived from SavedItem
   /// </typeparam>
   public class SavedItemCollectionImpl<T>
      where T: SavedItem
   {
      /// <summary>
      /// Copies this collection to another
      /// </summary>
      /// <param name="that">The collection to copy from</param>
      /// <param name="to">The collection to copy to</param>
      /// <remarks>
      /// Uses CreateCopy.  This does not mean that the
      /// contents of the to and that collections are not
      /// shared after this though, only that a new item
      /// with value semantics, and the same data is created
      /// for the container.
      /// </remarks>
      public static void DeepCopyTo
      (
         IEnumerable<T> that, 
         ICollection<T> to
      )
      {
         if(to == null)
            throw new ArgumentNullException("to");

         // Every item is checked before the target is cleared, so a null item leaves the target
         // unchanged.
         foreach(T item in that)
            if(item == null)
               throw new ArgumentException(
                  "Contains a null item", "that");

         to.Clear();

         // Each item is added as a new object from CreateCopy, not as the source instance.
         foreach(T item in that)

            to.Add((T)item.CreateCopy());
      }

      /// <summary>
      /// Copies this collection from another
      /// </summary>
      /// <param name="that">The collection that this is to become a copy of</param>
      /// <param name="from">The collection that provides the data</param>
      /// <remarks>
      /// Uses CreateCopy.  This does not mean that the
      /// contents of the from and that collections are not
      /// shared after this though, only that a new item
      /// with value semantics, and the same data is cloned.
      /// </remarks>
      public static void DeepCopyFrom
      (
         ICollection<T> that,
         IEnumerable<T> from
      )
      {
         if(from == null)
            throw new ArgumentNullException("from");

         // The null check runs over the whole source first; a failure leaves the target untouched.
         foreach(T item in from)
            if(item == null)
               throw new ArgumentException(
                  "Contains a null item", "from");

         that.Clear();

         foreach(T item in from)

            that.Add((T)item.CreateCopy());
      }

      /// <summary>
      /// Empty private constructor
      /// </summary>
      private SavedItemCollectionImpl() { }
   }
}
