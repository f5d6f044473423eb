/*
 * Passes the viewer's stereo camera callback on to a View event. CalcStereoCamera puts the base
 * and stereo cameras into fresh Viewpoints that share the supplied viewpoint properties, raises
 * the event on the stored View, then copies the camera held by the event's StereoViewpoint back
 * into stereo_camera.
 */
using System;

namespace Autodesk.Pelvotor.Api
{
  using Autodesk.Pelvotor.Api.Interop;

  internal class StereoCameraInterface : LcOaViewerStereoCameraInterface
  {
    private View m_view;

    public StereoCameraInterface(View view)
    {
      m_view = view;
    }

    public override void CalcStereoCamera(LcNvCamera base_camera, ViewpointStereoProjection stereo_proj,
      LcNvViewPoint view_point_props, LcNvCamera stereo_camera)
    {
      Viewpoint viewpoint = new Viewpoint();
      // The object cast makes this a plain reference test; with null properties both viewpoints
      // differ only by camera.
      if ((object)view_point_props != null)
      {
        viewpoint.InternalViewpoint.CopyFrom(view_point_props);
      }
      viewpoint.InternalViewpoint.SetCamera(base_camera);

      Viewpoint stereo_viewpoint = new Viewpoint();
      if ((object)view_point_props != null)
      {
        stereo_viewpoint.InternalViewpoint.CopyFrom(view_point_props);
      }
      stereo_viewpoint.InternalViewpoint.SetCamera(stereo_camera);

      StereoViewpointCalculatedEventArgs e =
        new StereoViewpointCalculatedEventArgs(viewpoint, stereo_proj, stereo_viewpoint);

      m_view.RaiseStereoViewpointCalculated(e);
      // Whatever camera StereoViewpoint holds after the handlers run becomes the result.
      stereo_camera.SetValue(e.StereoViewpoint.InternalViewpoint.GetCamera());
      GC.KeepAlive(this);
    }
  }
}
