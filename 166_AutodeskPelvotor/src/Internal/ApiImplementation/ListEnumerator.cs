using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
   /// <summary>
   /// An enumerator that enumerates all the instances
   /// of a specified value that exist in a list.
   /// </summary>
   /// <typeparam name="T">
   /// The type of the items within the list
   /// </typeparam>
   public class ListEnumerator<T>
      : IEnumerator<T>
   {
      /// <summary>Method to avoid casting to object</summary>
      /// <returns>The current item in the collection</returns>
      public virtual object CurrentEx
      {
         get
         {
            // Valid only after MoveNext returned true; before the first move the index is -1 and
            // past the end it equals Count, and both throw.
            if(m_index >= 0 && m_index < m_p.Count)
            {
               object retVal = m_p[m_index];
               GC.KeepAlive(this);
               return retVal;
            }
            throw new InvalidOperationException();
         }
      }

      object IEnumerator.Current
      {
         get
         {
            return CurrentEx;
         }
      }

      /// <summary>
      /// Accesses the current item 
      /// </summary>
      /// <value>
      /// The current item in the collection
      /// </value>
      /// <remarks>
      /// For the initial state before an MoveNext, 
      /// and the final state after the last move, this
      /// throws an exception
      /// </remarks>
      public virtual T Current
      {
         get
         {

            // The Count is read on each access, so a list that shrinks during enumeration makes
            // Current throw rather than read past the end.
            if(m_index >= 0 && m_index < m_p.Count)
            {
               T retVal = m_p[m_index];
               GC.KeepAlive(this);
               return retVal;
            }
            throw new InvalidOperationException();
         }
      }

      /// <summary>
      /// Move to the next item
      /// </summary>
      /// <returns>
      /// True if the item moved, false if at the last
      /// item or in the initial state
      /// </returns>
      /// <remarks>
      /// Upon creation the enumerator is in an initial
      /// state from which this is moved onto the first item
      /// </remarks>
      public virtual bool MoveNext()
      {
         // The index keeps growing past Count on repeated calls, and MoveNext stays false.
         ++m_index;
         bool retVal = m_index < m_p.Count;
         GC.KeepAlive(this);
         return retVal;
      }

      /// <summary>
      /// Reset this enumerator back to its initial state.
      /// </summary>
      public virtual void Reset()
      {
         // Minus one is the position before the first item; the first MoveNext moves it to zero.
         m_index = -1;
      }

      /// <summary>
      /// Constructor for ListEnumerator[T] objects
      /// </summary>
      /// <param name="p">The list to enumerate</param>
      public ListEnumerator(IList<T> p)
      {
         // The list is stored, not copied, so edits during enumeration are seen.
         m_p = p;
         Reset();
      }

      #region IDisposable Pattern

      /// <summary>
      /// Release &amp; dispose of internal resources
      /// </summary>
      /// <param name="disposing">
      /// Specifies whether this was called via Dispose or by
      /// the finalizer thread. Only 
      /// <c>if(disposing==true)</c> 
      /// may we reference other objects.
      /// </param>
      protected virtual void Dispose(bool disposing)
      {
      }

      /// <summary>
      /// Release &amp; dispose of all resources
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);

         GC.KeepAlive(this);
      }


      #endregion
      #region Members
      private IList<T> m_p;
      private int m_index;
      #endregion
   }

   /// <summary>
   /// Utility methods for defining collections
   /// </summary>
   public class CollectionImpl<T>
   {
      /// <summary>
      /// Copies into an array
      /// </summary>
      /// <param name="a">The array to copy into</param>
      /// <param name="arrayIndex">The index in the array to copy into</param>
      /// <remarks>
      /// Assumes an O(1) access time for the array
      /// </remarks>
      /// <param name="that">This collection</param>
      public static void CopyTo(IEnumerable<T> that, Array a, int arrayIndex)
      {
         // These checks follow the ICollection.CopyTo contract; arrayIndex equal to a.Length is
         // allowed and only fails once there is an item to write.
         if(a == null)
            throw new ArgumentNullException("a");
         if(arrayIndex < 0)
            throw new ArgumentOutOfRangeException("arrayIndex", "Index is less than zero");
         if(arrayIndex > a.Length)
            throw new ArgumentOutOfRangeException("arrayIndex", "Index is larger than provided array");

         int a_p = arrayIndex;
         foreach(T item in that)
         {
            // Items written before running out of room stay in the array; for example length 3
            // with arrayIndex 2 writes one item and throws on the second.
            if(a_p >= a.Length)
               throw new ArgumentException(
                  "Array is of insufficient size to receive all items",
                  "a");
            a.SetValue(item, a_p); ++a_p;
         }
      }
      /// <summary>
      /// Copies this collection to another
      /// </summary>
      /// <param name="to">The other collection</param>
      /// <param name="that">This collection</param>
      public static void CopyTo(IEnumerable<T> that, ICollection<T> to)
      {
         if(to == null)
            throw new ArgumentNullException("to");
         // Unlike AddRange below, this replaces the contents of the target.
         to.Clear();

         foreach(T item in that)
            to.Add(item);
      }

      /// <summary>
      /// Copies one collection into the end of another
      /// </summary>
      /// <param name="from">The collection to copy from</param>
      /// <param name="that">The collection to begin from</param>
      public static void AddRange(ICollection<T> that, IEnumerable<T> from)
      {
         if(from == null)
            throw new ArgumentNullException("from");
         foreach(T item in from)
            that.Add(item);
      }

      /// <summary>
      /// Copies this collection from another
      /// </summary>
      /// <param name="that">The collection that this is to become a copy of</param>
      /// <param name="from">The collection that provides the data</param>
      public static void CopyFrom(ICollection<T> that, IEnumerable<T> from)
      {
         if(from == null)
            throw new ArgumentNullException("from");
         that.Clear();
         foreach(T item in from)
            that.Add(item);
      }

      /// <summary>
      /// Checks that a collection index is valid
      /// </summary>
      /// <param name="that">The collection in question</param>
      /// <param name="index">The index to check</param>
      public static void ValidateIndex(ICollection<T> that, int index)
      {
         // Valid range is 0 to Count minus 1; with Count 0 every index throws.
         if(index < 0 || index >= that.Count)
            throw new ArgumentOutOfRangeException("index", index, "Must be >= 0 && < Count");
      }

      /// <summary>
      /// Checks that a collection index is valid
      /// </summary>
      /// <param name="that">The collection to check</param>
      /// <param name="index">The index to check</param>
      public static void ValidateInsertIndex(ICollection<T> that, int index)
      {
         // Count itself is allowed because inserting there appends; with Count 3 the values 0 to 3
         // pass.
         if(index < 0 || index > that.Count)
            throw new ArgumentOutOfRangeException("index", index, "Must be >= 0 && <= Count");
      }

      /// <summary>
      /// Remove without the purge for a list.
      /// </summary>
      /// <param name="that">The list to remove an item from</param>
      /// <param name="item">The item to remove</param>
      /// <returns>True for success</returns>
      /// <remarks>
      /// This is a version of remove that doesn't
      /// have to be overidden by each specialization.
      /// </remarks>
      public static bool Remove(IList<T> that, T item)
      {
         // Only the first matching item is removed, as found by IndexOf.
         int index = that.IndexOf(item);
         if(index >= 0)
         {
            that.RemoveAt(index);
            return true;
         }
         return false;
      }

      /// <summary>
      /// Empty private constructor
      /// </summary>
      private CollectionImpl() { }
   }
}
