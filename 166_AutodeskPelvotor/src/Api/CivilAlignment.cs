/*
 * Wraps one native civil alignment object, supplied by the internal constructor, and forwards
 * every property and method to it, returning the native result unchanged. Each forwarding member
 * calls GC.KeepAlive on the wrapper after the native call, so the wrapper stays reachable until
 * that call has returned. Stations and distances pass through as doubles with no range checks on
 * this side.
 */
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#nullable disable
namespace Autodesk.Pelvotor.Api;

public class CivilAlignment
{
  private LcOpICivilAlignment m_alignment;

  public string Name
  {
    get
    {
      string name = this.m_alignment.GetName();
      GC.KeepAlive((object) this);
      return name;
    }
  }

  public double StartStation
  {
    get
    {
      double startStation = this.m_alignment.GetStartStation();
      GC.KeepAlive((object) this);
      return startStation;
    }
  }

  public double EndStation
  {
    get
    {
      double endStation = this.m_alignment.GetEndStation();
      GC.KeepAlive((object) this);
      return endStation;
    }
  }

  public double GetDistanceForStation(double station)
  {
    double distanceForStation = this.m_alignment.GetDistanceForStation(station);
    GC.KeepAlive((object) this);
    return distanceForStation;
  }

  public double GetNextMajorStation(double station)
  {
    double nextMajorStation = this.m_alignment.GetNextMajorStation(station);
    GC.KeepAlive((object) this);
    return nextMajorStation;
  }

  public double GetNextStation(double station, double stationDelta)
  {
    double nextStation = this.m_alignment.GetNextStation(station, stationDelta);
    GC.KeepAlive((object) this);
    return nextStation;
  }

  [SuppressMessage("Microsoft.Design", "CA1024", Justification = "This is heavy weight enough, so don't look like a simple value")]
  public int GetMajorStationDistance()
  {
    int stationDistance = this.m_alignment.GetMajorStationDistance();
    GC.KeepAlive((object) this);
    return stationDistance;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  [SuppressMessage("Microsoft.Design", "CA1021")]
  public bool GetPointForDistance(double distance, out Point3D position, out UnitVector3D direction)
  {
    // The out parameters are set, before the native call, to the same default point and (0, 1, 0)
    // direction objects that are passed to it, so callers get those instances back; the method
    // returns the bool that the native call returns.
    UnitVector3D unitVector3D = new UnitVector3D(0.0, 1.0, 0.0);
    Point3D point3D = new Point3D();
    position = point3D;
    direction = unitVector3D;
    bool pointForDistance = this.m_alignment.GetPointForDistance(distance, point3D, unitVector3D);
    GC.KeepAlive((object) this);
    return pointForDistance;
  }

  public string GetStationLabel(double station)
  {
    // label starts as null, and the method returns whatever MakeStationLabel leaves in its out
    // argument.
    string label = (string) null;
    this.m_alignment.MakeStationLabel(station, out label);
    GC.KeepAlive((object) this);
    return label;
  }

  internal CivilAlignment(LcOpICivilAlignment alignment) => this.m_alignment = alignment;
}
