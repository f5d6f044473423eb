using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Utilities.App.Properties;
using Attribute = Autodesk.Map.IM.Data.Attribute;

using Assure = Autodesk.Map.IM.Exception.Assure;

namespace Autodesk.Map.IM.Utilities.App.FeatureRules
{
	/// <summary>
	/// <see cref="FeatureRulePlugIn"/> for line features.
	/// </summary>
	public sealed class UtilityLineFeatureRules : FeatureRulePlugIn
	{
		/// <summary>
		/// Gets all <see cref="FeatureRuleDef"/>s from this FeatureRulePlugIn.
		/// </summary>
		/// <returns>The rules.</returns>
		public override FeatureRuleDef[] GetRules()
		{
			var rules = new FeatureRuleDef[6];
			
			rules[0] = new FeatureRuleDef(
				priority:												55,
				name:											"CheckStartEndNode",
				description:										Resources.LineFeatureRules_CheckStartEndNode,
				events:									RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate,
				column:						"GEOM",
				beforeInsertUpdateMethod:								CheckStartEndNode,
				handlesUndo:								false,
				version:				new VersionNumber("3.03.00"));
			rules[1] = new FeatureRuleDef(
				priority:												175,
				name:											"CreateStartEndNode",
				description:										Resources.LineFeatureRules_CreateStartEndNode,
				events:									RuleTriggerEvent.AfterInsert,
				afterInsertUpdateMethod:								CreateStartEndNode,
				handlesUndo:								false,
				version:				new VersionNumber("3.03.00"));
			rules[1].AddParameter(
				new ParameterDef("AttributeFClass", string.Empty));
			rules[2] = new FeatureRuleDef(
				priority:                                             75,
				name:                                           "DeleteUnneededNodes_BD",
				description:										Resources.LineFeatureRules_DeleteUnneededNodes_BD,
				events:                                  RuleTriggerEvent.BeforeDelete,
				beforeDeleteMethod:                                   DeleteUnneededNodes_BD,
				handlesUndo:                             false,
				group:                             "DeleteUnneededNodes",
				version:                new VersionNumber("3.03.00"));
			rules[3] = new FeatureRuleDef(
				priority:                                             135,
				name:                                           "DeleteUnneededNodes_AD",
				description:										Resources.LineFeatureRules_DeleteUnneededNodes_AD,
				events:                                  RuleTriggerEvent.AfterDelete,
				afterDeleteMethod:                                    DeleteUnneededNodes_AD,
				handlesUndo:                             false,
				group:                             "DeleteUnneededNodes",
				version:                new VersionNumber("3.03.00"));
			rules[3].AddParameter(
				new ParameterDef("DeleteSoftSplitters", "NO"));
			rules[3].AddParameter(
				new ParameterDef("AskUser", "YES"));
			rules[4] = new FeatureRuleDef(
				priority:                                             55,
				name:                                           "AutoSoftSplitAtVertex_BIU",
				description:										Resources.LineFeatureRules_AutoSoftSplitAtVertex_BIU,
				events:                                  RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate,
				column:						"GEOM",
				beforeInsertUpdateMethod:                             AutoSoftSplitAtVertex_BIU,
				handlesUndo:                             false,
				group:                             "AutoSoftSplitAtVertex",
				version:                new VersionNumber("3.03.00"));
			rules[5] = new FeatureRuleDef(
				priority:                                             176,
				name:                                           "AutoSoftSplitAtVertex_AIU",
				description:										Resources.LineFeatureRules_AutoSoftSplitAtVertex_AIU,
				events:                                  RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate,
				afterInsertUpdateMethod:                              AutoSoftSplitAtVertex_AIU,
				handlesUndo:                             false,
				group:                             "AutoSoftSplitAtVertex",
				version:                new VersionNumber("3.03.01"));

			var featureClassTypeDef = new FeatureClassTypeDef(FeatureClassType.LineString);
			foreach (var ruleDef in rules)
				ruleDef.AddFeatureClassType(featureClassTypeDef);

			return rules;
		}

		internal static UtilityLineFeatureRules GetInstance(TBConnection connection)
		{
			return connection.GetFeatureRulePlugIn<UtilityLineFeatureRules>();
		}

		//////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// FeatureRule that checks if a Line feature has PointFeatures at start and end point.
		/// </summary>
		/// <param name="eventArgs">Event context for which the rule is to be checked.</param>
		/// <param name="parameters">Parameters.</param>
		public void CheckStartEndNode(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (var eventArg in eventArgs)
			{
				var geomFeature = eventArg.Feature;
				var geomFeatureClass = geomFeature.FeatureClass;

				// check if we are in the process of instantiating a new template
				lock (TemplateInProgress)
					if (TemplateInProgress.Contains(geomFeature.FID))
						continue;

				// get Utility feature
				var utilityLine = GetUtilityLine(eventArg, geomFeature);

				// skip objects that can't be converted into a utility object
				if (utilityLine == null)
					continue;

			    // retrieve existing associated Utility point features
                var pointFeatureClass = utilityLine.UtilityFeatureClass.Utility.PointFeatureClass;

				// verify that there are Point features at the line's Start and End Node
				var errors = 0;

				// Bit 1 marks a missing start node and bit 2 a missing end node, so errors ends as
				// 0 to 3 and the switch below picks one message per combination.
				if (GetPointFid(pointFeatureClass, utilityLine.Line.StartPoint) == -1)
					errors |= 1;

				if (GetPointFid(pointFeatureClass, utilityLine.Line.EndPoint) == -1)
					errors |= 2;

				switch (errors)
				{
					case 0:
						break;
					case 1:
						ShowMessage(Resources.msgNoPointAtStartOfLine, LogLevel.Error);
						break;
					case 2:
						ShowMessage(Resources.msgNoPointAtEndOfLine, LogLevel.Error);
						break;
					case 3:
						ShowMessage(Resources.msgNoPointAtStartEndOfLine, LogLevel.Error);
						break;
					default:
						Assure.Fail();
						break;
				}

				// Cancelling the event stops the insert or update of this line; lines with a point
				// at both ends pass unchanged.
				if (errors != 0)
					eventArg.Cancel = true;
			}
		}

        /// <summary>
        /// FeatureRule that automatically creates Point features at the start and end point of
        /// lines, if they have no associated Point Features already.
        /// </summary>
        /// <param name="eventArgs">Event context for which the rule is to be checked.</param>
        /// <param name="parameters">Parameters.</param>
        public void CreateStartEndNode(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Declared outside the loop. GetStartEndPoints sets both for each line, null where no
            // point exists, so no point carries over from the previous line.
            UtilityPoint startPoint = null;
            UtilityPoint endPoint = null;

            foreach (FeatureEventArgs eventArg in eventArgs)
            {
                Feature geomFeature = eventArg.Feature;

                FeatureClass geomFeatureClass = geomFeature.FeatureClass;

                // check if we are in the process of instantiating a new template
                lock (TemplateInProgress)
                    lock (DontCreateStartAndEndPointFids)
                        if (TemplateInProgress.Contains(geomFeature.FID) || DontCreateStartAndEndPointFids.Contains(geomFeature.FID))
                            continue;

                // get Utility feature
                UtilityLine utilityLine = GetUtilityLine(eventArg, geomFeature);

                // skip objects that can't be converted into a utility object
                if (utilityLine == null || utilityLine.Line == null)
                    continue;

                // retrieve Utility point's feature class
                UtilityFeatureClass pointFeatureClass;

                // Without a point feature class parameter, create new features in the first point feature class created.
                if (string.IsNullOrEmpty(parameters[0]))
                {
                    // With an empty AttributeFClass parameter, the first point class that
                    // GetInstances returns for the utility's point feature class is used.
                    FeatureClass primPntFc =
                        utilityLine.UtilityFeatureClass.Utility.PointFeatureClass;
                    pointFeatureClass =
                        UtilityFeatureClassFactory.GetInstances(primPntFc)[0];
                }
                else
                {
                    // get point feature class by name
                    FeatureClass fc =
                        geomFeatureClass.Connection.FeatureClasses[parameters[0]];
                    if (fc != null)
                        pointFeatureClass = UtilityFeatureClassFactory.GetInstance(fc);
                    else
                        pointFeatureClass = null;

                    // If the overridden Point is invalid (its owner is not the line's owner), just use the default Point.
                    if (pointFeatureClass == null || !pointFeatureClass.IsPoint || pointFeatureClass.Utility.ID != utilityLine.UtilityFeatureClass.Utility.ID)
                    {
                        // Fallback for a point class that is missing, not a point class, or owned
                        // by another utility. The default is the first instance, unless one whose
                        // attribute caption matches the parameter, ignoring case, is found.
                        FeatureClass attrFc = utilityLine.UtilityFeatureClass.Utility.PointFeatureClass;
                        UtilityFeatureClass[] ufc = UtilityFeatureClassFactory.GetInstances(attrFc);
                        pointFeatureClass = ufc[0];
                        foreach (UtilityFeatureClass f in ufc)
                        {
                            if (string.Equals(parameters[0], f.AttrFeatureClass.Caption, StringComparison.CurrentCultureIgnoreCase))
                            {
                                pointFeatureClass = f;
                                break;
                            }
                        }
                    }
                }

                // The burst covers the point classes, because both the point creation and the line
                // update below run inside it.
                using (Connection.StartTopologyBurst(pointFeatureClass.FeatureClasses))
                {
                    // verify that this line does not hover above itself. if so the end point is not verified to prevent
                    // infinite reference cycles
                    bool diffStartEndPointPossible =
                        utilityLine.Line.StartPoint.X != utilityLine.Line.EndPoint.X ||
                        utilityLine.Line.StartPoint.Y != utilityLine.Line.EndPoint.Y;

                    // the overriden function determines the existing start and end point for the utility object
                    utilityLine.GetStartEndPoints(out startPoint, out endPoint);

                    if (startPoint == null)
                    {
                        // When start and end coincide, a start point is created only if no end
                        // point exists either. The single node then serves both ends, and no
                        // second node is created at the same spot.
                        if (diffStartEndPointPossible || endPoint == null)
                            utilityLine.CreateStartPoint(pointFeatureClass);
                    }
                    // A line whose start and end coordinates are equal never gets a separate end
                    // point; the start point already covers that position.
                    if (endPoint == null && diffStartEndPointPossible)
                        utilityLine.CreateEndPoint(pointFeatureClass);
                   
                    // Creating end points can change the line feature, so it is written back once
                    // after both creations rather than once per point.
                    if (utilityLine.Modified)
                    {
                        Feature tmpGeom = utilityLine.GeomFeature;
                        utilityLine.GeomFeature.FeatureClass.UpdateFeature(ref tmpGeom);
                    }
                }
            }
        }

		/// <summary>
		/// FeatureRule that deletes unnecessary node features, BD part.
		/// </summary>
		/// <param name="eventArgs">Event context for which the rule is to be checked.</param>
		/// <param name="parameters">Parameters.</param>
		public void DeleteUnneededNodes_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (var eventArg in eventArgs)
			{
				long geomFid = eventArg.FID;
				FeatureClass geomFeatureClass = eventArg.FeatureClass;

				// check if we are in the process of instantiating a new template
				lock (TemplateInProgress)
					lock (DontDeleteStartAndEndPointFids)
						if (TemplateInProgress.Contains(geomFid) || DontDeleteStartAndEndPointFids.Contains(geomFid))
							continue;

				// we want only graphic feature classes here
				if (geomFeatureClass.Type != FeatureClassType.LineString)
					continue;

				// get Utility features
				UtilityLine[] utilityLines = GetUtilityLines(eventArg, geomFeatureClass, geomFid);

				// bail out if it is not a utility object
				if (utilityLines == null)
					continue;
				
				// Keyed by the point's geometry FID, so a point shared by several deleted lines is
				// collected once.
				var connectedPoints = new Hashtable();
				var attributeFids = new HashSet();
				bool isSoftSplitter;

				// collect all UtilityPoint objects that are connected to the lines
				foreach (var utilityLine in utilityLines)
				{
					// A line whose start equals its end is handled as a soft splitter. Only its
					// start point is collected, because its end point is the same node.
					isSoftSplitter =
						(utilityLine.Line.StartPoint.X == utilityLine.Line.EndPoint.X &&
						 utilityLine.Line.StartPoint.Y == utilityLine.Line.EndPoint.Y);

					UtilityPoint p;
					p = utilityLine.GetStartPoint();
					if (p != null)
						connectedPoints[p.GeomFeature.FID] = p;
					
                    if (!isSoftSplitter)
					{
						p = utilityLine.GetEndPoint();
						if (p != null)
							connectedPoints[p.GeomFeature.FID] = p;
					}
					
					// Records the attribute features of the lines being deleted. The AD part uses
					// them to refuse merging lines that still belong to one of these attribute
					// features.
					attributeFids.Put(utilityLine.AttrFeature.FID);
				}

				// check later, if connectedPoints are used elsewhere
				PutCollection(eventArg, DictEntries.ConnectedPoints, connectedPoints.Values);
				// The collections are kept in the event context so the AD part, which runs after
				// the lines are gone, can still reach the points and attribute FIDs.
				PutCollection(eventArg, DictEntries.AttributeFids, attributeFids);
			}
		}

		/// <summary>
		/// FeatureRule for deletion unnecessary node features, AD part.
		/// </summary>
		/// <param name="eventArgs">Event context for which the rule is to be checked.</param>
		/// <param name="parameters">Parameters.</param>
		public void DeleteUnneededNodes_AD(FidEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (var eventArg in eventArgs)
			{
				long geomFid = eventArg.FID;
				FeatureClass geomFeatureClass = eventArg.FeatureClass;

				// check if we are in the process of instantiating a new template
				lock (TemplateInProgress)
					lock (DontDeleteStartAndEndPointFids)
						if (TemplateInProgress.Contains(geomFid) || DontDeleteStartAndEndPointFids.Contains(geomFid))
							continue;

				// we want only graphic feature classes here
				if (geomFeatureClass.Type != FeatureClassType.LineString)
					continue;

				// get previously collected points
				var connectedPoints = GetCollection(eventArg, DictEntries.ConnectedPoints);

				// abort to rest if we have no points at all
				if (connectedPoints == null || connectedPoints.Count == 0)
					continue;
				
				var attributeFids = (HashSet)GetCollection(eventArg, DictEntries.AttributeFids);

				// AskUser defaults to "YES". Although this flag is named mergeZeroLength, it reads
				// the first parameter, DeleteSoftSplitters, so a "YES" there enables deleting a
				// point between two lines and merging those lines.
				var mergeZeroLength = string.Equals("YES", parameters[0], StringComparison.InvariantCultureIgnoreCase);

				var pointsToBeDeleted = new HashSet();
				var intaPoints = new Hashtable();
				var constraintCheckFailedPoints = new HashSet();

				foreach (UtilityPoint utilityPoint in connectedPoints)
				{
                    UtilityLine[] utilityLines = utilityPoint.GetConnectedLines();

					// A point with no remaining connected line is no longer needed and is always
					// queued for deletion.
					if (utilityLines.Length == 0)
					{
						pointsToBeDeleted.Put(utilityPoint);
						continue;
					}

					// A point joining exactly two lines can only be removed if the lines are
					// merged. Both lines need geometry, must share an attribute feature (or both
					// have none), that attribute feature must not be one being deleted, and
					// neither line may be zero-length.
					if (mergeZeroLength && utilityLines.Length == 2) /* we have only 2 Lines and mergeZeroLength is set to "YES" */
					{
						if (utilityLines[0].GeomFeature != null && utilityLines[1].GeomFeature != null &&
							((utilityLines[0].AttrFeature == null && utilityLines[1].AttrFeature == null) || 
							 (utilityLines[0].AttrFeature != null && utilityLines[1].AttrFeature != null && utilityLines[0].AttrFeature.FID == utilityLines[1].AttrFeature.FID)) && /* the 2 features are compatible */
							!attributeFids.Contains(utilityLines[0].AttrFeature.FID))
						{
							var line = utilityLines[0].Line;
							if (line.StartPoint.X != line.EndPoint.X || line.StartPoint.Y != line.EndPoint.Y)
							{
								line = utilityLines[1].Line;
								if (line.StartPoint.X != line.EndPoint.X || line.StartPoint.Y != line.EndPoint.Y)
								{
									// only mergeZeroLength if the lines are not soft joins (X1==X2 && Y1==Y2) and the attribute feature is not shared

									// point could be deleted, if we shall
									pointsToBeDeleted.Put(utilityPoint);

									// set it to a specialized collection
									// we can't merge the lines yet, because the constraint checks need that utilityPoint is deleted at lest in DD
									intaPoints[((UtilityFeature) utilityPoint).GeomFeature.FID] = utilityLines;
								}
							}
						}
					}
					else 
					{ // no 2 lines, single lines

						// can't be deleted (e.g. start or endpoint, or attribute feature used for more than one line)
						constraintCheckFailedPoints.Put(utilityPoint);
					}
				}

				// Any point that is neither deleted nor merged away stays in
				// constraintCheckFailedPoints.
				if (pointsToBeDeleted.Count != 0)
				{
					// prepare for later
					bool needToAskUser = !string.Equals("NO", parameters[1], StringComparison.InvariantCultureIgnoreCase);

					if (needToAskUser) // AskUser parameter is YES
					{
						// create foreground document from connection
						var doc = Connection.GetDocument();

						// ask user to confirm deletion, if any
						if (doc != null &&
							!doc.ApplicationObject.ConfirmBox(Resources.msgDeletePointNotNeeded, Config.ProductInfo.CurrentProductName))
							continue;
					}

					// nothing to do for others
					if (pointsToBeDeleted.Count > 0)
					{
						using (Connection.StartTopologyBurst(UtilityFeatureClass.CollectFeatureClasses(pointsToBeDeleted)))
						{
							foreach (UtilityPoint point in pointsToBeDeleted)
							{
								// the lines at this point have to be merged first
								if (intaPoints.Contains(point.GeomFeature.FID))
								{
									var utilityLines = (UtilityLine[]) intaPoints[point.GeomFeature.FID];

									// When the merge fails, the point is kept and recorded as
									// failed instead of leaving two unmerged lines without their
									// shared node.
									if (!UtilityPointFeatureRules.MergeLines(utilityLines, this))
									{
										// these lines can't be merged
										// so we can't delete this point
										constraintCheckFailedPoints.Put(point);
										continue;
									}
								}

								// delete this point
								point.UtilityFeatureClass.DeleteFeature(point);

								// continue with next point feature
							}	// end iteration over pointsToBeDeleted

							// these points can't be deleted
							PutCollection(eventArg, DictEntries.ConnectedPoints, constraintCheckFailedPoints);
						}
					}	// end if we really have to delete stuff
				}	// end if we should delete some points
			}
		}

        /// <summary>
        /// FeatureRule for automatic soft splits at vertices, BIU part.
        /// </summary>
        /// <param name="eventArgs">Event context for which the rule is to be checked.</param>
        /// <param name="parameters">Parameters.</param>
        public void AutoSoftSplitAtVertex_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var eventArg in eventArgs)
            {
                // Lines that are part of a join are not split.
                if (eventArg.IsPartOfJoin)
                    continue;

                var feature = eventArg.Feature;
                var featureClass = feature.FeatureClass;

                // Store the dictionary, if it doesn't exist already.
                var dict = GetDict(eventArg);

                // check if we are in the process of instantiating a new template
                lock (TemplateInProgress)
                    lock (DontSoftSplitLineAtVertices)
                        if (TemplateInProgress.Contains(feature.FID) || DontSoftSplitLineAtVertices.Contains(feature.FID))
                        {
                            // For template features or freshly split pieces, any earlier marker is
                            // removed, so the AIU part skips this feature and splitting cannot
                            // recurse.
                            dict.Remove(DictEntries.AutoSoftSplitAtVertex);
                            continue;
                        }

                //check if we are in the call after an insert, or if this line was autosplit already (infinite loop), or we want to
                //skip auto split in insert mode
                dict[DictEntries.AutoSoftSplitAtVertex] = feature;
            }
        }

        /// <summary>
		/// FeatureRule for automatic soft splits at vertices, AIU part.
		/// </summary>
		/// <param name="eventArgs">Event context for which the rule is to be checked.</param>
		/// <param name="parameters">Parameters.</param>
		public void AutoSoftSplitAtVertex_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
		{
			foreach (var eventArg in eventArgs)
			{
				var feature = eventArg.Feature;
				var featureClass = feature.FeatureClass;

				// Store the dictionary, if it doesn't exist already.
				var dict = GetDict(eventArg);

				// check if we are in the call after an insert, or if this line was autosplit already (infinite loop), or we want to
				// skip auto split in insert mode
				if (!dict.ContainsKey(DictEntries.AutoSoftSplitAtVertex))
					continue;

				// get feature as UtilityObject
				var utilityLine = GetUtilityLine(eventArg, feature);

				// can't have been set
				if (utilityLine == null || utilityLine.GeomFeature == null || utilityLine.Line == null)
					continue;

				// get attached point features
				var attachedPoints = ((UtilityFeature) utilityLine).GetInteractingFeatures(FeatureClassType.Point) as UtilityPoint[];

				// Lines with no attached points have nothing to split at. The tolerance is then
				// taken from the first point's geometry class.
				if (attachedPoints.Length == 0)
					continue;

				double tolerance = attachedPoints[0].UtilityFeatureClass.GeomFeatureClass.Tolerance;

				var crossedPoints = new List<UtilityPoint>();

				// for all vertices
				//    for all attached points at each vertex
				//       if vertex is equal to attached point
				//          remember it in a list
				int vertexCount = utilityLine.Line.Count;

				// The first and last vertices are skipped, so points at the line's ends never
				// cause a split. For 5 vertices, only indices 1 to 3 are tested.
				for (int i = 1, lim = vertexCount - 1; i < lim; i++)
				{
					foreach (UtilityPoint point in attachedPoints)
					{
						var linePoint = utilityLine.Line[i];
                        // (bezier control points were ignored here; this version's lines hold none, 063's Interpretations has no such point)
						{
							// The comparison uses 2D or 3D tolerance, following the connection's
							// default dimension. Points without geometry are excluded.
							if ((featureClass.Connection.DefaultDimension == 2 ? linePoint.Tolerance2DEquals(point.Point, tolerance) : linePoint.Tolerance3DEquals(point.Point, tolerance)) &&
								((UtilityFeature)point).GeomFeature != null)
							{
								crossedPoints.Add(point);
							}
						}
					}
				}

				if (crossedPoints.Count == 0)
					continue;

				try
				{
					// remember lines original fid
					var originalFeature = ((UtilityFeature) utilityLine).GeomFeature;

					// we need to set the flag for inserting/updating of the to-be-created start and end points
					lock (DontCreateStartAndEndPointFids)
						DontCreateStartAndEndPointFids.Put(((UtilityFeature) utilityLine).GeomFeature.FID);

					// Start topology burst with connected points
					using (Connection.StartTopologyBurst(UtilityFeatureClass.CollectFeatureClasses(crossedPoints)))
					{
						// Call appropriate method according to connection dimension
						var splitFeatures = featureClass.Connection.DefaultDimension == 2 ?
							GetSplitFeaturesAtVertices2D(utilityLine, crossedPoints) :
							GetSplitFeaturesAtVertices3D(utilityLine, crossedPoints);

						// skip the split if we didn't get any features, safety check
						if (splitFeatures.Count == 0)
							continue;

						// remember fids of new features -- this is important in the case that we are
						// doing an update and the start/end-node was moved.
						// the new lines have the same start/end-node as the original line. if we don't
						// add those fids here, Utility_AIU any_geometryrule
						// would jump in and change the positions of the moved starting/end-nodes.
						foreach (var feature4 in splitFeatures)
						{
							long fid = feature4.FID;

							lock (DontCreateStartAndEndPointFids)
								DontCreateStartAndEndPointFids.Put(fid);

							lock (DontSoftSplitLineAtVertices)
								DontSoftSplitLineAtVertices.Put(fid);
						}

						// set the flag for deletion of the to-be-deleted start and end point features
						lock (DontDeleteStartAndEndPointFids)
							DontDeleteStartAndEndPointFids.Put(originalFeature.FID);

						try
						{
							originalFeature.FeatureClass.SplitFeature(originalFeature, ref splitFeatures, false, false);
						}
						finally
						{
							// Every marker is cleared in finally, so a failed split does not leave
							// features permanently excluded from these rules.
							foreach (var feature4 in splitFeatures)
							{
								lock (DontCreateStartAndEndPointFids)
									DontCreateStartAndEndPointFids.Remove(feature4.FID);

								lock (DontSoftSplitLineAtVertices)
									DontSoftSplitLineAtVertices.Remove(feature4.FID);
							}

							// unset flag for deletion of start and end points
							lock (DontDeleteStartAndEndPointFids)
								DontDeleteStartAndEndPointFids.Remove(originalFeature.FID);
						}
					}   // end Connection.StartTopologyBurst
				}
				finally				
				{
					// no longer needed
					lock (DontCreateStartAndEndPointFids)
						DontCreateStartAndEndPointFids.Remove(((UtilityFeature) utilityLine).GeomFeature.FID);
				}
			}
		}

		/// <summary>
		/// Gets active split line features for the given data based on active-vertex split.
		/// </summary>
		/// <param name="utilityLine">Line to be split.</param>
		/// <param name="utilityPoints">Points used for splitting.</param>
		/// <returns>Active split features corresponding to active-vertex split.</returns>
		private static FeatureList GetSplitFeaturesAtVertices2D(UtilityLine utilityLine, List<UtilityPoint> utilityPoints)
		{
			if (utilityLine == null)
				throw new ArgumentNullException("utilityLine");

			if (utilityPoints == null)
				throw new ArgumentNullException("utilityPoints");

			var splitFeatures = new FeatureList();

			if (utilityLine.GeomFeature == null)
				return splitFeatures;

			if (utilityLine.Line == null)
				return splitFeatures;
			
			var tolerance = Tolerance.CreateFromSDOTolerance(utilityLine.GeomFeature.FeatureClass.SDOTolerance);

			// go over lines
			Line2D toSplit = utilityLine.Line.ToLine2D();

			var activeSplitLines = new List<Line2D>();
			foreach (UtilityPoint utilityPoint in utilityPoints)
			{
				if (utilityPoint.Point == null)
					continue;

				// split them
				Line2D[] split = toSplit.GetSplit(utilityPoint.Point.ToPoint2D(), tolerance);
				// GetCleanedUp runs on both parts before the empty check. A split point on the
				// first or last vertex gives an empty part and is skipped.
				split[0] = split[0].GetCleanedUp(tolerance);
				split[1] = split[1].GetCleanedUp(tolerance);

				// if one of the resulting parts is void, then the split point
				// must be the first or last vertex of the line to split
				if (split[0] != null && split[0].Count != 0 &&
					split[1] != null && split[1].Count != 0)
				{
					// this will be multi purpose: ActiveSplitLine and residue from previous splits
					activeSplitLines.Add(split[0]);
					// Each accepted split keeps the first part and goes on splitting the
					// remainder. Points must therefore lie in line order along the line; a point
					// that falls inside an already emitted part produces no split.
					toSplit = split[1];
				}
			}

			// The final remainder is added only if at least one split happened. Otherwise the list
			// stays empty and the caller skips the split.
			if (activeSplitLines.Count > 0)
				activeSplitLines.Add(toSplit);

			using (var fidGetter = FidGetter.Create(utilityLine.GeomFeature.FeatureClass.Connection))
			{
				var geomFeature = utilityLine.GeomFeature;

				// One FID is reserved per piece. Every new feature is created from the original
				// geomFeature, so it copies the original's attributes.
				fidGetter.ReserveFids(activeSplitLines.Count);

				foreach (var activeSplitLine in activeSplitLines)
				{
					// construct geometry
					LineString lineString = GeomFactory.Default.BuildGeometry(activeSplitLine) as LineString;

					Feature feature = geomFeature.FeatureClass.CreateFeature(fidGetter.NextFid, geomFeature);
					feature.Geometry = lineString;

					splitFeatures.Add(feature);
				}
			}

			return splitFeatures;
		}

		/// <summary>
		/// Gets active split line features for the given data based on active-vertex split.
		/// </summary>
		/// <param name="utilityLine">Line to be split.</param>
		/// <param name="utilityPoints">Points used for splitting.</param>
		/// <returns>Active split features corresponding to active-vertex split.</returns>
		private static FeatureList GetSplitFeaturesAtVertices3D(UtilityLine utilityLine, List<UtilityPoint> utilityPoints)
		{
			if (utilityLine == null)
				throw new ArgumentNullException("utilityLine");

			if (utilityPoints == null)
				throw new ArgumentNullException("utilityPoints");

			var splitFeatures = new FeatureList();

			if (utilityLine.GeomFeature == null)
				return splitFeatures;

			if (utilityLine.Line == null)
				return splitFeatures;

			var tolerance = Tolerance.CreateFromSDOTolerance(utilityLine.GeomFeature.FeatureClass.SDOTolerance);

			// go over lines
			Line3D toSplit = utilityLine.Line.ToLine3D();

			var activeSplitLines = new List<Line3D>();
			foreach (UtilityPoint utilityPoint in utilityPoints)
			{
				if (utilityPoint.Point == null)
					continue;

				// split them
				Line3D[] split = toSplit.GetSplit(utilityPoint.Point.ToPoint3D(), tolerance);
				// Same sequence as the 2D version, using 3D geometry and 3D tolerance.
				split[0] = split[0].GetCleanedUp(tolerance);
				split[1] = split[1].GetCleanedUp(tolerance);
				
				// if one of the resulting parts is void, then the split point
				// must be the first or last vertex of the line to split
				if (split[0] != null && split[0].Count != 0 &&
					split[1] != null && split[1].Count != 0)
				{
					// this will be multi purpose: ActiveSplitLine and residue from previous splits
					activeSplitLines.Add(split[0]);
					toSplit = split[1];
				}
			}

			if (activeSplitLines.Count > 0)
				activeSplitLines.Add(toSplit);

			using(var fidGetter = FidGetter.Create(utilityLine.GeomFeature.FeatureClass.Connection))
			{
				var geomFeature = utilityLine.GeomFeature;

				// One FID is reserved for each piece, including the final remainder.
				fidGetter.ReserveFids(activeSplitLines.Count);

				foreach (var activeSplitLine in activeSplitLines)
				{
					// construct geometry
					var lineString = GeomFactory.Default.BuildGeometry(activeSplitLine) as LineString;

					var feature = geomFeature.FeatureClass.CreateFeature(fidGetter.NextFid, geomFeature);
					feature.Geometry = lineString;
					
					splitFeatures.Add(feature);
				}
			}

			return splitFeatures;
		}

		//////////////////////////////////////////////////////////////////////////////

		internal void TemplateInstantiating(ICollection<Feature> newFeatures)
		{
			// FIDs listed in TemplateInProgress are skipped by every rule in this class until
			// TemplateInstantingDone removes them.
			lock (TemplateInProgress)
				foreach (var feature in newFeatures)
					TemplateInProgress.Put(feature.FID);
		}

		internal void TemplateInstantingDone(ICollection<Feature> newFeatures)
		{
			lock (TemplateInProgress)
				foreach (var feature in newFeatures)
					TemplateInProgress.Remove(feature.FID);
		}

		/// <summary>
		/// Same exclusion while an existing template instance is changed; TemplateInstanceModified
		/// removes it.
		/// </summary>
		internal void TemplateInstanceModifying(ICollection<Feature> features)
		{
			lock (TemplateInProgress)
				foreach (var feature in features)
					TemplateInProgress.Put(feature.FID);
		}

		internal void TemplateInstanceModified(ICollection<Feature> features)
		{
			lock (TemplateInProgress)
				foreach (var feature in features)
					TemplateInProgress.Remove(feature.FID);
		}

		//////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Try to retrieve associated <see cref="UtilityLine"/> from EventContext for some value.
		/// If value is not available yet, try to create it from the geometry feature.
		/// </summary>
		/// <param name="container">The EventContext to retrieve UtilityLine from.</param>
		/// <param name="geomFeature"><see cref="Feature"/> to create UtilityLine from in case it's not already in EventContext.</param>
		/// <returns>Retrieved or created instance of UtilityLine class.</returns>
		private UtilityLine GetUtilityLine(IDataContainer container, Feature geomFeature)
		{
			IDictionary<DictEntries, object> dict = GetDict(container);

			object o;
			// The line is cached per event context, so the BIU and AIU parts of the same event
			// share one instance. A null result is cached as well.
			if (dict.TryGetValue(DictEntries.Line, out o))
				return (UtilityLine) o;

			UtilityLine utilityLine = GetUtilityLineFromGeometryFeature(geomFeature);

			dict[DictEntries.Line] = utilityLine;
			return utilityLine;
		}

		/// <summary>
		///  Try to retrieve associated <see cref="UtilityLine"/> from EventContext for some value.
		///  If value is not available yet, try to create it from the geometry feature.
		/// </summary>
		/// <param name="container">The data container to retrieve UtilityLine from.</param>
		/// <param name="fc">The <see cref="FeatureClass"/> of the geometry feature.</param>
		/// <param name="fid">The fid of the geometry feature.</param>
		/// <returns>Retrieved or created instance of UtilityLine class.</returns>
		private UtilityLine[] GetUtilityLines(IDataContainer container, FeatureClass fc, long fid)
		{
			IDictionary<DictEntries, object> dict = GetDict(container);

			object o;
			// The DeleteUnneededNodes parts read this array from the event context, so lines
			// resolved before deletion stay available afterwards.
			if (dict.TryGetValue(DictEntries.LineArray, out o))
				return (UtilityLine[]) o;

			UtilityLine[] utilityLineList = GetUtilityLinesFromFID(fc, fid);

			dict[DictEntries.LineArray] = utilityLineList;
			return utilityLineList;
		}

		/// <summary>
		/// Stores some value with specified key in the EventContext.
		/// </summary>
		/// <param name="container">The <see cref="IDataContainer"/> to store values in.</param>
		/// <param name="key">The key to store value with.</param>
		/// <param name="collection">The value to store.</param>
		private void PutCollection(IDataContainer container, DictEntries key, ICollection collection)
		{
			IDictionary<DictEntries, object> dict = GetDict(container);
			dict[key] = collection;
		}

		/// <summary>
		/// Retrieves some value with specified key from EventContext.
		/// </summary>
		/// <param name="container">The <see cref="IDataContainer"/> to store values in.</param>
		/// <param name="key">The key to retrieve.</param>
		/// <returns>The stored value or <code>null</code> if not available.</returns>
		private ICollection GetCollection(IDataContainer container, DictEntries key)
		{
			IDictionary<DictEntries, object> dict = GetDict(container);

			object o;
			if (dict.TryGetValue(key, out o))
				return (ICollection) o;

			return null;
		}

		/// <summary>
		/// Retrieves or creates generic dictionary from EventContext.
		/// </summary>
		/// <returns>Retrieved or newly created dictionary.</returns>  
        private IDictionary<DictEntries, object> GetDict(IDataContainer container)
        {
            // The dictionary is created lazily and stored back, so every later rule call for the
            // same container sees the same entries.
            var result = GetValue(container) as IDictionary<DictEntries, object>;
            if (result == null)
            {
                result = new HashMap<DictEntries, object>();
                SetValue(container, result);
            }
            return result;
        }

		//////////////////////////////////////////////////////////////////////////////
		
		/// <summary>
		/// Gets the fid for the point feature class at the specified point or -1 if none is found.
		/// </summary>
        /// <param name="geomFeatureClass"></param>
		/// <param name="point">Point to search.</param>
		/// <returns>The fid of the point feature class at the given position or -1 if none is found.</returns>
		private long GetPointFid(FeatureClass geomFeatureClass, Point point)
		{
			// Both branches return the FID_ATTR of an interacting point, or -1 if none is found.
			// In 2D the first record is taken; in 3D the last feature enumerated wins.
			if (geomFeatureClass.Connection.DefaultDimension == 2)
			{
				var pointTable = new QTable(geomFeatureClass);

				// iterate over all records (should only be one)
				var q = new Query().
				Select(new QField(pointTable, "FID_ATTR")).
				From(pointTable).
				Where(Condition.AnyInteract(new QField(pointTable, "GEOM"), point));

				long fid = -1;

				foreach (var record in q.Execute(geomFeatureClass.Connection))
				{
					fid = record.GetInt64(0, -1);
					break;
				}

				return fid;
			}
            // Running in 3D
			else
			{
				var query = Autodesk.Map.IM.Services.ServiceRegistry.GlobalServices.GetService(typeof(Autodesk.Map.IM.Data.SpatialQueryService.ISpatialQueryService)) as Autodesk.Map.IM.Data.SpatialQueryService.ISpatialQueryService;

				var anyParam = new Struct { AnyInteract = true };
				var param = new Autodesk.Map.IM.Data.SpatialQueryService.SdoRelateParameter(anyParam, double.NaN, double.NaN, "window");
				long result = -1;

				foreach (Feature feature in query.GetFeatures(geomFeatureClass, point, param))
				{
					result = feature.Attributes["FID_ATTR"].ValueLong;
				}

				return result;
			}
		}

		/// <summary>
		/// Retrieves line from given feature.
		/// </summary>
		/// <param name="feature">The feature, which should be checked.</param>
		/// <returns>The line or null.</returns>
		private UtilityLine GetUtilityLineFromGeometryFeature(Feature feature)
		{
			// we want only graphic feature classes here
			if (feature.FeatureClass.Type != FeatureClassType.LineString)
				return null;

			// search for feature type
			Attribute attribute = feature.Attributes["F_CLASS_ID_ATTR"];

			if (attribute == null)
				return null;

			object fidAttr = attribute.Value;

			// A DBNull class id means the feature cannot be matched to a utility class, so no line
			// is returned.
			if (attribute.IsDBNull)
				return null;

			UtilityFeatureClass fc = UtilityFeatureClassFactory.GetInstance(feature.FeatureClass.Connection, Convert.ToInt64(fidAttr));

			if (fc == null || !fc.IsLine)
				return null;

			return fc.GetUtilityFeature(feature) as UtilityLine;
		}

		/// <summary>
		/// Retrieves list of line objects from feature.
		/// </summary>
		/// <param name="fc">Feature class of the line.</param>
		/// <param name="fid">FID of the line feature.</param>
		/// <returns>List of <see cref="UtilityLine"/> instances or null.</returns>
		private UtilityLine[] GetUtilityLinesFromFID(FeatureClass fc, long fid)
		{
			// graphic part given
			if (fc.Type == FeatureClassType.LineString)
			{
				var geomFeature = fc.GetFeature(fid);

				if (geomFeature == null)
					return null;
			
				var utilityLine = GetUtilityLineFromGeometryFeature(geomFeature);

				if (utilityLine == null)
					return null;

				return new UtilityLine[] { utilityLine };
			}

			// attribute part given
			else if (fc.Type == FeatureClassType.Attribute)
			{
				var ufc = UtilityFeatureClassFactory.GetInstance(fc);

				if (ufc == null || !ufc.IsLine)
					return null;

				var attrFeature = fc.GetFeature(fid);

				if (attrFeature == null)
					return null;

				// Deleting an attribute feature can affect several geometry lines, and all of them
				// are returned.
				var utilityLines = ufc.GetUtilityFeatures(attrFeature);

				// skip invalid feaures or nonexistent geometry features (sub-features not instantiated?)
				if (utilityLines.Length == 0)
					return null;

				var lines = new UtilityLine[utilityLines.Length];
				utilityLines.CopyTo(lines, 0);

				return lines;
			}

			return null;
		}

		//////////////////////////////////////////////////////////////////////////////

		#region Internally used stuff, e.g. members, structs, inner classes etc.

		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> TemplateInProgress = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> DontCreateStartAndEndPointFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> DontDeleteStartAndEndPointFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> DontSoftSplitLineAtVertices = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

		/// <summary>
		/// EventContext access keys.
		/// </summary>
		private enum DictEntries
		{
			Line,
			LineArray,
			ConnectedPoints,
			AttributeFids,
			AutoSoftSplitAtVertex,
		}

		#endregion
	}
}
