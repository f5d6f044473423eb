/*
 * Reads area topology rows from the database on demand and loads them into a TopologyData cache.
 * Lines joined with their edge records become links, centroid features joined with their mapping
 * records become centroids, and polygon, island and error polygon records become faces. The
 * constructor binds each topology definition to an aliased query table. The public Read and Load
 * methods run joined queries whose rows pass through shared Fetch helpers, which only fill objects
 * that are still lazy. When an expected record is missing, the cached object is loaded empty or as
 * a self-looping virtual link and flagged as not from the database. It is then often marked
 * deleted or removed, so later lookups do not query for it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Expression = Autodesk.Map.IM.Data.DAL.Queries.Expression;
using GeomExtensions = Autodesk.Map.IM.Graphic.Extensions;
using GeomPolygon = Autodesk.Map.IM.Graphic.Polygon;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
	/// <summary>
	/// Implements IDbReader against a live Connection; each call runs its queries immediately, so
	/// it sees the current database contents.
	/// </summary>
	public class DbReader : IDbReader, IDisposable
	{
		private readonly Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology;
		private readonly Connection connection;

		/// <summary>
		/// Optional extra conditions parsed from the topology's filter SQL. Each is null when its
		/// expression is blank, and each is ANDed only into queries that read the line or centroid
		/// feature table on its own.
		/// </summary>
		private readonly Condition lineFilter;
		private readonly Condition centroidFilter;

		/// <summary>
		/// One table per topology definition type, each with a short SQL alias; a type absent from
		/// the definitions leaves its field null.
		/// </summary>
		private readonly QTable centroidTable;
		private readonly QTable lineTable;
		private readonly QTable tcenTable;
		private readonly QTable tedgTable;
		private readonly QTable tsurTable;
		private readonly QTable tserTable;
		private readonly QTable tislTable;

		public DbReader(Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topo, Connection connection)
		{
			this.topology   = topo;
			this.connection = connection;

			// The expression is trimmed first, so a whitespace-only expression counts as no
			// filter.
			string filter = topo.LineFilterExpression.Trim();
			if (!string.IsNullOrEmpty(filter))
			{
				this.lineFilter = Condition.FromSql(filter);
			}

			filter = topo.CentroidFilterExpression.Trim();
			if (!string.IsNullOrEmpty(filter))
			{
				this.centroidFilter = Condition.FromSql(filter);
			}

			TBConnection conn = topo.Connection;
			// Each definition fills one table field. If a type occurs twice the later definition
			// wins, and any type not handled here throws InvalidTopologyDefinitionException.
			foreach (TopologyDef def in topo.TopologyDefs)
			{
				FeatureClass fc = conn.FeatureClasses.Get(def.FeatureClassID);

				switch (def.DefType)
				{
					case TopologyDef.DefTypeEnum.Centroid: this.centroidTable = new QTable(fc, "f"); break;
					case TopologyDef.DefTypeEnum.Line: this.lineTable         = new QTable(fc, "f"); break;
					case TopologyDef.DefTypeEnum.CentroidMapping: this.tcenTable = new QTable(fc, "c"); break;
					case TopologyDef.DefTypeEnum.Edge: this.tedgTable         = new QTable(fc, "e"); break;
					case TopologyDef.DefTypeEnum.Polygon: this.tsurTable           = new QTable(fc, "s"); break;
					case TopologyDef.DefTypeEnum.ErrorPolygon: this.tserTable      = new QTable(fc, "r"); break;
					case TopologyDef.DefTypeEnum.Island: this.tislTable     = new QTable(fc, "i"); break;
					default:
						throw new InvalidTopologyDefinitionException();
				}
			}
		}

		/// <summary>
		/// Loads the link keyed by fidGeom, joining the edge record to its line by FID_EDGE = FID.
		/// The selected column order is the fixed layout FetchLink reads by index: 0 geometry, 1
		/// edge FID, 2 FID_EDGE, 3 to 6 connectivity, 7 SAREA, 8 EAREA, 9 FID_TISL. Only the first
		/// matching row is used.
		/// </summary>
		public void ReadAndLoadLink(long fidGeom, TopologyData data)
		{
			QField field  = new QField(this.lineTable, "FID");
			QField edgFld = new QField(this.tedgTable, "FID_EDGE");

			foreach (Record record in new Query()
			                          .Select(new QField(this.lineTable, "GEOM"),
			                                  new QField(this.tedgTable, "FID"),
			                                  edgFld,
			                                  new QField(this.tedgTable, "SCONN"),
			                                  new QField(this.tedgTable, "ECONN"),
			                                  new QField(this.tedgTable, "SCREV"),
			                                  new QField(this.tedgTable, "ECREV"),
			                                  new QField(this.tedgTable, "SAREA"),
			                                  new QField(this.tedgTable, "EAREA"),
			                                  new QField(this.tedgTable, "FID_TISL"))
			                          .From(this.tedgTable, this.lineTable)
			                          .Where(edgFld == field & field == fidGeom).Execute(this.connection))
			{
				FetchLink(record, data);
				return;
			}

			// Not found...
			Link link = data.GetLink(fidGeom);

			// No joined row was found; a link that is already loaded needs nothing more.
			if (!link.IsLazy)
			{
				return;
			}

			// we must repair the database!
			Condition cond = field == fidGeom;
			// The line filter is applied here, so a line excluded by the topology filter is
			// treated as absent and falls through to the removal path.
			if (this.lineFilter != null)
			{
				cond &= this.lineFilter;
			}

			// The line exists but has no edge record. It becomes a virtual link with a fresh fid
			// from NextVirtualFid, every traversion pointing back to itself, and no faces;
			// IsFromDatabase false keeps it from being read again.
			foreach (Record record in new Query().Select(new QField(this.lineTable, "GEOM")).From(this.lineTable).Where(cond).Execute(this.connection))
			{
				LineString ls    = record.GetGeometry(0) as LineString;
				Line2D     geom2 = ls?.ToLine2D();
				link.Load(data.NextVirtualFid,
				          geom2,
				          new LinkTraversion(link, Direction.StartToEnd),
				          new LinkTraversion(link, Direction.EndToStart),
				          new LinkTraversion(link, Direction.StartToEnd),
				          new LinkTraversion(link, Direction.EndToStart),
				          null,
				          null);
				link.IsFromDatabase = false;
				return;
			}

			// special case: link has no geometry -> repair it by changing
			//	LeftFace and RightFace to null
			this.ReadAndLoadLinkWithoutGeom(fidGeom, data);
			// Neither the join nor the line exists. ReadAndLoadLinkWithoutGeom leaves the link
			// loaded on both of its paths, so the assertion holds before the link is removed from
			// the cache.
			Exception.Assure.False(link.IsLazy);
			data.AutoRepairRemoveLink(fidGeom);
		}

		/// <summary>
		/// Runs the same edge query as ReadAndLoadLink but without the line table. A null string
		/// constant fills column 0, so FetchLink's indexes stay aligned and the geometry comes out
		/// null.
		/// </summary>
		public void ReadAndLoadLinkWithoutGeom(long fidGeom, TopologyData data)
		{
			QField edgFld = new QField(this.tedgTable, "FID_EDGE");

			foreach (Record record in new Query()
			                          .Select(Expression.Constant(null, DbDataType.String),
			                                  new QField(this.tedgTable, "FID"),
			                                  edgFld,
			                                  new QField(this.tedgTable, "SCONN"),
			                                  new QField(this.tedgTable, "ECONN"),
			                                  new QField(this.tedgTable, "SCREV"),
			                                  new QField(this.tedgTable, "ECREV"),
			                                  new QField(this.tedgTable, "SAREA"),
			                                  new QField(this.tedgTable, "EAREA"),
			                                  new QField(this.tedgTable, "FID_TISL"))
			                          .From(this.tedgTable)
			                          .Where(edgFld == fidGeom).Execute(this.connection))
			{
				FetchLink(record, data);
				return;
			}

			// Without an edge record, a link that is still lazy is loaded as a self-looping
			// virtual link with no geometry and no faces.
			Link link2 = data.GetLink(fidGeom);
			if (link2.IsLazy)
			{
				link2.Load(data.NextVirtualFid,
				           null,
				           new LinkTraversion(link2, Direction.StartToEnd),
				           new LinkTraversion(link2, Direction.EndToStart),
				           new LinkTraversion(link2, Direction.StartToEnd),
				           new LinkTraversion(link2, Direction.EndToStart),
				           null,
				           null);
				link2.IsFromDatabase = false;
			}
		}

		/// <summary>
		/// Builds the column layout FetchCentroid expects: 0 geometry, 1 mapping FID, 2
		/// FID_CENTROID, 3 FID_TSUR. The first joined row wins.
		/// </summary>
		public void ReadAndAddCentroid(long fidGeom, TopologyData data)
		{
			QField field  = new QField(this.centroidTable, "FID");
			QField fFCent = new QField(this.tcenTable, "FID_CENTROID");

			foreach (Record record in new Query()
			                          .Select(new QField(this.centroidTable, "GEOM"),
			                                  new QField(this.tcenTable, "FID"),
			                                  fFCent,
			                                  new QField(this.tcenTable, "FID_TSUR"))
			                          .From(this.tcenTable, this.centroidTable)
			                          .Where(fFCent == field & field == fidGeom).Execute(this.connection))
			{
				FetchCentroid(record, data);
				return;
			}

			// Try with filters
			Condition cond = field == fidGeom;
			if (this.centroidFilter != null)
			{
				cond &= this.centroidFilter;
			}

			Point2D p2d;
			foreach (Record record in new Query().Select(new QField(this.lineTable, "GEOM")).From(this.centroidTable).Where(cond).Execute(this.connection))
			{
				// A centroid feature without a mapping record is added with only its point, which
				// is Undefined when the geometry is not a Point.
				Point point = record.GetGeometry(0) as Point;
				p2d = point is null ? Point2D.Undefined : point.ToPoint2D();
				var cen = new Centroid(data, p2d, fidGeom);
				data.AddCentroid(cen);
				return;
			}

			// No feature passes the filter. The mapping record, if any, is read without geometry
			// to bring the centroid into the cache, and the centroid is then removed; the
			// assertion relies on the called method always adding it.
			this.ReadAndAddCentroidWithoutGeom(fidGeom, data);
			Exception.Assure.True(data.IsCentroidCached(fidGeom));
			data.RemoveCentroid(fidGeom);
		}

		/// <summary>
		/// Looks up the centroid by its mapping record alone; the null constant keeps column
		/// indexes aligned with FetchCentroid. With no mapping record, a bare centroid at
		/// Point2D.Undefined is still added, so the fid is always cached afterwards.
		/// </summary>
		public void ReadAndAddCentroidWithoutGeom(long fidGeom, TopologyData data)
		{
			QField fFCent = new QField(this.tcenTable, "FID_CENTROID");
			foreach (Record record in new Query()
			                          .Select(Expression.Constant(null, DbDataType.String),
			                                  new QField(this.tcenTable, "FID"),
			                                  fFCent,
			                                  new QField(this.tcenTable, "FID_TSUR"))
			                          .From(this.tcenTable)
			                          .Where(fFCent == fidGeom).Execute(this.connection))
			{
				FetchCentroid(record, data);
				return;
			}

			Centroid cen = new Centroid(data, Point2D.Undefined, fidGeom);
			data.AddCentroid(cen);
		}

		/// <summary>
		/// Joins island to edge on ABS(island FID_EDGE) = edge FID_EDGE, so the island's stored
		/// edge reference may carry a sign. The CASE column gives the parent polygon: if SAREA &gt;
		/// 0 it takes ABS(EAREA), otherwise ABS(SAREA). For example, SAREA 5 with EAREA -12 gives
		/// 12, and SAREA -12 with EAREA 5 also gives 12.
		/// </summary>
		public void ReadAndLoadIsland(long fid, TopologyData data)
		{
			QField fFisl = new QField(this.tislTable, "FID");
			QField fFEdt = new QField(this.tislTable, "FID_EDGE");
			QField fFEdg = new QField(this.tedgTable, "FID_EDGE");
			QField fFEtS = new QField(this.tedgTable, "SAREA");
			QField fFEtE = new QField(this.tedgTable, "EAREA");

			foreach (Record record in new Query()
			                          .Select(new QField(this.tislTable, "RING"),
			                                  fFisl,
			                                  fFEdt,
			                                  Expression
				                                  .CaseWhen(fFEtS > Expression.Constant(0), fFEtE.Abs())
				                                  .Else(fFEtS.Abs()))
			                          .From(this.tislTable, this.tedgTable)
			                          .Where(fFEdt.Abs() == fFEdg & fFisl == fid).Execute(this.connection))
			{
				FetchIsland(record, data);
				return;
			}

			// Not found..
			Island isl = data.GetIsland(fid);
			// A missing island that is still lazy is loaded empty, detached from any parent and
			// marked deleted; an island already loaded is left as it is.
			if (isl.IsLazy)
			{
				isl.Load(null, null, 0);
				isl.Parent          = null;
				isl.SetIsFromDatabase(false);
				isl.IsDeleted      = true;
			}
		}

		/// <summary>
		/// Reads the polygon row by FID; FetchPolygon then also pulls its islands and centroids.
		/// </summary>
		public void ReadAndLoadPolygon(long fid, TopologyData data)
		{
			QField field = new QField(this.tsurTable, "FID");

			foreach (Record record in new Query()
			                          .Select(new QField(this.tsurTable, "GEOM"),
			                                  field)
			                          .From(this.tsurTable)
			                          .Where(field == fid).Execute(this.connection))
			{
				this.FetchPolygon(record, data);
				return;
			}

			Polygon polygon = data.GetPolygon(fid);
			// Only a lazy polygon that is expected in the database is repaired. Its outline comes
			// from the error polygon table, and it is loaded with the islands and centroids that
			// still reference it, then marked deleted.
			if (polygon.IsLazy && polygon.IsFromDatabase)
			{
				long fidError = this.ReadErrorFace(fid, data, out Geometry geom);
				Line2D line2D = null;
				// A single-part MultiPolygon is unwrapped to its one polygon; any other geometry,
				// or none at all, leaves the outline null.
				GeomPolygon pol = geom as GeomPolygon;
				if (pol is null)
				{
					MultiPolygon mpol = geom as MultiPolygon;
					if (mpol is not null && mpol.Count == 1)
					{
						pol = mpol[0];
					}
				}
				if (pol is not null)
				{
					line2D = pol.ToLine2D();
				}
				polygon.Load(line2D,
				             this.ReadIslands(fid, data),
				             this.ReadCentroids(fid, data),
				             fidError);
				// The links around its islands are loaded while IsFromDatabase is still true,
				// because LoadLinksForIslandsOf asserts it; the flag is cleared only afterwards.
				this.LoadLinksForIslandsOf(polygon, data);
				polygon.SetIsFromDatabase(false);         // already loaded all from database
				polygon.IsDeleted     = true;
			}
		}

		/// <summary>
		/// Loads the links of the face a trace will walk next: StartToEnd uses the link's LeftFace
		/// and EndToStart its RightFace. Nothing is read when there is no face, when the face was
		/// not loaded from the database, or when its links are already loaded.
		/// </summary>
		public void PreloadLinksForTrace(long fidGeomLink, Direction direction, TopologyData data)
		{
			Link link = data.GetLink(fidGeomLink);
			Face face = direction == Direction.StartToEnd ? link.LeftFace : link.RightFace;
			if (face is null || !face.IsFromDatabase || face.LinksLoaded)
			{
				return;
			}

			if (face.IsIsland)
			{
				this.LoadLinksFor((Island)face, data);
			}
			else
			{
				this.LoadLinksFor((Polygon)face, data);
			}
		}

		/// <summary>
		/// Loads every link whose edge has this polygon's fid in SAREA or EAREA. Island borders
		/// carry the negated fid and are not matched. FetchLink skips links already loaded, and the
		/// flag set at the end stops later traces from querying again.
		/// </summary>
		public void LoadLinksFor(Polygon polygon, TopologyData data)
		{
			Exception.Assure.True(polygon.IsFromDatabase);
			QField geomFld = new QField(this.lineTable, "FID");
			QField edgFld  = new QField(this.tedgTable, "FID_EDGE");
			QField fFEtS   = new QField(this.tedgTable, "SAREA");
			QField fFEtE   = new QField(this.tedgTable, "EAREA");
			foreach (Record record in new Query()
			                          .Select(new QField(this.lineTable, "GEOM"),
			                                  new QField(this.tedgTable, "FID"),
			                                  edgFld,
			                                  new QField(this.tedgTable, "SCONN"),
			                                  new QField(this.tedgTable, "ECONN"),
			                                  new QField(this.tedgTable, "SCREV"),
			                                  new QField(this.tedgTable, "ECREV"),
			                                  fFEtS,
			                                  fFEtE,
			                                  new QField(this.tedgTable, "FID_TISL"))
			                          .From(this.tedgTable, this.lineTable)
			                          .Where(edgFld == geomFld & (fFEtS == polygon.Fid | fFEtE == polygon.Fid)).Execute(this.connection))
			{
				FetchLink(record, data);
			}
			polygon.SetLinksLoaded();
		}

		/// <summary>
		/// Loads the links whose edge names this island in FID_TISL, then flags the island so it is
		/// not queried again.
		/// </summary>
		public void LoadLinksFor(Island island, TopologyData data)
		{
			Exception.Assure.True(island.IsFromDatabase);
			QField geomFld = new QField(this.lineTable, "FID");
			QField edgFld  = new QField(this.tedgTable, "FID_EDGE");
			QField fFEtS   = new QField(this.tedgTable, "SAREA");
			QField fFEtE   = new QField(this.tedgTable, "EAREA");
			QField islFld  = new QField(this.tedgTable, "FID_TISL");

			Condition cond = edgFld == geomFld & islFld == island.Fid;
			Polygon   par  = island.Parent;
			if (par is not null && par.IsFromDatabase)
			{
				// *all* links of a non-lazy island have been loaded from the database, except
				// those links that are not in the area with negative value in SAREA or EAREA. So
				// we have to explicitly consider that when an island has a parent..
				cond &= fFEtE == par.Fid | fFEtS == par.Fid;
			}

			foreach (Record record in new Query()
			                          .Select(new QField(this.lineTable, "GEOM"),
			                                  new QField(this.tedgTable, "FID"),
			                                  edgFld,
			                                  new QField(this.tedgTable, "SCONN"),
			                                  new QField(this.tedgTable, "ECONN"),
			                                  new QField(this.tedgTable, "SCREV"),
			                                  new QField(this.tedgTable, "ECREV"),
			                                  fFEtS,
			                                  fFEtE,
			                                  islFld)
			                          .From(this.tedgTable, this.lineTable)
			                          .Where(cond).Execute(this.connection))
			{
				FetchLink(record, data);
			}
			island.SetLinksLoaded();
		}

		/// <summary>
		/// Loads edges that carry the negated polygon fid in SAREA or EAREA, which are the borders
		/// of islands inside it; for example, polygon 12 matches SAREA -12. Each island reached
		/// through a fetched link is flagged as having its links loaded, checking LeftFace first
		/// and then RightFace.
		/// </summary>
		public void LoadLinksForIslandsOf(Polygon polygon, TopologyData data)
		{
			Exception.Assure.True(polygon.IsFromDatabase);
			QField geomFld = new QField(this.lineTable, "FID");
			QField edgFld  = new QField(this.tedgTable, "FID_EDGE");
			QField fFEtS   = new QField(this.tedgTable, "SAREA");
			QField fFEtE   = new QField(this.tedgTable, "EAREA");

			foreach (Record record in new Query()
			                          .Select(new QField(this.lineTable, "GEOM"),
			                                  new QField(this.tedgTable, "FID"),
			                                  edgFld,
			                                  new QField(this.tedgTable, "SCONN"),
			                                  new QField(this.tedgTable, "ECONN"),
			                                  new QField(this.tedgTable, "SCREV"),
			                                  new QField(this.tedgTable, "ECREV"),
			                                  fFEtS,
			                                  fFEtE,
			                                  new QField(this.tedgTable, "FID_TISL"))
			                          .From(this.tedgTable, this.lineTable)
			                          .Where(edgFld == geomFld & (fFEtS == -polygon.Fid |
			                                                      fFEtE == -polygon.Fid)).Execute(this.connection))
			{
				Link link = FetchLink(record, data);
				Island isl = link.LeftFace as Island;
				if (isl is null)
				{
					isl = link.RightFace as Island;
				}
				if (isl is not null)
				{
					isl.SetLinksLoaded();
				}
			}
		}

		/// <summary>
		/// Loads the links whose line geometry interacts with point p; an irregular point is
		/// ignored.
		/// </summary>
		public void LoadLinksAt(Point2D p, TopologyData data)
		{
			if (!p.IsRegular)
			{
				return;
			}

			// Query...
			QField field1 = new QField(this.lineTable, "GEOM");
			Condition cond;
			if (this.topology.LineClass.Dimensions == 2)
			{
				cond = Condition.AnyInteract(field1, p.ToPoint());
			}
			else
			{
				// don't forget overlap in Z
				LinePoint start = new LinePoint(p.X, p.Y, this.topology.LineClass.MinZ);
				LinePoint end = new LinePoint(p.X, p.Y, this.topology.LineClass.MaxZ);
				LineString ls = new LineString(new[] { start, end });
				cond = Condition.AnyInteract(field1, ls);
			}

			if (this.lineFilter is not null)
			{
				cond &= this.lineFilter;
			}

			// linkList holds the fids to look up in the edge table, and fidToGeom keeps their
			// geometry, so the edge query does not need to join the line table again.
			List<long>                             linkList = new List<long>();
			HashMap<long, Line2D> fidToGeom = new HashMap<long, Line2D>();

			try
			{
				foreach (Record record in new Query().
				                          Select(new QField(this.lineTable, "FID"), field1).From(this.lineTable).Where(cond).Execute(this.connection))
				{
					long fid1 = record.GetInt64(0).Value;

					// A cached link is skipped when it is already loaded or deleted; only uncached
					// links, or lazy links that are not deleted, are fetched.
					if (data.IsLinkCached(fid1))
					{
						Link existingLink = data.GetLink(fid1);
						if (!existingLink.IsLazy || existingLink.IsDeleted)
						{
							continue;
						}
					}

					LineString ls    = record.GetGeometry(1) as LineString;
					Line2D     geom2 = ls is null ? null : ls.ToLine2D();
					linkList.Add(fid1);
					fidToGeom.Add(fid1, geom2);
				}
			}
			catch (MissingSpatialIndexException ex)
			{
				// The missing index is reported for the line table, since the spatial condition
				// runs on it.
				ex.TableName = this.lineTable.Name;
				throw;
			}

			if (linkList.Count == 0)
			{
				return;
			}

			// And read the not already cached links into data manager...
			QField fldId = new QField(this.tedgTable, "FID_EDGE");
			// Split breaks the IN list into several conditions the connection can handle, and each
			// one gets its own edge query.
			foreach (Condition condId in fldId.In(linkList).Split(this.connection))
			{
				foreach (Record record in new Query()
				                          .Select(Expression.Constant(null, DbDataType.String),
				                                  new QField(this.tedgTable, "FID"),
				                                  fldId,
				                                  new QField(this.tedgTable, "SCONN"),
				                                  new QField(this.tedgTable, "ECONN"),
				                                  new QField(this.tedgTable, "SCREV"),
				                                  new QField(this.tedgTable, "ECREV"),
				                                  new QField(this.tedgTable, "SAREA"),
				                                  new QField(this.tedgTable, "EAREA"),
				                                  new QField(this.tedgTable, "FID_TISL"))
				                          .From(this.tedgTable).Where(condId).Execute(this.connection))
				{
					Link link = FetchLink(record, data, fidToGeom);
					// Each fid is removed on its first edge row, so a second edge row with the
					// same FID_EDGE finds it gone and marks the link deleted. The entries still in
					// the map after all chunks are lines that have no edge record.
					if (!fidToGeom.Remove(link.FidGeom))
					{
						link.IsDeleted = true;
					}
				}
			}

			// These lines become virtual links with self-pointing traversions and no faces, in the
			// same way as in ReadAndLoadLink.
			foreach (KeyValuePair<long, Line2D> pair in fidToGeom)
			{
				long   fid   = pair.Key;
				Line2D line2 = pair.Value;
				Link   link  = data.GetLink(fid);
				// Links without an edge record must still be lazy...
				Exception.Assure.True(link.IsLazy);
				link.Load(data.NextVirtualFid,
				          line2,
				          new LinkTraversion(link, Direction.StartToEnd),
				          new LinkTraversion(link, Direction.EndToStart),
				          new LinkTraversion(link, Direction.StartToEnd),
				          new LinkTraversion(link, Direction.EndToStart),
				          null,
				          null);
				link.IsFromDatabase = false;            // already loaded all from database
			}
		}

		/// <summary>
		/// Approximates each line by its start point and loads the polygons that contain those
		/// points.
		/// </summary>
		public void LoadPolygonsContaining(Line2D[] lines, TopologyData data)
		{
			if (lines is null || lines.Length == 0)
			{
				return;
			}

			Point2D[] points = new Point2D[lines.Length];
			for (int i = 0; i < lines.Length; i++)
			{
				points[i] = lines[i].Start;
			}

			this.LoadPolygonsContaining(points, data);
		}

		/// <summary>
		/// Loads parentless islands, meaning islands whose edge has SAREA or EAREA null, whose
		/// island geometry meets the polygon's bounding box. The spatial test uses only that box,
		/// so islands that are merely near the polygon can be loaded too.
		/// </summary>
		public void LoadIslandsWithoutParentContainedIn(Polygon2D polygon, TopologyData data)
		{
			if (polygon is null)
			{
				return;
			}

			QField isling = new QField(this.tislTable, "FID_EDGE");
			QField linking = new QField(this.tedgTable, "FID_EDGE");
			QField fFEtS = new QField(this.tedgTable, "SAREA");
			QField fFEtE = new QField(this.tedgTable, "EAREA");

			try
			{
				foreach (Record record in new Query()
				                          .Select(new QField(this.tislTable, "RING"),
				                                  new QField(this.tislTable, "FID"),
				                                  isling,
				                                  Expression
					                                  .CaseWhen(fFEtS > 0, fFEtE.Abs())
					                                  .Else(fFEtS.Abs()))
				                          .From(this.tislTable, this.tedgTable)
				                          .Where(isling.Abs() == linking &
				                                 (fFEtS.IsNull | fFEtE.IsNull) &
				                                 Condition.SpatialFilter(
					                                 new QField(this.tislTable, "GEOM"),
					                                 polygon.CalculateBoundingBox().ToBoundingCube()))
				                          .Execute(this.connection))
				{
					FetchIsland(record, data);
				}
			}
			catch (MissingSpatialIndexException ex)
			{
				ex.TableName = this.tislTable.Name;
				throw;
			}
		}

		public void LoadPolygonsContaining(Point2D[] points, TopologyData data)
		{
			if (points is null || points.Length == 0)
			{
				return;
			}

			// Build a tree with the areas to load...
			var tree = new CRTree<BoundingBox<Point2D>>();
			for (int i = 0; i < points.Length; i++)
			{
				// Points are inserted into a CRTree and then queried cluster by cluster, so nearby
				// points share one polygon query instead of one query each.
				tree.Insert(points[i].CalculateBoundingBox()); // standard insert
			}
			IEnumerator<BoundingBox<List<BoundingBox<Point2D>>>> enu = tree.GetClusterEnumerator();
			while (enu.MoveNext())
			{
				BoundingBox<List<BoundingBox<Point2D>>> bb = enu.Current;
				if (bb.BoundedObject.Count == 0)
				{
					continue;
				}

				MultiPoint mp = new MultiPoint();
				foreach (BoundingBox<Point2D> boundingBox in bb.BoundedObject)
				{
					Point2D p = boundingBox.BoundedObject;
					mp.Add(GeomFactory.Default.BuildGeometry(p));
				}

				// Empty clusters were skipped above, so mp holds at least one point here. A single
				// point is sent as a Point rather than as a one-element MultiPoint.
				Geometry geom = mp.Count <= 1 ? mp[0] : mp;
				QField field  = new QField(this.tsurTable, "GEOM");

				try
				{
					foreach (Record record in new Query().
					                          Select(field,
					                                 new QField(this.tsurTable, "FID"))
					                          .From(this.tsurTable)
					                          .Where(Condition.AnyInteract(field, geom)).Execute(this.connection))
					{
						this.FetchPolygon(record, data);
					}
				}
				catch (MissingSpatialIndexException ex)
				{
					// Unlike the other handlers, this one takes the name from the topology's
					// polygon class rather than from the query table.
					ex.TableName = this.topology.PolygonClass.Name;
					throw;
				}
			}
		}

		/// <summary>
		/// Loads centroids whose mapping record has no FID_TSUR and whose point lies in the
		/// polygon's bounding box.
		/// </summary>
		public void LoadCentroidsWithoutParentContainedIn(Polygon2D polygon, TopologyData data)
		{
			if (polygon is null)
			{
				return;
			}

			// Now we need to load the centroids for the island...
			BoundingCube cube = polygon.CalculateBoundingBox().ToBoundingCube();
			// For a 3D centroid class, the box is stretched over the class's full Z range, so
			// height does not exclude any centroid.
			if (this.topology.CentroidClass.Dimensions == 3)
			{
				cube = new BoundingCube(cube.MinX, cube.MinY, this.topology.CentroidClass.MinZ,
				                        cube.MaxX, cube.MaxY, this.topology.CentroidClass.MaxZ);
			}
			try
			{
				QField fldFid = new QField(this.centroidTable, "FID");
				QField geom   = new QField(this.centroidTable, "GEOM");
				QField fldFidC = new QField(this.tcenTable, "FID_CENTROID");
				QField fldFidP = new QField(this.tcenTable, "FID_TSUR");

				foreach (Record record in new Query()
				                          .Select(geom,
				                                  new QField(this.tcenTable, "FID"),
				                                  fldFidC,
				                                  fldFidP)
				                          .From(this.tcenTable, this.centroidTable)
				                          .Where(fldFidC == fldFid & fldFidP.IsNull &
				                                 Condition.SpatialFilter(geom, cube)).Execute(this.connection))
				{
					FetchCentroid(record, data);
				}
			}
			catch (MissingSpatialIndexException ex)
			{
				ex.TableName = this.centroidTable.Name;
				throw;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// The body is empty, so disposing does not close the connection passed to the constructor.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		private static Link FetchLink(Record record, TopologyData data)
		{
			return FetchLink(record, data, null);
		}

		/// <summary>
		/// Loads the link keyed by column 2 (FID_EDGE) only if it is still lazy; a link that is
		/// already loaded is returned unchanged. The geometry comes from column 0 unless fidToGeom
		/// is given, in which case a missing key leaves it null.
		/// </summary>
		private static Link FetchLink(Record record, TopologyData data, HashMap<long,Line2D> fidToGeom)
		{
			long linkFid = record.GetInt64(2).Value;
			Link link    = data.GetLink(linkFid);
			if (link.IsLazy)
			{
				Line2D geom2;
				if (fidToGeom is null)
				{
					LineString ls = record.GetGeometry(0) as LineString;
					geom2 = ls is null ? null : ls.ToLine2D();
				}
				else
				{
					fidToGeom.TryGetValue(linkFid, out geom2);
				}
				// Column 1, the edge record's own FID, is what Load receives as fidGeom, while the
				// cache key is FID_EDGE.
				long fidGeom = record.GetInt64(1).Value;

				// SCONN and ECONN set the start and end traversions of one side, and SCREV and
				// ECREV those of the other. The direction argument is used only when the column is
				// null.
				LinkTraversion trLS = FetchLinkTraversion(record, data, 3, link, Direction.StartToEnd);
				LinkTraversion trLE = FetchLinkTraversion(record, data, 4, link, Direction.EndToStart);
				LinkTraversion trRS = FetchLinkTraversion(record, data, 5, link, Direction.StartToEnd);
				LinkTraversion trRE = FetchLinkTraversion(record, data, 6, link, Direction.EndToStart);

				// Nulls read as 0. SAREA in column 7 gives the right face and EAREA in column 8
				// the left face.
				long fidPolRight     = record.GetInt64(7,0);
				long fidPolLeft      = record.GetInt64(8,0);
				long fidIsland       = record.GetInt64(9,0);

				Face faceLeft = null;
				// A positive area fid means a polygon. Zero or a negative value falls back to the
				// island in FID_TISL, or to no face when that is 0. For example, SAREA 7, EAREA -7
				// and FID_TISL 3 give right face polygon 7 and left face island 3.
				if(fidPolLeft > 0)
				{
					faceLeft = data.GetPolygon(fidPolLeft);
				}
				else if(fidIsland != 0)
				{
					faceLeft = data.GetIsland(fidIsland);
				}
				Face faceRight = null;
				if (fidPolRight > 0)
				{
					faceRight = data.GetPolygon(fidPolRight);
				}
				else if (fidIsland != 0)
				{
					faceRight = data.GetIsland(fidIsland);
				}
				link.Load(fidGeom, geom2, trLS, trLE, trRS, trRE, faceLeft, faceRight);
			}

			return link;
		}

		/// <summary>
		/// Decodes a signed connectivity value. Null points back to the link itself in the given
		/// direction, a negative value -n means link n traversed StartToEnd, and a positive n means
		/// link n traversed EndToStart; for example, -17 gives link 17 StartToEnd and 17 gives link
		/// 17 EndToStart.
		/// </summary>
		private static LinkTraversion FetchLinkTraversion(Record record, TopologyData data, int index, Link linkToUseIfNull,
		                                                  Direction directionToUseIfNull)
		{
			long? f = record.GetInt64(index);
			if (!f.HasValue)
			{
				return new LinkTraversion(linkToUseIfNull, directionToUseIfNull);
			}
			if (f < 0)
			{
				return new LinkTraversion(data.GetLink(-f.Value), Direction.StartToEnd);
			}
			return new LinkTraversion(data.GetLink(f.Value), Direction.EndToStart);
		}

		/// <summary>
		/// Uses FID_CENTROID in column 2 as the key, and returns a cached centroid unchanged.
		/// Otherwise the centroid is built from column 0 geometry (Undefined if it is not a Point),
		/// the mapping FID in column 1 and FID_TSUR in column 3, where null becomes 0.
		/// </summary>
		private static Centroid FetchCentroid(Record record, TopologyData data)
		{
			long fid = record.GetInt64(2).Value;
			if (data.IsCentroidCached(fid))
			{
				return data.GetCentroid(fid);
			}

			Point point  = record.GetGeometry(0) as Point;
			Point2D p2d  = point is null ? Point2D.Undefined : point.ToPoint2D();
			long        fidGeom = record.GetInt64(1).Value;
			long surfFid = record.GetInt64(3, 0);

			var cen = new Centroid(data, fidGeom, p2d, fid, surfFid);
			data.AddCentroid(cen);
			return cen;
		}

		/// <summary>
		/// Loads a lazy island from RING in column 0, its signed edge reference in column 2 and its
		/// parent polygon fid in column 3, where null means no parent. A ring that is neither a
		/// polygon nor a single-part MultiPolygon gives a null outline.
		/// </summary>
		private static Island FetchIsland(Record record, TopologyData data)
		{
			long islandFid = record.GetInt64(1).Value;
			Island  island = data.GetIsland(islandFid);
			if (island.IsLazy)
			{
				Geometry geom = record.GetGeometry(0);
				GeomPolygon  pol  = geom as GeomPolygon;
				if (pol is null)
				{
					MultiPolygon mpol = geom as MultiPolygon;
					if (mpol is not null && mpol.Count == 1)
					{
						pol = mpol[0];
					}
				}
				Line2D     line2D  = pol is null ? null : pol.ToLine2D();
				long     linkFid = record.GetInt64(2).Value;
				long?     parFid  = record.GetInt64(3);
				Polygon pol2  = parFid == null ? null : data.GetPolygon(parFid.Value);
				island.Load(pol2, line2D, linkFid);
			}
			return island;
		}

		/// <summary>
		/// Loads a lazy polygon from its row. If GEOM is null, the outline and the error fid come
		/// from the error polygon table; otherwise fidError stays 0. Islands and centroids are read
		/// with separate queries, so filling one polygon takes several round trips.
		/// </summary>
		private Polygon FetchPolygon(Record record, TopologyData data)
		{
			long surfFid = record.GetInt64(1).Value;
			Polygon    surf    = data.GetPolygon(surfFid);
			if (surf.IsLazy)
			{
				long fidError = 0;
				Geometry geom = record.GetGeometry(0);
				if(geom is null)
				{
					fidError = this.ReadErrorFace(surfFid, data, out geom);
				}
				Line2D line2D = null;
				GeomPolygon pol   = geom as GeomPolygon;
				if (pol is null)
				{
					MultiPolygon mpol = geom as MultiPolygon;
					if (mpol is not null && mpol.Count == 1)
					{
						pol = mpol[0];
					}
				}
				if (pol is not null)
				{
					line2D = pol.ToLine2D();
				}
				List<Island>    islLs = this.ReadIslands(surfFid, data);
				List<Centroid> cenLs = this.ReadCentroids(surfFid, data);
				surf.Load(line2D, islLs, cenLs, fidError);
			}
			return surf;
		}

		/// <summary>
		/// Finds islands through edges that carry -fid on one side and name an island in FID_TISL,
		/// using Distinct so each island appears once. All of them are returned, but only the lazy
		/// ones are queried again.
		/// </summary>
		private List<Island> ReadIslands(long fid, TopologyData data)
		{
			List<Island> col       = new List<Island>();
			List<long>   posLoads  = new List<long>();
			QField       fFEtS     = new QField(this.tedgTable, "SAREA");
			QField       fFEtE     = new QField(this.tedgTable, "EAREA");
			QField       fFEdt     = new QField(this.tedgTable, "FID_TISL");
			Condition    condPoly  = (fFEtS == -fid | fFEtE == -fid) & fFEdt.IsNotNull;
			foreach (Record record in new Query().Select(fFEdt).Distinct
			                          .From(this.tedgTable).Where(condPoly).Execute(this.connection))
			{
				long           fid1 = record.GetInt64(0).Value;
				Island island   = data.GetIsland(fid1);
				col.Add(island);
				if (island.IsLazy)
				{
					posLoads.Add(island.Fid);
				}
			}

			if (posLoads.Count > 0)
			{
				QField isFld   = new QField(this.tislTable, "FID");
				QField isFldEd = new QField(this.tislTable, "FID_EDGE");
				QField edg     = new QField(this.tedgTable, "FID_EDGE");
				QField tedgSa  = new QField(this.tedgTable, "SAREA");
				QField tedgEa  = new QField(this.tedgTable, "EAREA");
				foreach (Condition cond in isFld.In(posLoads).Split(this.connection))
				{
					foreach (Record record in new Query()
					               .Select(new QField(this.tislTable, "RING"), isFld, isFldEd, Expression
						               .CaseWhen(tedgSa > 0, tedgEa.Abs())
						               .Else(tedgSa.Abs()))
					               .From(this.tislTable, this.tedgTable)
					               .Where(isFldEd.Abs() == edg & cond).Execute(this.connection))
					{
						FetchIsland(record, data);
					}
					// An island still lazy at this point had no island row joined to an edge. It
					// is loaded empty, detached and marked deleted, yet it stays in the returned
					// list.
					foreach (Island island in col)
					{
						if (island.IsLazy)
						{
							island.Load(null, null, 0);
							island.Parent         = null;
							island.SetIsFromDatabase(false);
							island.IsDeleted     = true;
						}
					}
				}
			}
			return col;
		}

		private List<Centroid> ReadCentroids(long fid, TopologyData data)
		{
			List<Centroid> col       = new List<Centroid>();
			List<long> loadedCentroids = new List<long>();
			QField fNCen = new QField(this.centroidTable, "FID");
			QField fFCen = new QField(this.tcenTable, "FID");
			QField fFCC  = new QField(this.tcenTable, "FID_CENTROID");
			QField fFCP  = new QField(this.tcenTable, "FID_TSUR");
			Condition cond = fFCC == fNCen & fFCP == fid;
			// Returns only the centroids mapped to polygon fid that still have a centroid feature.
			foreach (Record record in new Query().Select(new QField(this.centroidTable, "GEOM"),
			                                             fFCen, fFCC, fFCP).From(this.tcenTable, this.centroidTable).Where(cond).Execute(this.connection))
			{
				Centroid cen = FetchCentroid(record, data);
				col.Add(cen);
				loadedCentroids.Add(cen.Fid);
			}

			// Mapping rows for this polygon, excluding the ones just loaded, are fetched without
			// geometry and marked deleted. They enter the cache but not the returned list.
			cond = fFCP == fid;
			if (loadedCentroids.Count > 0)
			{
				cond &= !(Condition)fFCen.In(loadedCentroids);
			}

			foreach (Record record in new Query()
			                          .Select(Expression.Constant(null, DbDataType.String),
			                                  new QField(this.tcenTable, "FID"),
			                                  fFCC,
			                                  fFCP)
			                          .From(this.tcenTable)
			                          .Where(cond).Execute(this.connection))
			{
				Centroid cen = FetchCentroid(record, data);
				cen.IsDeleted = true; // these centroids can be deleted
			}
			return col;
		}

		/// <summary>
		/// Returns the FID of the error polygon row that references fid through FID_TSUR, and puts
		/// its geometry in geom. With several rows the last one read wins; with none the result is
		/// 0 and geom is null.
		/// </summary>
		private long ReadErrorFace(long fid, TopologyData data, out Geometry geom)
		{
			long    fidError = 0;
			geom = null;
			foreach (Record record in new Query()
			               .Select(new QField(this.tserTable, "GEOM"), new QField(this.tserTable, "FID"))
			               .From(this.tserTable)
			               .Where(new QField(this.tserTable, "FID_TSUR") == fid).Execute(this.connection))
			{
				geom = record.GetGeometry(0);
				fidError = record.GetInt64(1).Value;
			}
			return fidError;
		}
	}
}
