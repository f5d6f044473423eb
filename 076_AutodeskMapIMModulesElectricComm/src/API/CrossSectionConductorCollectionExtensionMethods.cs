using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
	/// <summary>
	/// Extension methods for query special CrossSectionConductor collection relations
	/// </summary>
	public static class CrossSectionConductorCollectionExtensionMethods
	{
		/// <summary>
		/// Gets the collection of feature ids the given list of CrossSectionConductor points to
		/// </summary>
		/// <param name="crossSectionConductors">CrossSectionConductor items</param>
		/// <returns>Collection of conductor feature ids</returns>
		public static IEnumerable<long> GetConductorsFID(this IEnumerable<CrossSectionConductor> crossSectionConductors)
		{
			// Enumerates the input more than once (Any, First, Select), so a lazily built sequence
			// is evaluated again each time. An empty input returns an empty array without
			// querying.
			if (!crossSectionConductors.Any())
				return new long[0];
			// The connection of the first item is used for every item, so all items are expected
			// to share one connection.
			return GetConductorsFID(crossSectionConductors.First().Connection, crossSectionConductors.Select(csc => csc.FID));
		}

		/// <summary>
		/// Gets the collection of feature ids the given list of CrossSectionConductor ids point to
		/// </summary>
		/// <param name="connection">Connection object from caller</param>
		/// <param name="csConductorFIDs">CrossSectionConductor ids</param>
		/// <returns>Collection of conductor feature ids</returns>
		/// <exception cref="ArgumentNullException">connection is required</exception>
		/// <exception cref="ArgumentNullException">csConductorFIDs is required</exception>
		public static IEnumerable<long> GetConductorsFID([NotNull] this TBConnection connection, [NotNull] IEnumerable<long> csConductorFIDs)
		{
			if (connection == null) { throw new ArgumentNullException("connection"); }

			if (csConductorFIDs == null) { throw new ArgumentNullException("csConductorFIDs"); }
			// Results from all four link types are appended, so the output can contain duplicates,
			// and its order is segment, duct, pole, then tower.
			IEnumerable<long> conductorFIDs = new List<long>();
			var csConductorTable = new DBTable(connection, CrossSectionConductor.FEATURE_CLASS_NAME);

			// read CS_CONDUCTOR records
			var conductorItems = csConductorTable.GetRecords("FID", csConductorFIDs, new[] {
				CrossSectionConductor.ATTRIBUTE_FID_SEGMENT_CONDUCTOR, 
				CrossSectionConductor.ATTRIBUTE_FID_DUCT_CONDUCTOR,
				CrossSectionConductor.ATTRIBUTE_FID_POLE_CONDUCTOR, 
				CrossSectionConductor.ATTRIBUTE_FID_TOWER_CONDUCTOR
				});

			// read SEGMENT_CONDUCTOR records
			var segmentConductorTable = new DBTable(connection, "EL_SEGMENT_CONDUCTOR");
			// Uses the linked FIDs held in column 0 of conductorItems to look up cross-section
			// conductor rows by that link column, then keeps non-zero link values. Zero stands for
			// a null link because of the 0 default.
			var segmentConductorFIDs =
				csConductorTable.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_SEGMENT_CONDUCTOR, conductorItems.Where(r => r.GetInt64(0).HasValue).Select(r => r.GetInt64(0, 0)), 
				new[] { CrossSectionConductor.ATTRIBUTE_FID_SEGMENT_CONDUCTOR })
					.Select(r => r.GetInt64(0, 0))
					.Where(fid => fid != 0);

			// The chain is lazy, so no linked-table query runs until the returned sequence is
			// enumerated, and each enumeration runs the queries again.
			conductorFIDs = conductorFIDs.Concat(segmentConductorTable.GetRecords("FID", segmentConductorFIDs, new[] { "FID_CONDUCTOR" })
				.Select(r => r.GetInt64(0, 0)));

			// read DUCT_CONDUCTOR records
			var ductConductorTable = new DBTable(connection, "EL_DUCT_CONDUCTOR");
			// Column 1 holds FID_DUCT_CONDUCTOR, following the column order requested for
			// conductorItems.
			var ductConductorFIDs =
				csConductorTable.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_DUCT_CONDUCTOR, conductorItems.Where(r => r.GetInt64(1).HasValue).Select(r => r.GetInt64(1, 0)), new[] { CrossSectionConductor.ATTRIBUTE_FID_DUCT_CONDUCTOR })
					.Select(r => r.GetInt64(0, 0))
					.Where(fid => fid != 0);

			conductorFIDs = conductorFIDs.Concat(ductConductorTable.GetRecords("FID", ductConductorFIDs, new[] { "FID_CONDUCTOR" })
				.Select(r => r.GetInt64(0, 0)));

			// read POLE_CONDUCTOR records
			var poleConductorTable = new DBTable(connection, "EL_POLE_CONDUCTOR");
			// Column 2 holds FID_POLE_CONDUCTOR; keep these indices in step with the column list
			// above.
			var poleConductorFIDs =
				csConductorTable.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_POLE_CONDUCTOR, conductorItems.Where(r => r.GetInt64(2).HasValue).Select(r => r.GetInt64(2, 0)), new[] { CrossSectionConductor.ATTRIBUTE_FID_POLE_CONDUCTOR })
					.Select(r => r.GetInt64(0, 0))
					.Where(fid => fid != 0);

			conductorFIDs = conductorFIDs.Concat(poleConductorTable.GetRecords("FID", poleConductorFIDs, new[] { "FID_CONDUCTOR" })
				.Select(r => r.GetInt64(0, 0)));

			// read TOWER_CONDUCTOR records
			var towerConductorTable = new DBTable(connection, "EL_TOWER_CONDUCTOR");
			// Column 3 holds FID_TOWER_CONDUCTOR.
			var towerConductorFIDs =
				csConductorTable.GetRecords(CrossSectionConductor.ATTRIBUTE_FID_TOWER_CONDUCTOR, conductorItems.Where(r => r.GetInt64(3).HasValue).Select(r => r.GetInt64(3, 0)), new[] { CrossSectionConductor.ATTRIBUTE_FID_TOWER_CONDUCTOR })
					.Select(r => r.GetInt64(0, 0))
					.Where(fid => fid != 0);

			conductorFIDs = conductorFIDs.Concat(towerConductorTable.GetRecords("FID", towerConductorFIDs, new[] { "FID_CONDUCTOR" })
				.Select(r => r.GetInt64(0, 0)));
			// Linked rows with a null FID_CONDUCTOR contribute 0 here, because zero values are
			// filtered only on the link side.
			return conductorFIDs;
		}
	}
}
