using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Takeoff;

/// <summary>
/// Contains project settings.
/// </summary>
public class TakeoffProjectSettings : NativeHandle
{
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected TakeoffProjectSettings(
        ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
        var instance = new TakeoffProjectSettings(ref reserved);
        NativeHandleImpl.GetOwnership(instance);
        return instance;
    }

    /// <summary>
    /// Indicates whether the instance has been marked read-only.
    /// - Returns false if the instance has local ownership.
    /// - Returns the const status of the deriving object if it has borrowed ownership
    /// - Returns the const status of the owning object if it has adopted ownership
    /// </summary>
    public override bool IsReadOnly
    {
        get
        {
            return InternalIsReadOnlyByOwnership();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe TakeoffProjectSettings InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
        var handle = (LcTkProjectSettings*)handleIn.ToPointer();
        if (handle == null)
        {
            return null;
        }

        var init = new NativeHandleInit(handle, ownership, parent);
        return (TakeoffProjectSettings)InternalFactory(ref init);
    }

    internal unsafe LcTkProjectSettings* GetNativePtr()
    {
        var result = (LcTkProjectSettings*)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return result;
    }

    private unsafe ConfigurationFileType GetConfigFileType()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        // The native result is cast straight to the enum, so any value native code returns outside
        // the defined members passes through unchecked.
        var result = (ConfigurationFileType)NativeMethods.TkProjectSettingsGetConfigFileType(GetNativePtr());
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// Gets the format for identifying a configurable item in an application.
    /// </summary>
    public ConfigurationFileType ConfigurationFileType => GetConfigFileType();

    private unsafe string GetCurrencySymbol()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        // The native character pointer is copied into a managed string before KeepAlive ends, so
        // the result does not depend on native memory afterwards.
        var result = new string(NativeMethods.TkProjectSettingsGetCurrencySymbol(GetNativePtr()));
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// The currency symbol used by the project.
    /// </summary>
    public string CurrencySymbol => GetCurrencySymbol();
}
