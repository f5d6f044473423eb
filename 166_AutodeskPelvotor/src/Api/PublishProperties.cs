using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{

    /// <summary>
    /// An object-wrapper to encapsulate native Api implementation of Pelvotor::Api::PublishProperties.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class PublishProperties : NativeHandle
    {
// @cond INTERNAL
        // Construction and destruction

        /// <summary>
        /// Constructor used internally by Autodesk Pelvotor to create a wrapper
        /// for a native OMI Pelvotor::Api::PublishProperties.
        /// This is in support of a internal factory requirement.
        /// </summary>
        /// <remarks>
        /// NOT SUPPORTED FOR EXTERNAL DEVELOPER PRODUCTS.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected PublishProperties(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Factory method used internally by Autodesk Pelvotor to create type safe generics.
        /// It is the type-safe version of <see cref="NativeHandle.InternalFactory"/>
        /// </summary>
        /// <remarks>
        /// NOT SUPPORTED FOR EXTERNAL DEVELOPER PRODUCTS. 
        /// The members of this type sometimes produce unpredictable (and hard to diagnose)
        /// results when called from code not specifically embedded in Autodesk Pelvotor.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Wraps the native pointer as given with its ownership unchanged; no copy is made
            // here.
            PublishProperties rc = new PublishProperties(ref reserved);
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
                // Read-only status follows ownership, so setters may be refused on a wrapper that
                // does not own its object.
                return InternalIsReadOnlyByOwnership();
            }
        }

// @cond INTERNAL
        /// <summary>
        /// The creator function to be used to obtain unique wrapper objects for handle values.
        /// </summary>
        /// <remarks>
        /// NOT SUPPORTED FOR EXTERNAL DEVELOPER PRODUCTS.
        /// The members of this type sometimes produce unpredictable (and hard to diagnose)
        /// results when called from code not specifically embedded in Autodesk Pelvotor.
        /// </remarks>
        /// <param name="handleIn">The native handle to be wrapped.</param>
        /// <param name="ownership">The ownership model.</param>
        /// <param name="parent">Indicates the source parent if one exists.</param>
        /// <returns>A unique and correctly-typed wrapper object for <c>this</c> native handle.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe PublishProperties InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOaExPublishAttribute* inPtr = (LcOaExPublishAttribute*)handleIn.ToPointer();

            // A null native pointer yields a null wrapper.
            if (inPtr == null)
            {
                return null;
            }

            NativeHandleInit reserved;
            reserved.NativePtr = inPtr;
            reserved.Ownership = ownership;
            reserved.Source = parent;

            PublishProperties rc = new PublishProperties(ref reserved);
            NativeHandleImpl.GetOwnership(rc);
            return (PublishProperties)rc;
        }

// @endcond

       
// @cond INTERNAL
        /// <summary>
        /// Internal Use Only. 
        /// </summary>
        internal unsafe LcOaExPublishAttribute* GetNativePtr()
        {
            void* rc = (LcOaExPublishAttribute*) NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            return (LcOaExPublishAttribute*)rc;
        }
// @endcond
        /// <summary>
        /// PROPERTY: Gets or sets the Title.
        /// </summary>
        public String Title
        {
            get
            {
                return GetTitle();
            }
            set
            {
                SetTitle(value);
            }
        }

        /// <summary>
        /// PROPERTY: Gets or sets the Subject.
        /// </summary>
        public String Subject
        {
            get
            {
                return GetSubject();
            }
            set
            {
                SetSubject(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the Author.
        /// </summary>
        public String Author
        {
            get
            {
                return GetAuthor();
            }
            set
            {
                SetAuthor(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the Publisher.
        /// </summary>
        public String Publisher
        {
            get
            {
                return GetPublisher();
            }
            set
            {
                SetPublisher(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the PublishDate.
        /// </summary>
        public System.DateTime PublishDate
        {
            get
            {
                return GetPublishDate();
            }
            set
            {
                SetPublishDate(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets (but does not set) HasExpiryDate.
        /// </summary>
        public Boolean HasExpiryDate
        {
            // There is no setter; whether an expiry date exists is decided on the native side.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetHasExpiryDate();
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the ExpiryDate.
        /// </summary>
        public System.DateTime ExpiryDate
        {
            get
            {
                return GetExpiryDate();
            }
            set
            {
                SetExpiryDate(value);
            }
        }

        /// <summary>
        /// PROPERTY: Gets or sets the Copyright.
        /// </summary>
        public String Copyright
        {
            get
            {
                return GetCopyright();
            }
            set
            {
                SetCopyright(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the PublishedFor.
        /// </summary>
        public String PublishedFor
        {
            get
            {
                return GetPublishedFor();
            }
            set
            {
                SetPublishedFor(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the Comments.
        /// </summary>
        public String Comments
        {
            get
            {
                return GetComments();
            }
            set
            {
                SetComments(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the Keywords.
        /// </summary>
        public String Keywords
        {
            get
            {
                return GetKeywords();
            }
            set
            {
                SetKeywords(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets (but does not set) HasPassword.
        /// </summary>
        public Boolean HasPassword
        {
            // No setter; password presence can only be read.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetHasPassword();
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the flag for DisplayOnOpen.
        /// </summary>
        public Boolean DisplayOnOpen
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetDisplayOnOpen();
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                SetDisplayOnOpen(value);
            }
        }

        /// <summary>
        /// PROPERTY: Gets or sets the flag for DisplayAtPassword.
        /// </summary>
        public Boolean DisplayAtPassword
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetDisplayAtPassword();
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                SetDisplayAtPassword(value);
            }
        }

        /// <summary>
        /// PROPERTY: Gets HasBeenResaved.
        /// </summary>
        public Boolean HasBeenResaved
        {
            // Read-only state kept by the native object; only AllowResave can be set from here.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetHasBeenResaved();
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets the flag for AllowResave.
        /// </summary>
        public Boolean AllowResave
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetAllowResave();
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                SetAllowResave(value);
            }
        }


        /// <summary>
        /// PROPERTY: Gets or sets whether properties stored in other databases are embedded.
        /// </summary>
        public Boolean EmbedDatabaseProperties
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return GetEmbedDatabaseProperties();
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                SetEmbedDatabaseProperties(value);
            }
        }
    }
}
