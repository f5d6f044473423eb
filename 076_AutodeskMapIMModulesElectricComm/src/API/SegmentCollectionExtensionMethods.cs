/*
 * Collects the FIDs of ducts and conductors reachable from a set of segments by reading the
 * relation tables EL_SEGMENT_DUCT, EL_DUCT_DUCT, EL_SEGMENT_CONDUCTOR and EL_DUCT_CONDUCTOR. The
 * extension overloads take the connection from the first segment and pass the segment FIDs on to
 * the connection-based overloads. When the conductor lookup is not limited to immediate
 * conductors, it reuses the full duct walk, so conductors in nested ducts are included. Results
 * come back as deferred LINQ sequences with duplicates removed.
 */
using JetBrains.Annotations;

using System.Collections.Generic;
using System.Linq;

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
  public static class SegmentCollectionExtensionMethods
  {
    public static IEnumerable<long> GetDuctsFID(this IEnumerable<ISegment> segments, bool onlyImmediateDucts)
    {
      // An empty sequence gives an empty result, because there is no segment to supply a
      // connection.
      var firstSegment = segments.FirstOrDefault();
      if(firstSegment == null)
      {
        return new long[0];
      }
      // The first segment's connection is used to look up every segment's FID.
      return GetDuctsFID(firstSegment.Connection, segments.Select(segment => segment.FID), onlyImmediateDucts);
    }

    public static IEnumerable<long> GetDuctsFID(TBConnection connection, IEnumerable<long> segmentsFID, bool onlyImmediateDucts)
    {
      if(!segmentsFID.Any())
      {
        return new long[0];
      }

      DBTable segmentDuct = new DBTable(connection, "EL_SEGMENT_DUCT");
      // GetRecords reads the FID_DUCT column from rows whose FID_SEGMENT is in the given set, and
      // column 0 of each record is that duct FID.
      IEnumerable<long> ductsFID = segmentDuct.GetRecords("FID_SEGMENT", segmentsFID, "FID_DUCT").Select(record => record.GetInt64(0).Value);

      if(!onlyImmediateDucts)
      {
        DBTable ductSubDuct = new DBTable(connection, "EL_DUCT_DUCT");
        var subDuctsColl = ductsFID;
        // Walks the nesting one level per pass: each pass finds ducts whose outer duct is in the
        // previous level, appends them, and stops once a level comes back empty. For example,
        // segment to duct 10, 10 holding 11 and 11 holding 12 gives passes {11}, {12} and {}, so
        // the result is {10, 11, 12}.
        while(subDuctsColl.Any())
        {
          subDuctsColl = ductSubDuct.GetRecords("FID_OUTER_DUCT", subDuctsColl, "FID_DUCT").Select(record => record.GetInt64(0).Value);
          ductsFID = ductsFID.Concat(subDuctsColl);
        }
      }
      // Distinct removes a duct reached through more than one segment or path.
      return ductsFID.Distinct();
    }

    public static IEnumerable<long> GetConductorsFID(this IEnumerable<ISegment> segments, bool onlyImmediateConductors)
    {
      var firstSegment = segments.FirstOrDefault();
      if(firstSegment == null)
      {
        return new long[0];
      }
      return GetConductorsFID(firstSegment.Connection, segments.Select(segment => segment.FID), onlyImmediateConductors);
    }

    public static IEnumerable<long> GetConductorsFID(TBConnection connection, IEnumerable<long> segmentsFID, bool onlyImmediateConductors)
    {
      DBTable segmentConductor = new DBTable(connection, SegmentConductor.FEATURE_CLASS_NAME);
      IEnumerable<long> conductorsFID = segmentConductor.GetRecords(SegmentConductor.ATTRIBUTE_FID_SEGMENT, segmentsFID, SegmentConductor.ATTRIBUTE_FID_CONDUCTOR).Select(record => record.GetInt64(0).Value);

      if(!onlyImmediateConductors)
      {
        // The full duct set, nested ducts included, is used so that conductors lying in sub-ducts
        // are also found.
        IEnumerable<long> ductsFID = GetDuctsFID(connection, segmentsFID, false);
        DBTable ductConductor = new DBTable(connection, "EL_DUCT_CONDUCTOR");
        IEnumerable<long> secondaryConductorsFID = ductConductor.GetRecords("FID_DUCT", ductsFID, "FID_CONDUCTOR").Select(record => record.GetInt64(0).Value);
        conductorsFID = conductorsFID.Concat(secondaryConductorsFID);
      }
      // A conductor that lies directly on a segment and also in one of its ducts appears only
      // once.
      return conductorsFID.Distinct();
    }
  }
}
