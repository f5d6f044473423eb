#define CODE_ANALYSIS
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Timeliner
{
public partial class TimelinerSelection {

	/// <summary>
	///   Invoke this function to get Model Items that have been selected
	/// </summary>
	/// <param name="document">
	///   Invoke this function to get Model Items that have been selected
	/// </param>
	/// <returns>
	///   Returns the collection of Model Items matching this Timliner Selection.
	/// </returns>
	public ModelItemCollection GetSelectedItems( Autodesk.Pelvotor.Api.Document document)
	{
		// A clear selection returns a new empty collection without touching the document state.
		if (this.IsClear)
			return new ModelItemCollection();

		// The result is a fresh copy owned by the caller, so disposing it leaves this selection
		// unchanged.
		return this.GetSelectionCopy(document.State);
	}

	/// <summary>
	///   Invoke this function to copy contents from another Selection or Search
	/// </summary>
	/// <remarks>
	///   Argument <paramref name="from"/> may not be null and its underlying unmanaged object may not have been disposed.
	/// </remarks>
	/// <param name="from">
	///   Invoke this function to copy contents from another Selection or Search
	/// </param>
	public unsafe void CopyFrom( Search from)
	{
			// The false argument asks for write access, so a read-only selection is rejected
			// before anything is copied.
			NativeHandleImpl.RuntimeChecks( this, false );
			var _Result = this.GetNativePtr();
			
			if ( null == from)
				throw new ArgumentNullException( "from", "Argument 'from' is null");
			if (null != from && from.IsDisposed)
				throw new ArgumentException( "Argument 'from' has been Disposed", "from");
			// A search with no conditions is rejected here, before any native copy is made.
			if (null != from && from.SearchConditions.Count == 0)
				throw new ArgumentException( "Argument 'from' has no SearchConditions", "from");

			var cpp_from = (global::LcOpFindSpec*)NativeHandleImpl.GetHandle(from);

			// The native copy runs before the document check, so on a document mismatch this
			// selection has already been overwritten when the exception is thrown.
			global::Module1.bkk(
				(global::LcTlSelection*)_Result,
				(global::LcOpFindSpec*)cpp_from);
			

			if (!NativeHandleImpl.InitDocumentObject(this, from))
					throw new ArgumentException( "Argument 'from' is associated with a different document", "from");
	
            // Keeps both wrappers alive until the native call has finished with their pointers, so
            // no finalizer frees them mid-call.
            GC.KeepAlive(from);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
	}
	
	/// <summary>
	///   Invoke this function to copy contents from another Selection or Search
	/// </summary>
	/// <remarks>
	///   Argument <paramref name="from"/> may not be null and its underlying unmanaged object may not have been disposed.
	/// </remarks>
	/// <param name="from">
	///   Invoke this function to copy contents from another Selection or Search
	/// </param>
	public unsafe void CopyFrom( ModelItemCollection from)
	{
			NativeHandleImpl.RuntimeChecks( this, false );
			var _Result = this.GetNativePtr();
			
			if ( null == from)
				throw new ArgumentNullException( "from", "Argument 'from' is null");
			if (null != from && from.IsDisposed)
				throw new ArgumentException( "Argument 'from' has been Disposed", "from");

			var cpp_from = (global::LcOpSelection*)NativeHandleImpl.GetHandle(from);

			global::Module1.bkk(
				(global::LcTlSelection*)_Result,
				(global::LcOpSelection*)cpp_from);
			

			// The same copy-then-check order applies here: a mismatch throws after the contents
			// have been replaced.
			if (!NativeHandleImpl.InitDocumentObject(this, from))
					throw new ArgumentException( "Argument 'from' is associated with a different document", "from");
	
            GC.KeepAlive(from);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
	}
	
	/// <summary>
	///   Invoke this function to copy contents from another Selection or Search
	/// </summary>
	/// <remarks>
	///   Argument <paramref name="from"/> may not be null and its underlying unmanaged object may not have been disposed.
	/// </remarks>
	/// <param name="from">
	///   Invoke this function to copy contents from another Selection or Search
	/// </param>
	public unsafe void CopyFrom( SelectionSourceCollection from)
	{
			NativeHandleImpl.RuntimeChecks( this, false );
			var _Result = this.GetNativePtr();
			
			if ( null == from)
				throw new ArgumentNullException( "from", "Argument 'from' is null");
			if (null != from && from.IsDisposed)
				throw new ArgumentException( "Argument 'from' has been Disposed", "from");

			var cpp_from = (global::LcOpFindSelectionLocator*)NativeHandleImpl.GetHandle(from);

			global::Module1.bkk(
				(global::LcTlSelection*)_Result,
				(global::LcOpFindSelectionLocator*)cpp_from);
			

			if (!NativeHandleImpl.InitDocumentObject(this, from))
					throw new ArgumentException( "Argument 'from' is associated with a different document", "from");
	
            GC.KeepAlive(from);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
	}
	
	/// <summary>
	///   Invoke this function to copy contents from another Selection or Search
	/// </summary>
	/// <remarks>
	///   Argument <paramref name="from"/> may not be null and its underlying unmanaged object may not have been disposed.
	/// </remarks>
	/// <param name="from">
	///   Invoke this function to copy contents from another Selection or Search
	/// </param>
	public unsafe void CopyFrom( Selection from)
	{
			NativeHandleImpl.RuntimeChecks( this, false );
			var _Result = this.GetNativePtr();
			
			if ( null == from)
				throw new ArgumentNullException( "from", "Argument 'from' is null");
			if (null != from && from.IsDisposed)
				throw new ArgumentException( "Argument 'from' has been Disposed", "from");

			var cpp_from = (global::LcOpFindSelection*)NativeHandleImpl.GetHandle(from);

			global::Module1.bkk(
				(global::LcTlSelection*)_Result,
				(global::LcOpFindSelection*)cpp_from);
			

			if (!NativeHandleImpl.InitDocumentObject(this, from))
					throw new ArgumentException( "Argument 'from' is associated with a different document", "from");
	
            GC.KeepAlive(from);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
	}
	
	/// <summary>
	///   Invoke this function to copy contents from another Selection or Search
	/// </summary>
	/// <remarks>
	///   Argument <paramref name="from"/> may not be null and its underlying unmanaged object may not have been disposed.
	/// </remarks>
	/// <param name="from">
	///   Invoke this function to copy contents from another Selection or Search
	/// </param>
	public unsafe void CopyFrom( TimelinerSelection from)
	{
			NativeHandleImpl.RuntimeChecks( this, false );
			var _Result = this.GetNativePtr();
			
			if ( null == from)
				throw new ArgumentNullException( "from", "Argument 'from' is null");
			if (null != from && from.IsDisposed)
				throw new ArgumentException( "Argument 'from' has been Disposed", "from");

			var cpp_from = (global::LcTlSelection*)NativeHandleImpl.GetHandle(from);

			global::Module1.bkk(
				(global::LcTlSelection*)_Result,
				(global::LcTlSelection*)cpp_from);
			

			if (!NativeHandleImpl.InitDocumentObject(this, from))
					throw new ArgumentException( "Argument 'from' is associated with a different document", "from");
	
            GC.KeepAlive(from);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
	}


	/// <summary>
	/// Any sequence of items is first gathered into a temporary collection, and that collection is
	/// disposed when this call returns.
	/// </summary>
	public void CopyFrom(System.Collections.Generic.IEnumerable<ModelItem> from)
	{
		using (ModelItemCollection references = new ModelItemCollection())
		{
			references.CopyFrom(from);
			// This goes through the collection overload, so it gets the same null, disposed and
			// document checks.
			this.CopyFrom(references);
		}
	}


}

}
