using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
   /// <summary>
   /// An enumerator that enumerates all the model items 
   /// that have an instance guid equal to an input value
   /// </summary>
   /// <custom type="Differencing" subtype="Hidden">
   /// The implementation enumerates by instance guid rather than guid
   /// </custom>
   internal class ModelItemInstanceGuidEnumerator :
      IEnumerator<ModelItem>
   {
      /// <summary>
      /// Internal access constructor
      /// </summary>
      /// <param name="input">
      /// The collection of input items.
      /// </param>
      /// <param name="value">
      /// The guid value to search for
      /// </param>
      /// <custom type="Differencing" subtype="Hidden">
      /// The implementation enumerates by instance guid rather than guid
      /// </custom>
      internal ModelItemInstanceGuidEnumerator(
         IEnumerable<ModelItem> input, Guid value)
      {
         // The input is kept and enumerated again on every Reset, so changes to it show up in
         // later passes.
         m_input = input;
         m_value = value;
         // Reset creates the first inner enumerator; before MoveNext, Current reads from it
         // unpositioned.
         Reset();
      }

      #region IEnumerator<T> Members

      /// <summary>
      /// Accesses the current item 
      /// </summary>
      /// <value>
      /// The current item in the collection
      /// </value>
      public virtual ModelItem Current
      {
         get
         {
            // The value comes straight from the inner enumerator, which has already been moved
            // past every item whose instance guid does not match.
            ModelItem retVal =
               (ModelItem)m_current.Current;
            GC.KeepAlive(this);
            return retVal;
         }
      }

      #endregion

      #region IEnumerator Members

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
         // Skips forward until an item's InstanceGuid equals the search value; reaching the end of
         // the input returns false.
         if(m_current.MoveNext())
         {
            while
            (
               m_current.Current.InstanceGuid !=
               m_value
            )
            {
               // Each mismatch advances the inner enumerator; with no match remaining the whole
               // input is consumed and false is returned.
               if(m_current.MoveNext())
                  continue;
               else
                  return false;
            }
            return true;
         }
         return false;
      }

      /// <summary>
      /// Reset this back to the initial state
      /// </summary>
      /// <remarks>
      /// Upon creation the enumerator is in an initial
      /// state from which this is moved onto the first item
      /// </remarks>
      public virtual void Reset()
      {
         // The previous inner enumerator is disposed before a fresh one is obtained from the
         // input, restarting the search from the beginning.
         if(m_current != null) m_current.Dispose();
         m_current = m_input.GetEnumerator();
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Accesses the current item 
      /// </summary>
      /// <value>
      /// The current item in the collection
      /// </value>
      object IEnumerator.Current
      {
         get
         {
            // The untyped property reads the same inner position as the typed Current.
            object retVal = ((IEnumerator)m_current).Current;
            GC.KeepAlive(this);
            return retVal;
         }
      }

      #endregion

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
         // Dispose(true) holds nothing here, so the inner enumerator stays undisposed until Reset
         // replaces it.
         Dispose(true);
         GC.SuppressFinalize(this);

         GC.KeepAlive(this);
      }
      #endregion

      #region Variables
      // We never test for null, since an empty
      // collection is never null.
      IEnumerable<ModelItem> m_input;
      /// <summary>
      /// Compared with each item's InstanceGuid, not its Guid.
      /// </summary>
      Guid m_value;
      /// <summary>
      /// Always replaced through Reset, never left null after construction.
      /// </summary>
      IEnumerator<ModelItem> m_current;
      #endregion
   }

   /// <summary>
   /// An enumerator that enumerates all the model items 
   /// that have an instance guid equal to an input value
   /// </summary>
   /// <custom type="Differencing" subtype="Hidden">
   /// The implementation enumerates by instance guid rather than guid
   /// </custom>
   internal class ModelItemInstanceGuidEnumerable :
      IEnumerable<ModelItem>
   {
      #region private members
      /// <summary>
      /// The input is stored, not copied, so each new enumerator sees its current contents.
      /// </summary>
      IEnumerable<ModelItem> m_input;
      Guid m_value;
      #endregion
      #region Constructors
      /// <summary>
      /// Public access constructor
      /// </summary>
      /// <param name="input">
      /// The collection of input items.
      /// </param>
      /// <param name="value">
      /// The guid value to search for
      /// </param>
      public ModelItemInstanceGuidEnumerable(
         IEnumerable<ModelItem> input, Guid value)
      {
         m_input = input;
         m_value = value;
      }
      #endregion
      #region Methods

      #region IEnumerable Members

      /// <summary>
      /// The non-generic path goes through InternalGetEnumerator, which calls the virtual
      /// GetEnumerator, so an override reaches both routes.
      /// </summary>
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return InternalGetEnumerator();
      }

      #endregion
      #region IEnumerable<T> Members

      /// <summary>
      /// Returns an enumerator for the collection
      /// </summary>
      /// <returns>An enumerator.</returns>
      /// <remarks>
      /// Only models modelitems with the matching guid
      /// are enumerated.
      /// </remarks>
      public virtual System.Collections.Generic.IEnumerator<ModelItem> GetEnumerator()
      {
         // Every call returns an independent enumerator with its own position over the input.
         return new ModelItemInstanceGuidEnumerator(m_input, m_value);
      }

      #endregion
      #region Internal Methods
      /// <summary>
      /// Helper method for manual inheritance
      /// </summary>
      /// <returns>An enumerator.</returns>
      public virtual System.Collections.IEnumerator InternalGetEnumerator()
      {
         return GetEnumerator();
      }
      #endregion
      #endregion
   }
}
