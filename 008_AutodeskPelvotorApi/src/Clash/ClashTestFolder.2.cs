using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    /// <summary>
    /// Represents a <see cref="Folder"/> that contains conflict groups generated from results
    /// </summary>
    public class ClashTestFolder : FolderItem
    {
        #region Constructors

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="init">Native handle initialization data</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected ClashTestFolder(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        /// <param name="reserved">Reserved for future use</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // This call will create a wrapper for the handle.  If necessary it will
            // create sub-level wrappers.
            ClashTestFolder wrapper = new ClashTestFolder(ref reserved);

            // This will mark the root wrapper as owned, by default it is borrowed.  The ownership
            // scheme is used to determine who will be responsible for the cleanup or cache removal
            // of the native portion of the wrapper.
            NativeHandleImpl.GetOwnership(wrapper);

            // The wrapper is handed back already owned, so the managed side handles cleanup of the
            // native folder.
            return wrapper;
        }

        #endregion

        #region Native access

        internal unsafe LcClTestFolder* GetNativePtr()
        {
            // The handle is reinterpreted as the native folder type; this holds only for wrappers
            // built for folders.
            return (LcClTestFolder*)NativeHandleImpl.GetHandle(this);
        }

        /// <summary>
        /// Checks if is readonly
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.InternalIsReadOnlyByOwnership(); }
        }

        #endregion
    }
}
