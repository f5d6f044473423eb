/*
 * Event arguments that wrap a native transform-changing event object and read its transform,
 * reversal flag, linear units, model and UI-source flag on each property access rather than
 * caching them. Every accessor calls GC.KeepAlive on the wrapper after the native call, so the
 * wrapper stays reachable until that call returns.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;

public class ModelTransformEventArgs : EventArgs
{
  private LcOpModelTransformChangingEvent m_evnt;

  public Transform3D Transform
  {
    get
    {
      Transform3D transform = this.m_evnt.GetTransform();
      GC.KeepAlive((object) this);
      return transform;
    }
  }

  public bool TransformReverses
  {
    [return: MarshalAs(UnmanagedType.U1)] get
    {
      bool transformReverses = this.m_evnt.GetTransformReverses();
      GC.KeepAlive((object) this);
      return transformReverses;
    }
  }

  public Units LinearUnits
  {
    get
    {
      Units linearUnits = this.m_evnt.GetLinearUnits();
      GC.KeepAlive((object) this);
      return linearUnits;
    }
  }

  public Model Model
  {
    get
    {
      Model model = this.m_evnt.GetModel();
      GC.KeepAlive((object) this);
      return model;
    }
  }

  public bool GetSourceIsUI
  {
    [return: MarshalAs(UnmanagedType.U1)] get
    {
      bool sourceIsUi = this.m_evnt.GetSourceIsUI();
      GC.KeepAlive((object) this);
      return sourceIsUi;
    }
  }

  /// <summary>
  /// AllowChange is write-only: the value goes straight to the native event and can't be read back
  /// through this class.
  /// </summary>
  public bool AllowChange
  {
    [param: MarshalAs(UnmanagedType.U1)] set
    {
      this.m_evnt.SetAllowChange(value);
      GC.KeepAlive((object) this);
    }
  }

  internal ModelTransformEventArgs(LcOpModelTransformChangingEvent evnt) => this.m_evnt = evnt;
}
