using static global::NativeMethods;
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// Defines information about a single sheet in the Autodesk Navisworks Publisher file.
    /// </summary>
    public partial class SheetInfo : SavedItem
    {
        /// <summary>
        /// Returns a unique copy of this object.
        /// </summary>
        /// <remarks>
        /// The new copy will have a different sheet ID and a unique Guid.
        /// </remarks>
        /// <returns>A unique copy of this object.</returns>
        public SheetInfo CreateUniqueCopy()
        {
            // Starts from a plain copy, so every field except the sheet ID and Guid is carried
            // over from this sheet.
            var si = (SheetInfo)CreateCopy();
            string sheetID;
            // One fresh Guid serves twice: its string form becomes the new sheet ID and the value
            // itself becomes the Guid, so the two always agree on the copy.
            Guid x = System.Guid.NewGuid();
            sheetID = x.ToString();
            si.SetSheetID(sheetID);
            si.Guid = (Guid)x;

            // Keeps this wrapper reachable until the copy is finished, so its native sheet cannot
            // be collected while CreateCopy is still using it.
            GC.KeepAlive(this);
            return si;
        }

        /// <summary>
        /// Checks if a sheet info has been properly converted for loading.
        /// </summary>
        /// <param name="kernel">The LcOpKernel object for which to check.</param>
        /// <returns><c>True</c> if the sheet info has been properly converted for loading.</returns>
        internal unsafe bool CheckIsConvertedForLoad(Interop.LcOpKernel kernel)
        {
            // Validates this wrapper before its native handle is read. The true argument matches
            // the read-only getters in this file.
            RuntimeChecks(true);
            LcOpSheetInfo* pNative = (LcOpSheetInfo*)GetHandle();
            // The handle is now a raw pointer, so the wrapper must stay alive until the native
            // call returns. The later KeepAlive calls do the same for this object and for the
            // kernel.
            GC.KeepAlive(this);
            // A null kernel is allowed and is passed on as a null pointer. A disposed kernel is
            // rejected because it no longer has a usable native handle.
            if (kernel != null && kernel.IsDisposed)
            {
                throw new ArgumentException("Argument 'kernel' has been Disposed", "kernel");
            }
            LcOpKernel* pkernel_Native = null;
            if (kernel != null)
            {
                pkernel_Native = (LcOpKernel*)(void*)NativeHandleImpl.GetHandle(kernel);
            }
            var ret = CheckIsConvertedForLoadInterop(pNative, pkernel_Native);
            GC.KeepAlive(kernel);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Checks if a sheet info has been properly converted for loading.
        /// </summary>
        /// <remarks>
        /// This function is required when the Publisher file is to be
        /// loaded, so that Autodesk Navisworks can be sure that all required
        /// conversion has been done.
        /// </remarks>
        /// <returns><c>True</c> if the sheet info has been properly
        /// converted for loading.</returns>
        public bool CheckIsConvertedForLoad()
        {
            RuntimeChecks(true);
            // The public overload checks against the state of the active document, so it throws
            // when no document is open instead of returning false.
            Document doc = Application.ActiveDocument;
            if (null == doc)
            {
                throw new NotSupportedException("Must have a non-null ActiveDocument");
            }
            var ret = CheckIsConvertedForLoad(doc.State);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Checks if a sheet info has been properly converted for searching.
        /// </summary>
        /// <param name="kernel">The LcOpKernel object for which to check.</param>
        /// <returns><c>True</c> if the sheet info has been properly converted for searching.</returns>
        internal unsafe bool CheckIsConvertedForSearch(Interop.LcOpKernel kernel)
        {
            RuntimeChecks(true);
            LcOpSheetInfo* pNative = (LcOpSheetInfo*)GetHandle();
            GC.KeepAlive(this);
            // Same rule as in the load check: a null kernel goes through as null, and a disposed
            // one is refused.
            if (kernel != null && kernel.IsDisposed)
            {
                throw new ArgumentException("Argument 'kernel' has been Disposed", "kernel");
            }
            LcOpKernel* pkernel_Native = null;
            if (kernel != null)
            {
                pkernel_Native = (LcOpKernel*)(void*)NativeHandleImpl.GetHandle(kernel);
            }
            var ret = CheckIsConvertedForSearchInterop(pNative, pkernel_Native);
            GC.KeepAlive(kernel);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Checks if a sheet info has been properly converted for searching.
        /// </summary>
        /// <remarks>
        /// This function is required when searching within the sheet info,
        /// so that Autodesk Navisworks can be sure that all required
        /// conversion has been done.
        /// </remarks>
        /// <returns><c>True</c> if the sheet info has been properly
        /// converted for searching.</returns>
        public bool CheckIsConvertedForSearch()
        {
            RuntimeChecks(true);
            // Needs the active document's state, so it cannot answer without an open document.
            Document doc = Application.ActiveDocument;
            if (null == doc)
            {
                throw new NotSupportedException("Must have a non-null ActiveDocument");
            }
            var ret = CheckIsConvertedForSearch(doc.State);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Determines if the sheet info contains a matching item.
        /// </summary>
        /// <remarks>
        /// The sheet info is to be searched for ModelItems that represent the
        /// same model item, or are equivalent (even if they are from a
        /// different model). Model items are regarded as equivalent if they
        /// represent the same RuntimePath and have the same
        /// <see cref="Document.IndexForPath"/>.
        /// </remarks>
        /// <param name="item">ModelItem to search for.</param>
        /// <returns><c>True</c> if an item in this sheet info matches the
        /// <paramref name="item"/>.</returns>
        public bool ContainsMatchingItem(ModelItem item)
        {
            RuntimeChecks(true);
            // Argument checks come first, so a null item throws before the document is looked up.
            if (null == item)
            {
                throw new ArgumentNullException("item");
            }
            Document doc = Application.ActiveDocument;
            if (null == doc)
            {
                throw new NotSupportedException("Must have a non-null ActiveDocument");
            }
            // A sheet that is not converted for searching reports no match rather than throwing,
            // so false can mean either "not converted" or "not found".
            if (!CheckIsConvertedForSearch())
            {
                return false;
            }
            // Matching runs against the active document's state, which is the scope in which items
            // count as equivalent.
            var haveModelItem = HaveModelItem(item, doc.State);
            GC.KeepAlive(this);
            return haveModelItem;
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable 1591
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Matching returned item here, because the compiler wasn't letting base constructors build
        protected SheetInfo(ref NativeHandleInit init)
        #pragma warning restore 1591
            : base(ref init)
        {
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Matching returned item here, because the compiler wasn't letting base constructors build
#pragma warning disable 1591
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var result = new SheetInfo(ref reserved);
            // Reading the ownership straight after construction fixes how this wrapper will
            // release its native object. InternalCreator in Rule follows the same pattern.
            NativeHandleImpl.GetOwnership(result);
            return result;
        }
        #pragma warning restore 1591

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                // Read-only status comes from how the native object is owned, not from a stored
                // flag.
                return InternalIsReadOnlyByOwnership();
            }
        }

        internal unsafe LcOpSheetInfo* GetNativePtr()
        {
            void* returnValue = (void*)GetHandle();
            GC.KeepAlive(this);
            return (LcOpSheetInfo*)returnValue;
        }

        /// <summary>
        /// The Id of this sheet, as it is to be saved to disk.
        /// </summary>
        /// <remarks>
        /// The ID must be unique with the file. It has no constraints on
        /// format, although is probably best to keep it ASCII for portability
        /// reasons.
        /// </remarks>
        private unsafe string GetSheetId()
        {
            RuntimeChecks(true);
            LcOpSheetInfo* pNative = (LcOpSheetInfo*)GetHandle();
            GC.KeepAlive(this);
            // The native key is copied into a managed string, so the returned ID stays valid after
            // the sheet is released.
            var ret = new string(sheet_get_key(pNative));
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// The ID of this sheet, as it is to be saved to disk.
        /// </summary>
        public string Id
        {
            get
            {
                return GetSheetId();
            }
        }

        /// <summary>
        /// Gets the type of sheet that this item is associated with.
        /// </summary>
        private unsafe SheetType GetSheetType()
        {
            RuntimeChecks(true);
            LcOpSheetInfo* pNative = (LcOpSheetInfo*)GetHandle();
            GC.KeepAlive(this);
            var ret = sheet_get_type(pNative);
            GC.KeepAlive(this);
            // The native value is cast directly to SheetType, so it relies on the two enumerations
            // using the same numbering.
            return (SheetType)ret;
		}
        /// <summary>
        /// The type of sheet that this item is associated with.
        /// </summary>
        public SheetType SheetType
        {
            get
            {
                return GetSheetType();
            }
        }

        private unsafe InfoPropertyCategoryCollection GetPropertyCategoryVec()
        {
            RuntimeChecks(true);
            LcOpSheetInfo* pNative = (LcOpSheetInfo*)GetHandle();
            GC.KeepAlive(this);
            // The collection wraps native storage that this sheet still owns (eEXTERNAL) and
            // records this sheet as its parent. Because of that it is not freed separately.
            return InfoPropertyCategoryCollection.InternalCreator(
                (IntPtr)sheet_extended_properties(pNative),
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
        /// The filename of the thumbnail.
        /// </summary>
        /// <remarks>
        /// By default, this is an empty string, indicating that there is no
        /// thumbnail for the sheet.
        /// </remarks>
        private unsafe string GetThumbnailFilename()
        {
            RuntimeChecks(true);
            LcOpSheetInfo* pNative = (LcOpSheetInfo*)GetHandle();
            GC.KeepAlive(this);
            // The string is copied out of native memory. An empty result means the sheet has no
            // thumbnail.
            var ret = new string(sheet_get_image_name(pNative));
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// The filename of the thumbnail.
        /// </summary>
        public string Thumbnail
        {
            get
            {
                return GetThumbnailFilename();
            }
        }

        /// <summary>
        /// Reports whether the sheet is loaded and visible in the current model.
        /// </summary>
        private unsafe bool GetLoaded()
        {
            RuntimeChecks(true);
            LcOpSheetInfo* pNative = (LcOpSheetInfo*)GetHandle();
            GC.KeepAlive(this);
            var ret = sheet_is_loaded(pNative);
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// <c>True</c> if the sheet is loaded and visible in the current model.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                return GetLoaded();
            }
        }

        /// <summary>
        /// Guid of the currently loaded Nwd available for creating unique copies.
        /// </summary>
        public Guid SourceGuid
        {
            get
            {
                // GetSourceGuid comes from the other part of this class, so it is not shown here.
                // Unique copies are created with reference to this value.
                return GetSourceGuid();
            }
        }
    }
}
