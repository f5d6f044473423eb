namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// A directional light, simulating light from a single, constant direction.
  /// </summary>
  public class LcOpLightItemDistant : LcOpLightItem
  {
    /// <summary>
    /// This is the constructor used by InternalFactory().
    /// Do not use outside of this class.
    /// </summary>
#if CODE_ANALYSIS
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
#endif
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    protected LcOpLightItemDistant ( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
    {

    }
    /// <summary>
    /// This is used by the managed wrapper factory framework, you should not invoke 
    /// this function yourself, create a managed wrapper via the managed wrapper 
    /// constructor instead.
    /// </summary>
    /// <param name="reserved">Internal use only</param>
#if CODE_ANALYSIS
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
#endif
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    public static NativeHandle InternalFactory ( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
    {
      LcOpLightItemDistant handle = new LcOpLightItemDistant( ref reserved );
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( handle );
      return handle;
    }

    /// <summary>
    /// This Item is never read-only, always writable.
    /// </summary>
    public override bool IsReadOnly
    {

      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        
        return false;
        
      }
    }

    internal unsafe global::LcOpLightItemDistant* GetNativePtr ()
    {
      global::LcOpLightItemDistant* __retval=(global::LcOpLightItemDistant*)GetHandle().ToPointer();
      System.GC.KeepAlive(this);
      return __retval;
      
    }

    /// <summary>
    /// Set the direction of the light.
    /// </summary>
    /// <param name="direction">direction</param>
    public unsafe void SetDirection (Vector3D direction )
    {
      RuntimeChecks();
      global::LcOpLightItemDistant* thisPtr=(global::LcOpLightItemDistant*)this.GetHandle().ToPointer();
      System.GC.KeepAlive(this);

      if (null==(object)direction)
        throw new System.ArgumentNullException("direction", "Argument 'direction' is null");
      if (null!=(object)direction && direction.IsDisposed)
        throw new System.ArgumentException("Argument 'direction' has been Disposed", "direction");
      global::LcLVec3f* _direction=(global::LcLVec3f*)direction.GetHandle().ToPointer();

      UnsafeNativeMethods.LcOpLightItemDistant_SetDirection( thisPtr, _direction );
      System.GC.KeepAlive(direction);
      System.GC.KeepAlive(this);

    }
  }
}
