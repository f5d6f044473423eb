#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  ///  Represents and manipulates 4x4 3-space transformations.
  /// 
  /// Represents and manipulates 4x4 3-space transformations. The transformation is stored as an LcLMatrix3f, an LcLAffine3f, an LcLVec3f/ LcLMatrix3f pair or an LcLMatrix4f.
  /// </summary>
  public unsafe class LcLTransform3f:NativeHandle
  {
    /// <summary>
    /// Releases the native transform according to who owns it; queue is true on the deferred path
    /// and false on the immediate one.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    override protected void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // An external handle is never freed by this wrapper, so reaching the queued path with one is
      // an internal error and throws before anything is released.
      if ( queue && NativeHandleOwnership.eEXTERNAL ==  NativeHandleImpl.GetOwnership( this ) ) {
        throw new System.InvalidOperationException( "Internal error: !Api::Interop::LcLTransform3f should be supressed for eEXTERNAL" );
      }
      // Ownership is read once, before the switch, so every branch below acts on the same value.
      NativeHandleOwnership pisub1 = NativeHandleImpl.GetOwnership( this );
      // A null handle has nothing to free, but the handle is still reset to zero below.
      if ( null != (void*)NativeHandleImpl.GetHandle( this ) ) {
        if ( NativeHandleOwnership.eNONE != pisub1 ) {
          switch ( pisub1 ) {
            // External memory belongs to someone else and is left alone.
            case NativeHandleOwnership.eEXTERNAL:
              break;
            case NativeHandleOwnership.eOWNED:
            case NativeHandleOwnership.eOWNED_BY_OTHER:
              // On the queued path the native object is handed to a deferred delete rather than
              // freed on the current thread.
              if ( queue ) {
                NativeFunctions.LcLTransform3f_queue_delete( (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this ) );
              }
              else {
                Module1.delete( (void*)NativeHandleImpl.GetHandle( this ) );
              }
              break;
            // A weak reference owns only the reference record, never the transform itself.
            case NativeHandleOwnership.eWEAK_REFERENCE:
              if ( queue ) {
                LcUWeakReferenceHandle* pipsub2 = (LcUWeakReferenceHandle*)(void*)NativeHandleImpl.GetWeakRef( this );
                if ( null != pipsub2) {
                  // The stored weak reference is cleared before it is released, so a second
                  // cleanup finds null and cannot release it twice.
                  NativeHandleImpl.SetWeakRef( this, 0);
                  NativeFunctions.LcUWeakReferenceHandle_release( pipsub2 );
                }
              }
              else {
                NativeHandleImpl.CleanupAnyWeakRef( this );
              }
              break;
          }
        }
      }
      // The handle is always zeroed, whatever the ownership or branch taken, so later calls see
      // the wrapper as empty.
      IntPtr pisub2 = IntPtr.Zero;
      NativeHandleImpl.SetHandle( this, pisub2 );
      return;

    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcLTransform3f(ref NativeHandleInit init) : base(ref init) {}
    /// <summary>
    /// Factory used by the handle machinery to wrap an already prepared init record.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      LcLTransform3f newNativeHandle =  new LcLTransform3f(ref reserved);
      NativeHandleOwnership owner = NativeHandleImpl.GetOwnership( newNativeHandle );
      return newNativeHandle;
    }
    public override bool IsReadOnly {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return false;
      }
    }
    /// <summary>
    /// Wraps an existing native pointer with the given ownership and parent; a zero pointer gives
    /// null instead of an empty wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static LcLTransform3f InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
      global::LcLTransform3f* nativePtr = (global::LcLTransform3f*)handleIn.ToPointer();
      if ( null == nativePtr ) {
        return null;
      }
      NativeHandleInit reserved2;
      // The parent is kept as Source so the object owning the native memory can stay reachable
      // while this wrapper is in use.
      reserved2.NativePtr = (void*)nativePtr;
      reserved2.Ownership = ownership;
      reserved2.Source = parent;
      LcLTransform3f newNativeHandle =  new LcLTransform3f(ref reserved2);
      NativeHandleOwnership owner = NativeHandleImpl.GetOwnership( newNativeHandle );
      return newNativeHandle;
    }
    internal global::LcLTransform3f *GetNativePtr()
    {
      return (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
    }
    /// <summary>
    ///  Return true if m is the identity.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsIdentity()
    {
      // The flags word encodes the kind of transform: 0 means identity, so no stored matrix data
      // is consulted.
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      bool returnVal0 = (thisnative->flags == 0);
      return (bool)returnVal0;
    }
    /// <summary>
    ///  Return true if m is a translation only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsTranslation()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      // 16 is the translation-only kind that MakeTranslation sets; any other bit set makes this
      // false.
      bool returnVal1 = (thisnative->flags == unchecked((uint)16));
      return (bool)returnVal1;
    }
    /// <summary>
    ///  Return true if m is a rotation only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsRotation()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      // 1 is the rotation-only kind set by MakeRotation and SetValue(Rotation3D).
      bool returnVal2 = (thisnative->flags == unchecked((uint)1));
      return (bool)returnVal2;
    }
    /// <summary>
    ///  Return true if m is a uniform scale only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsUniformScale()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      // Only an exact flags value of 2 counts; a scale stored through MakeScale gets 7 and is
      // reported as linear, not as uniform scale.
      bool returnVal3 = (thisnative->flags == unchecked((uint)2));
      return (bool)returnVal3;
    }
    /// <summary>
    ///  Return true if m is a linear only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsLinear()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      // Linear means no bits outside 7 are set, so 0, 1, 2 and 7 all qualify while 16 or 23 do
      // not.
      bool returnVal4 = (0 == ((thisnative->flags) & unchecked((uint)~7)));
      return (bool)returnVal4;
    }
    /// <summary>
    ///  Return true if m is affine.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsAffine()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      // Affine means no bits outside 23 (16 | 7) are set; a full 4x4 kind (39, which includes 32)
      // fails.
      bool returnVal5 = (0 == ((thisnative->flags) & unchecked((uint)~23)));
      return (bool)returnVal5;
    }
    /// <summary>
    ///  Return true if the current transform is one that transforms Vec3fs and Points3fs differently.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsVecTransformed()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      bool returnVal6;
      // Every bit except the translation bit 16 counts, so identity and pure translation return
      // false and every other kind returns true.
      if ( 0 == ((thisnative->flags) & unchecked((uint)~16)) ) {
        returnVal6 = false;
      }
      else {
        returnVal6 = true;
      }
      return (bool)returnVal6;
    }
    
    /// <summary>
    ///  Set the value of the transform to equal that determined by the given LcLAffine3f matrix.
    /// </summary>
    /// <param name="affine"> A handle to an LcLAffine3f that represents an affine transformation.</param>
    public void SetValue (LcLAffine3f affine)
    {
      // The second argument is false for methods that change the transform and true for those that
      // only read it.
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLAffine3f *pitmp;
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)affine)) {
        throw new ArgumentNullException("affine", "Argument 'affine' is null");
      }
      if ((object)affine != null && affine.IsDisposed) {
        throw new ArgumentException("Argument 'affine' has been Disposed", "affine");
      }
      global::LcLAffine3f *affinenative = (global::LcLAffine3f*)(void*)NativeHandleImpl.GetHandle( affine );
      //-----
      thisnative->flags = unchecked((uint)23);
      // The linear field is viewed as an LcLAffine3f, which relies on the linear part being
      // followed directly by the translation in the same layout.
      pitmp = ( (global::LcLAffine3f*)&thisnative->linear );
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)pitmp, (global::LcLMatrix3f*)&affinenative->linear );
      // Assigning through the aliased pointer copies the translation into this transform's own
      // trans field.
      pitmp->trans = affinenative->trans;
      
      // Keeps this wrapper from being finalized, and its native memory freed, while the native
      // code above is still running.
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the transform to equal the product of a translation to the given and a rotation by the given rotation.
    /// </summary>
    /// <param name="rot"> A handle to an LcLRotation3f.</param>
    /// <param name="trans"> A handle to a Vector3D (LcLVec3f).</param>
    public void SetValue (Rotation3D rot, Vector3D trans)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)rot)) {
        throw new ArgumentNullException("rot", "Argument 'rot' is null");
      }
      if ((object)rot != null && rot.IsDisposed) {
        throw new ArgumentException("Argument 'rot' has been Disposed", "rot");
      }
      //-----
      if (((NativeHandle)null == (NativeHandle)trans)) {
        throw new ArgumentNullException("trans", "Argument 'trans' is null");
      }
      if ((object)trans != null && trans.IsDisposed) {
        throw new ArgumentException("Argument 'trans' has been Disposed", "trans");
      }
      //-----
      LcLVec3f *transnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( trans );
      LcLRotation3f *rotnative = (LcLRotation3f*)(void*)NativeHandleImpl.GetHandle( rot );
      //-----
      NativeFunctions.LcLTransform3f_setValue( (global::LcLTransform3f*)thisnative, rotnative, transnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal the given linear transform and translation.
    /// </summary>
    /// <param name="linear"> A handle to an LcLMatrix3f.</param>
    /// <param name="trans"> A handle to a Vector3D (LcLVec3f).</param>
    public void SetValue (LcLMatrix3f linear, Vector3D trans)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)linear)) {
        throw new ArgumentNullException("linear", "Argument 'linear' is null");
      }
      if ((object)linear != null && linear.IsDisposed) {
        throw new ArgumentException("Argument 'linear' has been Disposed", "linear");
      }
      //-----
      if (((NativeHandle)null == (NativeHandle)trans)) {
        throw new ArgumentNullException("trans", "Argument 'trans' is null");
      }
      if ((object)trans != null && trans.IsDisposed) {
        throw new ArgumentException("Argument 'trans' has been Disposed", "trans");
      }
      //-----
      global::LcLMatrix3f *linearnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( linear );
      LcLVec3f *transnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( trans );
      //-----
      thisnative->flags = unchecked((uint)23);
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)&thisnative->linear, (global::LcLMatrix3f*)linearnative );
      // Components are copied one by one, so later changes to trans do not affect this transform.
      thisnative->trans[0] = transnative->v[0];
      thisnative->trans[1] = transnative->v[1];
      thisnative->trans[2] = transnative->v[2];
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set transform to equal that represented by A.
    /// </summary>
    /// <param name="a"> A handle to an LcLMatrix4f.</param>
    public void SetValue (LcLMatrix4f a)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)a)) {
        throw new ArgumentNullException("a", "Argument 'a' is null");
      }
      if ((object)a != null && a.IsDisposed) {
        throw new ArgumentException("Argument 'a' has been Disposed", "a");
      }
      //-----
      global::LcLMatrix4f *anative = (global::LcLMatrix4f*)(void*)NativeHandleImpl.GetHandle( a );
      //-----
      thisnative->flags = unchecked((uint)39);
      NativeFunctions.LcLMatrix4f_MakeCopy( (global::LcLMatrix4f*)&thisnative->matrix4, anative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the transform to equal A.
    /// </summary>
    /// <param name="a"> A handle to an LcLMatrix3f.</param>
    public void SetValue (LcLMatrix3f a)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)a)) {
        throw new ArgumentNullException("a", "Argument 'a' is null");
      }
      if ((object)a != null && a.IsDisposed) {
        throw new ArgumentException("Argument 'a' has been Disposed", "a");
      }
      //-----
      global::LcLMatrix3f *anative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( a );
      //-----
      thisnative->flags = unchecked((uint)7);
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)&thisnative->linear, (global::LcLMatrix3f*)anative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set transform to represent the given rotation.
    /// 
    /// Set transform to represent the given rotation.
    /// </summary>
    /// <param name="r"> A handle to an LcLRotation3f.</param>
    public void SetValue (Rotation3D r)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)r)) {
        throw new ArgumentNullException("r", "Argument 'r' is null");
      }
      if ((object)r != null && r.IsDisposed) {
        throw new ArgumentException("Argument 'r' has been Disposed", "r");
      }
      //-----
      LcLRotation3f *rnative = (LcLRotation3f*)(void*)NativeHandleImpl.GetHandle( r );
      //-----
      thisnative->flags = unchecked((uint)1);
      // The rotation pointer is passed where a matrix is expected, so the rotation must share the
      // LcLMatrix3f layout.
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)&thisnative->linear, rnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal that of a.
    /// </summary>
    /// <param name="a"> A handle to an LcLTransform3f.</param>
    public void SetValue (LcLTransform3f a)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Copying is delegated to native code, which also carries over the source's flags.
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)a)) {
        throw new ArgumentNullException("a", "Argument 'a' is null");
      }
      if ((object)a != null && a.IsDisposed) {
        throw new ArgumentException("Argument 'a' has been Disposed", "a");
      }
      //-----
      global::LcLTransform3f *anative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( a );
      //-----
      NativeFunctions.LcLTransform3f_setValue( (global::LcLTransform3f*)thisnative, anative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal the rotation given.
    /// 
    /// Set the value of the transform to equal the rotation given.
    /// </summary>
    /// <param name="r"> A handle to an LcLRotation3f.</param>
    public void MakeRotation (Rotation3D r)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)r)) {
        throw new ArgumentNullException("r", "Argument 'r' is null");
      }
      if ((object)r != null && r.IsDisposed) {
        throw new ArgumentException("Argument 'r' has been Disposed", "r");
      }
      //-----
      LcLRotation3f *rnative = (LcLRotation3f*)(void*)NativeHandleImpl.GetHandle( r );
      //-----
      thisnative->flags = unchecked((uint)1);
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)&thisnative->linear, rnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal a translation.
    /// 
    /// Set the value of the transform to equal a translation.
    /// </summary>
    /// <param name="t"> A handle to a Vector3D (LcLVec3f).</param>
    public void MakeTranslation (Vector3D t)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)t)) {
        throw new ArgumentNullException("t", "Argument 't' is null");
      }
      if ((object)t != null && t.IsDisposed) {
        throw new ArgumentException("Argument 't' has been Disposed", "t");
      }
      //-----
      LcLVec3f *tnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( t );
      //-----
      thisnative->flags = unchecked((uint)16);
      thisnative->trans[0] = tnative->v[0];
      thisnative->trans[1] = tnative->v[1];
      thisnative->trans[2] = tnative->v[2];
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal a scale.
    /// </summary>
    /// <param name="v"> A handle to a Vector3D (LcLVec3f).</param>
    public void MakeScale (Vector3D v)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)v)) {
        throw new ArgumentNullException("v", "Argument 'v' is null");
      }
      if ((object)v != null && v.IsDisposed) {
        throw new ArgumentException("Argument 'v' has been Disposed", "v");
      }
      //-----
      LcLVec3f *vnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( v );
      //-----
      thisnative->flags = unchecked((uint)7);
      NativeFunctions.LcLMatrix3f_Diag( (global::LcLMatrix3f*)&thisnative->linear, vnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Extract the linear part of the transformation into M.
    /// </summary>
    /// <param name="m"> A handle to an LcLMatrix3f.</param>
    public void GetLinear (LcLMatrix3f m)
    {
      // Read-only method: checks run with true, and the transform itself is not changed.
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLMatrix3f *mnative;
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      mnative = (null);
      if ((NativeHandle)m != (NativeHandle)null) {
        mnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( m );
      }
      //-----
      if ( 0 != ((thisnative->flags) & unchecked((uint)32)) ) {
        NativeFunctions.LcLMatrix4f_dope( (global::LcLMatrix4f*)&thisnative->matrix4, mnative );
      }
      else {
        // Otherwise the linear part is fetched through native code, which handles kinds where the
        // linear field is not in use.
        global::LcLMatrix3f *container2 = NativeFunctions.LcLTransform3f_fetch_linear( thisnative );
        NativeFunctions.LcLMatrix3f_MakeCopy( mnative, (global::LcLMatrix3f*)container2 );
      }
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Factor the transform using the center of the world.
    /// </summary>
    /// <param name="world_center"> A handle to a Vector3D (LcLVec3f).</param>
    /// <param name="m"> A handle to an LcLComponentAffine3f.</param>
    public void Factor (Vector3D world_center, LcLComponentAffine3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)world_center)) {
        throw new ArgumentNullException("world_center", "Argument 'world_center' is null");
      }
      if ((object)world_center != null && world_center.IsDisposed) {
        throw new ArgumentException("Argument 'world_center' has been Disposed", "world_center");
      }
      // m is optional here; only a disposed m is rejected.
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      global::LcLComponentAffine3f *mnative;
      LcLVec3f *world_centernative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( world_center );
      mnative = (null);
      if ((NativeHandle)m != (NativeHandle)null) {
        mnative = (global::LcLComponentAffine3f*)(void*)NativeHandleImpl.GetHandle( m );
      }
      //-----
      NativeFunctions.LcLTransform3f_factor( (global::LcLTransform3f*)thisnative, world_centernative, mnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Factor the transform into the given component affine.
    /// </summary>
    /// <param name="m"> A handle to an LcLComponentAffine3f.</param>
    public void Factor (LcLComponentAffine3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      global::LcLComponentAffine3f *mnative = (null);
      if ((NativeHandle)m != (NativeHandle)null) {
        mnative = (global::LcLComponentAffine3f*)(void*)NativeHandleImpl.GetHandle( m );
      }
      //-----
      NativeFunctions.LcLTransform3f_factor( (global::LcLTransform3f*)thisnative, mnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Factor the transform into component pieces.
    /// 
    /// Factor the transform into scale, scale orientation, rotation and translation. A null argument is not returned.
    /// </summary>
    /// <param name="s"> A vector giving the scale.</param>
    /// <param name="so"> A Rotation3D giving the scale orientation.</param>
    /// <param name="r"> A Rotation3D giving the rotation.</param>
    /// <param name="t"> A vector giving the translation.</param>
    public void Factor (Vector3D s, Rotation3D so, Rotation3D r, Vector3D t)
    {
      // All four outputs are optional; a null argument receives nothing.
      NativeHandleImpl.RuntimeChecks(this, true);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if ((object)s != null && s.IsDisposed) {
        throw new ArgumentException("Argument 's' has been Disposed", "s");
      }
      if ((object)so != null && so.IsDisposed) {
        throw new ArgumentException("Argument 'so' has been Disposed", "so");
      }
      if ((object)r != null && r.IsDisposed) {
        throw new ArgumentException("Argument 'r' has been Disposed", "r");
      }
      if ((object)t != null && t.IsDisposed) {
        throw new ArgumentException("Argument 't' has been Disposed", "t");
      }
      LcLVec3f *snative;
      LcLRotation3f *sonative;
      LcLRotation3f *rnative;
      LcLVec3f *tnative;
      snative = (null);
      if ((NativeHandle)s != (NativeHandle)null) {
        snative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( s );
      }
      sonative = (null);
      if ((NativeHandle)so != (NativeHandle)null) {
        sonative = (LcLRotation3f*)(void*)NativeHandleImpl.GetHandle( so );
      }
      rnative = (null);
      if ((NativeHandle)r != (NativeHandle)null) {
        rnative = (LcLRotation3f*)(void*)NativeHandleImpl.GetHandle( r );
      }
      tnative = (null);
      if ((NativeHandle)t != (NativeHandle)null) {
        tnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( t );
      }
      //-----
      NativeFunctions.LcLTransform3f_factor( (global::LcLTransform3f*)thisnative, snative, sonative, rnative, tnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Factor the transform into component pieces.
    /// 
    /// Factor the transform into scale, scale orientation, rotation and translation given as matrices. A null argument is not returned.
    /// </summary>
    /// <param name="s"> A vector giving the scale.</param>
    /// <param name="so"> An LcLMatrix3f giving the scale orientation.</param>
    /// <param name="r"> An LcLMatrix3f giving the rotation.</param>
    /// <param name="t"> A vector giving the translation.</param>
    public void Factor (Vector3D s, LcLMatrix3f so, LcLMatrix3f r, Vector3D t)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if ((object)s != null && s.IsDisposed) {
        throw new ArgumentException("Argument 's' has been Disposed", "s");
      }
      if ((object)so != null && so.IsDisposed) {
        throw new ArgumentException("Argument 'so' has been Disposed", "so");
      }
      if ((object)r != null && r.IsDisposed) {
        throw new ArgumentException("Argument 'r' has been Disposed", "r");
      }
      if ((object)t != null && t.IsDisposed) {
        throw new ArgumentException("Argument 't' has been Disposed", "t");
      }
      LcLVec3f *snative;
      global::LcLMatrix3f *sonative;
      global::LcLMatrix3f *rnative;
      LcLVec3f *tnative;
      snative = (null);
      if ((NativeHandle)s != (NativeHandle)null) {
        snative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( s );
      }
      sonative = (null);
      if ((NativeHandle)so != (NativeHandle)null) {
        sonative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( so );
      }
      rnative = (null);
      if ((NativeHandle)r != (NativeHandle)null) {
        rnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( r );
      }
      tnative = (null);
      if ((NativeHandle)t != (NativeHandle)null) {
        tnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( t );
      }
      //-----
      NativeFunctions.LcLTransform3f_factor( (global::LcLTransform3f*)thisnative, snative, sonative, rnative, tnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Factor the transform into component pieces, including the perspective part.
    /// 
    /// Factor the transform into scale, scale orientation, rotation, translation and perspective part. A null argument is not returned.
    /// </summary>
    /// <param name="s"> A vector giving the scale.</param>
    /// <param name="so"> A Rotation3D giving the scale orientation.</param>
    /// <param name="r"> A Rotation3D giving the rotation.</param>
    /// <param name="t"> A vector giving the translation.</param>
    /// <param name="p"> An LcLMatrix4f giving the perspective part.</param>
    public void Factor (Vector3D s, Rotation3D so, Rotation3D r, Vector3D t, LcLMatrix4f p)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if ((object)s != null && s.IsDisposed) {
        throw new ArgumentException("Argument 's' has been Disposed", "s");
      }
      if ((object)so != null && so.IsDisposed) {
        throw new ArgumentException("Argument 'so' has been Disposed", "so");
      }
      if ((object)r != null && r.IsDisposed) {
        throw new ArgumentException("Argument 'r' has been Disposed", "r");
      }
      if ((object)t != null && t.IsDisposed) {
        throw new ArgumentException("Argument 't' has been Disposed", "t");
      }
      if ((object)p != null && p.IsDisposed) {
        throw new ArgumentException("Argument 'p' has been Disposed", "p");
      }
      LcLVec3f *snative;
      LcLRotation3f *sonative;
      LcLRotation3f *rnative;
      LcLVec3f *tnative;
      global::LcLMatrix4f *pnative;
      snative = (null);
      if ((NativeHandle)s != (NativeHandle)null) {
        snative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( s );
      }
      sonative = (null);
      if ((NativeHandle)so != (NativeHandle)null) {
        sonative = (LcLRotation3f*)(void*)NativeHandleImpl.GetHandle( so );
      }
      rnative = (null);
      if ((NativeHandle)r != (NativeHandle)null) {
        rnative = (LcLRotation3f*)(void*)NativeHandleImpl.GetHandle( r );
      }
      tnative = (null);
      if ((NativeHandle)t != (NativeHandle)null) {
        tnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( t );
      }
      pnative = (null);
      if ((NativeHandle)p != (NativeHandle)null) {
        pnative = (global::LcLMatrix4f*)(void*)NativeHandleImpl.GetHandle( p );
      }
      //-----
      NativeFunctions.LcLTransform3f_factor_perspective( thisnative, pnative );
      NativeFunctions.LcLTransform3f_factor( thisnative, snative, sonative, rnative, tnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Factor the transform into component pieces, including the perspective part.
    /// 
    /// Factor the transform into scale, scale orientation, rotation, translation and perspective part, given as matrices. A null argument is not returned.
    /// </summary>
    /// <param name="s"> A vector giving the scale.</param>
    /// <param name="so"> An LcLMatrix3f giving the scale orientation.</param>
    /// <param name="r"> An LcLMatrix3f giving the rotation.</param>
    /// <param name="t"> A vector giving the translation.</param>
    /// <param name="p"> An LcLMatrix4f giving the perspective part.</param>
    public void Factor (Vector3D s, LcLMatrix3f so, LcLMatrix3f r, Vector3D t, LcLMatrix4f p)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if ((object)s != null && s.IsDisposed) {
        throw new ArgumentException("Argument 's' has been Disposed", "s");
      }
      if ((object)so != null && so.IsDisposed) {
        throw new ArgumentException("Argument 'so' has been Disposed", "so");
      }
      if ((object)r != null && r.IsDisposed) {
        throw new ArgumentException("Argument 'r' has been Disposed", "r");
      }
      if ((object)t != null && t.IsDisposed) {
        throw new ArgumentException("Argument 't' has been Disposed", "t");
      }
      if ((object)p != null && p.IsDisposed) {
        throw new ArgumentException("Argument 'p' has been Disposed", "p");
      }
      LcLVec3f *snative;
      global::LcLMatrix3f *sonative;
      global::LcLMatrix3f *rnative;
      LcLVec3f *tnative;
      global::LcLMatrix4f *pnative;
      snative = (null);
      if ((NativeHandle)s != (NativeHandle)null) {
        snative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( s );
      }
      sonative = (null);
      if ((NativeHandle)so != (NativeHandle)null) {
        sonative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( so );
      }
      rnative = (null);
      if ((NativeHandle)r != (NativeHandle)null) {
        rnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( r );
      }
      tnative = (null);
      if ((NativeHandle)t != (NativeHandle)null) {
        tnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( t );
      }
      pnative = (null);
      if ((NativeHandle)p != (NativeHandle)null) {
        pnative = (global::LcLMatrix4f*)(void*)NativeHandleImpl.GetHandle( p );
      }
      //-----
      NativeFunctions.LcLTransform3f_factor_perspective( thisnative, pnative );
      NativeFunctions.LcLTransform3f_factor( thisnative, snative, sonative, rnative, tnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the right by the given linear transformation.
    /// </summary>
    /// <param name="m"> A handle to an LcLMatrix3f.</param>
    public void MultRight (LcLMatrix3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLMatrix3f *mnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_right_by_nontranslate1( (global::LcLTransform3f*)thisnative, mnative, unchecked((uint)7) );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the right by the given affine transformation.
    /// </summary>
    /// <param name="m"> A handle to an LcLAffine3f.</param>
    public void MultRight (LcLAffine3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLAffine3f *mnative = (global::LcLAffine3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_right_by_nontranslate2( (global::LcLTransform3f*)thisnative, mnative, unchecked((uint)23) );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the right by the given 4x4 matrix.
    /// </summary>
    /// <param name="m"> A handle to an LcLMatrix4f.</param>
    public void MultRight (LcLMatrix4f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLMatrix4f *mnative = (global::LcLMatrix4f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_right( (global::LcLTransform3f*)thisnative, mnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the right by the given transform.
    /// </summary>
    /// <param name="m"> A handle to an LcLTransform3f.</param>
    public void MultRight (LcLTransform3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLTransform3f *mnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_right( (global::LcLTransform3f*)thisnative, mnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Apply the given translation on the right of the transform.
    /// </summary>
    /// <param name="s"> A handle to a Vector3D (LcLVec3f).</param>
    public void TranslateRight (Vector3D s)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)s)) {
        throw new ArgumentNullException("s", "Argument 's' is null");
      }
      if ((object)s != null && s.IsDisposed) {
        throw new ArgumentException("Argument 's' has been Disposed", "s");
      }
      //-----
      LcLVec3f *snative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( s );
      //-----
      NativeFunctions.LcLTransform3f_translate_right( (global::LcLTransform3f*)thisnative, snative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the left by the given linear transformation.
    /// </summary>
    /// <param name="m"> A handle to an LcLMatrix3f.</param>
    public void MultLeft (LcLMatrix3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLMatrix3f *mnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_left_by_nontranslate1( (global::LcLTransform3f*)thisnative, mnative, unchecked((uint)7) );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the left by the given affine transformation.
    /// </summary>
    /// <param name="m"> A handle to an LcLAffine3f.</param>
    public void MultLeft (LcLAffine3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLAffine3f *mnative = (global::LcLAffine3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_left_by_nontranslate2( (global::LcLTransform3f*)thisnative, mnative, unchecked((uint)23) );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the left by the given 4x4 matrix.
    /// </summary>
    /// <param name="m"> A handle to an LcLMatrix4f.</param>
    public void MultLeft (LcLMatrix4f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLMatrix4f *mnative = (global::LcLMatrix4f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_left( (global::LcLTransform3f*)thisnative, mnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Multiply the transform on the left by the given transform.
    /// </summary>
    /// <param name="m"> A handle to an LcLTransform3f.</param>
    public void MultLeft (LcLTransform3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      global::LcLTransform3f *mnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      NativeFunctions.LcLTransform3f_mult_left( (global::LcLTransform3f*)thisnative, mnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Apply the given translation on the left of the transform.
    /// </summary>
    /// <param name="s"> A handle to a Vector3D (LcLVec3f).</param>
    public void TranslateLeft (Vector3D s)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)s)) {
        throw new ArgumentNullException("s", "Argument 's' is null");
      }
      if ((object)s != null && s.IsDisposed) {
        throw new ArgumentException("Argument 's' has been Disposed", "s");
      }
      //-----
      LcLVec3f *snative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( s );
      //-----
      NativeFunctions.LcLTransform3f_translate_left( (global::LcLTransform3f*)thisnative, snative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Invert the given transform -- return it in itself.
    /// </summary>
    public void Invert()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // The inverse replaces this transform in place; no new transform is returned.
      NativeFunctions.LcLTransform3f_invert_self( (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this ) );
      
      GC.KeepAlive(this);
    }
    
    /// <summary>
    ///  Return true if this transform and m are equivalent within the default tolerance, false otherwise.
    /// </summary>
    /// <param name="m"> A handle to an LcLTransform3f object.</param>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool Equals (LcLTransform3f m)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      bool returnVal0;
      global::LcLTransform3f *mnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      if (0 == NativeFunctions.LcLTransform3f_equals( (global::LcLTransform3f*)thisnative, mnative, NativeFunctions.GetDefaultTolerance() )) {
        returnVal0 = false;
      }
      else {
        returnVal0 = true;
      }
      return (bool)returnVal0;
    }
    /// <summary>
    ///  Return true if this transform and m are equivalent within tol, false otherwise.
    /// </summary>
    /// <param name="m"> A handle to an LcLTransform3f object.</param>
    /// <param name="tol"> A double.</param>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool Equals (LcLTransform3f m, double tol)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)m)) {
        throw new ArgumentNullException("m", "Argument 'm' is null");
      }
      if ((object)m != null && m.IsDisposed) {
        throw new ArgumentException("Argument 'm' has been Disposed", "m");
      }
      //-----
      bool returnVal1;
      global::LcLTransform3f *mnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( m );
      //-----
      if (0 == NativeFunctions.LcLTransform3f_equals( (global::LcLTransform3f*)thisnative, mnative, (double)tol )) {
        returnVal1 = false;
      }
      else {
        returnVal1 = true;
      }
      return (bool)returnVal1;
    }
    
    /// <summary>
    ///  Set the value of the transform to equal that determined by the given LcLAffine3f matrix.
    /// </summary>
    /// <param name="affine"> A handle to an LcLAffine3f that represents an affine transformation.</param>
    public void MakeAffine (LcLAffine3f affine)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLAffine3f *pitmp;
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)affine)) {
        throw new ArgumentNullException("affine", "Argument 'affine' is null");
      }
      if ((object)affine != null && affine.IsDisposed) {
        throw new ArgumentException("Argument 'affine' has been Disposed", "affine");
      }
      global::LcLAffine3f *affinenative = (global::LcLAffine3f*)(void*)NativeHandleImpl.GetHandle( affine );
      //-----
      thisnative->flags = unchecked((uint)23);
      pitmp = ( (global::LcLAffine3f*)&thisnative->linear );
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)pitmp, (global::LcLMatrix3f*)&affinenative->linear );
      pitmp->trans = affinenative->trans;
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal that of a given linear transform and translation.
    /// 
    /// Set the value of the transform to equal that of a given linear transform and translation.
    /// </summary>
    /// <param name="linear"> A handle to an LcLMatrix3f.</param>
    /// <param name="trans"> A handle to a Vector3D (LcLVec3f).</param>
    public void MakeAffine (LcLMatrix3f linear, Vector3D trans)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)linear)) {
        throw new ArgumentNullException("linear", "Argument 'linear' is null");
      }
      if ((object)linear != null && linear.IsDisposed) {
        throw new ArgumentException("Argument 'linear' has been Disposed", "linear");
      }
      //-----
      if (((NativeHandle)null == (NativeHandle)trans)) {
        throw new ArgumentNullException("trans", "Argument 'trans' is null");
      }
      if ((object)trans != null && trans.IsDisposed) {
        throw new ArgumentException("Argument 'trans' has been Disposed", "trans");
      }
      //-----
      global::LcLMatrix3f *linearnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( linear );
      LcLVec3f *transnative = (LcLVec3f*)(void*)NativeHandleImpl.GetHandle( trans );
      //-----
      thisnative->flags = unchecked((uint)23);
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)&thisnative->linear, (global::LcLMatrix3f*)linearnative );
      thisnative->trans[0] = transnative->v[0];
      thisnative->trans[1] = transnative->v[1];
      thisnative->trans[2] = transnative->v[2];
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal the given LcLMatrix3f.
    /// 
    /// Set the value of the transform to equal the given LcLMatrix3f.
    /// </summary>
    /// <param name="linear"> A handle to an LcLMatrix3f.</param>
    public void MakeLinear (LcLMatrix3f linear)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcLTransform3f *thisnative = (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this );
      //-----
      if (((NativeHandle)null == (NativeHandle)linear)) {
        throw new ArgumentNullException("linear", "Argument 'linear' is null");
      }
      if ((object)linear != null && linear.IsDisposed) {
        throw new ArgumentException("Argument 'linear' has been Disposed", "linear");
      }
      //-----
      global::LcLMatrix3f *linearnative = (global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle( linear );
      //-----
      thisnative->flags = unchecked((uint)7);
      NativeFunctions.LcLMatrix3f_MakeCopy( (global::LcLMatrix3f*)&thisnative->linear, (global::LcLMatrix3f*)linearnative );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Set the value of the transform to equal the identity.
    /// 
    /// Set the value of the transform to equal the identity.
    /// </summary>
    public void MakeIdentity()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void *thisnative = (void*)NativeHandleImpl.GetHandle( this );
      //-----
      ((global::LcLTransform3f*)thisnative)->flags = 0;
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Evaluate the transform using the default tolerance.
    /// </summary>
    public void Evaluate()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Evaluation runs in native code and may change the transform, so checks are done as for a
      // writer.
      NativeFunctions.LcLTransform3f_eval( (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this ), NativeFunctions.GetDefaultTolerance() );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Evaluate the transform within tol.
    /// 
    /// Evaluate the transform within tol.
    /// </summary>
    public void Evaluate(double tol)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeFunctions.LcLTransform3f_eval( (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this ), (double)tol );
      
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  Return the determinant of the linear portion of the transform.
    /// 
    /// Return the determinant of the linear portion of the transform.
    /// </summary>
    public double Determinant()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The determinant comes only from the linear portion, so translation does not affect it.
      return NativeFunctions.LcLTransform3f_det( (global::LcLTransform3f*)(void*)NativeHandleImpl.GetHandle( this ) );
      
    }
  }
}
