using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Wrapper without its own cleanup override, so it relies on the base class for releasing its
	/// handle.
	/// </summary>
	public  class LcOpAnonView : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnonView(ref NativeHandleInit init) : base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			return new LcOpAnonView(ref reserved);
		}
        /// <summary>
        /// Indicates if the instance is "read-only" 
        /// Attempts to "write" to a read-only instance result in System.InvalidOperationException
        /// </summary>
        public override bool IsReadOnly
        {

            get
            {
                return false;
            }
        }

		internal unsafe
		global::LcOpAnonView*
		GetNativePtr()
		{
			return (global::LcOpAnonView*)(void*)(IntPtr) Handle;
		}
       
		/// <summary>
		/// Access to the current clip planes
		/// <returns>set of clip planes as they are currently set</returns>
		/// </summary>
	public
	unsafe
	Autodesk.Pelvotor.Api.Interop.LcOaClipPlaneSet
	GetClipPlaneSet()
	{
		RuntimeChecks(true);
		// The clip plane set is returned as eEXTERNAL with this view as its source, so disposing
		// it never frees the native set.
		return LcOaClipPlaneSet.InternalCreator((System.IntPtr)(void*)module1.LcOpAnonView_ID_6_GetClipPlaneSet((global::LcOpAnonView*)(void*)(IntPtr) Handle), NativeHandleOwnership.eEXTERNAL, this);   
	} //GetClipPlaneSet
		/// <summary>
		/// Access to the current clip planes, for modification
		/// <returns>set of clip planes as they are currently set</returns>
		/// </summary>
	public
	unsafe
	Autodesk.Pelvotor.Api.Interop.LcOaClipPlaneSet
	EditClipPlaneSet()
	{
		// Editing requires a writable check, unlike GetClipPlaneSet.
		RuntimeChecks(false);
		return LcOaClipPlaneSet.InternalCreator((System.IntPtr)(void*)module1.LcOpAnonView_ID_7_EditClipPlaneSet((global::LcOpAnonView*)(void*)(IntPtr) Handle), NativeHandleOwnership.eEXTERNAL, this);   
	} //EditClipPlaneSet
	}
}
#pragma warning restore 1591
