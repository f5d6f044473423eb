using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// Collection of <see cref="Autodesk.Pelvotor.Api.ModelItem"/>.
    /// </summary>
    /// <remarks>
    /// This class is an abstract base class. Derived classes are used to provide a collection of <see cref="Autodesk.Pelvotor.Api.ModelItem"/>.
    /// <p>This class is not intended to be constructed explicitly, except as required by a derived class. This class is enumerable using an <see href="http://msdn.microsoft.com/en-us/library/system.collections.ienumerator.aspx" target="_blank">IEnumerator</see>. The collection is generally provided by a collection generator - for example, a collection is returned by <see cref="Autodesk.Pelvotor.Api.Search.SelectAll" />.
    /// </p>
    /// </remarks>
    public abstract class ModelItemEnumerableCollection : IEnumerable<ModelItem>
    {
        #region Abstract methods to be implemented

        /// <summary>
        /// Retrieves an enumerator to access a collection of the model items.
        /// </summary>
        /// <returns>An enumerator to access a collection of the model items.</returns>
        public abstract IEnumerator<ModelItem> GetEnumerator();

		/// <summary>
		/// Gets the first <see cref="Autodesk.Pelvotor.Api.ModelItem" /> in this collection.
		/// </summary>
		/// <remarks>
		/// Throws an InvalidOperationException if the collection is empty.
		/// </remarks>
		public abstract ModelItem First { get; }
	
        /// <summary>
        /// Searches this collection for model items which meet the given search conditions.
        /// </summary>
        /// <param name="conditions">Conditions to search for.</param>
        /// <returns>Collection of found items.</returns>
        public abstract IEnumerable<ModelItem> Where(SearchConditionCollection conditions);
		
		/// <summary>
        /// Searches this collection for model items which meet a given search condition.
        /// </summary>
        /// <param name="condition">Condition to search for.</param>
        /// <returns>Collection of found items.</returns>
        public abstract IEnumerable<ModelItem> Where(SearchCondition condition);
		
		/// <summary>
        /// Searches this collection for model items which have a given instance GUID.
        /// </summary>
        /// <param name="value">Value to search for.</param>
        /// <returns>Collection of found items.</returns>
        public abstract IEnumerable<ModelItem> WhereInstanceGuid(Guid value);

		#endregion Abstract methods to be implemented

		/// <summary>
		/// Retrieves an enumerator to access a collection of the model items.
		/// </summary>
		/// <returns>An enumerator to access a collection of the model items.</returns>
		/// <remarks>
		/// This method is provided for component object model (COM) support. It should not be called.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IEnumerator InternalGetEnumerator()
		{
			// By default this forwards to the abstract generic enumerator, so both enumeration
			// paths yield the same sequence unless a derived class overrides this method.
			return GetEnumerator();
		}

		#region IEnumerable Members

		/// <summary>
		/// Retrieves an enumerator to access a collection of the model items.
		/// </summary>
		/// <returns>An enumerator to access a collection of the model items.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic interface goes through the virtual InternalGetEnumerator rather than
			// straight to GetEnumerator. A derived class that overrides InternalGetEnumerator
			// changes what non-generic and COM callers enumerate, while generic foreach is
			// unaffected.
			return InternalGetEnumerator();
		}

		#endregion
		
		/// <summary>
		/// Copies the contents of the collection to another collection which implements <see cref="ICollection">ICollection</see> interface.
		/// </summary>
		/// <param name="to">Target collection. Must not be read-only.</param>
		public void CopyTo(ICollection<ModelItem> to)
		{ 
			CollectionImpl<ModelItem>.CopyTo(this, to);
		}

		#region Empty collection
		
		/// <summary>
		/// Represents an empty collection.
		/// </summary>
		public static ModelItemEnumerableCollection Empty
		{
			get
			{             
                // Each read of Empty constructs a new instance, so two reads are never the same
                // reference. Compare by content, for example by checking that enumeration yields
                // nothing, rather than by reference.
                return new ModelItemEmptyCollection();
			}
		}
		#endregion Empty collection

        /// <summary>
        /// Implements the <see cref="T:System.Object.ToString">ToString</see> method.
        /// Returns the full name of the class.
        /// </summary>
        /// <returns>The full name of the class.</returns>
        /// <remarks>
        /// The ToString method is typically called only when 
        /// Debug.WriteLine needs to send textual information 
        /// about the object to Trace.Output. Debug.WriteLine knows 
        /// to call the ToString method.
        /// </remarks>
        public override string ToString()
		{
			// The name is a fixed literal, not taken from GetType(). A derived class that does not
			// override ToString reports this base class name rather than its own.
			return "Autodesk.Pelvotor.Api.ModelItemEnumerableCollection";
		}
	}
}
