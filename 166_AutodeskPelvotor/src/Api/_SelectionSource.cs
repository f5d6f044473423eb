/*
 * Wraps a native selection-path object and lets callers resolve it against a document state into a
 * model item collection or a search. Creation and release follow the same path as Comment:
 * InternalCreator feeds InternalFactory, which copies externally owned objects and marks them
 * eWRAPPER. InternalCleanup then releases or destroys the object according to that mark and zeroes
 * the handle. The two Resolve overloads are reached through TryGetSelectedItems and TryGetSearch,
 * which pass a newly made target and return it only when Resolve returns true, otherwise null.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api
{
   using Autodesk.Pelvotor.Internal.ApiImplementation;

   public partial class SelectionSource : Autodesk.Pelvotor.Api.NativeHandle
   {
      /// <summary>
      /// Releases or destroys the native object according to its ownership, then clears the handle.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      protected override unsafe void InternalCleanup(System.Boolean queue)
      {
         // Queued cleanup must never see eEXTERNAL. InternalFactory converts that ownership to
         // eWRAPPER before the wrapper exists.
         if (queue && (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)))
            throw new System.InvalidOperationException("Internal error: !Api::SelectionSource should be supressed for eEXTERNAL");

         // A zero handle means cleanup already ran or the pointer was never set. Skipping native
         // calls then keeps a repeated cleanup harmless.
         if( System.IntPtr.Zero != Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this) ) {
            switch (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
               // Queued cleanup runs off the owning thread, so it only drops a reference and
               // leaves destruction to the native side; a reference-counted object is shared, so it
               // only drops a reference as well.
               if (queue || Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
                  LcOpFindSelectionPath* native__ = ((LcOpFindSelectionPath*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
                  Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpFindSelectionPath_AnyRef_Release( native__ );
               } else {
                  LcOpFindSelectionPath* native__ = ((LcOpFindSelectionPath*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
                  // A failed allocation in InternalFactory leaves a null pointer behind, so the
                  // destructor is called only for a real object.
                  if( null != native__ )
                     Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpFindSelectionPath_Destructor(native__, 1);
               }
               break;
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
               // On the queued path, the weak handle is detached from the wrapper and retired with
               // the async-safe call. On the direct path, CleanupAnyWeakRef does the work.
               // Ownership kinds without a case fall through with no native call.
               if (queue) {
                  LcUWeakReferenceHandle* handle__ = ((LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                  if( null != handle__ ) {
                     // Clearing before retiring means a second cleanup finds no weak handle and
                     // does not retire it twice.
                     Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0 );
                     Autodesk.Pelvotor.Api.Interop.ApiInterop.LcUWeakReferenceHandle_RetireInactiveHandle_AsyncSafe(handle__);
                  }
               } else
                  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
               break;
            }
         }

         // Zeroed for every ownership kind, so later calls see IntPtr.Zero and the check above
         // skips native work.
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
         System.GC.KeepAlive(this);
      }

      /// <summary>
      /// Used by InternalFactory.
      /// </summary>
      /// <param name="init">Object host</param>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
      protected SelectionSource(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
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
            // For an external object, a fixed-size block is allocated and the native copy
            // constructor fills it from reserved.NativePtr. The wrapper then owns the copy, not
            // the caller's object.
            if( Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == reserved.Ownership ) {
               LcOpFindSelectionPath* result__ = ((LcOpFindSelectionPath*)Autodesk.Pelvotor.Internal.ApiImplementation.ApiImplementationImports.AllocateBytes( 32ul, false ));
               LcOpFindSelectionPath* value__=null;
               bool success__ = false;
               // On a throw from the constructor, the finally block hands the allocation and
               // destructor to CxxCallUnwindDelDtor. A null allocation skips the constructor and
               // stores a null pointer.
               try { value__=((null!=result__)?Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpFindSelectionPath_Constructor(result__, ((LcOpFindSelectionPath*)reserved.NativePtr)):null); success__=true; }
               finally { if( !success__ ) Autodesk.Pelvotor.Internal.ApiImplementation.ApiImplementationImports.CxxCallUnwindDelDtor((delegate*<void*, void>)(&Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpFindSelectionPath_DestructorFn), (void*)result__); }
               reserved.NativePtr=(void*)value__;
               // Marking the copy eWRAPPER makes InternalCleanup destroy it on direct disposal and
               // only release a reference when queued.
               reserved.Ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER;
            }

            var result=new Autodesk.Pelvotor.Api.SelectionSource(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
            return result;
         }
      }

      /// <summary>
      /// Every instance reports read-only.
      /// </summary>
      public override System.Boolean IsReadOnly
      {
         get
         {
            return true;
         }
      }

      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public static Autodesk.Pelvotor.Api.SelectionSource InternalCreator(System.IntPtr     handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
      {
         unsafe {
            var native=(LcOpFindSelectionPath*)handleIn.ToPointer();
            // No wrapper is made for a null pointer, and the caller receives null.
            if( null == native ) return null;
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init=new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
            // The parent is stored as Source. Ownership reaches InternalFactory unchanged, so
            // eEXTERNAL pointers are copied there.
            init.NativePtr = (void*)native; init.Ownership = ownership; init.Source = parent;
            return (Autodesk.Pelvotor.Api.SelectionSource) Autodesk.Pelvotor.Api.SelectionSource.InternalFactory(ref init);
         }
      }

      /// <summary>
      /// Returns false for null, a non-SelectionSource argument or either side disposed, and true
      /// for the same instance or the same native pointer. Only two distinct live native objects
      /// are compared by the native equality operator.
      /// </summary>
      public override System.Boolean Equals(System.Object obj)
      {
         unsafe {
            if( null == obj ) return false;

            var other = obj as Autodesk.Pelvotor.Api.SelectionSource;
            if( null == (object)other ) return false;

            if( this.IsDisposed ) return false;
            if( other.IsDisposed ) {
               System.GC.KeepAlive(this);
               return false;
            }

            if( System.Object.ReferenceEquals(this, other) )
               return true;

            var otherNative=(LcOpFindSelectionPath*)((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(other)).ToPointer());
            if( this.GetNativePtr() == otherNative )
               return true;

            var result=Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpFindSelectionPath_EqualOperator(this.GetNativePtr(), otherNative);
            System.GC.KeepAlive(this);
            return result;
         }
      }

      /// <summary>
      /// Yields null once cleanup has zeroed the handle. The caller must keep the wrapper reachable
      /// for as long as it uses the pointer.
      /// </summary>
      internal unsafe LcOpFindSelectionPath* GetNativePtr()
      {
         var result=((LcOpFindSelectionPath*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
         System.GC.KeepAlive(this);
         return result;
      }

      public unsafe System.String GetRoot()
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
         var native__ = ((LcOpFindSelectionPath*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
         // The first 8 bytes of the native object are read as a 64-bit value and passed to
         // MarshalFromAscii, which builds the returned string.
         var value__ = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii( *(global::System.Int64*)native__ );
         System.GC.KeepAlive(this);
         return value__;
      }

      /// <summary>
      /// Used by TryGetSearch, which keeps the Search only when this returns true.
      /// </summary>
      internal unsafe bool Resolve(Autodesk.Pelvotor.Api.Interop.LcOpState state, Autodesk.Pelvotor.Api.Search spec)
      {
         // RuntimeChecks runs before the handle is read, so the native pointer is fetched only
         // after those checks pass.
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
         var self = ((LcOpFindSelectionPath*)(void*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
         System.GC.KeepAlive(this);
         // A disposed argument raises ArgumentException before any native call. A null argument is
         // allowed and reaches the native call as a null pointer.
         if( null != (object)state && state.IsDisposed ) throw new System.ArgumentException( "Argument 'state' has been Disposed", "state" );
         if( null != (object)spec  && spec. IsDisposed ) throw new System.ArgumentException( "Argument 'spec' has been Disposed", "spec" );

         var pState = ( state !=  null ) ? ((LcOpState*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(state)) : null;
         // The Search handle is passed to native code as an LcOpFindSpec pointer.
         var pSpec  = ( spec  !=  null ) ? ((LcOpFindSpec*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(spec)) : null;

         var result = Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpFindSelectionPath_Resolve( self, pState, pSpec );
         // The arguments and this wrapper are kept alive until after the native call, so no
         // finalizer can release their native objects while the call still uses the pointers.
         System.GC.KeepAlive(state);
         System.GC.KeepAlive(spec);
         System.GC.KeepAlive(this);
         return result;
      }

      /// <summary>
      /// Used by TryGetSelectedItems. It follows the same order as the Search overload, with the
      /// collection's handle passed as an LcOpSelection pointer.
      /// </summary>
      internal unsafe bool Resolve(Autodesk.Pelvotor.Api.Interop.LcOpState state, Autodesk.Pelvotor.Api.ModelItemCollection selection)
      {
         Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
         var self = ((LcOpFindSelectionPath*)(void*) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
         System.GC.KeepAlive(this);
         if( null != (object)state     && state.IsDisposed )     throw new System.ArgumentException( "Argument 'state' has been Disposed", "state" );
         if( null != (object)selection && selection.IsDisposed ) throw new System.ArgumentException( "Argument 'selection' has been Disposed", "selection" );

         var pState     = ( state     != null ) ? ((LcOpState     *)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(state))     : null;
         var pSelection = ( selection != null ) ? ((LcOpSelection *)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(selection)) : null;

         // The native overload is chosen by the LcOpSelection pointer type, so the same native
         // resolve entry fills a selection here instead of a find spec.
         var result = Autodesk.Pelvotor.Api.Interop.ApiInterop.LcOpFindSelectionPath_Resolve( self, pState, pSelection );
         System.GC.KeepAlive(state);
         System.GC.KeepAlive(selection);
         System.GC.KeepAlive(this);
         return result;
      }
   }
}
