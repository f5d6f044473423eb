/*
 * Reworks a laid-out electric schematic so that conductors sharing a run of line segments are
 * drawn as parallel lines, and gives inline features the geometry of their external structure.
 * PostLayouting reads the offset, distribution, sort order and, for process plans, direction
 * settings into fields. It then maps each conductor to the graph edges it runs along and groups
 * conductors with identical end points into one acyclic path. The sorted paths are visited twice:
 * first to multiply the conductor geometry using side offsets recorded per segment, then to shift
 * the resulting lines and add them to the graph. The per-segment offset table is shared state:
 * each path reads offsets stored by paths handled before it and writes its own back, so the sort
 * order changes the result. PostConditioning copies structure geometry onto inline vertices and
 * drops inline edges, and CalculateNeededSubsteps sizes the layouting progress count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Schematics.Core;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Autodesk.Map.IM.Schematics.Core.PlugInFramework;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;
using Autodesk.Map.IM.Utilities;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
	/// <summary>
	/// The ElectricCE schematics plugin.
	/// </summary>
	[DefaultSetting(MULTILINE_OFFSET_KEY, 
		"MultilineOffsetSetting", 
		MULTILINE_OFFSET_DEFAULT_VALUE, 
		typeof(double), 
		SchemaType = SchemaTypes.All, 
		UnitType = MeasuringUnitType.Length, 
			DescriptionKey = "MultilineOffsetDescription")]	
	[DefaultSetting(MULTILINE_DISTRIBUTION_KEY, 
		"MultilineDistributionSetting", 
		MULTILINE_DISTRIBUTION_DEFAULT_VALUE, 
		typeof(MultilineDistribution),
		SchemaType = SchemaTypes.All, 
		UnitType = MeasuringUnitType.None, 
		DescriptionKey = "MultilineDistributionDescription")]	
	[DefaultSetting(SORT_ORDER_KEY,
		"SortOrderSetting",
		SORT_ORDER_DEFAULT_VALUE,
		typeof(PathSortOrder),
		SchemaType = SchemaTypes.All,
		UnitType = MeasuringUnitType.None,
		DescriptionKey = "SortOrderDescription")]
	public class SchematicsPlugin : SchematicsPlugIn
	{
		/// <summary>
		/// Key of the multiline distance offset setting.
		/// </summary>
		public const string MULTILINE_OFFSET_KEY = "MultilineOffset";

		/// <summary>
		/// Default value of the multiline distance offset setting.
		/// </summary>
		public const string MULTILINE_OFFSET_DEFAULT_VALUE = "1"; 

		/// <summary>
		/// Key of the multiline distribution offset setting.
		/// </summary>
		public const string MULTILINE_DISTRIBUTION_KEY = "MultilineDistribution";

		/// <summary>
		/// Default value of the multiline distribution setting.
		/// </summary>
		public const string MULTILINE_DISTRIBUTION_DEFAULT_VALUE = "0"; 

		/// <summary>
		/// Key of the Sort order setting.
		/// </summary>
		public const string SORT_ORDER_KEY = "SortOrder";

		/// <summary>
		/// Default value of the sort order setting.
		/// </summary>
		public const string SORT_ORDER_DEFAULT_VALUE = "1";

		/// <summary>
		/// These four fields are overwritten at the start of every PostLayouting call;
		/// FindMaxOffsetsAlongPath reads distribution and sortOrder, so they must be set before any
		/// path is processed.
		/// </summary>
		private MultilineDistribution distribution;
		private double offset;
		/// <summary>
		/// Stays at the enum value 0 unless the plan is a process plan with a valid
		/// DirectionPriority setting.
		/// </summary>
		private DirectionPriority direction;
		private PathSortOrder sortOrder;


		/// <summary>
		/// The business logic to apply for the post layout of the conductor features.
		/// </summary>
		/// <param name="command">The active command.</param>
		[SuppressMessage("Gendarme.Rules.Correctness", "EnsureLocalDisposalRule", Justification = "The relations were added to the connection object so they are automatically cleaned up")]
		public override void PostLayouting(LayoutCommand command)
		{
			// The facade builds orthogonal lines, multiplies one line into several parallel ones
			// and shifts them radially.
			var facade = Facade.Instance;
			SchemaSettingList<SchemaSetting> parameters = new SchemaSettingList<SchemaSetting>(command.Plan);
			try
			{
				// Non-positive values fall back to the default, so a setting of "0" or "-2"
				// becomes an offset of 1.
				this.offset = Double.Parse(parameters[MULTILINE_OFFSET_KEY].Value);
				if (this.offset <= 0)
				{
					this.offset = Double.Parse(MULTILINE_OFFSET_DEFAULT_VALUE);
				}
			}
			catch (ArgumentNullException)
			{
				// A null setting value makes Double.Parse throw ArgumentNullException; every parse
				// failure ends with the same default offset of 1.
				this.offset = Double.Parse(MULTILINE_OFFSET_DEFAULT_VALUE);
			}
			catch (FormatException)
			{
				this.offset = Double.Parse(MULTILINE_OFFSET_DEFAULT_VALUE);
			}
			catch (OverflowException)
			{
				this.offset = Double.Parse(MULTILINE_OFFSET_DEFAULT_VALUE);
			}

			// A null EnumValue falls back to the member whose numeric value is 0.
			EnumSchemaSetting distributionSetting = (EnumSchemaSetting)parameters[MULTILINE_DISTRIBUTION_KEY];
			object enumValue = distributionSetting.EnumValue;
			if (enumValue == null)
			{
				enumValue = Enum.Parse(typeof(MultilineDistribution), MULTILINE_DISTRIBUTION_DEFAULT_VALUE);
			}

			this.distribution = (MultilineDistribution)enumValue;

			// When the schema perspective is a process plan, the connection details are also taken into account.
			this.direction = (DirectionPriority)Int32.Parse("0");
			// Only process plans read the DirectionPriority setting; other schema types keep the
			// value 0.
			if (command.Plan.SchemaType == SchemaTypes.Process)
			{
				try
				{
					// A null setting value throws ArgumentNullException, which derives from
					// ArgumentException and is swallowed, leaving the direction at 0.
					this.direction = (DirectionPriority)Int32.Parse(parameters["DirectionPriority"].Value);
					// Any number outside the five accepted members is reset to 0; for example, a
					// stored value of 99 falls back to 0.
					if (this.direction != DirectionPriority.Horizontal
						&& this.direction != DirectionPriority.Vertical
						&& this.direction != DirectionPriority.Mixed
						&& this.direction != DirectionPriority.OrthoHorizontal
						&& this.direction != DirectionPriority.OrthoVertical)
					{
						this.direction = (DirectionPriority)Enum.Parse(typeof(DirectionPriority), "0");
					}
				}
				catch (ArgumentException)
				{
				}
			}

			// Same fallback as the distribution: a null EnumValue yields the member with numeric
			// value 1.
			EnumSchemaSetting sortOrderSetting = (EnumSchemaSetting)parameters[SORT_ORDER_KEY];
			enumValue = sortOrderSetting.EnumValue;
			if (enumValue == null)
			{
				enumValue = Enum.Parse(typeof(PathSortOrder), SORT_ORDER_DEFAULT_VALUE);
			}

			this.sortOrder = (PathSortOrder)enumValue;

			// Maps each conductor to the graph edges (existing segment edges or edges built from
			// its segments) that it runs along.
			Dictionary<Conductor, List<Edge<SchemaFeature>>> conductorEdges = new Dictionary<Conductor, List<Edge<SchemaFeature>>>();
			// Holds the conductor count and accumulated left/right offsets for each segment, keyed
			// by the edge lookup key or by the segment's geometry FID.
			Dictionary<object, SegmentMetaData> segmentsMetaData = new Dictionary<object, SegmentMetaData>();	// <EdgeLookupKey, SegmentMetaData>
			// Keyed by start and end point, so conductors with identical end points share one
			// path, built from the first such conductor's edges.
			Dictionary<EndNodes, AcyclicPath<SchemaFeature>> edgeToAcycPath = new Dictionary<EndNodes, AcyclicPath<SchemaFeature>>();	// <EndNodes(startpoint, endpoint), AcyclicPath>
			Dictionary<AcyclicPath<SchemaFeature>, List<Conductor>> acycPathToCondutors = new Dictionary<AcyclicPath<SchemaFeature>, List<Conductor>>();	// <AcycPath, ConductorList>
			// Filled in the first pass over the paths and read in the second; a path whose
			// geometry failed never gets an entry.
			Dictionary<AcyclicPath<SchemaFeature>, List<Edge<SchemaFeature>>> acycPathToGeomSegs = new Dictionary<AcyclicPath<SchemaFeature>, List<Edge<SchemaFeature>>>();	// <AcycPath, GeomSegmentList>

			// From every graph edge (geometry segment) find its conductors and store them.
			// Get the metadata of every geometry segment edge.
			SchemaFeature schemaFeature;
			foreach (Edge<SchemaFeature> edge in command.Graph.Edges)
			{
				schemaFeature = edge.Payload;
				// Edges without a payload are skipped before the progress increment, so they add
				// no progress here.
				if (schemaFeature == null)
				{
					continue;
				}

				// Before the segment is read through the API, relations from the plan's line
				// feature class to EL_CONDUCTOR (FID_ATTR) and to every line class of the EL
				// topology (FID_GEOM) are added whenever their lookup returns null.
				if (schemaFeature.AttrFeature != null && schemaFeature.AttrFeature.FeatureClass.Name.Equals("EL_SEGMENT"))
				{	//-- The edge is a geometry segment.
					// Relate the feature class 'EL_SEGMENT' with the feature class 'EL_CONDUCTOR'.
					FeatureClass segmentFeatureClass = command.Plan.LineFeatures;
					FeatureClass conductorFeatureClass = command.Plan.Connection.FeatureClasses["EL_CONDUCTOR"];
					if ((conductorFeatureClass != null) && (segmentFeatureClass != null) && (command.Plan.Connection != null))
					{
						Relation relationForSegment = command.Plan.Connection.Relations[segmentFeatureClass.Name, "FID_ATTR", conductorFeatureClass.Name, "FID"];							
						if (relationForSegment == null)
						{											
							//- Create the relation between EL_SEGMENT and EL_CONDUCTOR.
							command.Plan.Connection.Relations.Add(segmentFeatureClass.Name, "FID_ATTR", conductorFeatureClass.Name, "FID", "D");
										
						}
					}
					// End of EL_SEGMENT Relations.

					// Relate the feature class 'EL_SEGMENT' with the geometry feature class (point, line or polygon).
					if (command.Plan.Connection != null)
					{
						// Only defining classes of type Line get a FID_GEOM relation; point and
						// polygon classes are ignored.
						IList<FeatureClass> geometryFeatureClasses = command.Plan.Connection.Topologies["EL"].DefiningFeatureClasses;
						if (geometryFeatureClasses != null && segmentFeatureClass != null)
						{
							foreach (FeatureClass geometryFeatureClass in geometryFeatureClasses)
							{
								if (geometryFeatureClass.Type == FeatureClassType.Line)
								{
									FeatureClass lineFeatureClass = geometryFeatureClass;
									Relation relationSegmentToLine = command.Plan.Connection.Relations[segmentFeatureClass.Name, "FID_GEOM", lineFeatureClass.Name, "FID"];
									if (relationSegmentToLine == null)
									{
										//- Create the relation between EL_SEGMENT and the geometry feature class.
										command.Plan.Connection.Relations.Add(segmentFeatureClass.Name, "FID_GEOM", lineFeatureClass.Name, "FID", "D");

									}
								}
							}
						}
					}
					// End of Geometry Relations.

					Autodesk.Map.IM.Modules.Electric.Common.API.Segment segment = (Autodesk.Map.IM.Modules.Electric.Common.API.Segment)Autodesk.Map.IM.Modules.Electric.Common.API.Segment.Get<Autodesk.Map.IM.Modules.Electric.Common.API.Segment>(schemaFeature.AttrFeature);
					List<Edge<SchemaFeature>> edges;
					// Every conductor on this segment gets this edge appended, and the segment's
					// metadata starts with the number of conductors found.
					Autodesk.Map.IM.Modules.Common.API.FeatureItemCollection<Autodesk.Map.IM.Modules.Electric.Common.API.IConductor> conductors = segment.GetConductors(false);
					foreach (Autodesk.Map.IM.Modules.Electric.Common.API.Conductor conductor in conductors)
					{
						if (!conductorEdges.TryGetValue(conductor, out edges))
						{
							conductorEdges.Add(conductor, edges = new List<Edge<SchemaFeature>>());
						}
						edges.Add(edge);
					}
					segmentsMetaData.Add(edge.Payload.LookupKey, new SegmentMetaData(conductors.Count));
				}
				else if (schemaFeature.AttrFeature != null && schemaFeature.AttrFeature.FeatureClass.Name.Equals("EL_CONDUCTOR") && schemaFeature.New)
				{  //-- The edge is a conductor.
					// Only conductors marked New take this branch; existing conductors reach
					// conductorEdges through their segments above.
					Conductor conductor = (Conductor)Autodesk.Map.IM.Modules.Electric.Common.API.Conductor.Get<Autodesk.Map.IM.Modules.Electric.Common.API.Conductor>(schemaFeature.AttrFeature);

					if (conductor == null)
					{
						throw new InvalidOperationException("Feature is not a conductor");
					}

					List<Edge<SchemaFeature>> edges;

					if (!conductorEdges.TryGetValue(conductor, out edges))
					{
						conductorEdges.Add(conductor, edges = new List<Edge<SchemaFeature>>());
					}

					// For each segment with a geometry FID, a new edge is built from the start
					// vertex to the end vertex of the segment's utility line.
					foreach (ILineStringFeatureItem item in conductor.GetSegments(false))
					{
						Autodesk.Map.IM.Modules.Electric.Common.API.Segment segment = (Autodesk.Map.IM.Modules.Electric.Common.API.Segment)item;
						if (segment.FIDGeom.HasValue)
						{
							SegmentMetaData transitSegmentMetaData;
							// A missing entry starts at 0 and is incremented at once, so the first
							// conductor crossing a segment leaves a count of 1.
							if (!segmentsMetaData.TryGetValue(segment.FIDGeom.Value, out transitSegmentMetaData))
							{
								segmentsMetaData.Add(segment.FIDGeom.Value, transitSegmentMetaData = new SegmentMetaData(0));
							}
							transitSegmentMetaData.ConductorCount++;

							SchemaFeature graphEdgePayload = command.Plan.SchemaLineFeatures.CreateSchemaFeature(segment.FIDGeom.Value, segment.GeomFeatureClass.ID, segment.UtilityFeature.AttrFeature.FID, segment.FeatureClass.ID);
							Edge<SchemaFeature> newEdge = new Edge<SchemaFeature>(graphEdgePayload);
							UtilityLine line = segment.UtilityFeature as UtilityLine;
							Vertex<SchemaFeature> vertex;
							// If either end vertex cannot be resolved, all edges gathered for this
							// conductor are dropped and the loop stops; the empty list makes the
							// path step below skip the conductor.
							if ((vertex = this.GetVertex(command, line, true)) == null)
							{
								edges.Clear();
								break;
							}
							newEdge.StartVertex = vertex;

							if ((vertex = this.GetVertex(command, line, false)) == null)
							{
								edges.Clear();
								break;
							}
							
							newEdge.EndVertex = vertex;
							edges.Add(newEdge);
						}
					}
				}

				// Reached once for every edge with a payload, whichever branch ran.
				command.IncrementProgress();
			}

			//For every conductor find him associated acyclic path.
			foreach (KeyValuePair<Conductor, List<Edge<SchemaFeature>>> pair in conductorEdges)
			{
				// Conductors without geometry or with no collected edges get no path and are not
				// drawn by this method.
				if (pair.Key.HasGeometry && pair.Value.Count != 0)
				{

					LineString lineString = pair.Key.Geometry;

					Autodesk.Map.IM.PlaneGeometry.Point2D start = lineString.StartPoint.ToPoint2D();
					Autodesk.Map.IM.PlaneGeometry.Point2D end = lineString.EndPoint.ToPoint2D();
					// End nodes come from the conductor's own geometry, not from its edges, so two
					// conductors drawn between the same two points share a path.
					EndNodes endNodes = new EndNodes(start, end);
					AcyclicPath<SchemaFeature> acycPath;

					List<Conductor> acycPathConductors;

					if (!edgeToAcycPath.TryGetValue(endNodes, out acycPath))
					{
						try
						{
							// The path constructor can fail on the given edges; the rethrown
							// message passes the conductor FID and caption as arguments {0} and
							// {1} and appends the inner message as {2} on a new line.
							acycPath = new AcyclicPath<SchemaFeature>(command.Graph, start, end, pair.Value);
							edgeToAcycPath.Add(endNodes, acycPath);
						}
						catch (DataStructureException e)
						{
							throw new DataStructureException(string.Format(
								Resources.FailedSchematizingConductor + Environment.NewLine + "{2}",
								pair.Key.FID,
								pair.Key.FeatureClass.Caption,
								e.Message));
						}
					}

					// Each path collects every conductor that resolved to it, in dictionary
					// enumeration order.
					if (!acycPathToCondutors.TryGetValue(acycPath, out acycPathConductors))
					{
						acycPathConductors = new List<Conductor>();
						acycPathToCondutors.Add(acycPath, acycPathConductors);
					}
					acycPathConductors.Add(pair.Key);

					command.IncrementProgress();
				}
			}

			// Tops up progress for edges that were not counted per conductor; for example, 10
			// graph edges and 3 conductors add 7 steps.
			int progress = command.Graph.Edges.Count - conductorEdges.Count;

			if (progress > 0)
			{
				command.IncrementProgress(progress);
			}

			// Sort the acyclic paths
			List<AcyclicPath<SchemaFeature>> sortedAcyclicPaths = new List<AcyclicPath<SchemaFeature>>(acycPathToCondutors.Keys);
			// The paths' own ordering decides the sequence, and MostCommonSegmentsFirst reverses
			// it; order matters because each path writes offsets that later paths read.
			sortedAcyclicPaths.Sort();
			if (this.sortOrder == PathSortOrder.MostCommonSegmentsFirst)
			{
				sortedAcyclicPaths.Reverse();
			}

			//For every acycPath find the left and right offset between junctions that bound it.
			foreach (var acycPath in sortedAcyclicPaths)
			{
				List<Conductor> conductors = acycPathToCondutors[acycPath];
				LeftRightOffset leftRightMaxOffsets;
				// A single-edge path starts with fresh offsets; longer paths take the largest
				// offsets already stored on any of their segments.
				if (acycPath.EdgeCount == 1)
				{
					leftRightMaxOffsets = new LeftRightOffset(); //There are no offsets for straight line
				}
				else
				{
					leftRightMaxOffsets = this.FindMaxOffsetsAlongPath(segmentsMetaData, acycPath);
				}

				// The first conductor's geometry is the template that is multiplied for all
				// conductors on the path.
				LineString lineString = conductors[0].Geometry;
				List<Geometry> geometries = null;

					try
					{
						// The offsets are passed by ref, so whatever MultiplyGeometry leaves in
						// them is what UpdateMaxOffsetsAlongPath later stores for the path's
						// segments.
						switch (this.distribution)
						{
							case MultilineDistribution.Both:
							{
								// Both sides are used only for a single edge with no offsets yet;
								// otherwise the side with the smaller maximum is chosen, e.g. left
								// 2 and right 5 goes left, and a tie goes right.
								if (acycPath.EdgeCount == 1 && leftRightMaxOffsets.MaxOffsetLeft == 0 && leftRightMaxOffsets.MaxOffsetRight == 0)
								{
									if (command.Plan.SchemaType == SchemaTypes.Process)
									{
										//If also connection details should also be taken into account 
										//the path will be substituted with an orthogonal path for single edges.
										lineString = facade.CreateOrthogonalLine(lineString, this.direction);
									}
									// For process plans the single edge is first replaced by an
									// orthogonal line following the direction setting.
									geometries = facade.MultiplyGeometry(lineString, conductors.Count, ref leftRightMaxOffsets, this.offset, MultilineDistribution.Both);
								}
								else if (leftRightMaxOffsets.MaxOffsetLeft < leftRightMaxOffsets.MaxOffsetRight)
								{
									if (command.Plan.SchemaType == SchemaTypes.Process)
									{
										lineString = facade.CreateOrthogonalLine(lineString, DirectionPriority.OrthoLeft);
									}

									// A side that has no offset yet is seeded with the configured
									// offset before multiplying.
									if (leftRightMaxOffsets.MaxOffsetLeft == 0)
									{
										leftRightMaxOffsets.MaxOffsetLeft = this.offset;
									}
									// A right side marked Double.MaxValue by the branch check
									// makes the left side the smaller one, so lines are placed
									// away from the joining branch.
									geometries = facade.MultiplyGeometry(lineString, conductors.Count, ref leftRightMaxOffsets, this.offset, MultilineDistribution.Left);
								}
								else
								{
									if (command.Plan.SchemaType == SchemaTypes.Process)
									{
										lineString = facade.CreateOrthogonalLine(lineString, DirectionPriority.OrthoRight);
									}

									if (leftRightMaxOffsets.MaxOffsetRight == 0)
									{
										leftRightMaxOffsets.MaxOffsetRight = this.offset;
									}
									geometries = facade.MultiplyGeometry(lineString, conductors.Count, ref leftRightMaxOffsets, this.offset, MultilineDistribution.Right);
								}
								break;
							}
							// Left and Right ignore the existing offsets when choosing the side;
							// they only seed an unused side with the configured offset.
							case MultilineDistribution.Left:
							{
								if (command.Plan.SchemaType == SchemaTypes.Process)
								{
									lineString = facade.CreateOrthogonalLine(lineString, DirectionPriority.OrthoLeft);
								}
								if (leftRightMaxOffsets.MaxOffsetLeft == 0)
								{
									leftRightMaxOffsets.MaxOffsetLeft = this.offset;
								}
								geometries = facade.MultiplyGeometry(lineString, conductors.Count, ref leftRightMaxOffsets, this.offset, MultilineDistribution.Left);
								break;
							}
							case MultilineDistribution.Right:
							{
								if (command.Plan.SchemaType == SchemaTypes.Process)
								{
									lineString = facade.CreateOrthogonalLine(lineString, DirectionPriority.OrthoRight);
								}
								if (leftRightMaxOffsets.MaxOffsetRight == 0)
								{
									leftRightMaxOffsets.MaxOffsetRight = this.offset;
								}
								geometries = facade.MultiplyGeometry(lineString, conductors.Count, ref leftRightMaxOffsets, this.offset, MultilineDistribution.Right);
								break;
							}
						}
					}
					catch (SchematicsInvalidGeometryException e)
					{
						// On invalid geometry, each conductor's graph edge (looked up by geometry
						// FID) is recorded as not treated and removed, and the path is skipped
						// without storing offsets or new edges.
						foreach (Conductor conductor in conductors)
						{					
							if (command.Graph.Edges.Contains(conductor.FIDGeom))
							{
								SchemaFeature schemaFeatureOnError = command.Graph.Edges[conductor.FIDGeom].Payload;
								if (schemaFeatureOnError != null)
								{
									//Add not treated features to the not treated feature collection
									if (schemaFeatureOnError.GeomFeature != null)
									{
										command.NotTreatedFeatures.Add(schemaFeatureOnError.GeomFeature);
									}								

									command.Graph.Edges.Remove(command.Graph.Edges[conductor.FIDGeom]);
								}
							}
						}
						continue;
					}

					// An empty result gets the same cleanup, but processing continues, so the path
					// is stored with no new edges and its offsets are still written back.
					if(geometries!=null&&0 == geometries.Count)
					{
						foreach (Conductor conductorOnError in conductors)
						{
							if (command.Graph.Edges.Contains(conductorOnError.FIDGeom))
							{
								SchemaFeature schemaFeatureOnError = command.Graph.Edges[conductorOnError.FIDGeom].Payload;
								if (schemaFeatureOnError != null)
								{
									//Add not treated features to the not treated feature collection
									if (schemaFeatureOnError.GeomFeature != null)
									{
										command.NotTreatedFeatures.Add(schemaFeatureOnError.GeomFeature);
									}																		

									command.Graph.Edges.Remove(command.Graph.Edges[conductorOnError.FIDGeom]);
								}
							}
						}
					}

					if (conductors.Count < 1)
					{
						foreach (Conductor conductor in conductors)
						{
                            if (command.Graph.Edges.Contains(conductor.GeomFeature.FID))
                            {
                                conductors.Remove(conductor);
                                geometries.RemoveAt(0);
                            }
						}
					}
					else
					{					
						// The segment edges along the path lose their geometry; the conductor
						// lines built below carry the drawn geometry for this path instead.
						foreach (Edge<SchemaFeature> edge in acycPath.Edges)
						{
							edge.Payload.Geometry = null;
						}
					}

					SchemaFeatureClass tracedFC = command.Plan.SchemaLineFeatures;;
					// Geometry i is paired with conductors[i], so this loop relies on
					// MultiplyGeometry returning no more geometries than there are conductors.
					List<Edge<SchemaFeature>> newEdges = new List<Edge<SchemaFeature>>(geometries.Count);
					for (int i = 0; i < geometries.Count; i++)
					{
						Feature feature = conductors[i].Feature;
						SchemaFeature newSchemaFeature;
						// An existing graph edge for the conductor keeps its payload; otherwise a
						// new schema feature uses the conductor feature's FID and class for both
						// the geometry and attribute sides.
						if(command.Graph.Edges.Contains(conductors[i].FIDGeom))
						{
							newSchemaFeature = command.Graph.Edges[conductors[i].FIDGeom].Payload;
						}
						else
						{
							newSchemaFeature = tracedFC.CreateSchemaFeature(feature.FID, feature.FeatureClass.ID, feature.FID, feature.FeatureClass.ID);
						}

                        if (newSchemaFeature != null)
                        { 
						 newSchemaFeature.Geometry = geometries[i];
						 // Every new edge spans the whole path from its start node to its end
						 // node, not the individual segments.
						 newEdges.Add(new Edge<SchemaFeature>(newSchemaFeature, acycPath.StartNode, acycPath.EndNode));
                        }
					}

					acycPathToGeomSegs.Add(acycPath, newEdges);
					// Writing the offsets back lets later paths that share any of these segments
					// stack their lines beyond this one.
					this.UpdateMaxOffsetsAlongPath(segmentsMetaData, acycPath, leftRightMaxOffsets);
					command.IncrementProgress();
			}
			
			// Tops up progress for graph edges beyond the number of paths before the second pass.
			progress = command.Graph.Edges.Count - sortedAcyclicPaths.Count;

			if (progress > 0)
			{
				command.IncrementProgress(progress);
			}

			foreach (AcyclicPath<SchemaFeature> acycPath in sortedAcyclicPaths)
			{
				// Only paths that produced an entry in the first pass are shifted and added.
				if (acycPathToGeomSegs.ContainsKey(acycPath))
				{
					List<Edge<SchemaFeature>> edges = acycPathToGeomSegs[acycPath];
					// Recomputed after all paths were stored, so this includes offsets written by
					// paths processed after this one.
					LeftRightOffset leftRightMaxOffsets = this.FindMaxOffsetsAlongPath(segmentsMetaData, acycPath);

					double distanceFromCenteredLine = 0;
					// A side marked Double.MaxValue holds a joining branch, so the distance comes
					// from the other side; otherwise the larger side wins.
					if (leftRightMaxOffsets.MaxOffsetLeft == Double.MaxValue)
					{
						distanceFromCenteredLine = leftRightMaxOffsets.MaxOffsetRight;
					}
					else if (leftRightMaxOffsets.MaxOffsetRight == Double.MaxValue)
					{
						distanceFromCenteredLine = leftRightMaxOffsets.MaxOffsetLeft;
					}
					else
					{
						if (leftRightMaxOffsets.MaxOffsetLeft > leftRightMaxOffsets.MaxOffsetRight)
						{
							distanceFromCenteredLine = leftRightMaxOffsets.MaxOffsetLeft;
						}
						else
						{
							distanceFromCenteredLine = leftRightMaxOffsets.MaxOffsetRight;
						}
					}

					// E.g. left 3, right 1 and offset 1 give 3, which is at least 1, so the
					// distance becomes 2.5; distances below the offset stay unchanged.
					if (distanceFromCenteredLine >= this.offset)
					{
						distanceFromCenteredLine -= this.offset / 2;
					}

					foreach (Edge<SchemaFeature> edge in edges)
					{
						edge.Payload.Geometry = facade.PointRadial(edge.Payload.Geometry, acycPath.StartPoint, acycPath.EndPoint, distanceFromCenteredLine);
						// Edges whose lookup key is already in the graph keep their shifted
						// geometry but are not added again.
						if (!command.Graph.Edges.Contains(edge.Payload.LookupKey))
						{
							command.Graph.Add(edge.Payload.LookupKey, edge);
						}
					}
					command.IncrementProgress();
				} //end of if
			}

			// The same top-up amount computed before the second pass is applied a second time
			// here.
			if (progress > 0)
			{
				command.IncrementProgress(progress);
			}
		}

		/// <summary>
		/// The business logic to apply for the post conditioning of the connection features.
		/// </summary>
		/// <param name="command">The condition command.</param>
		public override void PostConditioning(ConditionCommand command)
		{
			// Inline vertices without geometry take the geometry and orientation of their external
			// structure, when that structure and its geometry can be found.
			foreach (Vertex<SchemaFeature> vertex in command.Graph.Vertexes)
			{
				if (vertex.Payload.AttrFeature != null 
					&& vertex.Payload.Geometry == null
					&& this.IsInlineFeature(vertex.Payload.AttrFeature))
				{
					UtilityFeature originalUtility = this.GetExternalStructure(command, vertex.Payload.AttrFeature);
					if (originalUtility != null && originalUtility.GeomFeature != null && originalUtility.GeomFeature.Geometry != null)
					{
						vertex.Payload.Geometry = originalUtility.GeomFeature.Geometry;
						if (vertex.Payload.LocationFeature != null)
						{
							vertex.Payload.LocationFeature.Attributes[SchemaFeature.ORIENTATION].Value = originalUtility.GeomFeature.Attributes[SchemaFeature.ORIENTATION].Value;
						}
					}
				}
			}

			// Remove features used for inline placements
			List<Edge<SchemaFeature>> edgesToRemove = new List<Edge<SchemaFeature>>();
			// Edges are collected first and removed afterwards, so the edge collection is not
			// changed while it is enumerated.
			foreach (Edge<SchemaFeature> edge in command.Graph.Edges)
			{
				// An edge counts as inline if either its attribute or its geometry feature carries
				// an external structure reference.
				if (((edge.Payload.AttrFeature != null) && (this.IsInlineFeature(edge.Payload.AttrFeature))) 
					|| ((edge.Payload.GeomFeature != null) && (this.IsInlineFeature(edge.Payload.GeomFeature))))
				{
					edgesToRemove.Add(edge);
				}
			}
			foreach (Edge<SchemaFeature> edgeToRemove in edgesToRemove)
			{
				command.Graph.Remove(edgeToRemove);
			}
		}

		/// <summary>
		/// True only when the feature has an FID_EXTERNAL_STRUCTURE attribute and its value is not
		/// database null.
		/// </summary>
		private bool IsInlineFeature(Feature feature)
		{
			if (!feature.Attributes.Contains("FID_EXTERNAL_STRUCTURE"))
			{
				return false;
			}

			if (feature.Attributes["FID_EXTERNAL_STRUCTURE"].IsDBNull)
			{
				return false;
			}

			return true;
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope.", Justification="It is just a reference and doesn't need to be disposed here.")]
		private UtilityFeature GetExternalStructure(SchematicCommand command, Feature feature)
		{
			// Callers check IsInlineFeature first, so the attribute exists and is not null when it
			// is read here.
			long fidOfStructure = feature.Attributes["FID_EXTERNAL_STRUCTURE"].ValueLong;
			// The feature class is resolved from the FID alone; each failed lookup below returns
			// null instead of throwing.
			FeatureClass fcOfStructure = command.Plan.Connection.FeatureClasses.GetFeatureClassWithFID(fidOfStructure);
			if (fcOfStructure == null)
			{
				return null;
			}

			Feature structureFeature = fcOfStructure.GetFeature(fidOfStructure, true, false);
			if (structureFeature == null)
			{
				return null;
			}

			UtilityFeatureClass utilityStructureFC = UtilityFeatureClassFactory.GetInstance(structureFeature);
			if (utilityStructureFC == null)
			{
				return null;
			}

			// When several utility features wrap the structure, the first one is used.
			UtilityFeature[] structures = utilityStructureFC.GetUtilityFeatures(structureFeature);
			if (structures.Length == 0)
			{
				return null;
			}

			return structures[0];
		}


		/// <summary>
		/// Resolves a line end to a vertex: an existing graph vertex by geometry FID first, then a
		/// vertex wrapping an existing schema feature, else a vertex around a new schema feature;
		/// the vertex is not added to the graph here.
		/// </summary>
		private Vertex<SchemaFeature> GetVertex(LayoutCommand command, UtilityLine line, bool startPoint)
		{
			SchemaFeatureClass schemaFC = command.Plan.SchemaLineFeatures;

			UtilityPoint utilityPoint;
			if (startPoint)
			{
				utilityPoint = line.GetStartPoint();
			}
			else
			{
				utilityPoint = line.GetEndPoint();
			}

			Feature attrFeature;
			// A missing point or point geometry returns null, which makes the caller drop the
			// conductor's edges.
			if (utilityPoint == null)
			{
				return null;
			}

			Feature geomFeature = utilityPoint.GeomFeature;
			if (geomFeature == null)
			{
				return null;
			}

			if (command.Graph.Contains(geomFeature.FID))
			{
				return command.Graph.Vertexes[geomFeature.FID];
			}
			else if (schemaFC.ContainsKey(geomFeature.FID))
			{
				return new Vertex<SchemaFeature>(schemaFC[geomFeature.FID]);
			}

			attrFeature = utilityPoint.AttrFeature;

			if (attrFeature != null)
			{
				return new Vertex<SchemaFeature>(schemaFC.CreateSchemaFeature(geomFeature.FID, geomFeature.FeatureClass.ID, attrFeature.FID, attrFeature.FeatureClass.ID));
			}

			// Without an attribute feature, the geometry feature stands in for both the geometry
			// and attribute sides.
			return new Vertex<SchemaFeature>(schemaFC.CreateSchemaFeature(geomFeature.FID, geomFeature.FeatureClass.ID, geomFeature.FID, geomFeature.FeatureClass.ID));
		}


		#region mulitline geometry
		/// <summary>
		/// Find the maximum left and maximum right offset along acyclic path.
		/// </summary>
		/// <param name="segmentMetaData">The metadata of the geometry segments.</param>
		/// <param name="path">The acyclic path.</param>
		/// <returns>A left right offset structure.</returns>
		private LeftRightOffset FindMaxOffsetsAlongPath(IDictionary<object, SegmentMetaData> segmentMetaData, AcyclicPath<SchemaFeature> path)
		{
			// Takes the largest left and right offsets over all segments of the path; for an edge
			// running against the path, the segment's sides are swapped, so a stored left of 2
			// becomes a path right of 2.
			LeftRightOffset leftRightMaxOffsets = new LeftRightOffset();

			Edge<SchemaFeature> lastEdge = null, secondLastEdge = null;
			SegmentMetaData segMetaData;
			foreach (Edge<SchemaFeature> edge in path.Edges)
			{
				// Schictung der Assoziierten EL_CONDUCTOR Features pro Liniensegment
				segMetaData = segmentMetaData[edge.Payload.LookupKey];
				if (path.IsReversed(edge.Payload.LookupKey) == true)
				{
					if (leftRightMaxOffsets.MaxOffsetLeft < segMetaData.MaxOffsets.MaxOffsetRight)
					{
						leftRightMaxOffsets.MaxOffsetLeft = segMetaData.MaxOffsets.MaxOffsetRight;
					}

					if (leftRightMaxOffsets.MaxOffsetRight < segMetaData.MaxOffsets.MaxOffsetLeft)
					{
						leftRightMaxOffsets.MaxOffsetRight = segMetaData.MaxOffsets.MaxOffsetLeft;
					}
				}
				else
				{
					if (leftRightMaxOffsets.MaxOffsetLeft < segMetaData.MaxOffsets.MaxOffsetLeft)
					{
						leftRightMaxOffsets.MaxOffsetLeft = segMetaData.MaxOffsets.MaxOffsetLeft;
					}

					if (leftRightMaxOffsets.MaxOffsetRight < segMetaData.MaxOffsets.MaxOffsetRight)
					{
						leftRightMaxOffsets.MaxOffsetRight = segMetaData.MaxOffsets.MaxOffsetRight;
					}
				}
				// The last two edges are kept to find on which side the final segment is joined.
				secondLastEdge = lastEdge;
				lastEdge = edge;
			}

			// Only with MostCommonSegmentsFirst and Both, and only for paths of two or more edges,
			// the joining side is set to Double.MaxValue as a marker that steers lines to the
			// other side.
			if (lastEdge != null && secondLastEdge != null 
				&& this.sortOrder == PathSortOrder.MostCommonSegmentsFirst
				&& this.distribution == MultilineDistribution.Both)
			{
				int branchSide = this.GetBranchSide(lastEdge, secondLastEdge);
				if(branchSide < 0)
				{
					// Branch connecting to the left
					leftRightMaxOffsets.MaxOffsetLeft = Double.MaxValue;
				}
				else if (branchSide > 0)
				{
					// Branch connecting to the right
					leftRightMaxOffsets.MaxOffsetRight = Double.MaxValue;
				}
			}
			return leftRightMaxOffsets;
		}

		/// <summary>
		/// Determines the side of the last segment of the path on which
		/// a branching segment is located.
		/// 
		/// Join 'O'
		/// |
		/// +------------------------- Last Segment
		/// |
		/// +------------------------- Second To Last Branch Tracer Segment
		/// |
		/// 
		/// Then the cross product is negative, indicating that
		/// the branching segment joins the last segment from the left.
		/// 
		/// 
		/// Join 'O'
		/// |
		/// |
		/// |
		/// +------------------------- Last Segment
		/// |
		/// +------------------------- Second To Last Branch Tracer Segment
		/// 
		/// Then the cross product is positive, indicating that
		/// the branching segment joins the last segment from the right.
		/// 
		/// </summary>
		/// <param name="lastEdge">Last edge</param>
		/// <param name="secondLastEdge">Second last edge</param>
		/// <returns>
		/// -1 if the join is from the left
		/// 0 if it is unable to be determined
		/// 1 if the join is from the right	
		/// </returns>
		private int GetBranchSide(Edge<SchemaFeature> lastEdge, Edge<SchemaFeature> secondLastEdge)
		{
			// Both edges must have a geometry feature whose geometry is a line string; only the
			// start and end points are used.
			LineString lastSegment = (LineString)((Row)lastEdge.Payload.GeomFeature).Geometry;
			LineString lastBranchSegment = (LineString)((Row)secondLastEdge.Payload.GeomFeature).Geometry;

			Line2D lastSegment2D = lastSegment.ToLine2D();
			Line2D lastBranchSegment2D = lastBranchSegment.ToLine2D();

			Vector2D vectorLastSegment = new Vector2D(lastSegment2D.Start, lastSegment2D.End);
			Vector2D vectorLastBranchSegment = new Vector2D(lastBranchSegment2D.Start, lastBranchSegment2D.End);

			// The sign of the cross product of the branch vector with the last vector gives the
			// side; parallel vectors give 0 and no marker.
			double crossProductValue = vectorLastBranchSegment.CrossProduct(vectorLastSegment);
			if(crossProductValue < 0)
			{
				return -1;
			}
			else if(crossProductValue > 0)
			{
				return 1;
			}
			else
			{
				// ambiguous
				return 0;
			}
		}

		/// <summary>
		/// Update the maximum left and maximum right offset along acyclic path.
		/// </summary>
		/// <param name="segmentMetaData">The metadata of the geometry segments.</param>
		/// <param name="path">The Path.</param>
		/// <param name="maxOffsets">Maximum offsets.</param>
		private void UpdateMaxOffsetsAlongPath(IDictionary<object, SegmentMetaData> segmentMetaData, AcyclicPath<SchemaFeature> path, LeftRightOffset maxOffsets)
		{
			SegmentMetaData segMetaData;
			foreach (Edge<SchemaFeature> edge in path.Edges)
			{
				segMetaData = segmentMetaData[edge.Payload.LookupKey];
				// Reversed edges get the path's sides swapped again, mirroring
				// FindMaxOffsetsAlongPath.
				if (path.IsReversed(edge.Payload.LookupKey) == true)
				{
					// Sides holding the Double.MaxValue branch marker are never stored, so the
					// marker does not leak into other paths.
					if (maxOffsets.MaxOffsetRight != Double.MaxValue)
					{
						segMetaData.MaxOffsets.MaxOffsetLeft = maxOffsets.MaxOffsetRight;
					}
					if (maxOffsets.MaxOffsetLeft != Double.MaxValue)
					{
						segMetaData.MaxOffsets.MaxOffsetRight = maxOffsets.MaxOffsetLeft;
					}
				}
				else
				{
					if (maxOffsets.MaxOffsetLeft != Double.MaxValue)
					{
						segMetaData.MaxOffsets.MaxOffsetLeft = maxOffsets.MaxOffsetLeft;
					}
					if (maxOffsets.MaxOffsetRight != Double.MaxValue)
					{
						segMetaData.MaxOffsets.MaxOffsetRight = maxOffsets.MaxOffsetRight;
					}
				}
				segmentMetaData[edge.Payload.LookupKey] = segMetaData;
			}

		}
		#endregion

		/// <summary>
		/// Determines the number of substeps a SchematicWorkflowStep will have.
		/// This method should be overridden when new steps are introduced.
		/// </summary>
		/// <param name="command">The command that will be executed.</param>
		/// <param name="step">The step for which to determine the number of substeps.</param>
		/// <returns>The number of substeps, or 0 if not in substeps.</returns>
		public override int CalculateNeededSubsteps(SchematicCommand command, SchematicWorkflowStepTypes step)
		{
			// Only the layouting step has substeps, four per graph edge (e.g. 25 edges give 100);
			// a missing graph and every other step give 0.
			if (step == SchematicWorkflowStepTypes.Layouting)
			{
				if (command.Graph == null)
				{
					return 0;
				}

				//This factor was determined through testing
				return command.Graph.Edges.Count * 4;
			}

			return 0;
		}
	} // End of class
} // End of namepace
