using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Methods that allow the direct interaction with the model for 
    /// specific features of clash results.
    /// </summary>
    /// 
    /// <remarks>
    /// Please use the methods on the ModelItem to manipulate the fields
    /// in the clash utils structure.
    /// </remarks>
    public class LcOclClashUtils : NativeHandle
    {
        #region Constructors

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="init">Native handle initialization data</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOclClashUtils(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        /// <param name="reserved">Reserved for future use</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // This call will create a wrapper for the handle.  If necessary it will
            // create sub-level wrappers.
            LcOclClashUtils wrapper = new LcOclClashUtils(ref reserved);

            // This will mark the root wrapper as owned, by default it is borrowed.  The ownership
            // scheme is used to determine who will be responsible for the cleanup or cache removal
            // of the native portion of the wrapper.
            NativeHandleImpl.GetOwnership(wrapper);

            return wrapper;
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        /// <param name="handleIn"></param>
        /// <param name="ownership"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcOclClashUtils InternalCreator(
           IntPtr handleIn,
           NativeHandleOwnership ownership,
           NativeHandle parent)
        {
            // The raw handle is reinterpreted as the native utils type before the null test; a
            // null pointer makes the creator return null instead of wrapping it.
            global::LcOclClashUtils* utilsIn = (global::LcOclClashUtils*)handleIn.ToPointer();

            // Handle CLR emitted null comparison
            if (utilsIn == null)
            {
                return null;
            }
            // The init data carries the caller's ownership and parent, so the new wrapper follows
            // that ownership rather than a fixed one.
            NativeHandleInit init = new NativeHandleInit(utilsIn, ownership, parent);

            // This will create a new wrapper for us of the exact type we need.  This will also
            // take care of our ownership bits.  DO NOT CHANGE THIS METHOD, it should return
            // exactly what InternalFactory returns to AvoidBadCasts in the inherited classes.
            return (LcOclClashUtils)InternalFactory(ref init);
        }
        #endregion

        #region Native access

        internal unsafe global::LcOclClashUtils* GetNativePtr()
        {
            return (global::LcOclClashUtils*)NativeHandleImpl.GetHandle(this);
        }

        #endregion

        /// <summary>
        /// This object is never readonly.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Unlike the result and folder wrappers, writability here ignores ownership; it is
                // a constant false.
                return false;
            }
        }
    }
}
