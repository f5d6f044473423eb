namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcOwUserInterfaceOptions : NativeHandle
  {
    /// <summary>
    /// Interal use only
    /// </summary>
    /// <param name="queue">Interal use only</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup( [MarshalAs(UnmanagedType.U1)] bool queue )
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOwUserInterfaceOptions should be supressed for eEXTERNAL");

      global::LcOwUserInterfaceOptions* ptr = (global::LcOwUserInterfaceOptions*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      if (null != ptr)
      {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);

        if (NativeHandleOwnership.eREF_COUNTED == own || NativeHandleOwnership.eWRAPPER == own)
        {
          if (queue)
          {
            global::LcOwUserInterfaceOptions* _free_tmp = (global::LcOwUserInterfaceOptions*)NativeHandleImpl.GetHandleFollowingView(this);
            System.GC.KeepAlive(this);

#if DEBUG
          NativeHandleImpl.PrintNativeRelease(NativeHandle.HandlesTracePid, "RELEASE", "LcOwUserInterfaceOptions", (IntPtr)_free_tmp);
#endif
            global::LcOwUserInterfaceOptions.DeleteIfNotReferenced(_free_tmp);
          }
          else
          {
            global::LcOwUserInterfaceOptions* _release_tmp = (global::LcOwUserInterfaceOptions*)NativeHandleImpl.GetHandleFollowingView(this);
            System.GC.KeepAlive(this);

            global::LcOwUserInterfaceOptions.Delete(_release_tmp);
          }
        }
        else if (NativeHandleOwnership.eWEAK_REFERENCE == own)
        {
          if (queue)
          {
            LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);

            if (null != weakRef)
            {
              NativeHandleImpl.SetWeakRef(this, 0L);
              weakRef->release();
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Interal use only
    /// /// </summary>
    /// <param name="init">Interal use only</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOwUserInterfaceOptions( ref NativeHandleInit init )
      : base(ref init)
    {
    }

    /// <summary>
    /// Interal use only
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory( ref NativeHandleInit reserved )
    {
      LcOwUserInterfaceOptions ret = new LcOwUserInterfaceOptions(ref reserved);
      NativeHandleImpl.GetOwnership(ret);  // Just jump-start it.
      return ret;
    }

    /// <summary>
    /// Internal use only
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Interal use only
    /// </summary>
    /// <param name="handleIn">Interal use only</param>
    /// <param name="ownership">Interal use only</param>
    /// <param name="parent">Interal use only</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static LcOwUserInterfaceOptions InternalCreator( IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
    {

      LcOwUserInterfaceOptions ret;
      global::LcOwUserInterfaceOptions* ptr = (global::LcOwUserInterfaceOptions*)handleIn.ToPointer();
      if (ptr == null) return null;
      NativeHandleInit init;
      init.NativePtr = (void*)ptr;
      init.Ownership = ownership;
      init.Source = parent;
      ret = new LcOwUserInterfaceOptions(ref init);

      NativeHandleImpl.GetOwnership(ret);  // Just jump-start it.
      return ret;
    }

    internal unsafe global::LcOwUserInterfaceOptions* GetNativePtr()
    {
      global::LcOwUserInterfaceOptions* ptr = (global::LcOwUserInterfaceOptions*)NativeHandleImpl.GetHandleFollowingView(this);
      System.GC.KeepAlive(this);

      return ptr;
    }

    #region Generated statics

    /// <summary>
    /// Initalises the static settings object for LcOwUserInterfaceOptions
    /// </summary>
    public static void Initialise()
    {
      global::LcOwUserInterfaceOptions.Initialise();
    }

    /// <summary>
    /// Terminates the static settings object for LcOwUserInterfaceOptions
    /// </summary>
    public static void Terminate()
    {
      global::LcOwUserInterfaceOptions.Terminate();
    }

    /// <summary>
    /// Returns the initialised state of the settings.
    /// </summary>
    /// <returns>True if initialised, false if not.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool IsInitialised()
    {
      bool retvalue = global::LcOwUserInterfaceOptions.IsInitialised();
      return retvalue;
    }

    /// <summary>
    /// Returns true if the info center features are enabled.
    /// </summary>
    /// <returns>True if info center features are enabled, false if not.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool InfoCenterEnabled()
    {
      bool retvalue = global::LcOwUserInterfaceOptions.GetInfoCenterEnabled();
      return retvalue;
    }

    /// <summary>
    /// Set the info center option.
    /// </summary>
    /// <param name="enabled">True to enable, fals to disable.</param>
    /// <returns>True if the value was changed, false if it was already set to this.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool SetInfoCenterEnabled([MarshalAs(UnmanagedType.U1)]bool enabled)
    {
      bool retvalue = global::LcOwUserInterfaceOptions.SetInfoCenterEnabled(enabled);
      GC.KeepAlive(enabled);
      return retvalue;
    }

    /// <summary>
    /// Returns TRUE if the application should show the home screen content on startup
    /// </summary>
    /// <returns>True if the app must show the home screen</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool ShowAppHomeOnStartup()
    {
      bool retvalue = global::LcOwUserInterfaceOptions.ShowAppHomeOnStartup();
      return retvalue;
    }

    /// <summary>
    /// Returns the active theme. 0 Means light theme, 1 means dark theme
    /// </summary>
    /// <returns>The theme type</returns>
    static public System.Int32 GetThemeType()
    {
      int retvalue = global::LcOwUserInterfaceOptions.GetThemeType();
      return retvalue;
    }

    /// <summary>
    /// Returns TRUE if UI scaling is enabled, FALSE otherwise.
    /// </summary>
    /// <returns>True if UI scaling is enabled.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool IsUIScalingEnabled()
    {
      bool retvalue = global::LcOwUserInterfaceOptions.IsUIScalingEnabled();
      return retvalue;
    }

    /// <summary>
    /// Returns true if tool tips are enabled, false otherwise.
    /// </summary>
    /// <returns>True if the tool tips are enabled.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool ToolTipsEnabled()
    {
      bool retvalue = global::LcOwUserInterfaceOptions.ToolTipsEnabled();
      return retvalue;
    }

    /// <summary>
    /// Returns true if tool tips show shortcut keys, false otherwise.
    /// </summary>
    /// <returns>True if tool tips show shortcuts, false if not.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool ToolTipsShowShortcuts()
    {
      bool retvalue = global::LcOwUserInterfaceOptions.ToolTipsShowShortcuts();
      return retvalue;
    }

    /// <summary>
    /// Returns true if the tool tips extended content is enabled.
    /// </summary>
    /// <returns>True if the tool tips extended content are enabled.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    static public bool ToolTipsExtendedContent()
    {
      bool retvalue = global::LcOwUserInterfaceOptions.ToolTipsExtendedContent();
      return retvalue;
    }

    /// <summary>
    /// The delay in milli-seconds before the tool tip appears.
    /// </summary>
    /// <returns>The delay before a tool tip appears.</returns>
    static public System.Int32 ToolTipDelay()
    {
      int retvalue = global::LcOwUserInterfaceOptions.ToolTipDelay();
      return retvalue;
    }

    /// <summary>
    /// The duration in milli-seconds a tool tip appears.
    /// </summary>
    /// <returns>The duration of a tool tip appears for.</returns>
    static public System.Int32 ToolTipDuration()
    {
      int retvalue = global::LcOwUserInterfaceOptions.ToolTipDuration();
      return retvalue;
    }

    /// <summary>
    /// The delay in milli-seconds a tool tip appears for.
    /// </summary>
    /// <returns>The delay in milli-seconds a tool tip appears for.</returns>
    static public System.Int32 ToolTipExtendedContentDelay()
    {
      int retvalue = global::LcOwUserInterfaceOptions.ToolTipExtendedContentDelay();
      return retvalue;
    }

    /// <summary>
    /// The duration in milli-seconds a tool tip appears for after it has been shown once (used
    /// when the tool tip has extended content).
    /// </summary>
    /// <returns>The duration in milli-seconds a tool tip appears for after it has been shown
    /// once.</returns>
    static public System.Int32 ToolTipDurationInView()
    {
      int retvalue = global::LcOwUserInterfaceOptions.ToolTipDurationInView();
      return retvalue;
    }
    #endregion

  }
}
