using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Timeliner
{

public partial class TimelinerSelection : NativeHandle
{

	/// <summary>
	/// Returns a native weak-reference handle; the wrapper is kept alive until the native call
	/// returns.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	protected override unsafe void* InternalWR()
	{
		// The native call returns a weak reference handle for this object
		global::LcUWeakReferenceHandle* result = global::Module1.awr((global::LcUWeakReferenceTarget*)this.GetNativePtr());
	
		System.GC.KeepAlive(this);
		return result;
	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	protected TimelinerSelection(
#pragma warning disable CA1045
		ref NativeHandleInit init
#pragma warning restore
	)
		: base(ref init)
	{
	}

	/// <summary>
	///   Returns a newly created managed wrapper object with the supplied initializer.
	/// </summary>
	/// <param name="reserved">
	///   Not for user consumption or handling. Parameter may be changed or removed without notice.
	/// </param>
	/// <returns>
	///   Returns a newly created managed wrapper object with the supplied initializer.
	/// </returns>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
	{
		var result = new TimelinerSelection(ref reserved);
		
		// When the wrapper owns the native object, the native side is told so before the wrapper
		// is handed out.
		if (NativeHandleOwnership.AutoDispose == NativeHandleImpl.GetOwnership(result))
		{
			var cpp = result.GetNativePtr();
			global::Module1.bkm(
				cpp,
				true);
		}
	
		return result;
	}

	/// <summary>
	/// Invoke this function to determine if a Selection is read-only.
	/// </summary>
	/// <returns>
	/// Returns <c>true</c> if the object is read-only, <c>false</c> if it is read-write.
	/// </returns>
	public override bool IsReadOnly
	{
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		get
		{
			// Read-only state comes from ownership, not from the native selection.
			return InternalIsReadOnlyByOwnership();
		}
	}

	/// <summary>
	/// For internal use only.
	/// </summary>
	/// <param name="handleIn">
	/// Native pointer to the wrapped selection
	/// </param>
	/// <param name="ownership">
	/// Notes who owns the supplied handle
	/// </param>
	/// <param name="parent">
	/// Optional parent object
	/// </param>
	/// <returns>
	/// Returns newly created internal handle.
	/// </returns>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static unsafe TimelinerSelection InternalCreator(
		System.IntPtr handleIn,
		NativeHandleOwnership ownership,
		NativeHandle parent
	)
	{
		var weakHandle = (global::LcTlSelection*)handleIn.ToPointer();
		// A null native pointer gives null rather than a wrapper around nothing.
		if (null == weakHandle)
		{
			return null;
		}
	
		var init = new NativeHandleInit(weakHandle, ownership, parent);
		return (TimelinerSelection)InternalFactory(ref init);
	}

	/// <summary>
	/// This method determines is the initialized object holds a value equal to the argument.
	/// If the value types are different <code>false</code> is returned.
	/// </summary>
	/// <param name="value"> The object to be compared to the initialized object. </param>
	/// <returns> <code>true</code> if both values are equal, otherwise <code>false</code>. </returns>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public bool ValueEquals(TimelinerSelection value)
	{
		// This is symmetric, so a null or disposed argument gives false.
		return ValueEquals(value, this);
	}

	/// <summary>
	/// This method determines if both objects hold the same value.
	/// </summary>
	/// <param name="value1"> The first object to compare. </param>
	/// <param name="value2"> The other object to compare. </param>
	/// <returns> <code>true</code> if the values are equal, otherwise <code>false</code>. </returns>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public static unsafe bool ValueEquals(TimelinerSelection value1, TimelinerSelection value2)
	{
		// Check both objects not null
		if (null == value1)
		{
			return false;
		}
	
		if (null == value2)
		{
			return false;
		}
	
		// Check neither have been disposed
		if (value1.IsDisposed)
		{
			return false;
		}
	
		if (value2.IsDisposed)
		{
			return false;
		}
	
		// Check same references
		if (object.ReferenceEquals(value1, value2))
		{
			// Identity and shared native handles short-circuit before the native full comparison.
			return true;
		}
	
		// Check same handles
		var lhs = (global::LcTlSelection*)NativeHandleImpl.GetHandle(value1);
		var rhs = (global::LcTlSelection*)NativeHandleImpl.GetHandle(value2);
		if (lhs == rhs)
		{
			return true;
		}
	
		// Ask the value class to fully compare
		return global::Module1.aws(lhs,rhs);
	}

	/// <summary>
	/// Internal use only.
	/// Returns the native pointer wrapped by this object.
	/// </summary>
	unsafe internal global::LcTlSelection* GetNativePtr()
	{
		return (global::LcTlSelection*)NativeHandleImpl.GetHandle(this);
	}

}

}
