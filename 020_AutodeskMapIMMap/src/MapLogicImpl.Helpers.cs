/*
 * Helper steps of the map logic that sit between the map engine, reached through _mapInterface,
 * and the feature classes of _tbConnection. Geometry added in the editor arrives in
 * OnGeometryAdded, which builds and inserts a feature. For points it first runs
 * SearchNeighbourPoints, which calls FindNeighbourPoints (a spatial query or an in-memory scan per
 * class, then GetDistance) and ChoosePointToCopyAttrsFrom to copy quality and Z from a nearby
 * point. DigitizeOrInsertInnerRing cuts a hole into a polygon feature and may pass the source
 * entity to DeleteConflictingFeatures. Most engine calls are guarded by an IsImplemented check,
 * and prompts change when running as the basic viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Display.Settings;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.SpatialService;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Implements the functionality of MapLogic. Interacts with the specific map engine
    /// that is provided via the MapInterface object.
    /// </summary>
    internal partial class MapLogicImpl : MapLogic
    {
        /// <summary>
        /// Deletes the stored features behind native entities. Entities are first grouped into
        /// DeleteErase records, one per data source, each bound to an open connection taken from
        /// the documents. The collected FIDs and TIDs of each record are then deleted class by
        /// class. An entity whose data source has no open connection in any document is skipped
        /// without notice. A failure is passed to HandleFeatureClassGeneric. If that reports the
        /// error handled, the remaining runs of that record are skipped and the next record is
        /// processed; otherwise the exception is rethrown.
        /// </summary>
        private void DeleteConflictingFeatures(ArrayList entitiesToDelete, Autodesk.Map.IM.Forms.Documents documents, IErrorMessagesForm errorMessages)
        {
            DeleteErases deleteErases = new DeleteErases();

            foreach (MapInterface.NativeEntity entityToDelete in entitiesToDelete)
            {
                // A null result means no record exists yet for this entity's connection, so one is
                // created below when a matching open connection is found.
                DeleteErase deleteErase = deleteErases.GetRecord(entityToDelete.ConnectionIdentifier);
                if (null == deleteErase)
                {
                    Autodesk.Map.IM.Data.TBConnection tbc = null;

                    // The first document whose connection is open and points at the same data
                    // source supplies the connection; documents with no connection or a closed one
                    // are passed over.
                    foreach (Autodesk.Map.IM.Forms.Document doc in documents)
                    {
                        Autodesk.Map.IM.Data.TBConnection conn = doc.Connection;
                        if (conn != null && conn.IsOpen)
                        {
                            ConnectionIdentifier db1 = conn.Identifier;
                            if (db1.EqualsDataSource(entityToDelete.ConnectionIdentifier))
                            {
                                tbc = conn;
                                break;
                            }
                        }
                    }

                    if (tbc != null)
                    {
                        deleteErase = new DeleteErase(tbc);
                        deleteErases.Add(deleteErase);
                    }
                }
                // Still null here only when no document had a matching open connection, and then
                // the entity is dropped.
                if (deleteErase != null)
                {
                    deleteErase.FIDs.Add(entityToDelete.FID);
                    deleteErase.TIDs.Add(entityToDelete.TID);
                }
            }

            foreach (DeleteErase deleteErase in deleteErases)
            {
                // Records with no FIDs are skipped, which also keeps the index 0 read further down
                // in range.
                if (deleteErase.FIDs.Count >= 1)
                {
                    Autodesk.Map.IM.Data.FeatureClasses featClasses = deleteErase.TBC.FeatureClasses;
                    int connection = -1;
                    // The connection handle is fetched only when the engine implements both
                    // GetConnectionHandle and HighlightFeatures; otherwise it stays -1.
                    if ((_mapInterface.ImplementedMembers & MapInterface.ImplementedMask.GetConnectionHandle)
                        != (MapInterface.ImplementedMask)0
                        && (_mapInterface.ImplementedMembers & MapInterface.ImplementedMask.HighlightFeatures)
                        != (MapInterface.ImplementedMask)0)
                    {
                        connection = _mapInterface.GetConnectionHandle(deleteErase.TBC);
                    }
                    long[] fids = (long[])deleteErase.FIDs.ToArray(typeof(long));
                    long[] tids = (long[])deleteErase.TIDs.ToArray(typeof(long));

                    // FIDs and TIDs are paired by position, which relies on the two lists having
                    // been filled in lockstep above.
                    Autodesk.Map.IM.Data.FidTidArray arr = new Autodesk.Map.IM.Data.FidTidArray(fids, tids);
                    arr.Sort(false);
                    Autodesk.Map.IM.Data.FidTidPair[] sortedFidTidPairs = arr.ToArray();

                    int i = 0, m = sortedFidTidPairs.Length;

                    // The first pair's TID selects the feature class for the first batch. lastTID
                    // marks the class of the batch being built, and newTID holds the TID of the
                    // next unread pair.
                    long lastTID = sortedFidTidPairs[i].TID;
                    long newTID = lastTID;
                    ArrayList arrList = new ArrayList();
                    Autodesk.Map.IM.Data.FeatureClass fC = featClasses[lastTID];

                    try
                    {
                        // Each outer pass collects one run of consecutive pairs sharing a TID and
                        // deletes it with a single DeleteFeatures call. Example: pairs (TID 5, FID
                        // 10), (5, 11), (7, 3) give a first batch [10, 11] deleted from class 5.
                        // newTID 7 then switches fC to class 7, and a second batch [3] is deleted.
                        while (i < m)
                        {
                            arrList.Clear();

                            while (i < m && newTID == lastTID)
                            {
                                arrList.Add(sortedFidTidPairs[i].FID);
                                i++;
                                // After the last pair newTID is left unchanged, and the outer loop
                                // ends on i reaching m rather than on a TID change.
                                if (i < m)
                                {
                                    newTID = sortedFidTidPairs[i].TID;
                                }
                            }

                            fids = (long[])arrList.ToArray(typeof(long));

                            fC.DeleteFeatures(fids);
                            if (i < m)
                            {
                                // lastTID and fC move to the next class only when pairs remain, so
                                // fC still names the class of the batch in progress if an
                                // exception reaches the handler.
                                fC = featClasses[lastTID = newTID];
                            }
                        }

                    }
                    catch (System.Exception e)
                    {
                        // The FID is reported only when the failing batch held exactly one;
                        // otherwise long.MinValue is passed.
                        if (!MapCommon.HandleFeatureClassGeneric(_application, e, fC, (arrList.Count == 1) ? (long)arrList[0] : long.MinValue, errorMessages))
                        {
                            throw;
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Asks a yes/no question. When the engine implements GetYesNo, its own prompt is used
        /// after focus is moved to the map; the title is only used by the WinForms dialog. When
        /// running as the basic viewer without the engine prompt, no dialog is shown and the answer
        /// is yes.
        /// </summary>
        private bool GetYesNo(string question, string title)
        {
            if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.GetYesNo))
            {
                SetFocus();
                return _mapInterface.GetYesNo(question);
            }

            bool mustInsert = true;

            if (Product.BasicViewer != ProductInfo.CurrentlyRunning)
            {
                DialogResult res = MessageBox.Show(null, question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                mustInsert = (res == DialogResult.Yes);
            }
            return mustInsert;
        }

        /// <summary>
        /// Forwards the job ID to the engine for the graphics connection. Missing engine support or
        /// no connection makes the call do nothing. These checks come before the range check, so an
        /// out-of-range ID only throws when both pass. Accepted values are -1 and above.
        /// </summary>
        private void SetDBWorkspaceID(long jobID)
        {
            if (!_mapInterface.IsImplemented(MapInterface.ImplementedMask.SetDBWorkspaceID))
            {
                return;
            }

            if (!IsConnected(false))
                return;


            if (jobID < -1)
                throw new ArgumentException(@"jobID must be greater than -2", @"jobID");
            _mapInterface.SetDBWorkspaceID(_graphicsConnection, jobID);
        }

        /// <summary>
        /// Forwards the date string unchanged to the engine for the graphics connection. It does
        /// nothing when the engine lacks the member or no connection exists.
        /// </summary>
        private void SetJobHistoricalView(string historicalDate)
        {
            if (!_mapInterface.IsImplemented(MapInterface.ImplementedMask.SetJobHistoricalView))
            {
                return;
            }

            if (!IsConnected(false))
                return;

            _mapInterface.SetJobHistoricalView(_graphicsConnection, historicalDate);
        }

        /// <summary>
        /// From the given array of neighbour points (that are already sorted by distance)
        /// Finds the one to copy attributes from.
        /// If there are more than one nearest points is found, opens Choose point form
        /// </summary>
        /// <param name="neighbourPoints"></param>
        /// <param name="classesToSearch"></param>
        /// <returns>point to copy attributes from. Could be null, if there is not suitable point</returns>
        private Autodesk.Map.IM.Data.Feature ChoosePointToCopyAttrsFrom(
            DistanceAndFeature[] neighbourPoints,
            IList<Autodesk.Map.IM.Data.FeatureClass> classesToSearch)
        {
            int  currentPointIndex, pointsCount;
            var list = new ArrayList();

            // The input is expected nearest first, so list keeps that order and its first entry is
            // the nearest usable candidate. Null features are skipped.
            for (currentPointIndex = 0, pointsCount = neighbourPoints.Length;
                currentPointIndex < pointsCount;
                currentPointIndex++)
            {
                DistanceAndFeature currentDistanceAndFeature = neighbourPoints[currentPointIndex];
                Autodesk.Map.IM.Data.Feature feature = currentDistanceAndFeature.GetFeature();
                if (feature != null)
                {
                    Autodesk.Map.IM.Data.Attributes attrs = feature.Attributes;
                    // A candidate is skipped only when it has neither a quality value nor a
                    // height. A 2D class looks for the height in the Z attribute; a 3D class looks
                    // at the Z of the point geometry, where NaN counts as none.
                    if (attrs.IsDBNull(NAME_POINT_QUALITY) &&
                        (feature.FeatureClass.Dimensions == 2 ?
                        attrs.IsDBNull("Z") :
                        double.IsNaN((feature.Geometry as Point).Z)))
                        continue;

                    // The basic viewer shows no chooser, so it takes the first usable candidate
                    // without checking for ties.
                    if (Product.BasicViewer == ProductInfo.CurrentlyRunning)
                    {
                        //Return the closest point
                        return feature;
                    }
                    else
                    {
                        list.Add(currentDistanceAndFeature);
                    }

                }
            }
            // No usable candidate: callers treat null as no neighbouring point.
            if (list.Count == 0)
            {
                return null;
            }

            DistanceAndFeature distanceAndFeature = (DistanceAndFeature)(list[0]);
            double firstMinDistance = distanceAndFeature.Distance;

            ArrayList firstMinDistPoints = new ArrayList();

            // Second pass: gather every usable candidate within 0.0005 of the nearest one's
            // distance. Example: distances 1.0000, 1.0003 and 1.2000 give two tied points, so the
            // chooser form is shown for those two.
            for (currentPointIndex = 0, pointsCount = list.Count;
                currentPointIndex < pointsCount;
                currentPointIndex++)
            {
                distanceAndFeature = (DistanceAndFeature)(list[currentPointIndex]);
                double difference = distanceAndFeature.Distance - firstMinDistance;
                if (difference <= 0.0005)
                {
                    firstMinDistPoints.Add(distanceAndFeature);
                }
            }


            // The nearest candidate always matches itself with difference 0, so this list holds at
            // least one entry and index 0 is in range.
            if (firstMinDistPoints.Count < 2)
            {
                distanceAndFeature = (DistanceAndFeature)firstMinDistPoints[0];
                return distanceAndFeature.GetFeature();
            }

            Autodesk.Map.IM.Data.Feature chosenPointFeature = null;

            DistanceAndFeature[] points = (DistanceAndFeature[])firstMinDistPoints.ToArray(typeof(DistanceAndFeature));
            {
                // The form offers only the tied points, and whatever ChosenPoint returns is passed
                // on unchanged. DoEvents afterwards lets pending window messages run once the form
                // is disposed.
                using (IChoosePointInVicinityForm choosePointForm = formProvider.CreateChoosePointInVicinityForm(points, _application))
                {
                    chosenPointFeature = choosePointForm.ChosenPoint;
                }
                System.Windows.Forms.Application.DoEvents();
            }

            return chosenPointFeature;

        }
        #region FindNeighbourPointsMethods
        /// <summary>
        /// Fills vertex heights of a digitized line from nearby points. Nothing happens when
        /// document settings are absent or neighbour search is off. The classes to search start as
        /// all feature classes of the connection and are then narrowed to the feature's own class
        /// or to the configured list; an empty set ends the search without a message. Each vertex
        /// gets its own search and choice, so a chooser form may appear once per vertex.
        /// </summary>
        private void SearchNeighbourPoints(Autodesk.Map.IM.Data.Feature feature, Autodesk.Map.IM.Graphic.LineString lineString)
        {
            if (DocumentSettings == null)
            {
                return;
            }
            if (!_documentMapSettings.SearchNeighbourPointsWhileDigitizing)
            {
                return;
            }
            List<Autodesk.Map.IM.Data.FeatureClass> classesToSearch = new List<Autodesk.Map.IM.Data.FeatureClass>(_tbConnection.FeatureClasses);

            double searchVicinity = _documentMapSettings.NeighbourPointsVicinity;

            switch (_documentMapSettings.VicinitySearchType)
            {
                case DocumentMapSettings.VicinitySearch.CurrentClassOnly:
                    classesToSearch = new List<Autodesk.Map.IM.Data.FeatureClass>();
                    classesToSearch.Add(feature.FeatureClass);
                    break;
                case DocumentMapSettings.VicinitySearch.ClassesInList:
                    classesToSearch = new List<Autodesk.Map.IM.Data.FeatureClass>();
                    Autodesk.Map.IM.Data.FeatureClass fc;
                    // Configured entries that the connection does not resolve to a feature class
                    // are skipped, so the list can end up empty.
                    for (int i = 0; i < _documentMapSettings.VicinitySearchClassesLength; i++)
                    {
                        fc = _tbConnection.FeatureClasses[_documentMapSettings.VicinitySearchClasses[i]];
                        if (fc != null)
                        {
                            classesToSearch.Add(fc);
                        }
                    }
                    break;
            }

            if (classesToSearch.Count < 1)
            {
                return;
            }

            Message(string.Format(Autodesk.Map.IM.Map.Properties.Resources.SearchingForNeighbourPoints, searchVicinity));
            DateTime startTime = DateTime.Now;

            // nFindPointsCalls sums the number of candidates found over all vertices. The final
            // message reports it together with the time of the whole loop, including choices and
            // the update.
            int nFindPointsCalls = 0;
            foreach (LinePoint point in lineString)
            {
                DistanceAndFeature[] nearestFeatures = FindNeighbourPoints(point, searchVicinity, classesToSearch);
                nFindPointsCalls += nearestFeatures.Length;

                Autodesk.Map.IM.Data.Feature nearestFeature = ChoosePointToCopyAttrsFrom(nearestFeatures, classesToSearch);
                if (nearestFeature != null)
                {
                    // The vertex takes the Z of the chosen point's geometry; the quality value is
                    // not copied for lines.
                    point.Z = (nearestFeature.Geometry as Point).Z;
                    Message(Autodesk.Map.IM.Map.Properties.Resources.NeighbouringPoint);
                }
                else
                {
                    Message(Autodesk.Map.IM.Map.Properties.Resources.NoNeighbouringPoint);
                }
            }

            // Written once after the loop, so all vertex changes go out in a single update.
            feature.FeatureClass.UpdateFeature(ref feature, false, true);

            TimeSpan elapsed = DateTime.Now - startTime;

            Message(string.Format(Autodesk.Map.IM.Map.Properties.Resources.SearchTime, elapsed.TotalSeconds, nFindPointsCalls));
        }

        /// <summary>
        /// Point counterpart of the line search, with the same settings checks and class selection.
        /// It runs a single search around pt, then copies the chosen neighbour's quality value and
        /// height onto the feature or onto pt.
        /// </summary>
        private void SearchNeighbourPoints(Autodesk.Map.IM.Data.Feature feature, Point pt)
        {
            if (DocumentSettings == null)
            {
                return;
            }
            if (!_documentMapSettings.SearchNeighbourPointsWhileDigitizing)
            {
                return;
            }
            List<Autodesk.Map.IM.Data.FeatureClass> classesToSearch = new List<Autodesk.Map.IM.Data.FeatureClass>(_tbConnection.FeatureClasses);

            double searchVicinity = _documentMapSettings.NeighbourPointsVicinity;
            switch (_documentMapSettings.VicinitySearchType)
            {
                case DocumentMapSettings.VicinitySearch.CurrentClassOnly:
                    classesToSearch = new List<Autodesk.Map.IM.Data.FeatureClass>();
                    classesToSearch.Add(feature.FeatureClass);
                    break;
                case DocumentMapSettings.VicinitySearch.ClassesInList:
                    classesToSearch = new List<Autodesk.Map.IM.Data.FeatureClass>();
                    Autodesk.Map.IM.Data.FeatureClass fc;
                    for (int i = 0; i < _documentMapSettings.VicinitySearchClassesLength; i++)
                    {
                        fc = _tbConnection.FeatureClasses[_documentMapSettings.VicinitySearchClasses[i]];
                        if (fc != null)
                        {
                            classesToSearch.Add(fc);
                        }
                    }
                    break;
            }

            if (classesToSearch.Count < 1)
            {
                return;
            }

            // Log and time for measuring performance
            Message(string.Format(Autodesk.Map.IM.Map.Properties.Resources.SearchingForNeighbourPoints, searchVicinity));
            // Only the search is timed here; the choice, which may open a form, comes after the
            // time is taken.
            DateTime startTime = DateTime.Now;

            DistanceAndFeature[] distanceAndFeatures =
                FindNeighbourPoints(pt, searchVicinity, classesToSearch);

            TimeSpan elapsed = DateTime.Now - startTime;

            // Counts candidates found, not calls.
            int nFindPointsCalls = distanceAndFeatures.Length;
            Message(string.Format(Autodesk.Map.IM.Map.Properties.Resources.SearchTime,
                elapsed.TotalSeconds, nFindPointsCalls));


            Autodesk.Map.IM.Data.Feature featureToCopyFrom =
                ChoosePointToCopyAttrsFrom(distanceAndFeatures, classesToSearch);

            if (featureToCopyFrom != null)
            {
                Autodesk.Map.IM.Data.Attributes srcAttrs = featureToCopyFrom.Attributes;
                // Quality is copied only when the source has one; otherwise the feature's quality
                // attribute is left as it was.
                if (srcAttrs.IsDBNull(NAME_POINT_QUALITY) == false)
                {
                    // copy over the "QUALITY" attribute
                    long quality = srcAttrs[NAME_POINT_QUALITY].ValueLong;
                    feature.Attributes[NAME_POINT_QUALITY].Value = quality;
                }

                // In Autodesk IM 2D/3D functionality, dragging points,
                // first checks for Z in the atrribute, compares that to the geometry.
                // So, copy over the z too.
                if (srcAttrs.IsDBNull("Z") == false)
                {
                    // The Z attribute takes priority. A neighbour without it only supplies its
                    // geometry Z, and only to a 3D class; a 2D class then gets no height.
                    double z = srcAttrs["Z"].ValueDouble;
                    feature.Attributes["Z"].Value = z;
                }
                else if (feature.FeatureClass.Dimensions == 3)
                {
                    // If we are not able to find the corresponding Z via an attribute,
                    // try to get it from the Z coordinate of the nearest feature

                    pt.Z =
                        ((featureToCopyFrom.Geometry as Point) as Point).Z;

                    // The height goes into the digitized point, which becomes the feature's
                    // geometry; everything stays in memory until the caller inserts the feature.
                }
                Message(Autodesk.Map.IM.Map.Properties.Resources.NeighbouringPoint);
            }
            else
            {
                Message(Autodesk.Map.IM.Map.Properties.Resources.NoNeighbouringPoint);
                return;
            }
        }

        /// <summary>
        /// Searches neighbour points - the point within the circle of the selected vicinity
        /// </summary>
        /// <param name="spot">The point that is the centre of the serarch</param>
        /// <param name="vicinity"></param>
        /// <param name="classesToSearch">classes to search point features</param>
        /// <returns>Array of points - the point within the circle of the selected vicinity</returns>
        private DistanceAndFeature[] FindNeighbourPoints(
            Point spot,
            double vicinity,
            System.Collections.Generic.IList<Autodesk.Map.IM.Data.FeatureClass> classesToSearch)
        {
            // Builds the search area. The radius is made positive first, and below 0.0005 the
            // search area is the spot itself with radius zero. Otherwise it is a circle drawn as
            // two arcs through the left, bottom, right and top points and back to the left.
            // Example: spot (100, 50) and vicinity 2 give (98, 50), (100, 48), (102, 50), (100,
            // 52), (98, 50).
            Geometry center = null;
            if ((vicinity = Math.Abs(vicinity)) < 5.0E-4)
            {
                center = spot;
                vicinity = 0.0;
            }
            else
            {
                double x = spot.X;
                double y = spot.Y;

                LinePoint[] linPoints = new LinePoint[5];

                linPoints[0] = new LinePoint(x - vicinity, y, Interpretations.ArcBegin);
                linPoints[1] = new LinePoint(x, y - vicinity, Interpretations.ArcMidpoint);
                linPoints[2] = new LinePoint(x + vicinity, y, Interpretations.ArcBegin);
                linPoints[3] = new LinePoint(x, y + vicinity, Interpretations.ArcMidpoint);
                linPoints[4] = new LinePoint(x - vicinity, y, Interpretations.ArcEnd);

                center = new Polygon(linPoints);
            }

            // A null class list means every feature class of the connection is searched.
            if (null == classesToSearch)
            {
                classesToSearch = _tbConnection.FeatureClasses;
            }

            ArrayList arrayListToSort = new ArrayList();


            foreach (Autodesk.Map.IM.Data.FeatureClass currentFeatureClass in classesToSearch)
            {
                Autodesk.Map.IM.Data.FeatureClassType currentFeatureClassType = currentFeatureClass.Type;

                // Only point and collection classes are searched. 2D classes use a spatial query
                // against the circle. 3D classes scan all their features by 2D distance from the
                // spot against the radius, so both kinds use the same horizontal radius.
                if (Autodesk.Map.IM.Data.FeatureClassType.Point == currentFeatureClassType
                    || Autodesk.Map.IM.Data.FeatureClassType.Collection == currentFeatureClassType)
                {
                    long[] fids = (currentFeatureClass.Dimensions == 2) ?
                        FindPointInFC(center, currentFeatureClass) : FindPointInFC3D(spot, vicinity, currentFeatureClass);
                    for (int z = 0; z < fids.Length; z++)
                    {
                        double distance;
                        // Each hit is read again as a full feature. Hits whose geometry is not a
                        // point, or whose class is an attribute table, are dropped by GetDistance.
                        Autodesk.Map.IM.Data.Feature neighbourPointFeature = currentFeatureClass.GetFeature(fids[z], true, false);
                        if (neighbourPointFeature != null && this.GetDistance(spot, neighbourPointFeature, out distance))
                        {
                            arrayListToSort.Add(new DistanceAndFeature(distance, neighbourPointFeature));
                        }
                    }
                }
            }

            // Sort uses DistanceAndFeature's own comparison; ChoosePointToCopyAttrsFrom then takes
            // element 0 as the nearest.
            arrayListToSort.Sort();
            return (DistanceAndFeature[])arrayListToSort.ToArray(typeof(DistanceAndFeature));
        }


        /// <summary>
        /// Sets dist to the 2D distance between spot and the point feature's geometry.
        /// Returns false, leaving dist at double.MaxValue, if the feature has no point geometry.
        /// </summary>
        private bool GetDistance(Point spot, Autodesk.Map.IM.Data.Feature pointFeature, out double dist)
        {
            dist = double.MaxValue;
            Autodesk.Map.IM.Data.FeatureClass featClass = pointFeature.FeatureClass;
            // Features of attribute tables or without a class have no point geometry to measure.
            if (null == featClass || featClass.IsAttributeTable)
            {
                return false;
            }

            Point neighbourPoint = pointFeature.Geometry as Point;
            if (null == neighbourPoint)
            {
                return false;
            }
            dist = neighbourPoint.Distance2D(spot);
            return true;

        }

        /// <summary>
        /// Loads every feature of the class and keeps those whose horizontal distance from center
        /// is within vicinity, boundary included, so the work grows with the size of the class.
        /// With vicinity 0 only points at exactly the same X and Y match. Features without geometry
        /// are skipped.
        /// </summary>
        private long[] FindPointInFC3D(Point center, double vicinity, Autodesk.Map.IM.Data.FeatureClass pointFC)
        {
            Autodesk.Map.IM.Data.FeatureList featureList = pointFC.GetFeatures(true);
            List<long> listOfFids = new List<long>();
            double dist = -1;

            foreach (Autodesk.Map.IM.Data.Feature feature in featureList)
            {
                if (feature.Geometry != null)
                {
                    dist = center.Distance2D(feature.Geometry as Point);
                    if (dist <= vicinity)
                    {
                        listOfFids.Add(feature.FID);
                    }
                }
            }
            return listOfFids.ToArray();
        }

        /// <summary>
        /// Runs a query on the class's own connection that selects the FID of every feature whose
        /// geometry interacts with where. Null FIDs in the result are skipped.
        /// </summary>
        private long[] FindPointInFC(Geometry where, Autodesk.Map.IM.Data.FeatureClass pointFC)
        {
            List<long> list = new List<long>();
            //one of the geometries point is in lots of vertex
            Condition condition = Condition.AnyInteract(new QField(pointFC.Attributes.Geometry), @where);
            QTable tableToFrom = new QTable(pointFC);

            QField fieldFid = new QField(tableToFrom, "FID");
            Query query = new Query();
            query.Select(fieldFid).From(tableToFrom).Where(condition);
            foreach (Autodesk.Map.IM.Data.DAL.Queries.Record rec in query.Execute(pointFC.Connection as Autodesk.Map.IM.Data.Provider.Connection))
            {
                long? nullableFid = rec.GetInt64(0);
                if (nullableFid.HasValue)
                {
                    list.Add(nullableFid.Value);
                }
            }
            return list.ToArray();
        }
        #endregion
        /// <summary>
        /// Cuts a hole into a polygon feature. In insert mode the hole comes from the first native
        /// entity the engine returns, which must be a polyline or a circle; in digitize mode the
        /// user draws it. The ring is checked for nested holes, closure, containment and validity.
        /// It is then subtracted from the outer ring through the spatial service, the feature is
        /// updated, and the source entity is deleted or erased. Early exits return the passed
        /// feature; on success the feature is reread from its class.
        /// </summary>
        private Autodesk.Map.IM.Data.Feature DigitizeOrInsertInnerRing(Autodesk.Map.IM.Data.Feature feature, string prompt, bool digitize)
        {
            // The previous AutoRegenerate value is taken before anything can fail and is restored
            // in the finally block; the exits above the try block never change it.
            bool prevAuto = this.AutoRegenerate;
            if (feature == null)
            {
                throw new ArgumentNullException(@"feature");
            }

            if (prompt == null)
            {
                throw new ArgumentNullException(@"prompt");
            }

            // A feature without polygon geometry gets a message and is returned untouched. One
            // text is shown when geometry is missing, another naming the geometry's type.
            Polygon outerRing = feature.Geometry as Polygon;
            if (null == outerRing)
            {
                if (null == feature.Geometry)
                {
                    _application.MessageBox(Resources.PleaseDigitizeOuterRingFirst, ProductInfo.CurrentProductName);
                }
                else
                {
                    string msgGeometryIsWrong = string.Format(Resources.TheFeatureGeometryIsOfType, feature.Geometry.ToString());
                    _application.MessageBox(msgGeometryIsWrong, ProductInfo.CurrentProductName);
                }
                return feature;
            }

            Autodesk.Map.IM.Data.FeatureClass featClass = feature.FeatureClass;
            double tolerance = featClass.Tolerance;
            string featClassName = featClass.Name;
            int dimension = featClass.Dimensions;

            // Keep a copy of the outer ring, it is needed later on
            Polygon outerRingInv = outerRing.Clone() as Polygon;

            ZoomGoTo(outerRing);

            try
            {
                // Set AutoRegenerate; the previous value is restored at the end
                AutoRegenerate = true;
                Polygon innerRing = null;

                // instance vars, since they should not give you errors,
                // if something is nonexistent
                MapInterface.NativeEntity entity = null;
                Action action = Action.DidNotAskYet;

                // Insert mode: only the first entity returned is used.
                if (!digitize)
                {
                    // insert
                    MapInterface.NativeEntity[] entities = _mapInterface.GetNativeEntities(docCoordSys, dimension, true);
                    if ((entities != null) && (entities.Length > 0))
                    {
                        entity = entities[0];

                        switch (entity.NativeType)
                        {
                            case MapInterface.NativeEntity.NativeGeometryType.LWPolyline:
                            case MapInterface.NativeEntity.NativeGeometryType.Circle:
                                // OK.
                                break;
                            default:
                                // Message user that only closed entities are allowed
                                _application.MessageBox(Resources.OnlyClosedEntitiesAreAllowed, ProductInfo.CurrentProductName);
                                entity = null;
                                break;
                        }

                        if (null != entity)
                        {
                            // Entities that already belong to stored features make the user choose
                            // what to do. For other entities action stays DidNotAskYet, which
                            // later leads to the entity being erased from the map rather than
                            // deleted.
                            if (entity.PartOfTB)
                            {
                                using (IInsertEntitiesActionForm inForm = formProvider.CreateInsertEntitiesActionForm(_application))
                                {
                                    action = inForm.WhatToDo;
                                }
                                System.Windows.Forms.Application.DoEvents();
                            }

                            if (Action.AbortAction == action)
                            {
                                return feature;
                            }

                            // A line string is turned into a polygon, and a failure there goes to
                            // HandleFeatureClassGeneric and ends the method. A geometry of any
                            // other kind leaves innerRing null, which ends the method below.
                            if (entity.Geometry is LineString)
                            {
                                LineString linString = (LineString)entity.Geometry;
                                try
                                {
                                    innerRing = new Polygon(linString);
                                }
                                catch (System.Exception e)
                                {
                                    if (!MapCommon.HandleFeatureClassGeneric(_application, e, feature != null ? feature.FeatureClass : null, (feature != null) ? feature.FID : long.MinValue))
                                    {
                                        throw;
                                    }
                                    return feature;
                                }
                            }
                            else if (entity.Geometry is Polygon)
                            {
                                innerRing = (Polygon)entity.Geometry;
                            }

                            if (IsValid(MapLogic.Members.HighlightFeatures))
                            {
                                HighlightFeatures(new Autodesk.Map.IM.Data.FeatureList(feature), HighlightModes.Highlight, false);
                            }
                        }

                    }
                }
                else
                {
                    // digitize

                    try
                    {
                        // Digitize mode: engine errors are shown to the user and leave innerRing
                        // null, which ends the method below without changes. entity stays null
                        // here, so no entity is erased at the end.
                        innerRing = _mapInterface.DigitizePolygon(this._graphicsConnection, prompt, featClassName, dimension, true);
                    }
                    catch (Autodesk.Map.IM.Exception.IMException e)
                    {
                        _application.MessageBox(e.Message, ProductInfo.CurrentProductName);
                        innerRing = null;
                    }
                    catch (Autodesk.Map.IM.Exception.IndustryModelException e)
                    {
                        _application.MessageBox(e.Message, ProductInfo.CurrentProductName);
                        innerRing = null;
                    }

                }


                if ((null == innerRing) || (innerRing.Count == 0))
                {
                    return feature;
                }

                // A ring with holes of its own is accepted only if the user agrees to drop them.
                // Outside the basic viewer a WinForms dialog asks. In the basic viewer GetYesNo is
                // used when valid; otherwise the answer is no, which returns the feature
                // unchanged.
                if (0 < innerRing.HolesCount)
                {
                    string msg = Autodesk.Map.IM.Map.Properties.Resources.TheSelectedPolygonContainsInnerRing;

                    bool deleteInner = false;
                    if (Product.BasicViewer != ProductInfo.CurrentlyRunning)
                    {
                        DialogResult dr = MessageBox.Show(msg, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        deleteInner = (dr == DialogResult.Yes);
                    }
                    else
                    {
                        if (IsValid(MapLogic.Members.GetYesNo))
                        {
                            deleteInner = this.GetYesNo(msg);
                        }
                    }

                    if (deleteInner)
                    {
                        Message(Autodesk.Map.IM.Map.Properties.Resources.DeletingInnerRingInInnerRing);
                        innerRing.ClearHoles();
                    }
                    else
                    {
                        Message(Autodesk.Map.IM.Map.Properties.Resources.InnerRingContainsInnerRing);
                        return feature;
                    }
                }

                //2 points dist may be..(it is recommended in Help)
                if (innerRing.IsClosed == false)
                {
                    _application.MessageBox(Resources.InnerRingMustBeClosed, ProductInfo.CurrentProductName);
                    return feature;
                }

                try
                {
                    // Containment is tested against the cloned outer ring with a margin of twice
                    // the class tolerance.
                    if (outerRingInv.IsInOuterRing(innerRing, featClass.Tolerance * 2.0) == false)
                    {
                        _application.MessageBox(Resources.InnerRingMustLieInsideOuterRing, ProductInfo.CurrentProductName);
                        return feature;
                    }

                    // The ring is made non-clockwise for validation and then reversed again. It
                    // therefore reaches DifferencePolygon in the orientation opposite to the one
                    // it was validated in, whatever orientation it arrived in.
                    if (innerRing.IsClockwise)
                    {
                        innerRing.Reverse();
                    }

                    if (innerRing.ValidateGeometry(featClass.Tolerance) == false)
                    {
                        _application.MessageBox(Autodesk.Map.IM.Map.Properties.Resources.msgGeometryIsInvalid, ProductInfo.CurrentProductName);
                        return feature;
                    }

                    innerRing.Reverse();

                    ISpatialService svc = this._application.Services.GetService(typeof(ISpatialService)) as ISpatialService;
                    // The new geometry is the outer ring copy minus the inner ring.
                    feature.Geometry = svc.DifferencePolygon(outerRingInv, innerRing);

                    featClass.UpdateFeature(ref feature);
                }
                catch (System.Exception e)
                {
                    if (!MapCommon.HandleFeatureClassGeneric(_application, e, featClass, (feature != null) ? feature.FID : long.MinValue))
                    {
                        throw;
                    }
                    return feature;
                }

                // These steps run only after the update succeeded, so the source entity is removed
                // only once the hole is stored. EraseExisting deletes the stored feature behind
                // the entity. Any other answer only erases the entity from the map, and only when
                // the engine supports it and an entity was inserted.
                if (action == Action.EraseExisting)
                {
                    ArrayList entsToDelete = new ArrayList();
                    entsToDelete.Add(entity); //1 item always
                    this.DeleteConflictingFeatures(entsToDelete, _application.Documents, null);
                }
                else
                {
                    if ((entity != null) && (_mapInterface.IsImplemented(MapInterface.ImplementedMask.EraseNativeEntities)))
                    {
                        _mapInterface.EraseNativeEntities(new long[] { entity.EID });
                    }
                }

                // The feature is reread from its class so the caller receives the stored state,
                // and the map is redrawn from the modification log.
                feature = featClass.GetFeature(feature.FID, true, false);
                this.RegenenerateFromModificationLog();
            }
            catch (System.Exception e)
            {
                if (!MapCommon.HandleFeatureClassGeneric(_application, e, feature != null ? feature.FeatureClass : null, (feature != null) ? feature.FID : long.MinValue))
                {
                    throw;
                }
            }
            finally
            {
                // Restores AutoRegenerate on every path that entered the try block, including
                // rethrown exceptions.
                AutoRegenerate = prevAuto;
            }
            return feature;
        }

        /// <summary>
        /// Turns a geometry the user added in the editor into a stored feature of the class named
        /// by the action's TID. Negative TIDs, missing geometry, unknown classes and geometry kinds
        /// the class type cannot hold end the handler without changes. Points get neighbour
        /// attributes first, and line strings have duplicate adjacent vertices removed within the
        /// class tolerance. After a successful insert the engine's own entity is erased and, for
        /// points, the new feature is redrawn.
        /// </summary>
        private void OnGeometryAdded(MapInterface.EditorAction action)
        {
            if (action.TID < 0)
            {
                return;
            }

            if (action.Geometry == null)
            {
                return;
            }

            Autodesk.Map.IM.Data.FeatureClass featClass = _tbConnection.FeatureClasses[action.TID];
            if (featClass == null)
            {
                return;
            }

            Autodesk.Map.IM.Data.FeatureClassType fcType = featClass.Type;

            Autodesk.Map.IM.Data.Feature feature = null;
            Geometry geometry = null;

            int dimension = featClass.Dimensions;
            double tolerance = featClass.Tolerance;
            dimension = 3;
            switch (action.GeomType)
            {
                case MapInterface.EditorAction.GeometryType.Unknown:
                    return;
                case MapInterface.EditorAction.GeometryType.Point:
                    if ((fcType != Autodesk.Map.IM.Data.FeatureClassType.Point)
                    && (Autodesk.Map.IM.Data.FeatureClassType.Collection != fcType))
                    {
                        return;
                    }
                    geometry = action.Geometry;
                    // The feature is created before the search so SearchNeighbourPoints can copy
                    // quality and Z into its attributes. Any height it sets on the point is
                    // carried by the same geometry object assigned below.
                    feature = featClass.CreateFeature();
                    this.SearchNeighbourPoints(feature, (Point)geometry);
                    break;
                case MapInterface.EditorAction.GeometryType.LineString:
                    // Line strings are accepted by line, polygon and collection classes.
                    if ((fcType != Autodesk.Map.IM.Data.FeatureClassType.LineString)
                    && (fcType != Autodesk.Map.IM.Data.FeatureClassType.Polygon)
                    && (Autodesk.Map.IM.Data.FeatureClassType.Collection != fcType))
                    {
                        return;
                    }
                    try
                    {
                        geometry = action.Geometry;
                        // Duplicate adjacent vertices within the class tolerance are merged, and a
                        // true result only triggers a message. Errors from the library are
                        // reported and leave geometry null, so nothing is inserted.
                        if ((geometry as LineString).RemoveDuplicateAdjacentVertices(tolerance))
                        {
                            Message(Autodesk.Map.IM.Map.Properties.Resources.DuplicateAdjacentVerticesRemovedNewLine);
                        }
                    }
                    catch (Autodesk.Map.IM.Exception.IMException
                        e)
                    {
                        Message(e.Message);
                        geometry = null;
                    }
                    catch (Autodesk.Map.IM.Exception.IndustryModelException
                        e)
                    {
                        Message(String.Format(Autodesk.Map.IM.Map.Properties.Resources.ErrorCreatingGeometry, e.Message));
                        geometry = null;
                    }
                    break;
                // Any other geometry leaves geometry null, so it is never inserted.
                default:
                    break;
            }

            if (null == geometry)
            {
                return;
            }

            // Line strings reach here without a feature; points already have one carrying the
            // copied attributes.
            if (null == feature)
            {
                feature = featClass.CreateFeature();
            }

            feature.Geometry = geometry;
            // A failed insert (false) leaves the engine entity in place and shows no message.
            bool inserted = featClass.InsertFeature(ref feature, true);
            if (inserted)
            {
                string msgFeatureInserted = Autodesk.Map.IM.Map.Properties.Resources.FeatureAddedToFeatureClass;
                string inserStat = string.Format(msgFeatureInserted, feature.FID, featClass.Caption);
                Message(inserStat);

                if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.EraseNativeEntities))
                {
                    // The engine's entity is erased only after the insert succeeded.
                    _mapInterface.EraseNativeEntities(new long[] { action.EID });

                    //In case a line point was modified the highlight compares FID,TID and finds null. 
                    //Highlightx_editor() works properly if passing the FID,TID pair before erase.
                    if ((action.GeomType == MapInterface.EditorAction.GeometryType.Point) && (_mapInterface.IsImplemented(MapInterface.ImplementedMask.HighlightFeatures)))
                    {
                        // The regenerate is limited to the single new feature.
                        MapFeatureClassFIDs mapFCFIDs = new MapFeatureClassFIDs();
                        mapFCFIDs.Add(feature);

                        this.Regenerate(mapFCFIDs);
                    }
                }
            }
        }
    }
}
