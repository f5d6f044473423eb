/*
 * Wraps a native test-issue external link and exposes its label, data, type and colour as
 * properties. Each string getter runs NativeHandleImpl.RuntimeChecks, passes the pointer from
 * GetNativePtr to an ApiOclTestIssueExternalLink function, and copies the result into a new
 * managed string. GC.KeepAlive holds the wrapper until that call returns. Instances come from
 * InternalCreator, which gives null for a null native pointer and otherwise builds the wrapper
 * through InternalFactory.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;


using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
  /// <summary>
  /// Clash test issue external hyperlink.
  /// </summary>
  public partial class ExternalLink : NativeHandle
  {
    #region NativeHandle stuff

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected ExternalLink(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
      ref NativeHandleInit reserved)
    {
      var result =
        new ExternalLink(ref reserved);

      // The ownership step runs before the new link is returned.
      NativeHandleImpl.GetOwnership(result);

      return result;
    }

    /// <summary>
    /// From NativeHandle
    /// </summary>
    public override bool IsReadOnly
    {
      // Writable or not according to the ownership given when the wrapper was created.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    /// <summary>
    /// Internal function.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe ExternalLink InternalCreator(
        System.IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
      global::LcOclTestIssueExternalLink* nativeHandle = (global::LcOclTestIssueExternalLink*)handleIn.ToPointer();
      // A null native link gives a null wrapper, not an exception, so callers must check the
      // result.
      if (nativeHandle == null)
        return null;

      var handleInit =
        new NativeHandleInit(
          nativeHandle,
          ownership,
          parent);

      // Goes through InternalFactory, so every link created here also gets the ownership step.
      return (ExternalLink)InternalFactory(
        ref handleInit);
    }
    #endregion NativeHandle stuff
    internal unsafe global::LcOclTestIssueExternalLink* GetNativePtr()
    {
      void* pvThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOclTestIssueExternalLink*)pvThis;
    }

    unsafe string GetLabel()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // new String copies the native label, so the returned string stays valid on its own.
      var r =new String(Autodesk.Pelvotor.Api.Interop.ApiOclTestIssueExternalLink.GetLabel(GetNativePtr()));
      System.GC.KeepAlive(this);
      return r;


    }

    /// <summary>
    /// Sets and gets the label associated with a hyperlink.
    /// </summary>
    public string Label
    {
      get { return GetLabel(); }
      set { SetLabel(value); }
    }

    unsafe string GetData()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      var r = new String(Autodesk.Pelvotor.Api.Interop.ApiOclTestIssueExternalLink.GetData(GetNativePtr()));
      System.GC.KeepAlive(this);
      return r;


    }

    /// <summary>
    /// Sets and gets the data for the hyperlink.
    /// </summary>
    public string Data
    {
      get { return GetData(); }
      set { SetData(value); }
    }

    /// <summary>
    /// This parameterless GetType hides Object.GetType inside the class; the Type getter calls it
    /// and receives the link's type string, not a System.Type.
    /// </summary>
    unsafe string GetType()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      var r = new String(Autodesk.Pelvotor.Api.Interop.ApiOclTestIssueExternalLink.GetLinkType(GetNativePtr()));
      System.GC.KeepAlive(this);
      return r;

    }

    /// <summary>
    /// Sets and gets the type associated with the hyperlink.
    /// </summary>
    public string Type
    {
      get { return GetType(); }
      set { SetType(value); }
    }

    /// <summary>
    /// Sets and gets the appearance color of the hyperlink.
    /// </summary>
    public Color Color
    {
      get { return GetColour(); }
      set { SetColour(value); }
    }
  }
}
