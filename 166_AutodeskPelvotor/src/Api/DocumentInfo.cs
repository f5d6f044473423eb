using static global::NativeMethods;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// Defines summary information about a file, and holds any sheet set
    /// information (in the <see cref="GroupItem.InfoCategories"/>).
    /// </summary>
    /// <remarks>
    /// Each DocumentInfo has its own unique Guid so that it may be identified
    /// as references, for instance within an
    /// <see cref="Interop.LcOpFileInfoElement"/>.
    ///
    /// The DocumentInfo is externally read-only, but may be copied with
    /// <see cref="SavedItem.CreateCopy"/>.
    /// </remarks>
#pragma warning disable 1591
    public partial class DocumentInfo : GroupItem
    {
#pragma warning restore 1591
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Matching returned item here, because the compiler wasn't letting base constructors build")]
        protected DocumentInfo(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <exclude/>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Matching returned item here, because the compiler wasn't letting base constructors build")]
        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Ownership is read immediately, so cleanup uses the mode given in the init data.
            var result = new DocumentInfo(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }
#pragma warning restore 1591

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                // Whether this object can be edited depends on its ownership, which is how the
                // type stays read-only to outside callers.
                return InternalIsReadOnlyByOwnership();
            }
        }

        internal unsafe LcOpFileInfo* GetNativePtr()
        {
            void* returnValue = (void*)GetHandle();
            GC.KeepAlive(this);
            return (LcOpFileInfo*)returnValue;
        }

        /// <summary>
        /// The Id of this sheet, as it is to be saved to disk.
        /// </summary>
        /// <remarks>
        /// The ID must be unique with the file. It has no constraints on
        /// format, although is probably best to keep it ASCII for portability
        /// reasons.
        /// </remarks>
        private unsafe string GetCurrentSheetId()
        {
            RuntimeChecks(true);
            LcOpFileInfo* pNative = (LcOpFileInfo*)GetHandle();
            GC.KeepAlive(this);
            // The key is copied into a managed string, so it does not depend on this object's
            // native lifetime.
            var ret = new string(file_info_get_current_sheet_key(pNative));
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// The ID of this sheet, as it is to be saved to disk.
        /// </summary>
        public string CurrentSheetId
        {
            get
            {
                return GetCurrentSheetId();
            }
        }

        private unsafe SheetInfo GetCurrentSheet()
        {
            RuntimeChecks(true);
            LcOpFileInfo* pNative = (LcOpFileInfo*)GetHandle();
            GC.KeepAlive(this);
            // The current sheet is borrowed from this document info (eEXTERNAL, parent this). It
            // must not outlive the document info, and it is never released on its own.
            return SheetInfo.InternalCreator(
                (IntPtr)file_info_get_current_sheet(pNative),
                NativeHandleOwnership.eEXTERNAL,
                this);
        }
        /// <summary>
        /// The actual SheetInfo for this sheet.
        /// </summary>
        public SheetInfo CurrentSheet
        {
            get
            {
                return GetCurrentSheet();
            }
        }

        private unsafe InfoPropertyCategoryCollection GetPropertyCategoryVec()
        {
            RuntimeChecks(true);
            LcOpFileInfo* pNative = (LcOpFileInfo*)GetHandle();
            GC.KeepAlive(this);
            // The collection is still owned by the native file info. This object is recorded as
            // parent so the wrapper is tied to it.
            return InfoPropertyCategoryCollection.InternalCreator(
                (IntPtr)file_info_extended_properties(pNative),
                NativeHandleOwnership.eEXTERNAL,
                this);
        }
        /// <summary>
        /// The vector of PropertyCategory information for this item.
        /// </summary>
        /// <remarks>
        /// Returns all property categories and their properties. The
        /// PropertyCategoryCollection is supplied by value to prevent
        /// interference with other threads. To modify the contained
        /// PropertyCategoryCollection, get a copy, modify it, then assign back
        /// to the original.
        /// </remarks>
        public InfoPropertyCategoryCollection PropertyCategories
        {
            get
            {
                return GetPropertyCategoryVec();
            }
        }

        /// <summary>
        /// Guid of the file available for creating unique copies.
        /// </summary>
        public Guid SourceGuid
        {
            get
            {
                return GetSourceGuid();
            }
        }

        /// <summary>
        /// Hash of all the data present in the currently loaded file.
        /// </summary>
        public Guid FileVersionGuid 
        {
            get
            {
                // Like SourceGuid, this value comes from the other part of the class. The summary
                // says it changes whenever the loaded file's data changes.
                return GetFileVersionGuid();
            }
        }
    }
}
