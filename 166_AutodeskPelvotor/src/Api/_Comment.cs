/*
 * Wraps a native comment object in a managed handle and controls how that object is created,
 * compared, read and released. InternalCreator puts a raw pointer into an init record and passes
 * it to InternalFactory, which copies externally owned objects so that the wrapper owns what it
 * holds. InternalCleanup later releases, destroys or retires the native object according to the
 * recorded ownership, then zeroes the handle. Members that touch the native pointer end with
 * GC.KeepAlive, so the wrapper is not finalized and cleaned up while its pointer is still in use.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api
{
   using Autodesk.Pelvotor.Internal.ApiImplementation;

   public partial class Comment : Autodesk.Pelvotor.Api.NativeHandle
   {
      /// <summary>
      /// Releases or destroys the native object according to its ownership, then clears the handle.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      protected override unsafe void InternalCleanup(System.Boolean queue)
      {
         // Only the queued path rejects eEXTERNAL. InternalFactory turns eEXTERNAL into eWRAPPER,
         // so a wrapper built through it never arrives here with that ownership.
         if (queue && (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)))
            throw new System.InvalidOperationException("Internal error: !Api::Comment should be supressed for eEXTERNAL");

         // A handle already zeroed by an earlier cleanup skips all native work, so a second
         // cleanup releases nothing twice.
         if( System.IntPtr.Zero != Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this) ) {
            switch (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
               // Ref-counted objects, and any object from the finalizer queue, only drop a reference;
               // direct disposal of a wrapper below destroys and frees the object.
               if (queue || Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
                  LcOpComment* native__ = ((LcOpComment*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
                  Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpComment_AnyRef_Release( native__ );
               } else {
                  LcOpComment* native__ = ((LcOpComment*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
                  // If the factory's allocation returned null, the stored pointer is null, and
                  // this check skips the destructor.
                  if( null != native__ )
                     Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpComment_Destructor(native__, 1);
               }
               break;
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
               // Queued cleanup retires the weak handle through the async-safe call, while direct
               // cleanup passes the work to CleanupAnyWeakRef. Ownership kinds not listed, such as
               // eEXTERNAL on the direct path, do no native work here.
               if (queue) {
                  LcUWeakReferenceHandle* handle__ = ((LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                  if( null != handle__ ) {
                     // The stored weak reference is cleared before it is retired, so a later
                     // cleanup finds null and does not retire the same handle again.
                     Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0 );
                     Autodesk.Pelvotor.Api.Interop.ApiInterop.LcUWeakReferenceHandle_RetireInactiveHandle_AsyncSafe(handle__);
                  }
               } else
                  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
               break;
            }
         }

         // The handle is zeroed for every ownership kind, and the zero test above relies on that.
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Used by InternalFactory.
      /// </summary>
      /// <param name="init">Object host</param>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
      protected Comment(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
         : base( ref init )
      {
      }

      /// <summary>
      /// Exposed as public to C# but hidden from IntelliSense
      /// </summary>
      /// <param name="reserved">Data</param>
      /// <returns>New hosted instance</returns>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
      public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
      {
         unsafe {
            // An externally owned object is copied into new storage so the wrapper holds an object
            // whose lifetime it controls. For any other ownership, the pointer is wrapped as
            // given.
            if( Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == reserved.Ownership ) {
               LcOpComment* result__ = ((LcOpComment*)Autodesk.Pelvotor.Internal.ApiImplementation.ApiImplementationImports.AllocateBytes( 40ul, false ));
               LcOpComment* value__=null;
               bool success__ = false;
               // If the copy constructor throws, the finally block passes the allocation and the
               // destructor function to CxxCallUnwindDelDtor. A null allocation skips construction
               // and leaves value__ null.
               try { value__=((null!=result__)?Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpComment_Constructor(result__, ((LcOpComment*)reserved.NativePtr)):null); success__=true; }
               finally { if( !success__ ) Autodesk.Pelvotor.Internal.ApiImplementation.ApiImplementationImports.CxxCallUnwindDelDtor((delegate*<void*, void>)(&Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpComment_DestructorFn), (void*)result__); }
               reserved.NativePtr=(void*)value__;
               // The copy now belongs to the wrapper, so InternalCleanup destroys it on direct
               // disposal or drops a reference when the cleanup is queued.
               reserved.Ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER;
            }

            var result=new Autodesk.Pelvotor.Api.Comment(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
            return result;
         }
      }

      /// <summary>
      /// Reports read-only for every instance.
      /// </summary>
      public override System.Boolean IsReadOnly
      {
         get
         {
            return true;
         }
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public static Autodesk.Pelvotor.Api.Comment InternalCreator(System.IntPtr     handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
      {
         unsafe {
            var native=(LcOpComment*)handleIn.ToPointer();
            // A null pointer yields null rather than a wrapper around nothing.
            if( null == native ) return null;
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init=new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
            // The parent becomes the Source of the new handle. The ownership flag goes on to
            // InternalFactory, where eEXTERNAL triggers the copy.
            init.NativePtr = (void*)native; init.Ownership = ownership; init.Source = parent;
            return (Autodesk.Pelvotor.Api.Comment) Autodesk.Pelvotor.Api.Comment.InternalFactory(ref init);
         }
      }

      /// <summary>
      /// Checks run in order: a null or non-Comment argument gives false, either side disposed
      /// gives false, and the same instance or the same native pointer gives true. Only distinct
      /// live native objects reach the native equality operator.
      /// </summary>
      public override System.Boolean Equals(System.Object obj)
      {
         unsafe {
            if( null == obj ) return false;

            var other = obj as Autodesk.Pelvotor.Api.Comment;
            if( null == (object)other ) return false;

            if( this.IsDisposed ) return false;
            if( other.IsDisposed ) {
               System.GC.KeepAlive(this);
               return false;
            }

            if( System.Object.ReferenceEquals(this, other) )
               return true;

            var otherNative=(LcOpComment*)((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(other)).ToPointer());
            if( this.GetNativePtr() == otherNative )
               return true;

            var result=Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpComment_EqualOperator(this.GetNativePtr(), otherNative);
            System.GC.KeepAlive(this);
            return result;
         }
      }

      /// <summary>
      /// Returns the current handle, which is null after cleanup. Callers must keep the wrapper
      /// alive themselves while they use the pointer.
      /// </summary>
      internal unsafe LcOpComment* GetNativePtr()
      {
         var result=((LcOpComment*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
         System.GC.KeepAlive(this);
         return result;
      }

      public string Body => GetBody();

      private unsafe System.String GetBody()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
         var native__ = ((LcOpComment*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
         // The first field of the native object is read as a pointer to a null-terminated UTF-16
         // string. Its characters are copied into a new managed string, so the result stays valid
         // after the wrapper is released.
         var value__ = new System.String( *(char**)native__ );
         System.GC.KeepAlive(this);
         return value__;
      }

      public Autodesk.Pelvotor.Api.CommentStatus Status
      {
         get
         {
            return GetStatus();
         }
      }

      public System.String Author
      {
         get
         {
            return GetUser();
         }
      }

      public System.DateTime CreationDate
      {
         get
         {
            return GetTime();
         }
      }

      public System.Int64 Id
      {
         get
         {
            return SwigGetId();
         }
      }
   }
}
