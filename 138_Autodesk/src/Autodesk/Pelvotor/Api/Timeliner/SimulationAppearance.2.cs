/*
 * Exposes a native simulation appearance item's colour and transparency as read/write properties.
 * Each getter calls RuntimeChecks with true and each setter with false, then reads or writes the
 * native field through GetNativePtr. GC.KeepAlive after each access keeps this wrapper, and any
 * wrapped argument, reachable until the native access has finished.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  /// <summary>Contains the appearance settings, colour and transparency, applied to geometry during simulation playback.</summary>
  public  class SimulationAppearance : SavedItem
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected SimulationAppearance(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle r = new SimulationAppearance(ref reserved);
      NativeHandleImpl.GetOwnership(r);
      return r;
    }

    /// <summary> Indicate whether the api-object is read-only. </summary>
    public override bool IsReadOnly
    {
      get
      {
        // Read-only state is not fixed here; it follows from how this wrapper is owned.
        return InternalIsReadOnlyByOwnership();
      }
    }

    internal unsafe LcTlSimulationAppearanceItem* GetNativePtr()
    {
      return (LcTlSimulationAppearanceItem*)NativeHandleImpl.GetHandle(this).ToPointer();
    }

    private unsafe Color GetColor()
    {
      // Begin result marshalling 'LcTlSimulationAppearanceItem.color'.
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLColor3f* result = this.GetNativePtr()->color;
      // The returned Color wraps the native colour pointer with Onesided ownership and this
      // appearance as its parent.
      Color marshalledResult = Color.InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, this);
      GC.KeepAlive(this);
      // End result marshalling.
      return marshalledResult;
    }

    private unsafe void SetColor(Color color)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlSimulationAppearanceItem* thisPtr = this.GetNativePtr();
      // Null is rejected before the disposed check, so a null colour raises ArgumentNullException
      // rather than ArgumentException.
      if (color == null)
      {
        throw new System.ArgumentNullException("color", "Argument 'color' is null");
      }
      if ((Object)color != null && ((NativeHandle)color).IsDisposed)
      {
        throw new System.ArgumentException("Argument 'color' has been Disposed", "color");
      }
      LcLColor3f* nativeColor = (LcLColor3f*)NativeHandleImpl.GetHandle(color).ToPointer();
      // The native pointer of the given Color is stored, not a copy of its component values.
      thisPtr->color = nativeColor;
      // Begin memory management.
      GC.KeepAlive(color);
      GC.KeepAlive(this);
      // End memory management.
    }

    /// <summary> The colour of the material. </summary>
    public Color Color
    {
      get
      {
        return GetColor();
      }
      set
      {
        SetColor(value);
      }
    }

    private unsafe double GetTransparency()
    {
      // Begin result marshalling 'LcTlSimulationAppearanceItem.transparency'.
      NativeHandleImpl.RuntimeChecks(this, true);
      double result = this.GetNativePtr()->transparency;
      double marshalledResult = result;
      GC.KeepAlive(this);
      // End result marshalling.
      return marshalledResult;
    }

    private unsafe void SetTransparency(double transparency)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlSimulationAppearanceItem* thisPtr = this.GetNativePtr();
      // No range check is made, so any double value is written to the native field as given.
      thisPtr->transparency = transparency;
      // Begin memory management.
      GC.KeepAlive(transparency);
      GC.KeepAlive(this);
      // End memory management.
    }

    /// <summary> The transparency of the material. </summary>
    public double Transparency
    {
      get
      {
        return GetTransparency();
      }
      set
      {
        SetTransparency(value);
      }
    }

    internal static int GetSavedItemType()
    {
      // Returns the same fixed type code for every instance of this class.
      return 63;
    }
  }
}
