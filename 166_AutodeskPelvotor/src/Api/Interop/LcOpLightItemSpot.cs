namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// A cone shaped spot light.
  /// </summary>
  public class LcOpLightItemSpot : LcOpLightItem
  {
    /// <summary>
    /// This is the constructor used by InternalFactory().
    /// Do not use outside of this class.
    /// </summary>
#if CODE_ANALYSIS
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
#endif
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    protected LcOpLightItemSpot ( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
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
      LcOpLightItemSpot handle = new LcOpLightItemSpot( ref reserved );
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

    internal unsafe global::LcOpLightItemSpot* GetNativePtr ()
    {
      global::LcOpLightItemSpot* __retval=(global::LcOpLightItemSpot*)GetHandle().ToPointer();
      System.GC.KeepAlive(this);
      return __retval;
      
    }
  }
}
