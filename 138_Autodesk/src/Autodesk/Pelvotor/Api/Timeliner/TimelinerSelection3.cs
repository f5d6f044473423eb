/*
 * Exposes a Timeliner selection's parts (explicit model items, a search, selection sources) as
 * properties, each with a Has* test that gates the getter. It also offers an emptiness test,
 * Clear, and a copy of the matching items as a collection. Every call checks the wrapper with
 * RuntimeChecks, passes the wrapped pointer to a native call, then holds this with GC.KeepAlive
 * until the call returns. Getters pass true to RuntimeChecks and Clear passes false.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Timeliner
{

public partial class TimelinerSelection
{

	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool GetHasExplicitSelection()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
			var _result = global::Module1.axe(this.GetNativePtr());
	
		// Keeps the wrapper reachable until the native call has returned, so it cannot be
		// finalized and its native object released mid-call.
		GC.KeepAlive(this);
		return _result;
	}

	public bool HasExplicitSelection
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get { return GetHasExplicitSelection(); }
	}


	private unsafe ModelItemCollection GetExplicitSelection()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		var _Result = this.GetNativePtr();
		// Calling this without first checking HasExplicitSelection throws
		// InvalidOperationException and makes no native call.
		if (! HasExplicitSelection)
		{
			throw new System.InvalidOperationException("Invalid operation when '!HasExplicitSelection'");
		}
		// The collection is wrapped with NoDispose and this as parent, so it never frees the
		// native object it points at. It stays tied to this selection instead of being owned by
		// the caller.
		ModelItemCollection _managedResult = ModelItemCollection.InternalCreator(
			new IntPtr(global::Module1.axf(
				(global::LcTlSelection*)_Result)),
				NativeHandleOwnership.NoDispose,
				this);
	
		GC.KeepAlive(this);
	
		return _managedResult;
	}

	public ModelItemCollection ExplicitSelection
	{
		get { return GetExplicitSelection(); }
	}


	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool GetHasFindSpec()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
			var _result = global::Module1.axg(this.GetNativePtr());
	
		GC.KeepAlive(this);
		return _result;
	}

	public bool HasSearch
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get { return GetHasFindSpec(); }
	}


	private unsafe Search GetFindSpec()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		var _Result = this.GetNativePtr();
		// Same guard as the explicit selection: check HasSearch first or this throws
		// InvalidOperationException.
		if (! HasSearch)
		{
			throw new System.InvalidOperationException("Invalid operation when '!HasSearch'");
		}
		Search _managedResult = Autodesk.Pelvotor.Api.Search.InternalCreator(
			new IntPtr(global::Module1.axh(
				(global::LcTlSelection*)_Result)),
				NativeHandleOwnership.NoDispose,
				this);
	
		GC.KeepAlive(this);
	
		return _managedResult;
	}

	public Search Search
	{
		get { return GetFindSpec(); }
	}


	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool GetHasLocator()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
			var _result = global::Module1.axi(this.GetNativePtr());
	
		GC.KeepAlive(this);
		return _result;
	}

	public bool HasSelectionSources
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get { return GetHasLocator(); }
	}


	private unsafe SelectionSourceCollection GetLocator()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
		var _Result = this.GetNativePtr();
		// Check HasSelectionSources first or this throws InvalidOperationException.
		if (! HasSelectionSources)
		{
			throw new System.InvalidOperationException("Invalid operation when '!HasSelectionSources'");
		}
		SelectionSourceCollection _managedResult = SelectionSourceCollection.InternalCreator(
			new IntPtr(global::Module1.axj(
				(global::LcTlSelection*)_Result)),
				NativeHandleOwnership.NoDispose,
				this);
	
		GC.KeepAlive(this);
	
		return _managedResult;
	}

	public SelectionSourceCollection SelectionSources
	{
		get { return GetLocator(); }
	}


	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool GetIsClear()
	{
		NativeHandleImpl.RuntimeChecks(this, true);
			var _result = global::Module1.axk(this.GetNativePtr());
	
		GC.KeepAlive(this);
		return _result;
	}

	public bool IsClear
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get { return GetIsClear(); }
	}

	/// <summary>
	/// Unlike the getters, this passes false to RuntimeChecks before changing the native selection.
	/// </summary>
	public unsafe void Clear()
	{
			NativeHandleImpl.RuntimeChecks( this, false );
			var _Result = this.GetNativePtr();
			
			global::Module1.bks(
				(global::LcTlSelection*)_Result);
	
		GC.KeepAlive(this);
            GC.KeepAlive(this);
	}
	
	/// <summary>
	/// A null state is allowed and becomes a null native pointer. A disposed state throws
	/// ArgumentException. The result is AutoDispose with state as parent, so the caller owns the
	/// returned native copy.
	/// </summary>
	internal unsafe ModelItemCollection GetSelectionCopy(Api.Interop.LcOpState state)
	{
		NativeHandleImpl.RuntimeChecks(this, true);
			var __me_unman = this.GetNativePtr();
			var __resultTmp = (global::LcOpSelection *) 0;
			
			if (null != state && state.IsDisposed)
				throw new ArgumentException( "Argument 'state' has been Disposed", "state");

			var state_unmanPtr = (global::LcOpState*) 0;
			if ( null != state )
				state_unmanPtr = (global::LcOpState*) NativeHandleImpl.GetHandle(state);

			__resultTmp = global::Module1.axl(
				(global::LcTlSelection*)__me_unman,
				(global::LcOpState*)state_unmanPtr);
			
			// Holds state until the native call is done, since only its raw pointer was passed.
			GC.KeepAlive(state);
			ModelItemCollection GetSelectionCopyResult =
			
				ModelItemCollection.InternalCreator (
					new IntPtr ( __resultTmp ),
					NativeHandleOwnership.AutoDispose,
					state );
				
			GC.KeepAlive(this);
			return GetSelectionCopyResult;
	}
	

}

}
