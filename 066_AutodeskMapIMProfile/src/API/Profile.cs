using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Profile.Math;
using Autodesk.Map.IM.Profile.Exceptions;
using System.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// Wraps one TB_PROFILE feature; IsValidFeatureClass rejects any other class. Each profile
    /// feature, connection line, vertical line and polygon generated here stores this wrapper's FID
    /// in FID_PROFILE, and the load methods use that link to find them again. Sub-features are
    /// linked to their profile feature through FID_PARENT instead.
    /// </summary>
    public class Profile : PointFeatureItem
    {
        #region private fields
        /// <summary>
        /// Cached one-to-one axis child. The creating constructor sets it directly; otherwise the
        /// first ProfileAxis read fetches it. Its line geometry is what main features are projected
        /// onto to get their stationing.
        /// </summary>
        [ClearFeatureCacheField()]
        private ProfileAxis childProfileAxis;            
        /// <summary>
        /// Null until first computed. The BoundingBox getter computes an axis-aligned ring over the
        /// features. CreateProfileFeatures recomputes it and then rotates it around OriginPoint by
        /// the profile orientation, so after generation it holds a rotated ring.
        /// </summary>
        private Polygon boundingBoxField;
        /// <summary>
        /// Sub-features by class. CreateSubFeatures replaces it wholesale for a new profile;
        /// otherwise the first SubFeatures read fills it from the database.
        /// </summary>
        private Dictionary<FeatureClass, FeatureList> subFeaturesField;
        /// <summary>
        /// Main features by class. During generation FilterMainFeatures adds each detail's filtered
        /// main features. LoadProfileAndMainFeatures clears it and refills it from the FID_PARENT
        /// values of stored profile features.
        /// </summary>
        private Dictionary<FeatureClass, FeatureList> mainFeaturesField;
        /// <summary>
        /// Cache behind AllFeaturesWithoutSub. For a generated profile it is the merge of all five
        /// generated dictionaries. For a loaded profile it holds the stored profile, connection,
        /// polygon and vertical-line features. Sub-features are never put in it.
        /// </summary>
        private Dictionary<FeatureClass, FeatureList> allProfileFeaturesField;
        private Definition definitionField;
        /// <summary>
        /// Null means not yet computed. CreateProfileFeatures resets both values to null, so the
        /// next Height or Width read recomputes them from the freshly generated non-local features.
        /// </summary>
        private double? heightField;
        private double? widthField;
        /// <summary>
        /// Main features for which no profile geometry could be built and at least one point was
        /// found invalid. Only initFields creates this list, so entries accumulate if
        /// CreateProfileFeatures runs more than once on the same instance.
        /// </summary>
        private List<InvalidMainFeature> invalidMainFeaturesField;
        /// <summary>
        /// Features chosen by the caller. FilterMainFeatures takes the FIDs of those whose class
        /// name equals the detail's main class and uses them as the candidate set for its query.
        /// </summary>
        private FeatureList selectedMainFeatures;
        /// <summary>
        /// Generated helper features keyed by their target class. A detail naming the same class as
        /// an earlier detail appends to the existing list.
        /// </summary>
        private Dictionary<FeatureClass, FeatureList> connectionLines;
        private Dictionary<FeatureClass, FeatureList> verticalConnectionLines;
        private Dictionary<FeatureClass, FeatureList> polygons;
        /// <summary>
        /// Profile features produced per detail, overwritten each time CreateProfileFeatures runs.
        /// CreateSubFeatures reads it by detail, so generation must have run first.
        /// </summary>
        private Dictionary<DefinitionDetail, FeatureList> featuresForDetail;
        /// <summary>
        /// Features placed purely from main feature coordinates and heights, with no local setting.
        /// They alone feed CalculateWidthAndHeight. RotateProfile and the generated branch of
        /// CalculateBoundingBox use them together with the local ones.
        /// </summary>
        private Dictionary<FeatureClass, FeatureList> nonLocalProfileFeatures;
        /// <summary>
        /// Features whose position uses a local setting (an easting or northing offset) or whose
        /// detail has no main class. Several of their placements add Width or Height, which is why
        /// non-local details are generated first.
        /// </summary>
        private Dictionary<FeatureClass, FeatureList> localProfileFeatures;
        /// <summary>
        /// True only after the constructor that wraps a stored feature. The creating constructor
        /// and CreateProfileFeatures set it to false. It decides where AllFeaturesWithoutSub and
        /// CalculateBoundingBox take their features from.
        /// </summary>
        private bool fromDatabase;
        /// <summary>
        /// Built from the connection's default spatial tolerance. It is passed to each
        /// ProjectionUtil.Project call that maps points onto the axis or onto a main feature line.
        /// </summary>
        private Tolerance tolerance;
        #endregion
        #region public fields
        /// <summary>
        /// Class name checked by IsValidFeatureClass and used by the static helpers to look up the
        /// profile feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "TB_PROFILE";
        /// <summary>
        /// Attribute names read and written by the property accessors at the end of the class. The
        /// two definition-query helpers build their bound-parameter filter from
        /// ATTRIBUTE_PROFILE_DEFINITION_ID.
        /// </summary>
        public const string ATTRIBUTE_DISTANCE_ORIGIN = "DISTANCE_ORIGIN";
        public const string ATTRIBUTE_PROFILE_DEFINITION_ID = "PROFILE_DEFINITION_ID";
        public const string ATTRIBUTE_PROFILE_TITLE = "PROFILE_TITLE";
        public const string ATTRIBUTE_QUALITY = "QUALITY";
        public const string ATTRIBUTE_SCALE_FACTOR_HEIGHT = "SCALE_FACTOR_HEIGHT";
        public const string ATTRIBUTE_SCALE_FACTOR_LENGTH = "SCALE_FACTOR_LENGTH";
        public const string ATTRIBUTE_USER_ID = "USER_ID";
        public const string ATTRIBUTE_Z_ORIGIN = "Z_ORIGIN";
        #endregion
        #region Profile.BoundingBoxCalculatedEventArgs
        /// <summary>
        /// Carries the rotated bounding box to BoundingBoxCalculated subscribers. A handler can
        /// replace the box held in the args, but Profile does not read it back and keeps its own
        /// field.
        /// </summary>
        public class BoundingBoxCalculatedEventArgs : EventArgs
        {
            private Polygon boundingBoxField;

            public Polygon BoundingBox
            {
                get { return boundingBoxField; }
                set { boundingBoxField = value; }
            }

            public BoundingBoxCalculatedEventArgs(Polygon boundingBox)
            {
                boundingBoxField = boundingBox;
            }
        }
        #endregion
        /// <summary>
        /// Raised once per CreateProfileFeatures run, after the box has been rotated and before the
        /// profile features themselves are rotated.
        /// </summary>
        public event EventHandler<BoundingBoxCalculatedEventArgs> BoundingBoxCalculated;

        /// <summary>
        /// Checks for subscribers first, because invoking a null delegate throws
        /// NullReferenceException.
        /// </summary>
        private void OnBoundingBoxCalculated(BoundingBoxCalculatedEventArgs args)
        {
            if (BoundingBoxCalculated != null)
            {
                BoundingBoxCalculated(this, args);
            }
        }

        /// <summary>
        /// Wraps an existing stored profile. No features are generated, so the generated
        /// dictionaries stay null and data comes through the lazy load paths instead.
        /// </summary>
        internal Profile(Feature feature)
            : base(feature)
        {
            initFields();
            fromDatabase = true;
        }

        /// <summary>
        /// Same as the five-argument constructor with no handler. Adding a null delegate to the
        /// event leaves it without subscribers.
        /// </summary>
        internal Profile(Feature backendFeature, ProfileAxis axis, Definition definition, FeatureList mainFeatures)
            : this(backendFeature, axis, definition, mainFeatures, null)
        {
        }

        /// <summary>
        /// Creates a new profile around backendFeature, whose FID is used right away. The steps are
        /// ordered: the axis is linked to this FID before it is stored and updated. The definition
        /// ID is set before Update, so the feature carries it and the lazy Definition getter can
        /// load by it. The handler is attached before CreateProfileFeatures, so it receives the
        /// first bounding box.
        /// </summary>
        internal Profile(Feature backendFeature, ProfileAxis axis, Definition definition, FeatureList mainFeatures, EventHandler<BoundingBoxCalculatedEventArgs> handler)
            : base(backendFeature)
        {
            initFields();
            fromDatabase = false;
            axis.ProfileFID = FID;
            ProfileAxis = axis;
            ProfileAxis.Update();
            ProfileDefinitionID = definition.ID;
            selectedMainFeatures = mainFeatures;
            BoundingBoxCalculated += handler;
            Update();
            // Generation runs last because it reads Definition through ProfileDefinitionID,
            // ProfileAxis geometry and selectedMainFeatures, all of which are set above.
            this.CreateProfileFeatures();
        }

        /// <summary>
        /// Resets the caches to an empty state. heightField, widthField and allProfileFeaturesField
        /// are not touched here and rely on their default null.
        /// </summary>
        private void initFields()
        {
            boundingBoxField = null;
            connectionLines = null;
            verticalConnectionLines = null;
            polygons = null;
            subFeaturesField = null;
            definitionField = null;
            mainFeaturesField = null;
            nonLocalProfileFeatures = null;
            localProfileFeatures = null;
            selectedMainFeatures = null;
            // Tolerance for axis projections, derived once per instance from the connection's
            // default.
            tolerance = PlaneGeometry.Tolerance.CreateFromSDOTolerance(Connection.DefaultSpatialTolerance);
            invalidMainFeaturesField = new List<InvalidMainFeature>();
            featuresForDetail = new Dictionary<DefinitionDetail, FeatureList>();
        }

        /// <summary>
        /// Computed on first read. On a stored profile this reads every stored profile, connection,
        /// polygon and vertical-line feature through AllFeaturesWithoutSub, and the ring is not
        /// rotated.
        /// </summary>
        public Polygon BoundingBox
        {
            get
            {
                if (boundingBoxField == null)
                {
                    CalculateBoundingBox();
                }
                return boundingBoxField;
            }
        }

        /// <summary>
        /// Vertical extent of the drawing, computed together with Width on first read. The
        /// computation reads nonLocalProfileFeatures and may throw
        /// OriginHeightOutOfRanageException.
        /// </summary>
        public double Height
        {
            get
            {
                if (heightField == null)
                {
                    this.CalculateWidthAndHeight();
                }

                // CalculateWidthAndHeight sets both values together unless it throws, so Value is
                // populated at this point.
                return heightField.Value;
            }
        }

        public double Width
        {
            get
            {
                if (widthField == null)
                {
                    this.CalculateWidthAndHeight();
                }

                return widthField.Value;
            }
        }

        /// <summary>
        /// Loaded on first read from the definition whose ID is stored in ProfileDefinitionID. Once
        /// cached, changing the ID does not reload it.
        /// </summary>
        public Definition Definition
        {
            get
            {
                if (definitionField == null)
                {
                    this.LoadDefinition();
                }

                return definitionField;
            }
        }

        /// <summary>
        /// During generation FilterMainFeatures fills this. Otherwise the first read triggers
        /// LoadProfileAndMainFeatures, which also clears and refills allProfileFeaturesField.
        /// </summary>
        public Dictionary<FeatureClass, FeatureList> MainFeatures
        {
            get
            {
                if (mainFeaturesField == null)
                {
                    this.LoadProfileAndMainFeatures();
                }

                return mainFeaturesField;
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read, with non-local entries first. Where a class has
        /// both kinds, a new merged list is made, so neither stored list is changed. Other entries
        /// reuse the stored list objects. It reads both generated dictionaries, so it is meant for
        /// use after CreateProfileFeatures.
        /// </summary>
        public Dictionary<FeatureClass, FeatureList> ProfileFeatures
        {
            get
            {
                Dictionary<FeatureClass, FeatureList> allProfileFeatures = new Dictionary<FeatureClass, FeatureList>(nonLocalProfileFeatures.Count + localProfileFeatures.Count);
                foreach (KeyValuePair<FeatureClass, FeatureList> entry in nonLocalProfileFeatures)
                {
                    allProfileFeatures.Add(entry.Key, entry.Value);
                }

                foreach (KeyValuePair<FeatureClass, FeatureList> entry in localProfileFeatures)
                {
                    if (allProfileFeatures.ContainsKey(entry.Key))
                    {
                        FeatureList merged = new FeatureList();
                        merged.AddRange(allProfileFeatures[entry.Key]);
                        merged.AddRange(entry.Value);
                        allProfileFeatures[entry.Key] = merged;
                    }
                    else
                    {
                        allProfileFeatures.Add(entry.Key, entry.Value);
                    }
                }

                return allProfileFeatures;
            }
        }

        /// <summary>
        /// Returns the features set by CreateSubFeatures. If that has not run, it loads them from
        /// the database through the stored profile features.
        /// </summary>
        public Dictionary<FeatureClass, FeatureList> SubFeatures
        {
            get
            {
                if (subFeaturesField == null)
                {
                    this.LoadSubFeatures();
                }

                return subFeaturesField;
            }
        }

        /// <summary>
        /// Filled while generating from main features. Callers read it to report main features that
        /// could not be drawn.
        /// </summary>
        public List<InvalidMainFeature> InvalidMainFeatures
        {
            get { return invalidMainFeaturesField; }
        }

        /// <summary>
        /// Built once and then cached. A stored profile loads from the database, which also refills
        /// MainFeatures as a side effect; a generated profile merges the in-memory dictionaries.
        /// </summary>
        public Dictionary<FeatureClass, FeatureList> AllFeaturesWithoutSub
        {
            get
            {
                if (allProfileFeaturesField == null)
                {
                    allProfileFeaturesField = new Dictionary<FeatureClass, FeatureList>();
                    if (fromDatabase)
                    {
                        this.LoadProfileAndMainFeatures();
                    }
                    else
                    {
                        this.MergeGeneratedFeatures();
                    }
                }

                return allProfileFeaturesField;
            }
        }

        /// <summary>
        /// Merges in this order: local, non-local, connection lines, vertical lines, polygons. The
        /// first list for a class goes in by reference, so later lists of that class are appended
        /// into the same FeatureList object that the source dictionary also holds.
        /// </summary>
        private void MergeGeneratedFeatures()
        {
            if (localProfileFeatures != null)
            {
                foreach (KeyValuePair<FeatureClass, FeatureList> entry in localProfileFeatures)
                {
                    if (allProfileFeaturesField.ContainsKey(entry.Key))
                    {
                        allProfileFeaturesField[entry.Key].AddRange(entry.Value);
                    }
                    else
                    {
                        allProfileFeaturesField.Add(entry.Key, entry.Value);
                    }
                }
            }

            if (nonLocalProfileFeatures != null)
            {
                foreach (KeyValuePair<FeatureClass, FeatureList> entry in nonLocalProfileFeatures)
                {
                    if (allProfileFeaturesField.ContainsKey(entry.Key))
                    {
                        allProfileFeaturesField[entry.Key].AddRange(entry.Value);
                    }
                    else
                    {
                        allProfileFeaturesField.Add(entry.Key, entry.Value);
                    }
                }
            }

            if (connectionLines != null)
            {
                foreach (KeyValuePair<FeatureClass, FeatureList> entry in connectionLines)
                {
                    if (allProfileFeaturesField.ContainsKey(entry.Key))
                    {
                        allProfileFeaturesField[entry.Key].AddRange(entry.Value);
                    }
                    else
                    {
                        allProfileFeaturesField.Add(entry.Key, entry.Value);
                    }
                }
            }

            if (verticalConnectionLines != null)
            {
                foreach (KeyValuePair<FeatureClass, FeatureList> entry in verticalConnectionLines)
                {
                    if (allProfileFeaturesField.ContainsKey(entry.Key))
                    {
                        allProfileFeaturesField[entry.Key].AddRange(entry.Value);
                    }
                    else
                    {
                        allProfileFeaturesField.Add(entry.Key, entry.Value);
                    }
                }
            }

            if (polygons != null)
            {
                foreach (KeyValuePair<FeatureClass, FeatureList> entry in polygons)
                {
                    if (allProfileFeaturesField.ContainsKey(entry.Key))
                    {
                        allProfileFeaturesField[entry.Key].AddRange(entry.Value);
                    }
                    else
                    {
                        allProfileFeaturesField.Add(entry.Key, entry.Value);
                    }
                }
            }
        }

        private double OrientationInRadianCounterclockwiseFromX
        {
            get
            {
                // The stored orientation is an azimuth and is converted into radians
                // counter-clockwise from the X axis; the rotations here take it in degrees.
                return Conversion.FromAzimuth(Orientation, Connection.GetUnit(MeasuringUnitType.Angle), System.Math.PI / 2);
            }
        }

        /// <summary>
        /// The profile feature's point geometry. All drawn coordinates are offsets from it, and
        /// every rotation in this class turns around it.
        /// </summary>
        public Point OriginPoint
        {
            get
            {
                return Geometry;
            }

            set
            {
                Geometry = value;
            }
        }

        /// <summary>
        /// Lazily creates an empty list so callers can add to it. FilterMainFeatures reads the
        /// backing field directly.
        /// </summary>
        public FeatureList SelectedMainFeatures
        {
            get
            {
                if (selectedMainFeatures == null)
                {
                    selectedMainFeatures = new FeatureList();
                }

                return selectedMainFeatures;
            }

            set { selectedMainFeatures = value; }
        }

        /// <summary>
        /// Accepts only the class named TB_PROFILE, compared case-sensitively with the invariant
        /// culture.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCulture);
        }

        #region Calculate
        /// <summary>
        /// Calculate the bounding box of the generated profile
        /// </summary>
        private void CalculateBoundingBox()
        {
            // The sentinels start at the extremes so the first feature sets all four values. With
            // no features they stay at MaxValue and MinValue, and the ring is built from those
            // extremes. Example: bounds (0,0)-(10,5) and (8,-2)-(12,3) give X 0..12 and Y -2..5.
            double minEasting = double.MaxValue;
            double maxEasting = double.MinValue;
            double minNorthing = double.MaxValue;
            double maxNorthing = double.MinValue;

            FeatureList features = new FeatureList();

            // A database profile always reads its stored features, even when there are none.
            if (fromDatabase)
            {
                foreach (KeyValuePair<FeatureClass, FeatureList> entry in AllFeaturesWithoutSub)
                {
                    features.AddRange(entry.Value);
                }
            }
            else
            {
                // A generated profile counts only profile features here; connection lines,
                // vertical lines and polygons do not widen the box.
                foreach(FeatureList list in nonLocalProfileFeatures.Values)
                {
                    features.AddRange(list);
                }

                foreach (FeatureList list in localProfileFeatures.Values)
                {
                    features.AddRange(list);
                }
            }

            foreach (Feature feature in features)
            {
                double tempMinEasting = feature.Geometry.Bounds.MinX;
                double tempMaxEasting = feature.Geometry.Bounds.MaxX;
                double tempMinNorthing = feature.Geometry.Bounds.MinY;
                double tempMaxNorthing = feature.Geometry.Bounds.MaxY;

                minEasting = minEasting > tempMinEasting ? tempMinEasting : minEasting;
                maxEasting = maxEasting < tempMaxEasting ? tempMaxEasting : maxEasting;
                minNorthing = minNorthing > tempMinNorthing ? tempMinNorthing : minNorthing;
                maxNorthing = maxNorthing < tempMaxNorthing ? tempMaxNorthing : maxNorthing;
            }

            // Closed ring, all at Z 0: lower-left, upper-left, upper-right, lower-right, then
            // lower-left again.
            boundingBoxField = new Polygon();
            boundingBoxField.Add(new LinePoint(minEasting, minNorthing, 0.0));
            boundingBoxField.Add(new LinePoint(minEasting, maxNorthing, 0.0));
            boundingBoxField.Add(new LinePoint(maxEasting, maxNorthing, 0.0));
            boundingBoxField.Add(new LinePoint(maxEasting, minNorthing, 0.0));
            boundingBoxField.Add(new LinePoint(minEasting, minNorthing, 0.0));
        }

        /// <summary>
        /// Measures the drawing from the origin point to the far corner of the non-local features
        /// that have a parent main feature. The origin is folded into the minimum, so the drawing
        /// starts there even when features lie to its right or above it. Example: origin (100,50)
        /// and features spanning X 110..180 and Y 55..90 give width 80 and height 40. With no such
        /// features, the maxima fall back to the minima and both results are 0.
        /// </summary>
        private void CalculateWidthAndHeight()
        {
            double minEasting = double.MaxValue;
            double maxEasting = double.MinValue;
            double minNorthing = double.MaxValue;
            double maxNorthing = double.MinValue;

            foreach(FeatureList features in nonLocalProfileFeatures.Values)
            {
                foreach (Feature feature in features)
                {
                    // Only features linked to a main feature count. Local features live in a
                    // separate dictionary and are not scanned here.
                    if (!feature.Attributes["FID_PARENT"].IsDBNull)
                    {
                        double tempMinEasting = feature.Geometry.Bounds.MinX;
                        double tempMaxEasting = feature.Geometry.Bounds.MaxX;
                        double tempMinNorthing = feature.Geometry.Bounds.MinY;
                        double tempMaxNorthing = feature.Geometry.Bounds.MaxY;

                        minEasting = minEasting > tempMinEasting ? tempMinEasting : minEasting;
                        minNorthing = minNorthing > tempMinNorthing ? tempMinNorthing : minNorthing;
                        maxEasting = maxEasting < tempMaxEasting ? tempMaxEasting : maxEasting;
                        maxNorthing = maxNorthing < tempMaxNorthing ? tempMaxNorthing : maxNorthing;
                    }
                }
            }

            minEasting = minEasting > OriginPoint.X ? OriginPoint.X : minEasting;
            minNorthing = minNorthing > OriginPoint.Y ? OriginPoint.Y : minNorthing;
            // MinValue here means no feature was seen, so the extent collapses to zero instead of
            // spanning the whole double range.
            maxEasting = maxEasting == double.MinValue ? minEasting : maxEasting;
            maxNorthing = maxNorthing == double.MinValue ? minNorthing : maxNorthing;

            // After the clamp above, minNorthing is below the origin only if some feature lies
            // below it. smallestHeight maps that drawing Y back to an elevation, and both values
            // go into the exception. Example: origin Y 50, minNorthing 40, height scale 2 and
            // origin height 300 give 300 + (40-50)/2 = 295.
            if (minNorthing < OriginPoint.Y)
            {
                double smallestHeight = OriginHeight + (minNorthing - OriginPoint.Y) / HeightScaleFactor;
                throw new OriginHeightOutOfRanageException(
                    string.Format(Resources.OriginHeightOutOfRangeExceptionMessage, OriginHeight, smallestHeight), OriginHeight, smallestHeight);
            }


            widthField = maxEasting - minEasting;
            heightField = maxNorthing - minNorthing;
        }
        #endregion

        #region Connection lines
        /// <summary>
        /// When the detail names a connection-line class and the profile class holds points, joins
        /// the profile points of one detail into a chain of two-point segments. The points are
        /// first sorted with PointComparer and then joined neighbour to neighbour. So n points give
        /// n-1 segments, and zero or one point gives none.
        /// </summary>
        private void CreateConnectionLines(DefinitionDetail detail, FeatureClass profileFeatureClass, FeatureList profileFeatures)
        {
            if (connectionLines == null)
            {
                connectionLines = new Dictionary<FeatureClass, FeatureList>();
            }

            if (!string.IsNullOrEmpty(detail.ConnectionLineFeatureClassName)
                && profileFeatureClass.Type == FeatureClassType.Point)
            {
                // A null lookup for the configured name is turned into
                // FeatureClassNotFoundException before any segment is built.
                FeatureClass connectionLineFeatureClass = this.Connection.FeatureClasses[detail.ConnectionLineFeatureClassName];
                if (connectionLineFeatureClass == null)
                {
                    throw new FeatureClassNotFoundException(detail.ConnectionLineFeatureClassName);
                }

                List<LinePoint> points = new List<LinePoint>(profileFeatures.Count);
                foreach (Feature temp in profileFeatures)
                {
                    // For a point geometry the bounds minimum is the point itself, so these are
                    // the feature's X and Y without Z.
                    points.Add(new LinePoint(temp.Geometry.Bounds.MinX, temp.Geometry.Bounds.MinY));
                }

                points.Sort(new PointComparer<LinePoint>(0));
                FeatureList connectionFeatures = new FeatureList();
                Feature connectionFeature = null;
                LineString lineString = null;
                for (int i = 0; i < points.Count - 1; i++)
                {
                    lineString = new LineString();
                    // Each segment gets its own copies. RotateProfile rotates every connection
                    // line in place, so each vertex object must be turned once rather than twice
                    // through two segments.
                    lineString.Add((LinePoint)points[i].Clone());
                    lineString.Add((LinePoint)points[i + 1].Clone());

                    connectionFeature = connectionLineFeatureClass.CreateFeature();
                    connectionFeature.Geometry = lineString;
                    connectionFeature.Attributes["FID_PROFILE"].Value = FID;
                    if (!string.IsNullOrEmpty(detail.ConnectionLineAttributeName))
                    {
                        // The attribute must exist on the connection-line class. A null lookup is
                        // reported as a bad definition detail naming the attribute and the class.
                        if (connectionFeature.Attributes[detail.ConnectionLineAttributeName] == null)
                        {
                            throw new BadDataStructureException(
                                BadDataStructureException.StructureType.DefinitionDetail,
                                detail.Title,
                                string.Format(Resources.AttributeNotFoundInFeatureClassExceptionMessage,
                                detail.ConnectionLineAttributeName,
                                connectionLineFeatureClass.Name));
                        }
                        // Every segment of this detail gets the same configured value.
                        connectionFeature.Attributes[detail.ConnectionLineAttributeName].Value = detail.ConnectionLineAttributeValue;
                    }
                    connectionFeatures.Add(connectionFeature);
                }

                // Details sharing a connection-line class add to one list.
                if (connectionLines.ContainsKey(connectionLineFeatureClass))
                {
                    connectionLines[connectionLineFeatureClass].AddRange(connectionFeatures);
                }
                else
                {
                    connectionLines[connectionLineFeatureClass] = connectionFeatures;
                }
            }
        }
        #endregion

        #region Vertical connection lines
        /// <summary>
        /// Draws a line from each profile point, or from each vertex of a profile line, down to the
        /// level OriginPoint.Y plus VerticalLineOriginOffset. Example: point (120,80), origin Y 50
        /// and offset -5 give a line from (120,80) to (120,45). Profile classes other than point or
        /// line string throw ProfileException, but only once a feature is reached, so an empty list
        /// passes silently.
        /// </summary>
        private void CreateVerticalConnectionLines(DefinitionDetail detail, FeatureClass profileFeatureClass, FeatureList profileFeatures)
        {
            if (verticalConnectionLines == null)
            {
                verticalConnectionLines = new Dictionary<FeatureClass, FeatureList>();
            }

            if (!string.IsNullOrEmpty(detail.VerticalLineFeatureClassName))
            {
                FeatureClass verticalLineFeatureClass = this.Connection.FeatureClasses[detail.VerticalLineFeatureClassName];
                if (verticalLineFeatureClass == null)
                {
                    throw new FeatureClassNotFoundException(detail.VerticalLineFeatureClassName);
                }

                List<LinePoint> points = new List<LinePoint>();
                foreach (Feature temp in profileFeatures)
                {
                    if(profileFeatureClass.Type == FeatureClassType.Point)
                    {
                        Point tempLineString = (Point)temp.Geometry;
                        // A new LinePoint copies X, Y and Z, so the vertical line does not share
                        // the profile feature's geometry object.
                        points.Add(new LinePoint(tempLineString.X, tempLineString.Y, tempLineString.Z));
                    }
                    else if (profileFeatureClass.Type == FeatureClassType.LineString)
                    {
                        LineString tempLineString = (LineString)temp.Geometry;
                        for (int i = 0; i < tempLineString.Count; i++)
                        {
                            // Vertices are cloned for the same reason, so rotating the vertical
                            // line later leaves the profile line untouched.
                            points.Add((LinePoint)(tempLineString[i].Clone()));
                        }
                    }
                    else
                    {
                        throw new ProfileException(Resources.InvalidProfileFeatureClassTypeExceptionMessage, 
                            new string[] { profileFeatureClass.Name, profileFeatureClass.Type.ToString() });
                    }
                }

                FeatureList connectionFeatures = new FeatureList();
                foreach (LinePoint temp in points)
                {
                    LineString lineString = new LineString();
                    // The foot takes X from the top point, Y from the configured level, and has no
                    // Z.
                    LinePoint bottomPoint = new LinePoint(temp.X, this.OriginPoint.Y + (double)detail.VerticalLineOriginOffset);
                    lineString.Add(temp);
                    lineString.Add(bottomPoint);
                    Feature connectionFeature = verticalLineFeatureClass.CreateFeature();
                    connectionFeature.Geometry = lineString;
                    connectionFeature.Attributes["FID_PROFILE"].Value = FID;
                    connectionFeatures.Add(connectionFeature);
                }

                if (verticalConnectionLines.ContainsKey(verticalLineFeatureClass))
                {
                    verticalConnectionLines[verticalLineFeatureClass].AddRange(connectionFeatures);
                }
                else
                {
                    verticalConnectionLines[verticalLineFeatureClass] = connectionFeatures;
                }
            }
        }
        #endregion

        #region Polygons
        /// <summary>
        /// Builds band polygons between consecutive profile points of one detail when both the main
        /// and profile classes hold points and a polygon class is named. The main features are
        /// queried again with PolygonWhereClause, and only profile points whose parent survives
        /// that filter take part. Each pair of sorted points gives one quadrilateral of height
        /// PolygonHeight, centred on their Y values.
        /// </summary>
        private void CreatePolygons(DefinitionDetail detail, FeatureClass mainFeatureClass, FeatureList mainFeatures, FeatureClass profileFeatureClass, FeatureList profileFeatures)
        {
            if (polygons == null)
            {
                polygons = new Dictionary<FeatureClass, FeatureList>();
            }

            if (!string.IsNullOrEmpty(detail.PolygonFeatureClassName)
                && mainFeatureClass.Type == FeatureClassType.Point
                && profileFeatureClass.Type == FeatureClassType.Point)
            {
                FeatureClass polygonFeatureClass = this.Connection.FeatureClasses[detail.PolygonFeatureClassName];
                if (polygonFeatureClass == null)
                {
                    throw new FeatureClassNotFoundException(detail.PolygonFeatureClassName);
                }

                FeatureList filteredPolygonMainFeatures = new FeatureList();
                IEnumerable<KeyValuePair<string, IList<DataParameter>>> whereClauses;
                if (mainFeatures.Count != 0)
                {
                    // Splits the FID list into batches of IN conditions on the main class key.
                    // Each batch is queried separately below and the results are added together.
                    whereClauses =
                        Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(Connection, mainFeatures.FIDs, mainFeatureClass.Attributes.PrimaryKey);
                }
                else
                {
                    //No main features to consider
                    whereClauses = new [] { new KeyValuePair<string, IList<DataParameter>>(string.Empty, new List<DataParameter>()) };
                }

                foreach (KeyValuePair<string, IList<DataParameter>> entry in whereClauses)
                {
                    // The batch condition and the detail's clause are joined with AND; the clause
                    // is inserted as raw SQL text.
                    StringBuilder where = new StringBuilder(entry.Key);

                    if (!string.IsNullOrEmpty(detail.PolygonWhereClause))
                    {
                        if (where.Length > 0)
                        {
                            where.Append(" AND ");
                        }

                        where.Append(detail.PolygonWhereClause);
                    }

                    filteredPolygonMainFeatures.AddRange(mainFeatureClass.GetFeatures(false, where.ToString(), entry.Value));
                }

                // Nothing passed the filter, so no polygon list is created for this class and the
                // dictionary gains no entry.
                if (filteredPolygonMainFeatures.Count == 0)
                {
                    // No main features to consider.
                    return;
                }

                // Sorted with PointComparer. SortedList rejects duplicate keys, so two profile
                // points that the comparer deems equal make Add throw ArgumentException.
                SortedList<Point, Feature> points = new SortedList<Point, Feature>(new PointComparer<Point>(0));
                //filtering of the correct profileFeature, if we have exacly one polygon per mainfeature
                foreach (Feature temp in profileFeatures)
                {
                    // Keeps only the profile points whose FID_PARENT is among the filtered main
                    // FIDs.
                    if (filteredPolygonMainFeatures.Contains((long)temp.Attributes["FID_PARENT"].ValueLong))
                    {
                        points.Add(temp.Geometry as Point, temp);
                    }
                }

                FeatureList polygonFeatures = new FeatureList();
                // Example: points (100,60) and (110,64) with height 4 give tl (100,62), tr
                // (110,66), br (110,62) and bl (100,58). n points give n-1 polygons.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    Point temp1 = points.Values[i].Geometry as Point;
                    Point temp2 = points.Values[i + 1].Geometry as Point;
                    LinePoint tl = new LinePoint(temp1.X,
                        temp1.Y + ((double)detail.PolygonHeight / 2));
                    LinePoint tr = new LinePoint(temp2.X,
                        temp2.Y + ((double)detail.PolygonHeight / 2));
                    LinePoint br = new LinePoint(tr.X, tr.Y - (double)detail.PolygonHeight);
                    LinePoint bl = new LinePoint(tl.X, tl.Y - (double)detail.PolygonHeight);
                    Polygon polygon = new Polygon();
                    polygon.Add(tl);
                    polygon.Add(tr);
                    polygon.Add(br);
                    polygon.Add(bl);
                    // The closing vertex is a clone of the first, so the ring does not hold the
                    // same object twice.
                    polygon.Add((LinePoint)((Geometry)tl).Clone());
                    Feature polygonFeature = polygonFeatureClass.CreateFeature();
                    polygonFeature.Geometry = polygon;
                    polygonFeature.Attributes["FID_PROFILE"].Value = FID;
                    polygonFeatures.Add(polygonFeature);
                }

                if (polygons.ContainsKey(polygonFeatureClass))
                {
                    polygons[polygonFeatureClass].AddRange(polygonFeatures);
                }
                else
                {
                    polygons[polygonFeatureClass] = polygonFeatures;
                }
            }
        }
        #endregion

        /// <summary>
        /// Regenerates all features for this profile in memory; no feature is inserted here. It
        /// clears every generated dictionary, validates and splits the details, and runs non-local
        /// details before local ones. It then computes and rotates the bounding box, raises
        /// BoundingBoxCalculated, rotates all features around the origin, and finally rebuilds the
        /// AllFeaturesWithoutSub cache.
        /// </summary>
        internal void CreateProfileFeatures()
        {
            // Marks the instance as generated, so AllFeaturesWithoutSub and CalculateBoundingBox
            // use the in-memory dictionaries.
            this.fromDatabase = false;

            if (localProfileFeatures == null)
            {
                localProfileFeatures = new Dictionary<FeatureClass, FeatureList>();
            }
            else
            {
                localProfileFeatures.Clear();
            }

            if (nonLocalProfileFeatures == null)
            {
                nonLocalProfileFeatures = new Dictionary<FeatureClass, FeatureList>();
            }
            else
            {
                nonLocalProfileFeatures.Clear();
            }

            if (connectionLines == null)
            {
                connectionLines = new Dictionary<FeatureClass, FeatureList>();
            }
            else
            {
                connectionLines.Clear();
            }

            if (verticalConnectionLines == null)
            {
                verticalConnectionLines = new Dictionary<FeatureClass, FeatureList>();
            }
            else
            {
                verticalConnectionLines.Clear();
            }

            if (polygons == null)
            {
                polygons = new Dictionary<FeatureClass, FeatureList>();
            }
            else
            {
                polygons.Clear();
            }

            List<DefinitionDetail> localDetails = new List<DefinitionDetail>();
            List<DefinitionDetail> nonLocalDetails = new List<DefinitionDetail>();

            // Cleared so that Width and Height are recomputed once the non-local features below
            // exist. Local details read them during their own placement.
            this.widthField = null;
            this.heightField = null;

            FeatureClass profileFeatureClass = null;
            FeatureClass mainFeatureClass = null;
            FeatureList profileFeatures;
            // The first pass only validates class names and sorts the details, so a bad detail
            // throws before any feature is generated.
            foreach (DefinitionDetail detail in this.Definition.Details)
            {
                if (string.IsNullOrEmpty(detail.ProfileFeatureClassName))
                {
                    throw new BadDataStructureException(
                        BadDataStructureException.StructureType.DefinitionDetail,
                        detail.Title, string.Format(Resources.FeatureClassNotDefinedExceptionMessage,
                        detail.Title));
                }

                profileFeatureClass = this.Connection.FeatureClasses[detail.ProfileFeatureClassName];
                if (profileFeatureClass == null)
                {
                    throw new FeatureClassNotFoundException(detail.ProfileFeatureClassName);
                }

                #region Seperate definition details
                Definition.LocalSetting localSetting1 = detail.FirstLocalSetting;
                Definition.LocalSetting localSetting2 = detail.SecondLocalSetting;
                // A detail is local when it has no main class or any of its four local coordinates
                // is set. Otherwise it draws main features at their projected positions.
                if (string.IsNullOrEmpty(detail.MainFeatureClassName)
                    || localSetting1.Easting.HasValue || localSetting1.Northing.HasValue || localSetting2.Easting.HasValue || localSetting2.Northing.HasValue)
                {
                    localDetails.Add(detail);
                }
                else
                {
                    if (!string.IsNullOrEmpty(detail.MainFeatureClassName))
                    {
                        mainFeatureClass = this.Connection.FeatureClasses[detail.MainFeatureClassName];
                        if (mainFeatureClass == null)
                        {
                            throw new FeatureClassNotFoundException(detail.MainFeatureClassName);
                        }
                    }

                    nonLocalDetails.Add(detail);
                }
                #endregion
            }

            profileFeatures = null;

            // Non-local details run first because local placements add Width or Height. Those are
            // computed from non-local features and then cached, so running a local detail earlier
            // would fix them from an incomplete set.
            foreach (DefinitionDetail detail in nonLocalDetails)
            {
                mainFeatureClass = this.Connection.FeatureClasses[detail.MainFeatureClassName];
                profileFeatureClass = this.Connection.FeatureClasses[detail.ProfileFeatureClassName];

                profileFeatures = CreateProfileFeaturesForMainFeatures(detail, mainFeatureClass, profileFeatureClass);

                featuresForDetail[detail] = profileFeatures;
            }

            foreach (DefinitionDetail detail in localDetails)
            {
                profileFeatureClass = this.Connection.FeatureClasses[detail.ProfileFeatureClassName];

                // With no main class, a local detail yields one feature from its offsets plus
                // optional repeats. With a main class, its main features are drawn using the
                // offsets.
                if (string.IsNullOrEmpty(detail.MainFeatureClassName))
                {
                    profileFeatures = CreateOnlyOneProfileFeature(detail, profileFeatureClass);
                }
                else
                {
                    mainFeatureClass = this.Connection.FeatureClasses[detail.MainFeatureClassName];
                    profileFeatures = CreateProfileFeaturesForMainFeatures(detail, mainFeatureClass, profileFeatureClass);
                }

                featuresForDetail[detail] = profileFeatures;
            }

            // The box is taken from the unrotated features and then rotated itself. The angle
            // converts the stored azimuth through FromAzimuth into counter-clockwise degrees for
            // RotateBy.
            CalculateBoundingBox();
            double angle = Conversion.FromInternalUnit(Conversion.FromAzimuth(Orientation, Connection.GetUnit(MeasuringUnitType.Angle), System.Math.PI / 2), MeasuringUnit.DegreeCounterClockwise);
            GeometryTransformer2D.RotateBy(boundingBoxField, OriginPoint, angle);
            OnBoundingBoxCalculated(new BoundingBoxCalculatedEventArgs(boundingBoxField));
            // Features are turned only after the box is taken and the event is raised, so the box
            // is not rotated twice.
            RotateProfile();

            if (allProfileFeaturesField == null)
            {
                allProfileFeaturesField = new Dictionary<FeatureClass, FeatureList>();
            }

            // Cleared and merged again so the cache reflects this run rather than an earlier one.
            allProfileFeaturesField.Clear();
            this.MergeGeneratedFeatures();
        }

        /// <summary>
        /// Creates the feature of a local detail that has no main class. A first setting with both
        /// coordinates and an empty second setting places one point. Two fully set settings place a
        /// point between them or a two-point line. Any other combination throws. Repeats along
        /// Width or Height may follow, then attributes, connection and vertical lines, and storage
        /// in localProfileFeatures.
        /// </summary>
        private FeatureList CreateOnlyOneProfileFeature(DefinitionDetail detail, FeatureClass profileFeatureClass)
        {
            Feature feature = profileFeatureClass.CreateFeature();
            FeatureList features = new FeatureList();

            Definition.LocalSetting localSetting1 = detail.FirstLocalSetting;
            Definition.LocalSetting localSetting2 = detail.SecondLocalSetting;

            // Point case. Example: origin (1000,500), easting 5 and northing 20 give (1005,520).
            // AddWidth or AddHeight then push it further by Width or Height.
            if (localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue) //punkt local
            {
                if (profileFeatureClass.Type == FeatureClassType.Point)
                {
                    Point point = new Point();
                    point.X = this.OriginPoint.X + localSetting1.Easting.Value;
                    point.Y = this.OriginPoint.Y + localSetting1.Northing.Value;
                    if (localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value)
                    {
                        point.X += this.Width;
                    }
                    if (localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value)
                    {
                        point.Y += this.Height;
                    }

                    // The stored distance is the local easting plus OriginDistance. Example:
                    // easting 5 and origin distance 100 give 105.
                    double temp = localSetting1.Easting.Value + this.OriginDistance;
                    if (!string.IsNullOrEmpty(detail.DistanceAttribute))
                    {
                        feature.Attributes[detail.DistanceAttribute].Value = temp;
                    }
                    feature.Geometry = point;
                    features.Add(feature);
                }
                else
                {
                    throw new BadDataStructureException(
                        BadDataStructureException.StructureType.DefinitionDetail,
                        detail.Title, Resources.PointExpectedExceptionMessage);
                }
            }
            else if (localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                && localSetting2.Easting.HasValue && localSetting2.Northing.HasValue)// linienstück local
            {
                if (profileFeatureClass.Type == FeatureClassType.Point)
                {
                    Point point = new Point();
                    // The offset is half the difference of the two settings. Example: eastings 10
                    // and 30 put X at origin X plus 10. AddWidth on the first setting then moves
                    // it back by half the Width, and on the second setting forward by half.
                    point.X = this.OriginPoint.X + ((localSetting2.Easting.Value - localSetting1.Easting.Value) / 2);
                    point.Y = this.OriginPoint.Y + ((localSetting2.Northing.Value - localSetting1.Northing.Value) / 2);
                    if (localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value)
                    {
                        point.X -= (this.Width / 2);
                    }
                    if (localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value)
                    {
                        point.Y -= (this.Height / 2);
                    }
                    if (localSetting2.AddWidth.HasValue && localSetting2.AddWidth.Value)
                    {
                        point.X += (this.Width / 2);
                    }
                    if (localSetting2.AddHeight.HasValue && localSetting2.AddHeight.Value)
                    {
                        point.Y += (this.Height / 2);
                    }

                    // The distance is the point's X offset from the origin plus OriginDistance, so
                    // it includes any Width shifts applied above.
                    double temp = point.X + this.OriginDistance - this.OriginPoint.X;
                    if (!string.IsNullOrEmpty(detail.DistanceAttribute))
                    {
                        feature.Attributes[detail.DistanceAttribute].Value = temp;
                    }
                    feature.Geometry = point;
                    features.Add(feature);
                }
                else if (profileFeatureClass.Type == FeatureClassType.LineString)
                {
                    // Line case: start and end are offset independently from the origin, and each
                    // may be pushed by Width or Height.
                    LineString lineString = new LineString();
                    LinePoint start = new LinePoint(this.OriginPoint.X + localSetting1.Easting.Value,
                        this.OriginPoint.Y + localSetting1.Northing.Value);
                    LinePoint end = new LinePoint(this.OriginPoint.X + localSetting2.Easting.Value,
                        this.OriginPoint.Y + localSetting2.Northing.Value);

                    if (localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value)
                    {
                        start.X += this.Width;
                    }
                    if (localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value)
                    {
                        start.Y += this.Height;
                    }
                    if (localSetting2.AddWidth.HasValue && localSetting2.AddWidth.Value)
                    {
                        end.X += this.Width;
                    }
                    if (localSetting2.AddHeight.HasValue && localSetting2.AddHeight.Value)
                    {
                        end.Y += this.Height;
                    }

                    lineString.Add(start);
                    lineString.Add(end);
                    feature.Geometry = lineString;
                    features.Add(feature);
                }
                else
                {
                    throw new BadDataStructureException(
                        BadDataStructureException.StructureType.DefinitionDetail,
                        detail.Title, Resources.PointOrLinestringExpectedExceptionMessage);
                }
            }
            else
            {
                throw new BadDataStructureException(
                    BadDataStructureException.StructureType.DefinitionDetail,
                    detail.Title, Resources.InvalidLocalSettingsExceptionMessage);
            }

            // RepeatedDistance wins over RepeatedElevation when both are set. The count is Width
            // divided by the step, truncated toward zero. Example: width 95 and step 20 give 4
            // copies at +20, +40, +60 and +80 from the first feature.
            if (detail.RepeatedDistance != null)
            {
                Feature temp2 = null;
                int numberOfRepeats = (int)(Width / (double)detail.RepeatedDistance);
                if (profileFeatureClass.Type == FeatureClassType.Point)
                {
                    Point point = feature.Geometry as Point;
                    for (int i = 1; i <= numberOfRepeats; i++)
                    {
                        temp2 = profileFeatureClass.CreateFeature();
                        temp2.Attributes["FID_PROFILE"].Value = FID;
                        temp2.Geometry = new Point(point.X + ((double)detail.RepeatedDistance * i),
                            point.Y, point.Z);
                        if (!string.IsNullOrEmpty(detail.DistanceAttribute))
                        {
                            // Each copy's distance is the original's value plus i steps. It reads
                            // the value written above, which only the point branches set.
                            temp2.Attributes[detail.DistanceAttribute].Value = 
                                ((double)feature.Attributes[detail.DistanceAttribute].ValueDouble + (i * (double)detail.RepeatedDistance));
                        }
                        features.Add(temp2);
                    }
                }
                else
                {
                    // Line copies keep only start and end, shifted by i steps in X. Their
                    // FID_PROFILE is set in the loop below.
                    LineString lineString = feature.Geometry as LineString;
                    LinePoint p1 = null;
                    LinePoint p2 = null;
                    LineString line = null;
                    for (int i = 1; i <= numberOfRepeats; i++)
                    {
                        temp2 = profileFeatureClass.CreateFeature();
                        p1 = new LinePoint(((Point)lineString.StartPoint).X + ((double)detail.RepeatedDistance * i)
                            , ((Point)lineString.StartPoint).Y, ((Point)lineString.StartPoint).Z);
                        p2 = new LinePoint(((Point)lineString.EndPoint).X + ((double)detail.RepeatedDistance * i)
                            , ((Point)lineString.EndPoint).Y, ((Point)lineString.EndPoint).Z);
                        line = new LineString();
                        line.Add(p1);
                        line.Add(p2);
                        temp2.Geometry = line;
                        features.Add(temp2);
                    }
                }
            }
            else if (detail.RepeatedElevation != null)
            {
                Feature temp2 = null;
                // Same scheme vertically: Height divided by the step gives the count, copies move
                // up in Y, and the distance attribute also grows by i steps.
                int numberOfRepeats = (int)(Height / (double)detail.RepeatedElevation);
                if (profileFeatureClass.Type == FeatureClassType.Point)
                {
                    Point point = feature.Geometry as Point;
                    for (int i = 1; i <= numberOfRepeats; i++)
                    {
                        temp2 = profileFeatureClass.CreateFeature();
                        temp2.Attributes["FID_PROFILE"].Value = FID;
                        temp2.Geometry = new Point(point.X, point.Y + ((double)detail.RepeatedElevation * i), point.Z);
                        if (!string.IsNullOrEmpty(detail.DistanceAttribute))
                        {
                            temp2.Attributes[detail.DistanceAttribute].Value =
                                ((double)feature.Attributes[detail.DistanceAttribute].ValueDouble + (i * (double)detail.RepeatedElevation));
                        }
                        features.Add(temp2);
                    }
                }
                else
                {
                    LineString lineString = feature.Geometry as LineString;
                    LinePoint p1 = null;
                    LinePoint p2 = null;
                    LineString line = null;
                    for (int i = 1; i <= numberOfRepeats; i++)
                    {
                        temp2 = profileFeatureClass.CreateFeature();
                        p1 = new LinePoint(((Point)lineString.StartPoint).X
                            , ((Point)lineString.StartPoint).Y + ((double)detail.RepeatedElevation * i), ((Point)lineString.StartPoint).Z);
                        p2 = new LinePoint(((Point)lineString.EndPoint).X
                            , ((Point)lineString.EndPoint).Y + ((double)detail.RepeatedElevation * i), ((Point)lineString.EndPoint).Z);
                        line = new LineString();
                        line.Add(p1);
                        line.Add(p2);
                        temp2.Geometry = line;
                        features.Add(temp2);
                    }
                }
            }

            // Detail attributes and FID_PROFILE are written on every feature in the list,
            // including repeats.
            foreach (Feature temp in features)
            {
                foreach (Definition.Attribute attribute in detail.Attributes)
                {
                    temp.Attributes[attribute.Name].Value = attribute.Value;
                }

                temp.Attributes["FID_PROFILE"].Value = FID;
            }

            // Stored as local features. This path adds connection and vertical lines but no
            // polygons.
            if (localProfileFeatures.ContainsKey(profileFeatureClass))
            {
                localProfileFeatures[profileFeatureClass].AddRange(features);
            }
            else
            {
                localProfileFeatures[profileFeatureClass] = features;
            }

            CreateConnectionLines(detail, profileFeatureClass, features);
            CreateVerticalConnectionLines(detail, profileFeatureClass, features);

            return features;
        }

        /// <summary>
        /// Turns each filtered main feature into one profile feature. Coordinates are first worked
        /// out in profile space: X is the stationing along the axis or a local easting, and Y is
        /// the elevation or a local northing. They are then mapped into drawing coordinates. Main
        /// features yielding no point are skipped and, when they had invalid points, listed in
        /// InvalidMainFeatures.
        /// </summary>
        private FeatureList CreateProfileFeaturesForMainFeatures(DefinitionDetail detail, FeatureClass mainFeatureClass, FeatureClass profileFeatureClass)
        {
            FeatureList profileFeatures = new FeatureList();
            FeatureList filteredMainFeatures = this.FilterMainFeatures(detail, mainFeatureClass);
            // The empty list is still returned and recorded in featuresForDetail, but no lines or
            // polygons are made for this detail.
            if (filteredMainFeatures.Count < 1)
            {
                //no main feature for this detail.
                return profileFeatures;
            }
            List<Point> heightPoints = null;
            Point topPoint = null;
            Point bottomPoint = null;
            List<Point> points = new List<Point>();
            LineString axis = ProfileAxis.Geometry;
            Definition.LocalSetting localSetting1 = detail.FirstLocalSetting;
            Definition.LocalSetting localSetting2 = detail.SecondLocalSetting;

            foreach (Feature mainFeature in filteredMainFeatures)
            {
                Feature profileFeature = profileFeatureClass.CreateFeature();
                points.Clear();
                // Created for every main feature, but kept only if the feature ends up with no
                // points.
                InvalidMainFeature invalidMainFeature = new InvalidMainFeature();
                invalidMainFeature.MainFeature = mainFeature;

                if (profileFeatureClass.Type == FeatureClassType.Point)
                {
                    Point temp = null;

                    // points
                    if (localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue) // easting für höhe, z-höhe für footer
                    {
                        // Easting only: X comes from the setting, plus Width if flagged, and Y is
                        // the first height value. No projection onto the axis is done.
                        heightPoints = GetHeightInformation(detail, mainFeature);
                        topPoint = mainFeature.Geometry as Point;
                        if (heightPoints.Count > 0)
                        {
                            temp = new Point();
                            temp.X = localSetting1.Easting.Value +
                                ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                            temp.Y = heightPoints[0].Z;
                            temp.Z = 0;
                        }
                        else
                        {
                            //Point is invalid.
                            //Add mainFeature to list of invalid main features
                            invalidMainFeature.InvalidPoints.Add(topPoint);
                        }
                    }
                    else if (!localSetting1.Easting.HasValue && localSetting1.Northing.HasValue)// northing für höhe
                    {
                        // Northing only: the main point is projected onto the axis. X is the
                        // stationing and Y the fixed northing, plus Height if flagged.
                        topPoint = mainFeature.Geometry as Point;
                        ProjectionUtil.Projection projectionResult = ProjectionUtil.Project(axis, topPoint, tolerance);

                        // A projection whose IsRectangle is false marks the point invalid and
                        // leaves temp null, so nothing is added below.
                        if (!projectionResult.IsRectangle)
                        {
                            //Point is invalid.
                            //Add mainFeature to list of invalid main features
                            invalidMainFeature.InvalidPoints.Add(topPoint);
                        }
                        else
                        {
                            bottomPoint = projectionResult.Point;

                            temp = new Point();
                            temp.X = projectionResult.LengthAlongLine;
                            temp.Y = localSetting1.Northing.Value +
                                ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                            temp.Z = 0;
                        }
                    }
                    else if (localSetting1.Easting.HasValue && localSetting1.Northing.HasValue)
                    {
                        // Both coordinates set: every main feature of the detail lands on the same
                        // fixed profile point.
                        temp = new Point();
                        temp.X = localSetting1.Easting.Value;
                        temp.Y = localSetting1.Northing.Value;
                        temp.Z = 0;
                    }
                    else if (!localSetting1.Easting.HasValue && !localSetting2.Easting.HasValue
                        && !localSetting1.Northing.HasValue && !localSetting2.Northing.HasValue)
                    {
                        //daten aufgrund der punktkoordinaten einpassen
                        heightPoints = GetHeightInformation(detail, mainFeature);
                        // No settings: the first height point is projected onto the axis, giving
                        // the stationing as X and its Z as the elevation.
                        if (heightPoints.Count > 0)
                        {
                            topPoint = heightPoints[0];
                            ProjectionUtil.Projection projectionResult = ProjectionUtil.Project(axis, topPoint, tolerance);

                            if (!projectionResult.IsRectangle)
                            {
                                //Point is invalid.
                                //Add mainFeature to list of invalid main features
                                invalidMainFeature.InvalidPoints.Add(topPoint);
                            }
                            else
                            {
                                bottomPoint = projectionResult.Point;

                                temp = new Point();
                                temp.X = projectionResult.LengthAlongLine;
                                temp.Y = topPoint.Z;
                                temp.Z = 0;
                            }
                        }
                        else
                        {
                            //Point is invalid.
                            //Add mainFeature to list of invalid main features
                            invalidMainFeature.InvalidPoints.Add(topPoint);
                        }
                    }
                    else
                    {
                        // For example, a second setting with an empty first setting ends here.
                        throw new BadDataStructureException(
                            BadDataStructureException.StructureType.DefinitionDetail,
                            detail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                    }

                    // Points before the profile's starting station are dropped. The distance
                    // attribute stores the untransformed X plus OriginDistance. Example:
                    // stationing 130 with origin distance 100 gives 230.
                    if (temp != null && temp.X >= this.OriginDistance)
                    {
                        points.Add(temp);
                        if (!string.IsNullOrEmpty(detail.DistanceAttribute))
                        {
                            profileFeature.Attributes[detail.DistanceAttribute].Value = points[0].X + this.OriginDistance;
                        }
                    }
                }
                else
                {
                    // linestring
                    Point start = null;
                    Point end = null;
                    // Both eastings: the first height point sets the start elevation and the last
                    // sets the end, placed at the two fixed eastings.
                    if (localSetting1.Easting.HasValue && localSetting2.Easting.HasValue)// easting für höhe, z-höhe für footer
                    {
                        heightPoints = GetHeightInformation(detail, mainFeature);

                        if (heightPoints.Count > 0)
                        {
                            topPoint = heightPoints[0];
                            bottomPoint = heightPoints[heightPoints.Count - 1];

                            start = new Point();
                            start.X = localSetting1.Easting.Value +
                                ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                            start.Y = topPoint.Z;
                            start.Z = 0;
                            points.Add(start);

                            start = new Point();
                            start.X = localSetting2.Easting.Value +
                                ((localSetting2.AddWidth.HasValue && localSetting2.AddWidth.Value) ? this.Width : 0);
                            start.Y = bottomPoint.Z;
                            start.Z = 0;
                            points.Add(start);
                        }
                        else
                        {
                            //mainFeature has no have height information
                            //Add start and endpoint of mainFeaturLine to list of invalid points
                            LineString mainFeatureLine = mainFeature.Geometry as LineString;
                            invalidMainFeature.InvalidPoints.Add((Point)mainFeatureLine.StartPoint);
                            invalidMainFeature.InvalidPoints.Add((Point)mainFeatureLine.EndPoint);
                        }
                    }
                    else if (localSetting1.Northing.HasValue && localSetting2.Northing.HasValue) // northing für höhe
                    {
                        // Both northings: the start and end of the main line are projected. Both
                        // must project, and both stations must be at or past OriginDistance, or no
                        // point is kept.
                        LineString temp = mainFeature.Geometry as LineString;
                        ProjectionUtil.Projection projectionResult = ProjectionUtil.Project(axis, temp.StartPoint, tolerance);
                        if (!projectionResult.IsRectangle)
                        {
                            //Point is invalid.
                            //Add mainFeature to list of invalid main features
                            invalidMainFeature.InvalidPoints.Add((Point)temp.StartPoint);
                        }
                        else
                        {
                            Point start1 = new Point();
                            start1.X = projectionResult.LengthAlongLine;
                            start1.Y = localSetting1.Northing.Value +
                                ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                            start1.Z = 0;

                            projectionResult = ProjectionUtil.Project(axis, temp.EndPoint, tolerance);

                            if (!projectionResult.IsRectangle)
                            {
                                //Point is invalid.
                                //Add mainFeature to list of invalid main features
                                invalidMainFeature.InvalidPoints.Add((Point)temp.EndPoint);
                            }
                            else
                            {
                                bottomPoint = projectionResult.Point;
                                Point end1 = new Point();
                                end1.X = projectionResult.LengthAlongLine;
                                end1.Y = localSetting2.Northing.Value +
                                    ((localSetting2.AddHeight.HasValue && localSetting2.AddHeight.Value) ? this.Height : 0);
                                end1.Z = 0;

                                if (start1.X >= this.OriginDistance && end1.X >= this.OriginDistance)
                                {
                                    points.Add(start1);
                                    points.Add(end1);
                                }
                            }
                        }
                    }
                    else if (!localSetting1.Easting.HasValue && !localSetting2.Easting.HasValue 
                        && !localSetting1.Northing.HasValue && !localSetting2.Northing.HasValue)
                    {
                        // No settings: each height point that projects and lies at or past
                        // OriginDistance becomes a vertex, in the order GetHeightInformation
                        // returned them.
                        heightPoints = GetHeightInformation(detail, mainFeature);
                        if (heightPoints.Count > 0)
                        {
                            foreach (Point temp in heightPoints)
                            {
                                ProjectionUtil.Projection projectionResult = ProjectionUtil.Project(axis, temp, tolerance);
                                if (!projectionResult.IsRectangle)
                                {
                                    //Point is invalid.
                                    //Add mainFeature to list of invalid main features
                                    invalidMainFeature.InvalidPoints.Add(temp);
                                }
                                else
                                {
                                    Point tempPoint = new Point();
                                    tempPoint.X = projectionResult.LengthAlongLine;
                                    tempPoint.Y = temp.Z;
                                    tempPoint.Z = 0;
                                    if (tempPoint.X >= this.OriginDistance)
                                    {
                                        points.Add(tempPoint);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //mainFeature has no have height information
                            //Add start and endpoint of mainFeaturLine to list of invalid points
                            LineString mainFeatureLine = mainFeature.Geometry as LineString;
                            invalidMainFeature.InvalidPoints.Add((Point)mainFeatureLine.StartPoint);
                            invalidMainFeature.InvalidPoints.Add((Point)mainFeatureLine.EndPoint);
                        }
                    }
                    else
                    {
                        throw new BadDataStructureException(
                            BadDataStructureException.StructureType.DefinitionDetail,
                            detail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                    }
                }

                #region  Koordinaten einpassen [MetricPoint<-> MetricScientificPoint <-> ScientificPoint]

                // Maps profile space to drawing space: subtract the origin distance and height,
                // scale from (0,0,0), then add the origin point. Example: (130,312) with origin
                // distance 100, origin height 300, factors 0.5 and 2 and origin (1000,500) becomes
                // (30,12), then (15,24), then (1015,524).
                foreach (Point point in points)
                {
                    GeometryTransformer2D.MoveBy(point, -this.OriginDistance, -this.OriginHeight);
                    GeometryTransformer2D.ScaleBy(point, new Point(0, 0, 0), this.LengthScaleFactor, this.HeightScaleFactor);
                    GeometryTransformer2D.MoveBy(point, this.OriginPoint.X, this.OriginPoint.Y);
                }
                #endregion

                // A main feature with no points and no invalid points, such as one lying wholly
                // before the start, is skipped silently.
                if (points.Count < 1)
                {
                    //add main feature to list of invalid main features
                    if (invalidMainFeature.InvalidPoints.Count > 0)
                    {
                        invalidMainFeaturesField.Add(invalidMainFeature);
                    }
                    continue;
                }

                // The geometry follows the main class type: a point main feature takes the first
                // point, and anything else takes a line string through all points.
                if (mainFeatureClass.Type == FeatureClassType.Point)
                {
                    profileFeature.Geometry = points[0];
                }
                else
                {
                    LineString temp = new LineString();
                    foreach (Point point in points)
                    {
                        temp.Add(new LinePoint(point.X, point.Y, point.Z));
                    }
                    profileFeature.Geometry = temp;
                }
                // FID_PARENT is what CalculateWidthAndHeight, CreatePolygons and
                // LoadProfileAndMainFeatures use to tie this feature to its main feature.
                profileFeature.Attributes["FID_PARENT"].Value = mainFeature.FID;
                profileFeature.Attributes["FID_PROFILE"].Value = FID;
                profileFeatures.Add(profileFeature);

                foreach (var temp in detail.Attributes)
                {
                    profileFeature.Attributes[temp.Name].Value = temp.Value;
                }
            }

            // Any local setting sends the result to localProfileFeatures, matching the split in
            // CreateProfileFeatures. No settings mean non-local, and only non-local features feed
            // Width and Height.
            if (localSetting1.Easting.HasValue || localSetting2.Easting.HasValue || localSetting1.Northing.HasValue 
                || localSetting2.Northing.HasValue)
            {
                if (localProfileFeatures.ContainsKey(profileFeatureClass))
                {
                    localProfileFeatures[profileFeatureClass].AddRange(profileFeatures);
                }
                else
                {
                    localProfileFeatures[profileFeatureClass] = profileFeatures;
                }
            }
            else
            {
                if (nonLocalProfileFeatures.ContainsKey(profileFeatureClass))
                {
                    nonLocalProfileFeatures[profileFeatureClass].AddRange(profileFeatures);
                }
                else
                {
                    nonLocalProfileFeatures[profileFeatureClass] = profileFeatures;
                }
            }

            CreateConnectionLines(detail, profileFeatureClass, profileFeatures);
            CreateVerticalConnectionLines(detail, profileFeatureClass, profileFeatures);
            // Polygons are created only on this path, from the filtered main features.
            CreatePolygons(detail, mainFeatureClass, filteredMainFeatures, profileFeatureClass, profileFeatures);
            return profileFeatures;
        }

        /// <summary>
        /// Intersects the caller's selection with the detail's WhereClause. The selected FIDs of
        /// the main class go into batched IN conditions on its primary key, each batch is ANDed
        /// with the clause and queried, and the results are concatenated. Every result is also
        /// recorded in mainFeaturesField.
        /// </summary>
        private FeatureList FilterMainFeatures(DefinitionDetail detail, FeatureClass mainFeatureClass)
        {
            #region Filter the main features
            List<long> mainFeatureFIDs = new List<long>();
            foreach (Feature temp in selectedMainFeatures)
            {
                // Matched by class name, case-sensitively.
                if (string.Equals(temp.FeatureClass.Name, mainFeatureClass.Name, StringComparison.InvariantCulture))
                {
                    mainFeatureFIDs.Add(temp.FID);
                }
            }

            // With no selected feature of this class, FID 0 keeps the IN list non-empty, so the
            // query only returns a main feature whose key is 0.
            if (mainFeatureFIDs.Count == 0)
            {
                mainFeatureFIDs.Add(0);
            }

            var temp1 = Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(this.Connection, mainFeatureFIDs, mainFeatureClass.Attributes.PrimaryKey);
            FeatureList filteredMainFeatures = new FeatureList();
            foreach (var temp2 in temp1)
            {
                StringBuilder where = new StringBuilder(temp2.Key);
                if (!string.IsNullOrEmpty(detail.WhereClause))
                {
                    if (where.Length > 0)
                    {
                        where.Append(" AND ");
                    }
                    where.Append(detail.WhereClause);
                }
                filteredMainFeatures.AddRange(mainFeatureClass.GetFeatures(true, where.ToString(), temp2.Value));
            }

            if (mainFeaturesField == null)
            {
                mainFeaturesField = new Dictionary<FeatureClass, FeatureList>();
            }
            foreach (Feature temp in filteredMainFeatures)
            {
                if (mainFeaturesField.ContainsKey(temp.FeatureClass))
                {
                    mainFeaturesField[temp.FeatureClass].Add(temp);
                }
                else
                {
                    mainFeaturesField[temp.FeatureClass] = new FeatureList(temp);
                }
            }
            #endregion

            return filteredMainFeatures;
        }

        /// <summary>
        /// Counts the profile features of every class that carries sub-details, read from the
        /// generated dictionaries, so it needs CreateProfileFeatures first. A class named by two
        /// such details is counted once for each.
        /// </summary>
        internal int CalculateSubFeaturesCount()
        {
            int result = 0;
            foreach (DefinitionDetail detail in Definition.Details)
            {
                if (detail.SubDetails.Count >= 1)
                {
                    FeatureClass profileFeatureClass = Connection.FeatureClasses[detail.ProfileFeatureClassName];
                    if (profileFeatureClass != null)
                    {
                        if (localProfileFeatures.ContainsKey(profileFeatureClass))
                        {
                            result += localProfileFeatures[profileFeatureClass].Count;
                        }

                        if (nonLocalProfileFeatures.ContainsKey(profileFeatureClass))
                        {
                            result += nonLocalProfileFeatures[profileFeatureClass].Count;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds and inserts sub-features and labels for each profile feature of details with
        /// sub-details. Each profile feature is rotated back by the orientation so local offsets
        /// can be added along plain X and Y. The sub geometry is placed, rotated forward and
        /// written, and then the profile feature is rotated forward again. It needs
        /// featuresForDetail from CreateProfileFeatures and replaces subFeaturesField.
        /// </summary>
        internal void CreateSubFeatures(IStatusDisplay display)
        {
            subFeaturesField = new Dictionary<FeatureClass, FeatureList>();
            FeatureClass profileFeatureClass = null;
            FeatureClass subFeatureClass = null;
            FeatureList profileFeatures = null;

            double angle = Conversion.FromInternalUnit(Conversion.FromAzimuth(Orientation, Connection.GetUnit(MeasuringUnitType.Angle), System.Math.PI / 2), MeasuringUnit.DegreeCounterClockwise);

            foreach (DefinitionDetail detail in Definition.Details)
            {
                if (detail.SubDetails.Count >= 1)
                {
                    profileFeatureClass = Connection.FeatureClasses[detail.ProfileFeatureClassName];
                    if (profileFeatureClass == null)
                    {
                        throw new FeatureClassNotFoundException(detail.ProfileFeatureClassName);
                    }

                    // The dictionary indexer throws KeyNotFoundException for a detail that
                    // CreateProfileFeatures did not process.
                    profileFeatures = featuresForDetail[detail];

                    if (profileFeatures.Count >= 1)
                    {
                        // One list per detail gathers the sub-features of all its sub-details.
                        FeatureList subFeatures = new FeatureList();
                        foreach (DefinitionSubDetail subDetail in detail.SubDetails)
                        {
                            subFeatureClass = Connection.FeatureClasses[subDetail.ProfileFeatureClassName];
                            if (subFeatureClass == null)
                            {
                                throw new FeatureClassNotFoundException(subDetail.ProfileFeatureClassName);
                            }
                            int i = 0;
                            int n = profileFeatures.Count;
                            Definition.LocalSetting localSetting1 = subDetail.FirstLocalSetting;
                            Definition.LocalSetting localSetting2 = subDetail.SecondLocalSetting;

                            foreach (Feature profileFeature in profileFeatures)
                            {
                                // display is optional. It takes one step per profile feature per
                                // sub-detail.
                                if (null != display)
                                {
                                    display.PerformStep();
                                }

                                i++;
                                Feature subFeature = null;
                                Geometry geometry = null;
                                // Undoes the rotation from RotateProfile, so the geometry is back
                                // in the unrotated drawing frame. The matching forward turn
                                // follows once the sub-feature is written.
                                if (profileFeature.FeatureClass.Type == FeatureClassType.Point)
                                {
                                    GeometryTransformer2D.RotateBy((profileFeature.Geometry as Point), OriginPoint, -angle);
                                }
                                else
                                {
                                    GeometryTransformer2D.RotateBy((profileFeature.Geometry as LineString), OriginPoint, -angle);
                                }

                                if (subFeatureClass.Type == FeatureClassType.Point || subFeatureClass.Type == FeatureClassType.LineString)
                                {
                                    subFeature = subFeatureClass.CreateFeature();
                                    // Links to the profile feature's FID, which LoadSubFeatures
                                    // later uses to find the sub-feature.
                                    subFeature.Attributes["FID_PARENT"].Value = profileFeature.FID;
                                    if (subFeatureClass.Type == FeatureClassType.Point)
                                    {
                                        if (null != display)
                                        {
                                            display.Status = string.Format(Resources.CreatingFeaturesStatusMessage, i, n, subFeatureClass.Name,
                                                subFeatureClass.Type, subFeature.FID);
                                        }
                                        if (profileFeatureClass.Type == FeatureClassType.Point)
                                        {
                                            // Point sub-feature on a point profile: easting only
                                            // fixes X and keeps the profile point's Y, northing
                                            // only fixes Y and keeps X, and both fix both. Offsets
                                            // are relative to OriginPoint and may add Width or
                                            // Height.
                                            if (localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                geometry = new Point(temp, profileFeature.Geometry.Bounds.MinY, 0);
                                            }
                                            else if (!localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                geometry = new Point(profileFeature.Geometry.Bounds.MinX, temp, 0);
                                            }
                                            else if (localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp1 = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                double temp2 = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                geometry = new Point(temp1, temp2, 0);
                                            }
                                            else
                                            {
                                                throw new BadDataStructureException(
                                                    BadDataStructureException.StructureType.DefinitionSubDetail,
                                                    subDetail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                                            }
                                        }
                                        else if (profileFeatureClass.Type == FeatureClassType.LineString)
                                        {
                                            // On a profile line, the kept coordinate is the mean
                                            // of start and end, so the sub point sits at the
                                            // line's middle in that direction.
                                            LineString tempLine = profileFeature.Geometry as LineString;
                                            if (localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                geometry = new Point(temp, (tempLine.StartPoint.Y + tempLine.EndPoint.Y) / 2, 0);
                                            }
                                            else if (!localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                geometry = new Point((tempLine.StartPoint.X + tempLine.EndPoint.X) / 2, temp, 0);
                                            }
                                            else if (localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp1 = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                double temp2 = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                geometry = new Point(temp1, temp2, 0);
                                            }
                                            else
                                            {
                                                throw new BadDataStructureException(
                                                    BadDataStructureException.StructureType.DefinitionSubDetail,
                                                    subDetail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                                            }
                                        }
                                    }
                                    else if (subFeatureClass.Type == FeatureClassType.LineString)
                                    {
                                        LineString lineString = new LineString();
                                        if (null != display)
                                        {
                                            display.Status = string.Format(Resources.CreatingFeaturesStatusMessage, i, n, subFeatureClass.Name,
                                          subFeatureClass.Type, subFeature.FID);
                                        }
                                        if (profileFeatureClass.Type == FeatureClassType.Point)
                                        {
                                            // Line sub-feature on a point profile: a second
                                            // easting draws a horizontal line from the profile
                                            // point to it, and a second northing a vertical one.
                                            // Two eastings or two northings draw a line between
                                            // the two offsets at the point's Y or X.
                                            if (!localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting2.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting2.AddWidth.HasValue && localSetting2.AddWidth.Value) ? this.Width : 0);
                                                lineString.StartPoint = new LinePoint(profileFeature.Geometry.Bounds.MinX, profileFeature.Geometry.Bounds.MinY);
                                                lineString.EndPoint = new LinePoint(temp, profileFeature.Geometry.Bounds.MinY);
                                            }
                                            else if (!localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting2.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting2.AddHeight.HasValue && localSetting2.AddHeight.Value) ? this.Height : 0);
                                                lineString.StartPoint = new LinePoint(profileFeature.Geometry.Bounds.MinX, profileFeature.Geometry.Bounds.MinY);
                                                lineString.EndPoint = new LinePoint(profileFeature.Geometry.Bounds.MinX, temp);
                                            }
                                            else if (localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                lineString.StartPoint = new LinePoint(temp, profileFeature.Geometry.Bounds.MinY);
                                                temp = localSetting2.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting2.AddWidth.HasValue && localSetting2.AddWidth.Value) ? this.Width : 0);
                                                lineString.EndPoint = new LinePoint(temp, profileFeature.Geometry.Bounds.MinY);
                                            }
                                            else if (!localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && localSetting2.Northing.HasValue)
                                            {
                                                double temp = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                lineString.StartPoint = new LinePoint(profileFeature.Geometry.Bounds.MinX, temp);
                                                temp = localSetting2.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting2.AddHeight.HasValue && localSetting2.AddHeight.Value) ? this.Height : 0);
                                                lineString.EndPoint = new LinePoint(profileFeature.Geometry.Bounds.MinX, temp);
                                            }
                                            else
                                            {
                                                throw new BadDataStructureException(
                                                    BadDataStructureException.StructureType.DefinitionSubDetail,
                                                    subDetail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                                            }
                                        }
                                        else if (profileFeatureClass.Type == FeatureClassType.LineString)
                                        {
                                            // Line sub-feature on a profile line: a single second
                                            // setting runs from the line's start to the offset,
                                            // keeping the end's other coordinate. Two eastings or
                                            // two northings produce two parallel lines, one
                                            // through the start and one through the end of the
                                            // profile line.
                                            LineString temp = profileFeature.Geometry as LineString;
                                            if (!localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp2 = localSetting2.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting2.AddWidth.HasValue && localSetting2.AddWidth.Value) ? this.Width : 0);
                                                lineString.StartPoint = new LinePoint(temp.StartPoint.X, temp.StartPoint.Y);
                                                lineString.EndPoint = new LinePoint(temp2, temp.EndPoint.Y);
                                            }
                                            else if (!localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && localSetting2.Northing.HasValue)
                                            {
                                                double temp2 = localSetting2.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting2.AddHeight.HasValue && localSetting2.AddHeight.Value) ? this.Height : 0);
                                                lineString.StartPoint = new LinePoint(temp.StartPoint.X, temp.StartPoint.Y);
                                                lineString.EndPoint = new LinePoint(temp.EndPoint.X, temp2);
                                            }
                                            else if (localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                double temp2 = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                lineString.StartPoint = new LinePoint(temp2, temp.StartPoint.Y);
                                                double temp3 = localSetting2.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting2.AddWidth.HasValue && localSetting2.AddWidth.Value) ? this.Width : 0);
                                                lineString.EndPoint = new LinePoint(temp3, temp.StartPoint.Y);
                                                // The first of the two lines is finished here:
                                                // rotated, inserted and collected. A new feature for
                                                // the second line is then prepared, and the shared
                                                // code below completes it.
                                                GeometryTransformer2D.RotateBy(lineString, OriginPoint, angle);
                                                subFeature.Geometry = lineString;
                                                subFeatureClass.InsertFeature(ref subFeature);
                                                subFeatures.Add(subFeature);
                                                // Echte Profile (mit seitenverkehrter schraffierung) will daver 2 mal gezeichnet werden
                                                subFeature = subFeatureClass.CreateFeature();
                                                subFeature.Attributes["FID_PARENT"].Value = profileFeature.FID;
                                                lineString = new LineString();
                                                lineString.StartPoint = new LinePoint(temp2, temp.EndPoint.Y);
                                                lineString.EndPoint = new LinePoint(temp3, temp.EndPoint.Y);

                                            }
                                            else if (!localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && localSetting2.Northing.HasValue)
                                            {
                                                double temp2 = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                lineString.StartPoint = new LinePoint(temp.StartPoint.X, temp2);
                                                double temp3 = localSetting2.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting2.AddHeight.HasValue && localSetting2.AddHeight.Value) ? this.Height : 0);
                                                lineString.EndPoint = new LinePoint(temp.StartPoint.X, temp3);
                                                GeometryTransformer2D.RotateBy(lineString, OriginPoint, angle);
                                                subFeature.Geometry = lineString;

                                                //Set attribute for first line
                                                if (!string.IsNullOrEmpty(subDetail.Attribute.Name))
                                                {
                                                    if (subFeature.Attributes.IsDBNull(subDetail.Attribute.Name))
                                                    {
                                                        throw new BadDataStructureException(
                                                            BadDataStructureException.StructureType.DefinitionSubDetail,
                                                            subDetail.Title, string.Format(Resources.AttributeNotFoundInFeatureClassExceptionMessage,
                                                            subDetail.Attribute.Name,
                                                            subFeatureClass.Name));
                                                    }
                                                    subFeature.Attributes[subDetail.Attribute.Name].Value = subDetail.Attribute.Value;
                                                }

                                                subFeatureClass.InsertFeature(ref subFeature);
                                                subFeatures.Add(subFeature);
                                                //Echte Profile (mit seitenverkehrter schraffierung) will daver 2 mal gezeichnet werden
                                                subFeature = subFeatureClass.CreateFeature();
                                                subFeature.Attributes["FID_PARENT"].Value = profileFeature.FID;
                                                lineString = new LineString();
                                                lineString.StartPoint = new LinePoint(temp.EndPoint.X, temp2);
                                                lineString.EndPoint = new LinePoint(temp.EndPoint.X, temp3);
                                            }
                                            else
                                            {
                                                throw new BadDataStructureException(
                                                    BadDataStructureException.StructureType.DefinitionSubDetail,
                                                    subDetail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                                            }
                                        }
                                        // For the two-line cases this is the second line; in the
                                        // other cases it is the only line.
                                        geometry = lineString;
                                    }
                                    //Set attribute for second line
                                    if (!string.IsNullOrEmpty(subDetail.Attribute.Name))
                                    {
                                        if (subFeature.Attributes.IsDBNull(subDetail.Attribute.Name))
                                        {
                                            throw new BadDataStructureException(
                                                BadDataStructureException.StructureType.DefinitionSubDetail,
                                                subDetail.Title, string.Format(Resources.AttributeNotFoundInFeatureClassExceptionMessage,
                                                subDetail.Attribute.Name,
                                                subFeatureClass.Name));
                                        }
                                        subFeature.Attributes[subDetail.Attribute.Name].Value = subDetail.Attribute.Value;
                                    }

                                    // Rotates the new geometry into the map orientation before it
                                    // is assigned and inserted.
                                    if (subFeatureClass.Type == FeatureClassType.LineString)
                                    {
                                        GeometryTransformer2D.RotateBy(geometry as LineString, OriginPoint, angle);
                                    }
                                    else
                                    {
                                        GeometryTransformer2D.RotateBy(geometry as Point, OriginPoint, angle);
                                    }

                                    subFeature.Geometry = geometry;
                                    subFeature.FeatureClass.InsertFeature(ref subFeature);
                                    subFeatures.Add(subFeature);
                                }
                                else if (subFeatureClass.Type == FeatureClassType.Label)
                                {
                                    // Label sub-features need a label definition. Without
                                    // LableDefinitionID, subFeature stays null and nothing is
                                    // written for this profile feature. Positions follow the same
                                    // rules as point sub-features.
                                    LabelDef definition = null;
                                    if (subDetail.LableDefinitionID != null)
                                    {
                                        definition = Connection.LabelDefs[subDetail.LableDefinitionID.Value];
                                        if (definition == null)
                                        {
                                            throw new FeatureClassNotFoundException(subDetail.LableDefinitionID.ToString());
                                        }
                                        double easting = 0;
                                        double northing = 0;
                                        if (profileFeatureClass.Type == FeatureClassType.Point)
                                        {
                                            if (localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                easting = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                northing = profileFeature.Geometry.Bounds.MinY;
                                                subFeature = GetLabel(profileFeature, definition);
                                            }
                                            else if (!localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                easting = profileFeature.Geometry.Bounds.MinX;
                                                northing = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                subFeature = GetLabel(profileFeature, definition);
                                            }
                                            else if (localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                easting = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                northing = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                subFeature = GetLabel(profileFeature, definition);
                                            }
                                            else
                                            {
                                                throw new BadDataStructureException(
                                                    BadDataStructureException.StructureType.DefinitionSubDetail,
                                                    subDetail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                                            }
                                        }
                                        else if (profileFeatureClass.Type == FeatureClassType.LineString)
                                        {
                                            LineString lineString = profileFeature.Geometry as LineString;
                                            if (localSetting1.Easting.HasValue && !localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                easting = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                northing = (lineString.StartPoint.Y + lineString.EndPoint.Y) / 2;
                                                subFeature = GetLabel(profileFeature, definition);
                                            }
                                            else if (!localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                easting = (lineString.StartPoint.X + lineString.EndPoint.X) / 2;
                                                northing = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                subFeature = GetLabel(profileFeature, definition);
                                            }
                                            else if (localSetting1.Easting.HasValue && localSetting1.Northing.HasValue
                                                && !localSetting2.Easting.HasValue && !localSetting2.Northing.HasValue)
                                            {
                                                easting = localSetting1.Easting.Value + this.OriginPoint.X
                                                    + ((localSetting1.AddWidth.HasValue && localSetting1.AddWidth.Value) ? this.Width : 0);
                                                northing = localSetting1.Northing.Value + this.OriginPoint.Y
                                                    + ((localSetting1.AddHeight.HasValue && localSetting1.AddHeight.Value) ? this.Height : 0);
                                                subFeature = GetLabel(profileFeature, definition);
                                            }
                                            else
                                            {
                                                throw new BadDataStructureException(
                                                    BadDataStructureException.StructureType.DefinitionSubDetail,
                                                    subDetail.Title, Resources.InvalidLocalSettingsExceptionMessage);
                                            }
                                        }
                                        // The label feature comes from GetLabel, so it is moved
                                        // and written with UpdateFeature rather than inserted.
                                        // Geometry and attribute are flagged as modified for that
                                        // update.
                                        if (subFeature != null)
                                        {
                                            subFeature.Geometry = new Point(easting, northing);
                                            GeometryTransformer2D.RotateBy(subFeature.Geometry as Point, OriginPoint, angle);
                                            subFeature.Attributes.Geometry.Modified = true;

                                            if (!string.IsNullOrEmpty(subDetail.Attribute.Name))
                                            {
                                                if (subFeature.Attributes.IsDBNull(subDetail.Attribute.Name))
                                                {
                                                    throw new BadDataStructureException(
                                                        BadDataStructureException.StructureType.DefinitionSubDetail,
                                                        subDetail.Title, string.Format(Resources.AttributeNotFoundInFeatureClassExceptionMessage,
                                                        subDetail.Attribute.Name,
                                                        subFeatureClass.Name));
                                                }
                                                subFeature.Attributes[subDetail.Attribute.Name].Value = subDetail.Attribute.Value;
                                                subFeature.Attributes[subDetail.Attribute.Name].Modified = true;
                                            }

                                            if (null != display)
                                            {
                                                display.Status = string.Format(Resources.CreatingFeaturesStatusMessage, i, n, subFeatureClass.Name,
                                              subFeatureClass.Type, subFeature.FID);
                                            }
                                            subFeature.FeatureClass.UpdateFeature(ref subFeature);
                                            subFeatures.Add(subFeature);
                                        }
                                    }
                                }
                                // Restores the profile feature's map orientation after the
                                // sub-feature is written.
                                if (profileFeature.FeatureClass.Type == FeatureClassType.Point)
                                {
                                    GeometryTransformer2D.RotateBy((profileFeature.Geometry as Point), OriginPoint, angle);
                                }
                                else
                                {
                                    GeometryTransformer2D.RotateBy((profileFeature.Geometry as LineString), OriginPoint, angle);
                                }
                            }
                            // The shared list is passed after each sub-detail.
                            // AddFeatureListIntoDictionary skips FIDs already listed under an
                            // existing class.
                            AddFeatureListIntoDictionary(subFeatureClass, subFeatures, subFeaturesField);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With AutoLabel, reads the label features whose FID_PARENT is the parent's FID, highest
        /// FID first, and takes the first. Otherwise a new label feature is inserted for the parent
        /// with the given definition.
        /// </summary>
        private Feature GetLabel(Feature parent, LabelDef definition)
        {
            Feature feature = null;
            if (definition.AutoLabel)
            {
                FeatureClass featureClass = definition.Label.LabelFeatureClass;
                // The FID is formatted straight into the filter text.
                string where = string.Format("{0} = {1}", "FID_PARENT", parent.FID);
                string order = string.Format("{0} DESC", "FID");
                FeatureList features = featureClass.GetFeatures(false, where, order);

                feature = features[0];
            }
            else
            {
                feature = parent.FeatureClass.InsertLabelFeature(parent.FID, definition);
            }
            return feature;
        }

        /// <summary>
        /// Collects points with elevations in Z for one main feature. For a point it reads one row
        /// of SelectStatementGeomMain, with $FID replaced by the FID, or uses the feature's own
        /// coordinates. For a line it reads the statement's rows and projects them onto the line,
        /// queries intersecting point features when the connection is 2D, or uses the line's
        /// vertices. Missing heights default to OriginHeight.
        /// </summary>
        private List<Point> GetHeightInformation(DefinitionDetail detail, Feature mainFeature)
        {
            List<Point> heightPoints = new List<Point>();
            FeatureClass mainFeatureClass = mainFeature.FeatureClass;
            StringBuilder sql = new StringBuilder();

            try
            {
                if (mainFeatureClass.Type == FeatureClassType.Point)
                {
                    double easting = double.NaN;
                    double northing = double.NaN;
                    double height = double.NaN;
                    string s = detail.SelectStatementGeomMain;
                    if (!string.IsNullOrEmpty(s))
                    {
                        s = s.Replace("$FID", mainFeature.FID.ToString());
                        using (Command tempCommand = new Command(s, Connection))
                        using (DataReader tempReader = tempCommand.ExecuteReader())
                        {
                            // Only the first row is used. With no row the coordinates stay NaN,
                            // the list stays empty, and the caller marks the feature invalid.
                            if (tempReader.Read())
                            {
                                easting = Convert.ToDouble(tempReader["EASTING"]);
                                northing = Convert.ToDouble(tempReader["NORTHING"]);
                                if (!tempReader.IsDBNull("HEIGHT"))
                                {
                                    height = Convert.ToDouble(tempReader["HEIGHT"]);
                                }
                                else
                                {
                                    height = OriginHeight;
                                }
                            }
                        }
                    }
                    else
                    {
                        Point temp = mainFeature.Geometry as Point;
                        easting = temp.X;
                        northing = temp.Y;
                        // A 2D class keeps its elevation in a Z attribute, and a null Z falls back
                        // to OriginHeight.
                        if (mainFeature.FeatureClass.Dimensions == 2)
                        {
                            height = mainFeature.Attributes["Z"].IsDBNull ? OriginHeight : mainFeature.Attributes["Z"].ValueDouble;
                        }
                        else
                        {
                            height = temp.Z;
                        }
                    }

                    if (!double.IsNaN(easting) && !double.IsNaN(northing) && !double.IsNaN(height))
                    {
                        heightPoints.Add(new Point(easting, northing, height));
                    }
                }
                else
                {
                    LineString mr = mainFeature.Geometry as LineString;
                    if (!string.IsNullOrEmpty(detail.SelectStatementGeomMain))
                    {
                        sql.Append(detail.SelectStatementGeomMain);
                        sql.Replace("$FID", mainFeature.FID.ToString());
                        using (Command tempCommand = new Command(sql.ToString(), Connection))
                        using (DataReader tempReader = tempCommand.ExecuteReader())
                        {
                            while (tempReader.Read())
                            {
                                Point temp = new Point(Convert.ToDouble(tempReader["EASTING"]), Convert.ToDouble(tempReader["NORTHING"]));
                                if (!tempReader.IsDBNull("HEIGHT"))
                                {
                                    temp.Z = Convert.ToDouble(tempReader["HEIGHT"]);
                                }
                                else
                                {
                                    temp.Z = OriginHeight;
                                }
                                // Rows that do not project onto the main line are dropped, and the
                                // projected point is kept instead of the raw row.
                                ProjectionUtil.Projection result = ProjectionUtil.Project(mr, temp, tolerance);
                                if (result.IsRectangle)
                                {
                                    heightPoints.Add(result.Point);
                                }
                            }
                        }
                    }
                    else if (Connection.DefaultDimension == 2)
                    {
                        // Builds one Oracle Spatial query per point class that has a table,
                        // selecting the points that touch the main feature, and joins the queries
                        // with UNION.
                        foreach (FeatureClass fc in Connection.FeatureClasses)
                        {
                            if (fc.Type == FeatureClassType.Point && !fc.TableDoesNotExist)
                            {
                                sql.AppendFormat("SELECT {0}.FID FID, ", fc.Name)
                                .AppendFormat("{0}.geom.sdo_point.X EASTING, ", fc.Name)
                                .AppendFormat("{0}.geom.sdo_point.Y NORTHING, ", fc.Name)
                                .AppendFormat("{0}.Z HEIGHT ", fc.Name)
                                .AppendFormat("FROM {0} {0}, {1} {1} ", mainFeatureClass.Name, fc.Name)
                                .AppendFormat("WHERE SDO_RELATE({0}.GEOM, {1}.GEOM, 'mask=anyinteract') = 'TRUE' ", mainFeatureClass.Name, fc.Name)
                                .AppendFormat("AND {0}.FID = $FID ", mainFeatureClass.Name)
                                .AppendFormat("UNION ");
                            }
                        }
                        // Strips the trailing "UNION " (six characters). If no point class
                        // qualified, the builder is empty and Remove throws; the catch below logs
                        // and rethrows that exception.
                        sql.Remove(sql.Length - 6, 6);
                        sql.Replace("$FID", mainFeature.FID.ToString());

                        using (Command tempCommand = new Command(sql.ToString(), Connection))
                        using (DataReader tempReader = tempCommand.ExecuteReader())
                        {
                            while (tempReader.Read())
                            {
                                double easting = Convert.ToDouble(tempReader["EASTING"]);
                                double northing = Convert.ToDouble(tempReader["NORTHING"]);
                                double height = OriginHeight;
                                if (!tempReader.IsDBNull("HEIGHT"))
                                {
                                    height = Convert.ToDouble(tempReader["HEIGHT"]);
                                }
                                heightPoints.Add(new Point(easting, northing, height));
                            }
                        }
                    }
                    else
                    {
                        // A 3D line supplies its own vertex heights.
                        foreach (LinePoint temp in mr)
                        {
                            heightPoints.Add(new Point(temp.X, temp.Y, temp.Z));
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Logs the SQL built in the builder, which is empty for the point path because
                // that path uses a separate string, then rethrows with the original stack.
                log4net.ILog logger = log4net.LogManager.GetLogger(GetType());
                logger.Error(string.Format("Error happened when getting height information. The sql statement is:\n{0}",
                    sql));
                logger.Error(ex);
                throw;
            }

            return heightPoints;
        }

        /// <summary>
        /// Turns every generated feature in place around OriginPoint by the orientation angle.
        /// Local and non-local point classes rotate as points and their other classes as line
        /// strings; connection lines, vertical lines and polygons are treated as line strings. A
        /// second call would turn them again, so CreateProfileFeatures calls it once, after taking
        /// the bounding box.
        /// </summary>
        private void RotateProfile()
        {
            double angle = Conversion.FromInternalUnit(Conversion.FromAzimuth(Orientation, Connection.GetUnit(MeasuringUnitType.Angle), System.Math.PI / 2), MeasuringUnit.DegreeCounterClockwise);

            foreach (KeyValuePair<FeatureClass, FeatureList> entry in localProfileFeatures)
            {
                foreach (Feature feature in entry.Value)
                {
                    if (entry.Key.Type == FeatureClassType.Point)
                    {
                        GeometryTransformer2D.RotateBy((feature.Geometry as Point), OriginPoint, angle);
                    }
                    else
                    {
                        GeometryTransformer2D.RotateBy((feature.Geometry as LineString), OriginPoint, angle);
                    }
                }
            }

            foreach (KeyValuePair<FeatureClass, FeatureList> entry in nonLocalProfileFeatures)
            {
                foreach (Feature feature in entry.Value)
                {
                    if (entry.Key.Type == FeatureClassType.Point)
                    {
                        GeometryTransformer2D.RotateBy((feature.Geometry as Point), OriginPoint, angle);
                    }
                    else
                    {
                        GeometryTransformer2D.RotateBy((feature.Geometry as LineString), OriginPoint, angle);
                    }
                }
            }

            foreach (FeatureList features in connectionLines.Values)
            {
                foreach (Feature feature in features)
                {
                    GeometryTransformer2D.RotateBy((feature.Geometry as LineString), OriginPoint, angle);
                }
            }

            foreach (FeatureList features in verticalConnectionLines.Values)
            {
                foreach (Feature feature in features)
                {
                    GeometryTransformer2D.RotateBy((feature.Geometry as LineString), OriginPoint, angle);
                }
            }

            foreach (FeatureList features in polygons.Values)
            {
                foreach (Feature feature in features)
                {
                    GeometryTransformer2D.RotateBy((feature.Geometry as LineString), OriginPoint, angle);
                }
            }
        }

        /// <summary>
        /// Reloads everything stored for this profile, detail by detail: profile features by
        /// FID_PROFILE, main features through the profile features' FID_PARENT values, and
        /// connection, polygon and vertical-line features by FID_PROFILE. mainFeaturesField and
        /// allProfileFeaturesField are both cleared first.
        /// </summary>
        private void LoadProfileAndMainFeatures()
        {
            if (mainFeaturesField == null)
            {
                mainFeaturesField = new Dictionary<FeatureClass, FeatureList>();
            }
            else
            {
                mainFeaturesField.Clear();
            }

            if (allProfileFeaturesField == null)
            {
                allProfileFeaturesField = new Dictionary<FeatureClass, FeatureList>();
            }
            else
            {
                allProfileFeaturesField.Clear();
            }

            FeatureClass featureClass = null;
            FeatureClass mainFeatureClass = null;
            FeatureList features = null;
            FeatureList mainFeatures = null;
            string where = null;

            foreach (DefinitionDetail detail in Definition.Details)
            {
                #region Profilefeatureclass

                featureClass = Connection.FeatureClasses[detail.ProfileFeatureClassName];
                where = string.Format("{0} = {1}", "FID_PROFILE", FID);
                features = featureClass.GetFeatures(true, where);
                AddFeatureListIntoDictionary(featureClass, features, allProfileFeaturesField);

                #endregion

                #region Mainfeatureclass

                if (!string.IsNullOrEmpty(detail.MainFeatureClassName))
                {
                    mainFeatureClass = Connection.FeatureClasses[detail.MainFeatureClassName];
                    if (mainFeatureClass == null)
                    {
                        throw new FeatureClassNotFoundException(detail.MainFeatureClassName);
                    }
                    // Profile features without a parent, such as those from details with no main
                    // class, contribute no main feature.
                    List<long> fids = new List<long>();
                    foreach (Feature temp in features)
                    {
                        if (!temp.Attributes["FID_PARENT"].IsDBNull)
                        {
                            fids.Add(temp.Attributes["FID_PARENT"].ValueLong);
                        }
                    }
                    mainFeatures = mainFeatureClass.GetFeatures(true, fids);
                    AddFeatureListIntoDictionary(mainFeatureClass, mainFeatures, mainFeaturesField);
                }

                #endregion

                #region Connectionfeatureclass

                if (!string.IsNullOrEmpty(detail.ConnectionLineFeatureClassName))
                {
                    featureClass = Connection.FeatureClasses[detail.ConnectionLineFeatureClassName];
                    if (featureClass == null)
                    {
                        throw new FeatureClassNotFoundException(detail.ConnectionLineFeatureClassName);
                    }

                    where = string.Format("{0} = {1}", "FID_PROFILE", FID);
                    features = featureClass.GetFeatures(true, where);
                    AddFeatureListIntoDictionary(featureClass, features, allProfileFeaturesField);
                }

                #endregion

                #region PolygonFeatureClass

                if (!string.IsNullOrEmpty(detail.PolygonFeatureClassName))
                {
                    featureClass = Connection.FeatureClasses[detail.PolygonFeatureClassName];
                    if (featureClass == null)
                    {
                        throw new FeatureClassNotFoundException(detail.PolygonFeatureClassName);
                    }

                    where = string.Format("{0} = {1}", "FID_PROFILE", FID);
                    features = featureClass.GetFeatures(true, where);
                    AddFeatureListIntoDictionary(featureClass, features, allProfileFeaturesField);
                }

                #endregion

                #region VerticalLineFeatureClass

                if (!string.IsNullOrEmpty(detail.VerticalLineFeatureClassName))
                {
                    featureClass = Connection.FeatureClasses[detail.VerticalLineFeatureClassName];
                    if (featureClass == null)
                    {
                        throw new FeatureClassNotFoundException(detail.VerticalLineFeatureClassName);
                    }

                    where = string.Format("{0} = {1}", "FID_PROFILE", FID);
                    features = featureClass.GetFeatures(true, where);
                    AddFeatureListIntoDictionary(featureClass, features, allProfileFeaturesField);
                }

                #endregion
            }
        }

        /// <summary>
        /// Reads the definition by ID through DefinitionDao; the Definition getter caches the
        /// result.
        /// </summary>
        private void LoadDefinition()
        {
            DefinitionDao<Definition> dao = new DefinitionDao<Definition>(Connection);
            definitionField = dao.LoadByID(ProfileDefinitionID);
        }

        /// <summary>
        /// For each sub-detail, queries the sub-features whose FID_PARENT is among the parent
        /// class's profile features, using batched IN conditions. A sub-detail whose parent class
        /// has no profile features gets an empty list, which AddFeatureListIntoDictionary then
        /// ignores.
        /// </summary>
        private void LoadSubFeatures()
        {
            subFeaturesField = new Dictionary<FeatureClass, FeatureList>();
            FeatureClass featureClass = null;
            Dictionary<FeatureClass, FeatureList> features = AllFeaturesWithoutSub;
            foreach (DefinitionDetail detail in Definition.Details)
            {
                featureClass = Connection.FeatureClasses[detail.ProfileFeatureClassName];
                if (featureClass == null)
                {
                    throw new FeatureClassNotFoundException(detail.ProfileFeatureClassName);
                }

                foreach (DefinitionSubDetail subDetail in detail.SubDetails)
                {
                    FeatureClass subFeatureClass = Connection.FeatureClasses[subDetail.ProfileFeatureClassName];
                    if (subFeatureClass == null)
                    {
                        throw new FeatureClassNotFoundException(subDetail.ProfileFeatureClassName);
                    }
                    FeatureList subFeatures;
                    // When no profile features of the parent class exist, no sub-features are
                    // loaded.
                    if (features.ContainsKey(featureClass))
                    {
                        subFeatures = new FeatureList();
                        var whereClause = Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(
                        Connection,
                        "FID_PARENT",
                        features[featureClass].FIDs,
                        "fid",
                        subFeatureClass.Attributes["FID_PARENT"]);

                        foreach (var entry in whereClause)
                        {
                            subFeatures.AddRange(subFeatureClass.GetFeatures(true, entry.Key, entry.Value));
                        }
                    }
                    else
                    {
                        subFeatures = new FeatureList();
                    }

                    AddFeatureListIntoDictionary(subFeatureClass, subFeatures, subFeaturesField);
                }
            }
        }

        #region Static
        /// <summary>
        /// Lists every stored profile as a lazily loading wrapper. The connection must be non-null
        /// and open; a missing profile class yields an empty list.
        /// </summary>
        public static List<Profile> GetAllProfiles(TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (!connection.IsOpen)
            {
                throw new InvalidOperationException("Before get all profiles, connection should be opened");
            }

            FeatureClass fc = connection.FeatureClasses[FEATURE_CLASS_NAME];
            List<Profile> result = new List<Profile>();

            if (fc != null)
            {
                foreach (Feature row in fc.GetFeatures(true))
                {
                    result.Add(new Profile(row));
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the profile features carrying this definition ID, using a bound parameter, and
        /// returns the DeleteFeatures result. This method deletes no related features.
        /// </summary>
        public static int DeleteByDefinition(Definition definition)
        {
            FeatureClass fc = definition.Connection.FeatureClasses[FEATURE_CLASS_NAME];
            if (fc == null)
            {
                throw new FeatureClassNotFoundException(FEATURE_CLASS_NAME);
            }
            string sql = string.Format("{0} = :definitionID", ATTRIBUTE_PROFILE_DEFINITION_ID);
            var dp = new DataParameter("definitionID", DbDataType.String, definition.ID, ParameterDirection.Input);
            return fc.DeleteFeatures(sql, new DataParameter[] { dp });              
        }

        /// <summary>
        /// Uses the same filter as DeleteByDefinition and wraps each match as a stored profile.
        /// </summary>
        internal static FeatureItemCollection<Profile> GetProfilesByDefinition(Definition definition)
        {
            FeatureItemCollection<Profile> result = new FeatureItemCollection<Profile>(definition.Connection);
            FeatureClass fc = definition.Connection.FeatureClasses[FEATURE_CLASS_NAME];
            if (fc == null)
            {
                throw new FeatureClassNotFoundException(FEATURE_CLASS_NAME);
            }
            string sql = string.Format("{0} = :definitionID", ATTRIBUTE_PROFILE_DEFINITION_ID);
            var dp = new DataParameter("definitionID", DbDataType.String, definition.ID, ParameterDirection.Input);
            FeatureList resultFromDB = fc.GetFeatures(true, sql, new DataParameter[] { dp });
            if (resultFromDB.Count > 0)
            {
                foreach (Feature temp in resultFromDB)
                {
                    result.Add(new Profile(temp));
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Merges features under a class. An empty list adds nothing, not even the key. A new class
        /// takes the list by reference. An existing class receives only the features whose FID is
        /// not yet listed.
        /// </summary>
        private void AddFeatureListIntoDictionary(FeatureClass fc, FeatureList features, IDictionary<FeatureClass, FeatureList> dictionary)
        {
            if (features.Count > 0)
            {
                if (!dictionary.ContainsKey(fc))
                {
                    dictionary.Add(fc, features);
                }
                else
                {
                    foreach (Feature temp in features)
                    {
                        if (!dictionary[fc].Contains(temp.FID))
                        {
                            dictionary[fc].Add(temp);
                        }
                    }
                }
            }
        }
        #region Atrribute.

        #region OriginDistance
        /// <summary>
        /// Station along the axis where the drawing starts: projected points before it are dropped,
        /// and the rest are shifted back by it before scaling.
        /// </summary>
        public double OriginDistance
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_DISTANCE_ORIGIN];
                return att.ValueDouble;
            }

            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_DISTANCE_ORIGIN];
                att.Value = value;
            }
        }
        #endregion

        #region ProfileDefinitionID
        /// <summary>
        /// A null attribute reads as an empty string, and a null or empty value is written as an
        /// empty string.
        /// </summary>
        public string ProfileDefinitionID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_PROFILE_DEFINITION_ID];
                if (att.IsDBNull)
                {
                    return string.Empty;
                }
                return att.ValueString;
            }

            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_PROFILE_DEFINITION_ID];
                if (!string.IsNullOrEmpty(value))
                {
                    att.Value = value;
                }
                else
                {
                    att.Value = string.Empty;
                }
            }
        }
        #endregion

        #region ProfileTitle
        public string Title
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_PROFILE_TITLE];
                if (att.IsDBNull)
                {
                    return string.Empty;
                }
                return att.ValueString;
            }

            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_PROFILE_TITLE];
                if (!string.IsNullOrEmpty(value))
                {
                    att.Value = value;
                }
                else
                {
                    att.Value = string.Empty;
                }
            }
        }
        #endregion

        #region Quality
        /// <summary>
        /// Null in the database maps to null, and null is written back as null.
        /// </summary>
        public long? Quality
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_QUALITY];
                if (att.IsDBNull)
                {
                    return null;
                }
                return att.ValueLong;
            }

            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_QUALITY];
                if (value != null)
                {
                    att.Value = value.Value;
                }
                else
                {
                    att.Value = null;
                }
            }
        }
        #endregion

        #region Scala Factor Height
        /// <summary>
        /// Factor applied to elevations after OriginHeight is subtracted. CalculateWidthAndHeight
        /// divides by it to turn a drawing Y back into an elevation.
        /// </summary>
        public double HeightScaleFactor
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_SCALE_FACTOR_HEIGHT];
                return att.ValueDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_SCALE_FACTOR_HEIGHT];
                att.Value = value;
            }
        }
        #endregion

        #region Scala Factor Length
        /// <summary>
        /// Factor applied to stationing after OriginDistance is subtracted.
        /// </summary>
        public double LengthScaleFactor
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_SCALE_FACTOR_LENGTH];
                return att.ValueDouble;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_SCALE_FACTOR_LENGTH];
                att.Value = value;
            }
        }
        #endregion

        #region UserID
        public string UserID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_USER_ID];
                if (att.IsDBNull)
                {
                    return string.Empty;
                }
                return att.ValueString;
            }

            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_USER_ID];
                if (!string.IsNullOrEmpty(value))
                {
                    att.Value = value;
                }
                else
                {
                    att.Value = string.Empty;
                }
            }
        }
        #endregion

        #region OriginHeight
        /// <summary>
        /// Elevation drawn at OriginPoint.Y. It is also the fallback for main features that have no
        /// height value.
        /// </summary>
        public double OriginHeight
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_Z_ORIGIN];
                return att.ValueDouble;
            }

            set
            {
                Autodesk.Map.IM.Data.Attribute att = Feature.Attributes[ATTRIBUTE_Z_ORIGIN];
                att.Value = value;
            }
        }
        #endregion
        /// <summary>
        /// Lazily fetched as the TB_PROFILE_AXIS row whose FID_PROFILE equals this FID. The setter
        /// only replaces the cached instance.
        /// </summary>
        [ChildRelation("TB_PROFILE_AXIS", "FID_PROFILE", "FID", Modules.Common.API.RelationType.OneToOne)]
        public ProfileAxis ProfileAxis
        {
            get
            {
                if (childProfileAxis == null)
                {
                    childProfileAxis = Get<ProfileAxis>(Connection, "TB_PROFILE_AXIS", "FID_PROFILE", this.FID);
                }
                return childProfileAxis;
            }
            set
            {
                childProfileAxis = value;
            }
        }
        #endregion
    }
}
