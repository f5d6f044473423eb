/*
 * Maps conductors to the records linked to them through the electric link tables, returning
 * identifier sequences. Each public method has two overloads: one takes IConductor objects, uses
 * the first conductor's Connection for all of them and passes their FIDs on; the other runs the
 * table lookups on a connection. Ducts can be read either directly from the duct-conductor table
 * or followed outward through duct-in-duct links. Segment lookup reuses the duct walk, while
 * cross-section lookup follows four separate conductor link tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API;

/// <summary>
/// Extension methods of Conductors collection.
/// </summary>
public static class ConductorCollectionExtensionMethods
{
    /// <summary>
    /// Gets the ducts for the conductors.
    /// </summary>
    /// <param name="conductors"> The conductors. </param>
    /// <param name="onlyImmediatDucts"> To get only immediate ducts? </param>
    /// <returns> Ducts </returns>
    public static IEnumerable<long> GetDuctsFID(
        [NotNull] this IEnumerable<IConductor> conductors,
        bool onlyImmediatDucts
    )
    {
        if (conductors == null)
        {
            throw new ArgumentNullException(nameof(conductors));
        }

        // Only the first conductor supplies the connection. An empty sequence, or one whose first
        // element is null, yields an empty array without touching the database.
        var conductor = conductors.FirstOrDefault();
        if (conductor == null)
        {
            return new long[0];
        }

        // The FID projection is deferred, so the conductors sequence is enumerated again by each
        // query that consumes it.
        return GetDuctsFID(
            conductor.Connection,
            conductors.Select(conductor => conductor.FID),
            onlyImmediatDucts
        );
    }

    /// <summary>
    /// Gets the ducts for the conductors.
    /// </summary>
    /// <param name="connection"> The datasource connection. </param>
    /// <param name="conductorsFID"> The conductors FID. </param>
    /// <param name="onlyImmediatDucts"> To get only immediate ducts? </param>
    /// <returns> Ducts </returns>
    public static IEnumerable<long> GetDuctsFID(
        [NotNull] TBConnection connection,
        [NotNull] IEnumerable<long> conductorsFID,
        bool onlyImmediatDucts
    )
    {
        if (connection == null)
        {
            throw new ArgumentNullException(nameof(connection));
        }

        if (conductorsFID == null)
        {
            throw new ArgumentNullException(nameof(conductorsFID));
        }

        // Returning early here skips every table query, including the outer-duct walk below.
        if (!conductorsFID.Any())
        {
            return new long[0];
        }

        var ductConductorTable = new DBTable(connection, "EL_DUCT_CONDUCTOR");
        // Reads the FID_DUCT column of each EL_DUCT_CONDUCTOR row whose FID_CONDUCTOR is in the
        // given set, giving the ducts that hold the conductors directly.
        IEnumerable<long> ductsFID = ductConductorTable
            .GetRecords(
                "FID_CONDUCTOR",
                conductorsFID,
                new string[] { "FID_DUCT" }
            )
            .Select(record => record.GetInt64(0, 0));
        // When outer ducts are wanted, each pass looks up the ducts that enclose the previous
        // pass's ducts. Every pass is appended to the result, and the loop stops when a pass finds
        // none. For example, conductor in duct 10, duct 10 inside 20, and 20 inside 30 gives
        // passes {20}, {30} and {}, so the result is 10, 20, 30.
        if (!onlyImmediatDucts)
        {
            var ductDuctTable = new DBTable(connection, "EL_DUCT_DUCT");
            var newDucts = ductsFID;
            // newDucts is a LINQ query, so Any() evaluates it to test whether the last pass found
            // anything.
            while (newDucts.Any())
            {
                newDucts = ductDuctTable
                    .GetRecords(
                        "FID_DUCT",
                        newDucts,
                        new string[] { "FID_OUTER_DUCT" }
                    )
                    .Select(record => record.GetInt64(0, 0));
                ductsFID = ductsFID.Concat(newDucts);
            }
        }

        // Distinct removes a duct reached more than once, such as one shared by several conductors
        // or found on two paths.
        return ductsFID.Distinct();
    }

    /// <summary>
    /// Gets the segments for the conductors.
    /// </summary>
    /// <param name="conductors"> The conductors. </param>
    /// <param name="onlyImmediateSegments"> To get only immediate segments? </param>
    /// <returns> Segments </returns>
    public static IEnumerable<long> GetSegmentsFID(
        [NotNull] this IEnumerable<IConductor> conductors,
        bool onlyImmediateSegments
    )
    {
        if (conductors == null)
        {
            throw new ArgumentNullException(nameof(conductors));
        }

        var conductor = conductors.FirstOrDefault();
        if (conductor == null)
        {
            return new long[0];
        }

        return GetSegmentsFID(
            conductor.Connection,
            conductors.Select(conductor => conductor.FID),
            onlyImmediateSegments
        );
    }

    /// <summary>
    /// Gets the segments for the conductors.
    /// </summary>
    /// <param name="connection"> The datasource connection. </param>
    /// <param name="conductorsFID"> The conductors FID. </param>
    /// <param name="onlyImmediateSegments"> To get only immediate segments? </param>
    /// <returns> Segments </returns>
    public static IEnumerable<long> GetSegmentsFID(
        [NotNull] TBConnection connection,
        [NotNull] IEnumerable<long> conductorsFID,
        bool onlyImmediateSegments
    )
    {
        if (connection == null)
        {
            throw new ArgumentNullException(nameof(connection));
        }

        if (conductorsFID == null)
        {
            throw new ArgumentNullException(nameof(conductorsFID));
        }

        // Unlike the duct lookup, there is no empty-input shortcut here, so the segment query runs
        // even with no FIDs.
        var segmentConductorTable = new DBTable(connection, "EL_SEGMENT_CONDUCTOR");
        IEnumerable<long> segmentsFID = segmentConductorTable
            .GetRecords(
                "FID_CONDUCTOR",
                conductorsFID,
                new string[] { "FID_SEGMENT" }
            )
            .Select(record => record.GetInt64(0, 0));

        // Segments holding the conductors directly are extended with segments that contain any
        // duct holding them, including enclosing ducts.
        if (!onlyImmediateSegments)
        {
            // Passing false makes the duct lookup follow the full outer-duct chain. An empty FID
            // set comes back as an empty array.
            IEnumerable<long> ductsFID = GetDuctsFID(connection, conductorsFID, false);

            var segmentDuctTable = new DBTable(connection, "EL_SEGMENT_DUCT");
            // Reads FID_SEGMENT from EL_SEGMENT_DUCT rows whose FID_DUCT is one of the collected
            // ducts.
            IEnumerable<long> segmentsDucts = segmentDuctTable
                .GetRecords(
                    "FID_DUCT",
                    ductsFID,
                    new string[] { "FID_SEGMENT" }
                )
                .Select(record => record.GetInt64(0, 0));
            segmentsFID = segmentsFID.Concat(segmentsDucts);
        }

        // A segment linked both directly and through a duct appears once.
        return segmentsFID.Distinct();
    }

    /// <summary>
    /// Gets the cross section conductors.
    /// </summary>
    /// <param name="conductors"> The conductors. </param>
    /// <returns> Cross section conductors </returns>
    public static IEnumerable<long> GetCrossSectionConductorsFID(
        [NotNull] this IEnumerable<IConductor> conductors
    )
    {
        if (conductors == null)
        {
            throw new ArgumentNullException(nameof(conductors));
        }

        var conductor = conductors.FirstOrDefault();
        if (conductor == null)
        {
            return new long[0];
        }

        return GetCrossSectionConductorsFID(
            conductor.Connection,
            conductors.Select(conductor => conductor.FID)
        );
    }

    /// <summary>
    /// Gets the cross section conductors for the conductors.
    /// </summary>
    /// <param name="connection"> The datasource connection. </param>
    /// <param name="conductorsFID"> The conductors FID. </param>
    /// <returns> Cross section conductors </returns>
    public static IEnumerable<long> GetCrossSectionConductorsFID(
        [NotNull] TBConnection connection,
        [NotNull] IEnumerable<long> conductorsFID
    )
    {
        if (connection == null)
        {
            throw new ArgumentNullException(nameof(connection));
        }

        if (conductorsFID == null)
        {
            throw new ArgumentNullException(nameof(conductorsFID));
        }

        // Cross-section conductors are found through the FID of each conductor link row. The same
        // pattern is repeated for segment, duct, pole and tower links, each time matching a
        // different EL_CS_CONDUCTOR column.
        var csConductorTable = new DBTable(connection, "EL_CS_CONDUCTOR");
        var segmentConductorTable = new DBTable(connection, "EL_SEGMENT_CONDUCTOR");

        // Selects the link rows' own FID, not the segment FID, because EL_CS_CONDUCTOR refers to
        // the link row through FID_SEGMENT_CONDUCTOR.
        var segmentsConductorsFID = segmentConductorTable
            .GetRecords("FID_CONDUCTOR", conductorsFID, new string[] { "FID" })
            .Select(r => r.GetInt64(0, 0));

        IEnumerable<long> crossSectionConductorsFID = csConductorTable
            .GetRecords("FID_SEGMENT_CONDUCTOR", segmentsConductorsFID, new string[] { "FID" })
            .Select(r => r.GetInt64(0, 0));

        var ductConductorTable = new DBTable(connection, "EL_DUCT_CONDUCTOR");

        var ductsConductorsFID = ductConductorTable
            .GetRecords("FID_CONDUCTOR", conductorsFID, new string[] { "FID" })
            .Select(r => r.GetInt64(0, 0));

        // Cross-section rows that reference duct-conductor link rows are appended to those found
        // through segment links.
        crossSectionConductorsFID = crossSectionConductorsFID.Concat(
            csConductorTable.GetRecords("FID_DUCT_CONDUCTOR", ductsConductorsFID, new string[] { "FID" }).Select(r => r.GetInt64(0, 0))
        );

        var poleConductorTable = new DBTable(connection, "EL_POLE_CONDUCTOR");
        var polesConductorsFID = poleConductorTable
            .GetRecords("FID_CONDUCTOR", conductorsFID, new string[] { "FID" })
            .Select(r => r.GetInt64(0, 0));

        // Pole-conductor link rows are matched through the FID_POLE_CONDUCTOR column.
        crossSectionConductorsFID = crossSectionConductorsFID.Concat(
            csConductorTable.GetRecords("FID_POLE_CONDUCTOR", polesConductorsFID, new string[] { "FID" }).Select(r => r.GetInt64(0, 0))
        );

        var towerConductorTable = new DBTable(connection, "EL_TOWER_CONDUCTOR");
        var towersConductorsFID = towerConductorTable
            .GetRecords("FID_CONDUCTOR", conductorsFID, new string[] { "FID" })
            .Select(r => r.GetInt64(0, 0));

        // Tower-conductor link rows are matched through the FID_TOWER_CONDUCTOR column, which
        // completes the four link kinds.
        crossSectionConductorsFID = crossSectionConductorsFID.Concat(
            csConductorTable
                .GetRecords("FID_TOWER_CONDUCTOR", towersConductorsFID, new string[] { "FID" })
                .Select(r => r.GetInt64(0, 0))
        );

        // Unlike the duct and segment lookups, no Distinct is applied, so the four partial results
        // are returned concatenated as they are.
        return crossSectionConductorsFID;
    }
}
