using static NativeFunctions;
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// An object-wrapper to encapsulate native Api implementation of Pelvotor::Api::Hyperlink.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class Hyperlink : NativeHandle
    {
// @cond INTERNAL
        // Construction

        /// <summary>
        /// Constructor used internally by Pelvotor to create a wrapper
        /// for a native OMI Pelvotor::Api::Hyperlink.
        /// This is in support of a internal factory requirement.
        /// </summary>
        /// <remarks>
        /// Not supported for external projects.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected Hyperlink(ref NativeHandleInit init)
            : base(ref init)
        {
        }
// @endcond

        /// <summary>
        /// Constructs a Hyperlink object.
        /// </summary>
        /// <param name="name">The name (caption) of the Hyperlink object</param>
        /// <param name="uri">The uniform resource identifier (URI) of the Hyperlink object</param>
        public Hyperlink(String name, System.Uri uri)
            : this(name, uri.OriginalString)
        {
        }

        /// <summary>
        /// Returns a readable description of the hyperlink.
        /// </summary>
        /// <returns>A readable description of the hyperlink.</returns>
        /// <remarks>Do not use this string for comparison purposes.</remarks>
        /// <seealso cref="object.ToString"/>
        public override System.String ToString()
        {
            // A disposed wrapper has no native handle left to read, so a fixed text is returned
            // instead of touching memory.
            if (IsDisposed)
            {
                return "Disposed";
            }

            // Both parts are read through the native handle, so each read can throw if the wrapper
            // is in an invalid state.
            String urlString = this.GetURL();
            String formatString = this.GetName();

            const String displayString = "{0}: {1}";
            String rc = String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      displayString,
                                      formatString,
                                      urlString);
            // Keeps the wrapper reachable until both native reads have finished, so its finalizer
            // cannot free the handle mid-call.
            System.GC.KeepAlive(this);
            return rc;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Disposed wrappers all hash to zero, which stays consistent with Equals returning
            // false for them.
            if (IsDisposed)
            {
                return 0;
            }

            int nameHash = GetName().GetHashCode();

            // The hash combines URL and name with XOR, so two links with swapped name and URL text
            // hash alike; Equals still tells them apart.
            int hash = GetURL().GetHashCode() ^ nameHash;
            System.GC.KeepAlive(this);
            return hash;
        }

// @cond INTERNAL
        /// <summary>
        /// Do not use.
        /// The intended use of this method has been (re)moved.
        /// It is maintained for backward compatibility.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            // An externally owned handle is not ours to free, so a queued cleanup for it means the
            // ownership bookkeeping is broken.
            if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
            {
                throw new InvalidOperationException("Internal error: !Api::Hyperlink should be supressed for eEXTERNAL");
            }

            // Get the right pointer based on ownership
            void* nativePtr = (void*) NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            if (nativePtr != null)
            {
                // Owned and reference-counted handles release the native object; weak references
                // only release the weak-reference handle.
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (ownership == NativeHandleOwnership.eWRAPPER ||
                    ownership == NativeHandleOwnership.eREF_COUNTED)
                {
                    // A queued cleanup destroys the object outright, while a direct cleanup drops
                    // one reference and leaves destruction to the native count.
                    if (queue)
                    {
                        void* ptrToDelete = (LcOaURLDef*)NativeHandleImpl.GetHandle(this);
                        System.GC.KeepAlive(this);
                        Hyperlink_RAW_Destroy((LcOaURLDef*)ptrToDelete);
                    }
                    else
                    {
                        LcOaURLDef* thisPtr = (LcOaURLDef*) ((void*) NativeHandleImpl.GetHandle(this));
                        System.GC.KeepAlive(this);
                        if (thisPtr != null)
                        {
                            // Releases exactly one reference, the one this wrapper holds.
                            Hyperlink_UNREF(thisPtr, 1u);
                        }
                    }
                }
                else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* ptr = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (ptr != null)
                        {
                            // The weak-reference slot is cleared before the handle is destroyed so
                            // no later cleanup can destroy it twice.
                            NativeHandleImpl.SetWeakRef(this, (IntPtr)0);
                            WeakReferenceHandle_Destroy(ptr);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // The handle is cleared on every path, so the wrapper reads as disposed afterwards and
            // a second cleanup finds nothing to free.
            NativeHandleImpl.SetHandle(this, (IntPtr)0);
            System.GC.KeepAlive(this);
        }
// @endcond
      
// @cond INTERNAL
        /// <summary>
        /// Factory method used internally by Pelvotor to create type safe generics.
        /// It is the type-safe version of <see cref="NativeHandle.InternalFactory"/>
        /// </summary>
        /// <remarks>
        /// Not supported for external projects.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // An external pointer belongs to someone else, so the wrapper takes a private copy and
            // owns that instead.
            if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
            {
                // Allocates raw storage of 48 bytes (8 times 6) for the copy before constructing
                // into it.
                LcOaURLDef* urlCopy = 
                    (LcOaURLDef*) OverloadedNew(8*6, false);

                // Set only once construction returns; if the copy constructor throws, the flag
                // stays false and the finally block frees the raw storage.
                bool cExceptionRthrown = false;
                LcOaURLDef* nativePtr;
                try
                {
                    if (null != urlCopy)
                    {
                        nativePtr = Hyperlink_CopyConstruct(urlCopy, (LcOaURLDef*) reserved.NativePtr);
                        cExceptionRthrown = true;
                    }
                    else
                    {
                        // A failed allocation leaves a null native pointer in the wrapper rather
                        // than throwing here.
                        nativePtr = (LcOaURLDef*)0;
                        cExceptionRthrown = true;
                    }
                }
                finally
                {
                    if (!cExceptionRthrown)
                    {
                        ___CxxCallUnwindDelDtor(Hyperlink_Delete, urlCopy);
                    }

                }
                reserved.NativePtr = (void*)nativePtr;

                // The wrapper now owns the copy, so cleanup will destroy it.
                reserved.Ownership = NativeHandleOwnership.eWRAPPER;
            }
            Hyperlink rc = new Hyperlink(ref reserved);
            NativeHandleOwnership check = NativeHandleImpl.GetOwnership(rc);
            return rc;
        }
// @endcond

        /// <summary>
        /// Accessor for checking read-only status.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // A Hyperlink is always read-only; its name and URL cannot be changed through this
                // wrapper.
                return true;
            }
        }

// @cond INTERNAL
        /// <summary>
        /// The creator function to be used to obtain unique wrapper objects for handle values.
        /// </summary>
        /// <param name="handleIn">The native handle to be wrapped.</param>
        /// <param name="ownership">The ownership model.</param>
        /// <param name="parent">Indicates the source parent if one exists.</param>
        /// <returns>A unique and correctly-typed wrapper object for <c>this</c> native handle.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe Hyperlink InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOaURLDef* inPtr = (LcOaURLDef*)handleIn.ToPointer();

            // A null native pointer maps to a null wrapper, not an empty one.
            if (inPtr == null)
            {
                return null;
            }

            NativeHandleInit reserved;
            reserved.NativePtr = inPtr;
            reserved.Ownership = ownership;
            reserved.Source = parent;

            // always call the internal factory to ensure correct wrapping
            return (Hyperlink)InternalFactory(ref reserved);
        }
// @endcond

        /// <summary>
        /// Equivalence comparer.
        /// Will return truth if the two Hyperlink are the same. 
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override unsafe bool Equals(Object obj)
        {
            if (null == obj)
            {
                return false;
            }

            Hyperlink hyperlinkSource = obj as Hyperlink;
            if (hyperlinkSource == null)
            {
                return false;
            }
            // A disposed wrapper never equals anything, including itself.
            if (this.IsDisposed)
                return false;
            if (hyperlinkSource.IsDisposed)
            {
                System.GC.KeepAlive(this);
                return false;
            }

            // Same wrapper or same native pointer is equal without a native comparison.
            if (ReferenceEquals(this, hyperlinkSource))
            {
                return true;
            }

            LcOaURLDef* sourcePtr = (LcOaURLDef*) NativeHandleImpl.GetHandle(hyperlinkSource);

            if (GetNativePtr() == sourcePtr)
            {
                return true;
            }

            // Otherwise two distinct native objects are compared by their contents.
            bool rc = Hyperlink_Equals(GetNativePtr(), sourcePtr);
            System.GC.KeepAlive(this);
            return rc;
        }

// @cond INTERNAL
        /// <summary>
        /// Internal Use Only. 
        /// </summary>
        internal unsafe LcOaURLDef* GetNativePtr()
        {
            void* rc = ((LcOaURLDef*) NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            return (LcOaURLDef*)rc;
        }
// @endcond

        private unsafe String GetName()
        {
            // Fails before the raw read if the wrapper is disposed or otherwise unusable.
            NativeHandleImpl.RuntimeChecks(this, true);

            LcOaURLDef *pNative = (LcOaURLDef*) NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            // The name string pointer is stored in the first field of the native object and copied
            // into a managed string here.
            String rc = new String(*(char**) pNative);
            System.GC.KeepAlive(this);
            return rc;
        }

        /// <summary>
        /// PROPERTY: Name gets the name (caption).
        /// </summary>
        public String Name
        {
            get
            {
                return GetName();
            }
        }
        
        /// <summary>
        /// PROPERTY: URL gets the uniform resource identifier (URI).
        /// </summary>
        public String URL
        {
            get
            {
                return GetURL();
            }
        }

    }
}
