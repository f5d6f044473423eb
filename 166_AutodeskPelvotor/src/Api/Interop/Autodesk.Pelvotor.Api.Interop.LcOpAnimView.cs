/*
 * Wraps the native LcOpAnimView in a GroupItem handle with a factory, a writable flag and typed
 * pointer access.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
	public  class LcOpAnimView : GroupItem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimView(ref NativeHandleInit init) : base(ref init)
		{
		}

		/// <summary>
		/// Static factory hiding the base one; builds this type from the given init record.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			return new LcOpAnimView(ref reserved);
		}
        /// <summary>
        /// Indicates if the instance is "read-only" 
        /// Attempts to "write" to a read-only instance result in System.InvalidOperationException
        /// </summary>
        public override bool IsReadOnly
        {

            // Always false, so instances of this type are never treated as read-only.
            get
            {
                return false;
            }
        }

		internal unsafe
		global::LcOpAnimView*
		GetNativePtr()
		{
			// Reinterprets the stored Handle as a typed native pointer without any disposal check.
			return (global::LcOpAnimView*)(void*)(IntPtr) Handle;
		}
	}
}
#pragma warning restore 1591
