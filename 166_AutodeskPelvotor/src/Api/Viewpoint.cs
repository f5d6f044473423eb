/*
 * Exposes a native viewpoint's camera, clipping distances, speeds, render style, lighting, tool,
 * viewer, clip planes and a JSON camera form as properties and methods. Each member gets a new
 * LcNvViewPoint wrapper from GetViewPoint, which runs the handle check, turns this object's handle
 * into a raw pointer and wraps the native result with external ownership, and most members then
 * end with GC.KeepAlive so the object stays reachable while native data taken from it is in use.
 * Optional parts are tested with HasPart before use: camera-based members throw
 * InvalidOperationException without a camera part, the focal-distance-based extents and offsets
 * also require that part, and getters for speeds, focal distance, render style, world up,
 * lighting, tool and viewer throw NotSupportedException when it is missing. Reads pass true to
 * RuntimeChecks and writes pass false.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api
{
  public partial class Viewpoint : NativeHandle
  {
    /// <summary>
    /// The camera part is checked before GetCamera is reached, and each GetViewPoint call yields a
    /// fresh wrapper, so the check and the read use two separate wrappers.
    /// </summary>
    public Point3D Position
    {
      get
      {
        // Reads pass true to RuntimeChecks; the matching setter below passes false.
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var pos = (GetViewPoint().GetCamera().GetPosition());
        GC.KeepAlive(this);
        return pos;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetPosition(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Same camera-part guard and call pattern as Position.
    /// </summary>
    public double AspectRatio
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var ratio = (GetViewPoint().GetCamera().GetAspectRatio());
        GC.KeepAlive(this);
        return ratio;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetAspectRatio(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Same camera-part guard and call pattern as Position.
    /// </summary>
    public double HeightField
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var height = (GetViewPoint().GetCamera().GetHeightField());
        GC.KeepAlive(this);
        return height;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetHeightField(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Focal distance is checked before the camera, so a viewpoint lacking both reports
    /// "FocalDistance not set"; here a missing focal distance gives InvalidOperationException,
    /// while the FocalDistance getter gives NotSupportedException for the same part.
    /// </summary>
    public double VerticalExtentAtFocalDistance
    {
      get
      {
        RuntimeChecks(true);
        if (!HasFocalDistance)
          throw new InvalidOperationException("FocalDistance not set");
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        // Read from the viewpoint itself, not from its camera object.
        var extent = GetViewPoint().GetVerticalExtentAtFocalDistance();
        GC.KeepAlive(this);
        return extent;
      }
    }

    public double HorizontalExtentAtFocalDistance
    {
      get
      {
        RuntimeChecks(true);
        if (!HasFocalDistance)
          throw new InvalidOperationException("FocalDistance not set");
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var extent = GetViewPoint().GetHorizontalExtentAtFocalDistance();
        GC.KeepAlive(this);
        return extent;
      }
    }

    /// <summary>
    /// Sets both extents in one native call and needs both the focal-distance and camera parts.
    /// </summary>
    public void SetExtentsAtFocalDistance(double horizontal, double vertical)
    {
      RuntimeChecks(false);
      if (!HasFocalDistance)
        throw new InvalidOperationException("FocalDistance not set");
      // ReSharper disable once PossibleNullReferenceException
      if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
        throw new InvalidOperationException("Camera not set");
      GetViewPoint().SetExtentsAtFocalDistance(horizontal, vertical);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// A camera-level factor needing only the camera part, unlike UpOffsetAtFocalDistance, which
    /// also needs a focal distance.
    /// </summary>
    public double UpOffsetFactor
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var factor = GetViewPoint().GetCamera().GetUpOffsetFactor();
        GC.KeepAlive(this);
        return factor;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetUpOffsetFactor(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Camera-level counterpart of RightOffsetAtFocalDistance; only the camera part is required.
    /// </summary>
    public double RightOffsetFactor
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var factor = GetViewPoint().GetCamera().GetRightOffsetFactor();
        GC.KeepAlive(this);
        return factor;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetRightOffsetFactor(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Read and written on the viewpoint, not the camera, and both directions require the
    /// focal-distance and camera parts.
    /// </summary>
    public double UpOffsetAtFocalDistance
    {
      get
      {
        RuntimeChecks(true);
        if (!HasFocalDistance)
          throw new InvalidOperationException("FocalDistance not set");
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var factor = GetViewPoint().GetUpOffsetAtFocalDistance();
        GC.KeepAlive(this);
        return factor;
      }
      set
      {
        RuntimeChecks(false);
        if (!HasFocalDistance)
          throw new InvalidOperationException("FocalDistance not set");
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().SetUpOffsetAtFocalDistance(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Same two-part guard as UpOffsetAtFocalDistance.
    /// </summary>
    public double RightOffsetAtFocalDistance
    {
      get
      {
        RuntimeChecks(true);
        if (!HasFocalDistance)
          throw new InvalidOperationException("FocalDistance not set");
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var factor = GetViewPoint().GetRightOffsetAtFocalDistance();
        GC.KeepAlive(this);
        return factor;
      }
      set
      {
        RuntimeChecks(false);
        if (!HasFocalDistance)
          throw new InvalidOperationException("FocalDistance not set");
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().SetRightOffsetAtFocalDistance(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// No part check: the value is read and written directly on the viewpoint, separate from the
    /// camera's NearPlaneDistance.
    /// </summary>
    public double NearDistance
    {
      get
      {
        RuntimeChecks(true);
        var dist = GetViewPoint().GetNearDistance();
        GC.KeepAlive(this);
        return dist;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetNearDistance(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Paired with NearDistance; also has no part check.
    /// </summary>
    public ViewpointDistanceType NearDistanceType
    {
      get
      {
        RuntimeChecks(true);
        var type = GetViewPoint().GetNearDistanceType();
        GC.KeepAlive(this);
        return type;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetNearDistanceType(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// No part check, separate from the camera's FarPlaneDistance.
    /// </summary>
    public double FarDistance
    {
      get
      {
        RuntimeChecks(true);
        var dist = GetViewPoint().GetFarDistance();
        GC.KeepAlive(this);
        return dist;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetFarDistance(value);
        GC.KeepAlive(this);
      }
    }

    public ViewpointDistanceType FarDistanceType
    {
      get
      {
        RuntimeChecks(true);
        var type = GetViewPoint().GetFarDistanceType();
        GC.KeepAlive(this);
        return type;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetFarDistanceType(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Goes straight to the viewpoint with no part check, like the other non-camera scalars below.
    /// </summary>
    public ViewpointImageFit ImageFit
    {
      get
      {
        RuntimeChecks(true);
        var fit = GetViewPoint().GetImageFit();
        GC.KeepAlive(this);
        return fit;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetImageFit(value);
        GC.KeepAlive(this);
      }
    }

    public double HorizontalScale
    {
      get
      {
        RuntimeChecks(true);
        var scale = GetViewPoint().GetHorizontalScale();
        GC.KeepAlive(this);
        return scale;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetHorizontalScale(value);
        GC.KeepAlive(this);
      }
    }

    public double ApertureDiameter
    {
      get
      {
        RuntimeChecks(true);
        var dia = GetViewPoint().GetApertureDiameter();
        GC.KeepAlive(this);
        return dia;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetApertureDiameter(value);
        GC.KeepAlive(this);
      }
    }

    public double ShutterSpeed
    {
      get
      {
        RuntimeChecks(true);
        var speed = GetViewPoint().GetShutterSpeed();
        GC.KeepAlive(this);
        return speed;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetShutterSpeed(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Comes from the camera object, so the camera part is required, unlike NearDistance.
    /// </summary>
    public double NearPlaneDistance
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var dist = GetViewPoint().GetCamera().GetNear();
        GC.KeepAlive(this);
        return dist;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetNear(value);
      }
    }

    /// <summary>
    /// Camera-level far value, guarded by the camera part.
    /// </summary>
    public double FarPlaneDistance
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var dist = GetViewPoint().GetCamera().GetFar();
        GC.KeepAlive(this);
        return dist;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetFar(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Projection belongs to the camera, so the camera part is required.
    /// </summary>
    public ViewpointProjection Projection
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var proj = GetViewPoint().GetCamera().GetProjection();
        GC.KeepAlive(this);
        return proj;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetProjection(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Rotation belongs to the camera, so the camera part is required.
    /// </summary>
    public Rotation3D Rotation
    {
      get
      {
        RuntimeChecks(true);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        var rot = GetViewPoint().GetCamera().GetRotation();
        GC.KeepAlive(this);
        return rot;
      }
      set
      {
        RuntimeChecks(false);
        // ReSharper disable once PossibleNullReferenceException
        if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
          throw new InvalidOperationException("Camera not set");
        GetViewPoint().GetCamera().SetRotation(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Acts on the camera and requires the camera part; it passes false to RuntimeChecks like the
    /// setters.
    /// </summary>
    public void PointAt(Point3D to)
    {
      RuntimeChecks(false);
      // ReSharper disable once PossibleNullReferenceException
      if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
        throw new InvalidOperationException("Camera not set");
      GetViewPoint().GetCamera().PointAt(to);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Same guard as PointAt; the up vector is handed to the camera.
    /// </summary>
    public void AlignUp(Vector3D up)
    {
      RuntimeChecks(false);
      // ReSharper disable once PossibleNullReferenceException
      if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
        throw new InvalidOperationException("Camera not set");
      GetViewPoint().GetCamera().AlignUp(up);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The viewpoint's linear speed.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the linear speed does not exist.</exception>
    public double LinearSpeed
    {
      get
      {
        RuntimeChecks(true);
        // Reading without the part throws NotSupportedException; the setter below does not test
        // HasLinearSpeed before writing.
        if (!HasLinearSpeed)
          throw new NotSupportedException("Linear speed not set");
        var speed = GetViewPoint().GetLinearSpeed();
        GC.KeepAlive(this);
        return speed;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetLinearSpeed(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The viewpoint's angular speed.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the angular speed does not exist.</exception>
    public double AngularSpeed
    {
      get
      {
        RuntimeChecks(true);
        // Same pattern as LinearSpeed: only the getter tests the part.
        if (!HasAngularSpeed)
          throw new NotSupportedException("AngularSpeeed not set");
        var speed = GetViewPoint().GetAngularSpeed();
        GC.KeepAlive(this);
        return speed;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetAngularSpeed(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The viewpoint's focal distance.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the focal distance does not exist.</exception>
    public double FocalDistance
    {
      get
      {
        RuntimeChecks(true);
        // This getter throws NotSupportedException, whereas the focal-distance-based extents and
        // offsets throw InvalidOperationException for the same missing part.
        if (!HasFocalDistance)
          throw new NotSupportedException("FocalDistance not set");
        var dist = GetViewPoint().GetFocalDistance();
        GC.KeepAlive(this);
        return dist;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetFocalDistance(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The viewpoint's render style.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the render style does not exist.</exception>
    public ViewpointRenderStyle RenderStyle
    {
      get
      {
        RuntimeChecks(true);
        // Only the getter tests HasRenderStyle; the setter writes directly.
        if (!HasRenderStyle)
          throw new NotSupportedException("RenderStyle not set");
        var style = GetViewPoint().GetRenderStyle();
        GC.KeepAlive(this);
        return style;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetRenderStyle(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The viewpoint's world up vector.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the world up vector does not exist.</exception>
    public UnitVector3D WorldUpVector
    {
      get
      {
        RuntimeChecks(true);
        // Only the getter tests HasWorldUpVector.
        if (!HasWorldUpVector)
          throw new NotSupportedException("WorldUpVector not set");
        var vec = GetViewPoint().GetWorldUpVector();
        GC.KeepAlive(this);
        return vec;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetWorldUpVector(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Same camera guard as PointAt and AlignUp.
    /// </summary>
    public void AlignDirection(Vector3D direction)
    {
      RuntimeChecks(false);
      // ReSharper disable once PossibleNullReferenceException
      if (!GetViewPoint().HasPart(Interop.LcNvViewPointParts.eCAMERA))
        throw new InvalidOperationException("Camera not set");
      GetViewPoint().GetCamera().AlignDirection(direction);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The viewpoint's lighting configuration.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the lighting information does not exist.</exception>
    public ViewpointLighting Lighting
    {
      get
      {
        RuntimeChecks(true);
        // Only the getter tests HasLighting.
        if (!HasLighting)
          throw new NotSupportedException("Lighting not set");
        var light = GetViewPoint().GetLighting();
        GC.KeepAlive(this);
        return light;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetLighting(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The viewpoint's tool.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the tool does not exist.</exception>
    public Tool Tool
    {
      get
      {
        RuntimeChecks(true);
        // Only the getter tests HasTool.
        if (!HasTool)
          throw new NotSupportedException("Tool not set");
        var tool = GetViewPoint().GetTool();
        GC.KeepAlive(this);
        return tool;
      }
      set
      {
        RuntimeChecks(false);
        GetViewPoint().SetTool(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The viewer avatar of this Viewpoint.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the viewer does not exist.</exception>
    public string ViewerAvatar
    {
      // Unlike the speed and style setters, both directions here require the viewer part.
      get
      {
        RuntimeChecks(true);
        if (!HasViewer)
          throw new NotSupportedException("Viewer not set");
        var avatar = GetViewPoint().GetViewer().GetAvatar();
        GC.KeepAlive(this);
        return avatar;
      }
      set
      {
        RuntimeChecks(false);
        if (!HasViewer)
          throw new NotSupportedException("Viewer not set");
        // Writes go through EditViewer, while the getter reads through GetViewer.
        GetViewPoint().EditViewer().SetAvatar(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// The viewer camera mode of this Viewpoint.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the viewer does not exist.</exception>
    public CameraMode ViewerCameraMode
    {
      get
      {
        RuntimeChecks(true);
        if (!HasViewer)
          throw new NotSupportedException("Viewer not set");
        var mode = GetViewPoint().GetViewer().GetCameraMode();
        GC.KeepAlive(this);
        return mode;
      }
      set
      {
        RuntimeChecks(false);
        // Same viewer-part guard as the ViewerAvatar setter, writing through EditViewer.
        if (!HasViewer)
          throw new NotSupportedException("Viewer not set");
        GetViewPoint().EditViewer().SetCameraMode(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Whether the viewpoint has an angular speed.
    /// </summary>
    public bool HasAngularSpeed
    {
      // Each Has property queries one part flag through a fresh viewpoint wrapper and is what the
      // guarded getters test before reading.
      get
      {
        RuntimeChecks(true);
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eANGULAR_SPEED);
        GC.KeepAlive(this);
        return part;
      }
    }

    /// <summary>
    /// Whether the viewpoint has a linear speed.
    /// </summary>
    public bool HasLinearSpeed
    {
      get
      {
        RuntimeChecks(true);
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eLINEAR_SPEED);
        GC.KeepAlive(this);
        return part;
      }
    }

    /// <summary>
    /// Whether the viewpoint has a focal distance.
    /// </summary>
    public bool HasFocalDistance
    {
      get
      {
        RuntimeChecks(true);
        // Also guards the extent and offset members that work at the focal distance.
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eFOCAL_DISTANCE);
        GC.KeepAlive(this);
        return part;
      }
    }

    /// <summary>
    /// Whether the viewpoint has a world up vector.
    /// </summary>
    public bool HasWorldUpVector
    {
      get
      {
        RuntimeChecks(true);
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eWORLD_UP_VECTOR);
        GC.KeepAlive(this);
        return part;
      }
    }

    /// <summary>
    /// Whether the viewpoint has lighting information.
    /// </summary>
    public bool HasLighting
    {
      get
      {
        RuntimeChecks(true);
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eLIGHTING);
        GC.KeepAlive(this);
        return part;
      }
    }

    /// <summary>
    /// Whether the viewpoint has a render style.
    /// </summary>
    public bool HasRenderStyle
    {
      get
      {
        RuntimeChecks(true);
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eRENDER_STYLE);
        GC.KeepAlive(this);
        return part;
      }
    }

    /// <summary>
    /// Whether the viewpoint has a tool.
    /// </summary>
    public bool HasTool
    {
      get
      {
        RuntimeChecks(true);
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eTOOL);
        GC.KeepAlive(this);
        return part;
      }
    }

    /// <summary>
    /// Whether the viewpoint has a viewer.
    /// </summary>
    public bool HasViewer
    {
      get
      {
        RuntimeChecks(true);
        // Guards the viewer properties and ZoomBox.
        var part = GetViewPoint().HasPart(Interop.LcNvViewPointParts.eVIEWER);
        GC.KeepAlive(this);
        return part;
      }
    }

    #region ZoomBox

    /// <summary>
    /// A convenience method that attempts to ensure that the given bounding box is visible.
    /// </summary>
    /// <exception cref="NotSupportedException">Thrown when the viewer does not exist.</exception>
    /// <param name="box">The bounding box to ensure is visible.</param>
    public void ZoomBox(BoundingBox3D box)
    {
      // Requires the viewer part, not the camera part, before the box is handed to ViewAll.
      RuntimeChecks(false);
      if (!HasViewer)
        throw new NotSupportedException("Viewer not set");
      GetViewPoint().ViewAll(box);
      GC.KeepAlive(this);
    }

    #endregion

    #region JSON

    /// <summary>
    /// The document state applies the JSON to this viewpoint; a false result becomes
    /// ArgumentException naming cameraJson.
    /// </summary>
    public void SetCamera(string cameraJson)
    {
      RuntimeChecks(false);
      var state = DocumentObject.State;
      var point = GetViewPoint();
      // ReSharper disable once PossibleNullReferenceException
      if (!state.SetViewpointFromJsonAutodeskCommonCamera(cameraJson, point))
        throw new ArgumentException("Failed to set camera", nameof(cameraJson));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Same native call as SetCamera, but a failure is returned as false instead of thrown.
    /// </summary>
    public bool TrySetCamera(string cameraJson)
    {
      RuntimeChecks(false);
      var state = DocumentObject.State;
      bool ok;
      var point = GetViewPoint();
      // ReSharper disable once PossibleNullReferenceException
      ok = state.SetViewpointFromJsonAutodeskCommonCamera(cameraJson, point);
      GC.KeepAlive(this);
      return ok;
    }

    /// <summary>
    /// No direct RuntimeChecks call here; the check runs with true inside GetViewPoint.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    public string GetCamera()
    {
      Interop.LcNvViewPoint point;
      string cameraJson = null;
      var state = DocumentObject.State;
      point = GetViewPoint();
      // ReSharper disable once PossibleNullReferenceException
      state.GetViewpointAsJsonAutodeskCommonCamera(point, out cameraJson);
      GC.KeepAlive(this);
      return cameraJson;
    }

    #endregion

    #region Native glue (internal)

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Viewpoint(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle
      // ReSharper disable once UnusedMember.Global
      InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // The wrapper is built first and ownership taken before it is returned, since IsReadOnly is
      // derived from ownership.
      var wrapper = new Viewpoint(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override bool IsReadOnly => InternalIsReadOnlyByOwnership();

    internal unsafe LcOpAnonView* GetNativePtr()
    {
      // Converts the handle to the raw LcOpAnonView pointer used by the native calls below.
      var ptr = ((IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
      GC.KeepAlive(this);
      return (LcOpAnonView*)ptr;
    }

    /// <summary>
    /// The native result is wrapped with eWRAPPER ownership and this as the third argument, whereas
    /// GetViewPoint and GetClipPlaneSet wrap their results with eEXTERNAL ownership.
    /// </summary>
    public unsafe Viewpoint CreateCopy()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var ptr = ((IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
      GC.KeepAlive(this);
      return InternalCreator(new IntPtr(NativeFunctions.ulz((LcOpAnonView*)ptr)), Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER, this);
    }

    #endregion

    #region Clip planes

    private unsafe ClipPlaneSet GetClipPlaneSet()
    {
      // Runs the handle check with true before the handle is read.
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var ptr = ((IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
      GC.KeepAlive(this);
      return ClipPlaneSet.InternalCreator(new IntPtr(NativeFunctions.uly((LcOpAnonView*)ptr)), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Each read builds a new ClipPlaneSet wrapper through GetClipPlaneSet.
    /// </summary>
    public ClipPlaneSet ClipPlanes
    {
      get => GetClipPlaneSet();
      set => SetClipPlaneSet(value);
    }

    #endregion

    #region Native viewpoint

    /// <summary>
    /// Every call runs the handle check with true, even when the caller is a setter, and returns a
    /// new wrapper, so members that test a part and then read it create two wrappers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private unsafe Interop.LcNvViewPoint GetViewPoint()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var ptr = ((IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
      GC.KeepAlive(this);
      return Interop.LcNvViewPoint.InternalCreator(new IntPtr(NativeFunctions.ulx((LcOpAnonView*)ptr)), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Returns a fresh externally owned wrapper on each access, like every other caller of
    /// GetViewPoint.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Interop.LcNvViewPoint
      InternalViewpoint => GetViewPoint();

    #endregion
  }
}
