using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data.Properties;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>
    /// Provides extension methods to the <see cref="IPlotBase"/> and the <see cref="IPlotMap"/> interfaces
    /// </summary>
    public static class PlotDataExtensions {
        /// <summary>Determines whether the specified IPlotMap instance represents the main map</summary>
        /// <param name="plotMap">The instance on which this extension method should be called</param>
        /// <returns><c>true</c>, if the specified IPlotMap instance represents the main map, otherwise <c>false</c></returns>
        public static bool IsMainMap(this IPlotMap plotMap) {
            // An extension method can be invoked on a null reference, so the null case is rejected
            // here explicitly instead of failing on the member access below.
            if(plotMap == null)
                throw new NullReferenceException("Extension method IsMainMap() cannot be called on an IPlotMap [null] reference");
            // Only draw index 0 counts as the main map. Every other index, including a negative
            // one, yields false.
            return plotMap.DrawIndex == 0;
        }

        /// <summary>Calculates an annotation angle, which will result in a mapline in plotbase coordinates and be relative to the
        /// horizontal in the documentary plot at equivalent coordinates</summary>
        /// <param name="plotBase">An instance of an IPlotBase implementation, presumably an IPlotMap instance</param>
        /// <returns>An angle value that absolutely set to the text instance whill consequently result in a mapline with
        /// its relative orientation relative to the plane map's results equivalent to an annotation of zero</returns>
        public static double CalculateAbsoluteTextOrientation([NotNull] this IPlotBase plotBase) {
            // Passes 0 as the relative orientation, stated in decimal degrees. When the rotation
            // is zero, the result is 0 degrees converted into the connection's angle unit.
            return CalculateAbsoluteTextOrientation(plotBase, 0, MeasuringUnit.DecimalDegree);
        }

        /// <summary>Calculates an annotation angle, which will result in a mapline in plotbase coordinates and be relative to the
        /// horizontal in the documentary plot at equivalent coordinates</summary>
        /// <param name="plotBase">An instance of an IPlotBase implementation, presumably an IPlotMap instance</param>
        /// <param name="relativeOrientation">The orientation relative to the horizontal in the documentary plot at equivalent
        /// coordinates for which the angle should be calculated, using the connection's default rotation unit metric</param>
        /// <returns>An angle value that absolutely set to the text instance whill consequently result in a mapline with
        /// its relative orientation relative to the plane map's results equivalent to <paramref name="relativeOrientation"/></returns>
        public static double CalculateAbsoluteTextOrientation([NotNull] this IPlotBase plotBase, double relativeOrientation) {
            if(plotBase == null) 
                throw new ArgumentNullException("plotBase");
            
            // The relative orientation is taken to be in the connection's own angle unit. For a
            // zero rotation, the overload below then converts between identical units.
            TBConnection tbConnection = plotBase.Connection.Connection;
            MeasuringUnit rotationUnit = tbConnection.GetUnit(MeasuringUnitType.Angle);
            return CalculateAbsoluteTextOrientation(plotBase, relativeOrientation, rotationUnit);
        }
        
        /// <summary>Calculates an annotation angle, which will result in a mapline in plotbase coordinates and be relative to the
        /// horizontal in the documentary plot at equivalent coordinates</summary>
        /// <param name="plotBase">An instance of an IPlotBase implementation, presumably an IPlotMap instance</param>
        /// <param name="relativeOrientation">The orientation relative to the horizontal in the documentary plot at equivalent
        /// coordinates for which the angle should be calculated</param>
        /// <param name="rotationUnit">The angle unit for parameter <paramref name="relativeOrientation"/></param>
        /// <returns>An angle value that absolutely set to the text instance whill consequently result in a mapline with
        /// its relative orientation relative to the plane map's results equivalent to <paramref name="relativeOrientation"/></returns>
        public static double CalculateAbsoluteTextOrientation([NotNull] this IPlotBase plotBase, double relativeOrientation, MeasuringUnit rotationUnit) {
            if (plotBase == null) 
                throw new ArgumentNullException("plotBase");

            // None is rejected before the unit definition lookup. Any unit whose type is not an
            // angle is refused, because it would give a meaningless sum below.
            if (rotationUnit == MeasuringUnit.None  ||  MeasuringUnitType.Angle != UnitDefinitions.UnitDef(rotationUnit).UnitType)
                throw new ArgumentException("The unit's type is not [MeasuringUnitType.Angle]", "rotationUnit");
            // NaN or infinity would pass unchanged through every conversion, so such values are
            // refused up front.
            if (Double.IsNaN(relativeOrientation)  ||  Double.IsInfinity(relativeOrientation)) 
                throw new ArgumentException("Parameter value does not denote a valid double number", "relativeOrientation");

            TBConnection tbConnection = plotBase.Connection.Connection;
            MeasuringUnit angleUnit = tbConnection.GetUnit(MeasuringUnitType.Angle);

            // The plot rotation is stored in the connection's angle unit, not in the caller's
            // unit.
            double rotation = plotBase.Rotation;
            // With no rotation, only a unit conversion is needed. The exact comparison with zero
            // means a tiny nonzero rotation still takes the full path.
            if (0 == rotation)
                return Conversion.FromUnitToUnit(relativeOrientation, rotationUnit, angleUnit);

            // Both angles are brought to decimal degrees before they are added, so the sum is in
            // one unit. Example: rotation 30° and relative 15° give 45°, which is then converted
            // back into the connection's unit.
            rotation = Conversion.FromUnitToUnit(plotBase.Rotation, angleUnit, MeasuringUnit.DecimalDegree);
            relativeOrientation = Conversion.FromUnitToUnit(relativeOrientation, rotationUnit, MeasuringUnit.DecimalDegree);
            // The sum is not normalized. For example, 350° plus 20° returns 370° in the target
            // unit.
            double plotDegree = rotation + relativeOrientation;
            return Conversion.FromUnitToUnit(plotDegree, MeasuringUnit.DecimalDegree, angleUnit);
        }


        /// <summary>Gets geometry transformation matrix for the plot</summary>
        /// <param name="plotBase">An instance of an IPlotBase implementation, presumably an IPlotMap instance</param>
        /// <param name="toHorizontal">A flag indicating, in which way the matrix will eventually be used;
        /// true for plot to horizontal transformation and false for horizontal to plot</param>
        /// <returns>Transformation matrix for transformation paper/map plot coordinates into planimetric coordinates</returns>
        [NotNull]
        public static GeometryTransformation GetPlanTransformationMatrix([NotNull] this IPlotBase plotBase, bool toHorizontal) {
            if(plotBase == null)
                throw new ArgumentNullException("plotBase");
            
            // No rotation?! Return the 1:1 matrix:
            double rotation = plotBase.Rotation;
            // An exact zero rotation returns an identity transformation, and the connection's unit
            // is never queried.
            if (0 == rotation)
                return new GeometryTransformation(new AffineTransformation());

            TBConnection tbConnection = plotBase.Connection.Connection;
            MeasuringUnit rotationUnit = tbConnection.GetUnit(MeasuringUnitType.Angle);

            GeometryTransformation plotToPlanMatrix, planToPlotMatrix;

            // Both matrices rotate about the plot's insertion point. Both are built in a single
            // call, and the flag picks one: true gives plot to plan, false gives plan to plot.
            GeomUtils.CreateRotationMatrices(plotBase.InsertionPoint, rotation, rotationUnit, out plotToPlanMatrix, out planToPlotMatrix);
            return toHorizontal ? plotToPlanMatrix : planToPlotMatrix;
        }

        /// <summary>Gets the plot's paper area (as clipped by any existing frame) or throws an exception,
        /// if the paper cover is not available</summary>
        /// <param name="plotBase">An instance of an IPlotBase implementation, presumably an IPlotMap instance</param>
        /// <returns>The plotbase object's paper area geometry as an integrated object (never returns <c>null</c>)</returns>
        /// <exception cref="PlotDataCorruptedException">The plotBase object or its provider does not provide geometry for its
        /// paper area, i.e. the paper area or its geometry is <c>null</c>.</exception>
        [NotNull]
        public static Polygon GetValidatedPaperCover(this IPlotBase plotBase) {
            // The paper cover may be null when the plot has no valid paper geometry. Callers rely
            // on a non-null result, so the null case is turned into an exception here.
            Polygon paperPoly = plotBase.PaperCover;
            if (paperPoly == null) {
                var plotConnection = plotBase.Connection;
                var connection = plotConnection.Connection;
                // The plot feature class is looked up only to supply its ID to the error; it is
                // not needed on the success path.
                FeatureClass fc = plotConnection.GetPlotFeatureClass(DMConst.DomPlot.tablePLT_PLOT);
                throw new PlotDataCorruptedException(connection.DocumentName, fc.ID, plotBase.Feature.FID, Resources.error_NoValidPlotPaperCover(null, plotBase.Feature.FID));
            }
            return paperPoly;
        }

        /// <summary>
        /// A null positioning clears all four positioning columns. A non-null one must be valid and
        /// is written field by field.
        /// </summary>
        public static void SetOnFeature([CanBeNull] this IFixedPaperPositioning fixedPaperPos, [NotNull] Feature targetFeature) {
            if(targetFeature == null) 
                throw new ArgumentNullException("targetFeature");
            // An invalid object is rejected before any attribute is written, so the feature is
            // never left partly updated.
            if(fixedPaperPos != null  &&  !fixedPaperPos.IsValid)
                throw new ArgumentException("Parameter does not a valid IFixedPaperPositioning object", "fixedPaperPos");
            
            // Clearing writes null, not zero, into both the position columns and the offset
            // columns.
            if(fixedPaperPos == null) {                
                targetFeature.GetPlotAttribute(DMConst.DomPlot.ColID_HORIZONTAL_POSITION).Value = null;
                targetFeature.GetPlotAttribute(DMConst.DomPlot.ColID_VERTICAL_POSITION).Value = null;
                targetFeature.GetPlotAttribute(DMConst.DomPlot.ColHORIZONTAL_OFFSET).Value = null;
                targetFeature.GetPlotAttribute(DMConst.DomPlot.ColVERTICAL_OFFSET).Value = null;
                return;
            }            

            targetFeature.GetPlotAttribute(DMConst.DomPlot.ColID_HORIZONTAL_POSITION).Value = fixedPaperPos.HorizontalPositioning;
            targetFeature.GetPlotAttribute(DMConst.DomPlot.ColID_VERTICAL_POSITION).Value = fixedPaperPos.VerticalPositioning;

            Attribute horizAttr = targetFeature.GetPlotAttribute(DMConst.DomPlot.ColHORIZONTAL_OFFSET);
            Attribute vertAttr = targetFeature.GetPlotAttribute(DMConst.DomPlot.ColVERTICAL_OFFSET);
            double horizOffset = fixedPaperPos.HorizontalOffset, vertOffset = fixedPaperPos.VerticalOffset;

            // The offsets are converted into the length unit of the target column. The horizontal
            // column's unit is used first, with the vertical column's unit as a fallback. If
            // neither column has a unit, or the offsets carry no unit, the raw values are written
            // unchanged. Example: 5 millimetres written into a centimetre column becomes 0.5.
            if (MeasuringUnit.None != fixedPaperPos.OffsetUnit) {
                MeasuringUnit unitToUse = horizAttr.GetLengthUnit(); 
                if (MeasuringUnit.None == unitToUse) 
                    unitToUse = vertAttr.GetLengthUnit();
                if (MeasuringUnit.None != unitToUse) {
                    horizOffset = Conversion.FromUnitToUnit(horizOffset, fixedPaperPos.OffsetUnit, unitToUse);
                    vertOffset = Conversion.FromUnitToUnit(vertOffset, fixedPaperPos.OffsetUnit, unitToUse);
                }
            }
            horizAttr.Value = horizOffset;
            vertAttr.Value = vertOffset;

            // This column is optional on a feature, hence the null check. It is cleared whenever a
            // positioning is written.
            Attribute blockAttr = targetFeature.Attributes["BLOCK_FIXEDPOS_SCALE"];
            if(null != blockAttr)
                blockAttr.Value = null;
        }


        /// <summary>Gets a value indicating, whether the connection user has the necessary permissions on the document tables for plotting purposes</summary>
        /// <param name="plotConnection">An instance of an IPlotConnection implementation</param>
        /// <returns>True, if the connection user has the necessary permissions on the document's plot tables, otherwise false</returns>
        public static bool VerifyFeatureClassPermissions([NotNull] this IPlotConnection plotConnection) {
            if (plotConnection == null)
                throw new ArgumentNullException("plotConnection");

            // Only native plot feature classes are checked. The first class that refuses returns
            // false, and having no classes at all returns true.
            foreach (FeatureClass fc in GetPlotFeatureClasses(plotConnection, true))
                if (!fc.IsDatabaseOperationAllowed(new PrivilegeType[1]))
                    return false;
            return true;
        }

        /// <summary>Gets a value indicating, whether the connection user has the necessary permissions on the document domain tables for plotting purposes</summary>
        /// <param name="plotConnection">An instance of an IPlotConnection implementation</param>
        /// <param name="addDomainPrefixes">An optional array of additional domain names to request where the test name's prefix</param>
        /// <returns>True, if the connection user has the necessary permissions on the document's plot domain tables, otherwise false</returns>
        public static bool VerifyDomainPermissions([NotNull] this IPlotConnection plotConnection, [CanBeNull] params string[] addDomainPrefixes) {
            if (plotConnection == null)
                throw new ArgumentNullException("plotConnection");

            TBConnection tbConnection = plotConnection.Connection;

            // Check native plot domain tables first, to have caching take effect:
            ICollection<string> tableNames = DMConst.GetPlotModelDomainNames();
            // Every native plot domain must pass before any prefixed domain is looked at. The
            // first failure stops the check.
            foreach (string tableName in tableNames)
                if (!VerifySingleDomainPermission(tbConnection, tableName))
                    return false;

            // Now let's check any additional domain prefixes:
            if (null == addDomainPrefixes || 0 == addDomainPrefixes.Length)
                return true;

            foreach (Domain domain in tbConnection.Domains) {
                foreach (string prefix in addDomainPrefixes) {
                    // An empty prefix would match every domain name, so it is skipped instead of
                    // widening the check to all domains.
                    if(String.IsNullOrEmpty(prefix))
                        continue;

                    string domainName = domain.Name;
                    // The match is ordinal and case-sensitive. A domain that matches several
                    // prefixes is verified once for each matching prefix.
                    if (domainName.StartsWith(prefix, StringComparison.Ordinal)  &&  !VerifySingleDomainPermission(tbConnection, domainName))
                        return false;
                }
            }
            return true;
        }


        /// <summary>Gets a collection of item classes used by the plot model of the connected document</summary>
        /// <param name="plotConnection">The IPlotConnection instance on which this extension method should be called</param>
        /// <returns>Zero or more feature class objects from the <paramref name="plotConnection"/>'s document model, including also out-plot feature classes</returns>
        /// <exception cref="ConnectionInvalidatedException"><paramref name="plotConnection"/> references an invalid document</exception>
        [NotNull]
        public static IEnumerable<FeatureClass> GetPlotFeatureClasses([NotNull] this IPlotConnection plotConnection) {
            // Returns every feature class of the plot topic and its descendants, not just the
            // native ones.
            return GetPlotFeatureClasses(plotConnection, false);
        }

        /// <summary>Gets a collection of item classes used by the plot model of the connected document</summary>
        /// <param name="plotConnection">The IPlotConnection instance on which this extension method should be called</param>
        /// <param name="returnNativeOnly">Determines which feature classes from the plot model to be returned</param>
        /// <returns>Zero or more feature class objects from the <paramref name="plotConnection"/>'s document model.
        /// If <paramref name="returnNativeOnly"/> is <c>true</c>, then only feature classes such as would be expected by the IMPlot
        /// application, otheriwse any feature classes from the plot topic are included</returns>
        /// <exception cref="ConnectionInvalidatedException"><paramref name="plotConnection"/> references an invalid document</exception>
        [NotNull]
        public static IEnumerable<FeatureClass> GetPlotFeatureClasses([NotNull] this IPlotConnection plotConnection, bool returnNativeOnly) {
            // This is an iterator, so this null check and the connection validation run only when
            // enumeration starts, not when the method is called.
            if (plotConnection == null)
                throw new ArgumentNullException("plotConnection");

            // Only PlotConnection implementations are supported. Any other IPlotConnection causes
            // an InvalidCastException once enumeration begins.
            PlotConnection plotConn = (PlotConnection)(plotConnection);
            plotConn.EnsureValidConnection();

            Topic plotTopic = plotConnection.Connection.Topics["679B157D-5D95-429D-A286-F64A486111AD"];
            // A document without this topic yields an empty sequence rather than throwing.
            if (null == plotTopic)
                yield break;

            // enumerate all relevating topics and handle each classes/item classes from within
            List<Topic> topics = new List<Topic>(GetAllChildTopics(plotTopic, null));
            // The plot topic itself comes first, followed by its descendants, so its own feature
            // classes are yielded first.
            topics.Insert(0, plotTopic);

            var nativeFeatureClassNames = DMConst.GetPlotModelFeatureClassNames();
            foreach (Topic topic in topics)
                foreach (FeatureClass fc in topic.FeatureClasses)
                    if (!returnNativeOnly || nativeFeatureClassNames.Contains(fc.Name))
                        yield return fc;
        }

        /// <summary>Gets a collection of domains used by the native plot model of the connected document</summary>
        /// <param name="plotConnection">The IPlotConnection instance on which this extension method should be called</param>
        /// <returns>Zero or more Domains objects for the domain tables from the <paramref name="plotConnection"/>'s document model</returns>
        /// <exception cref="ConnectionInvalidatedException"><paramref name="plotConnection"/> references an invalid document</exception>
        [NotNull]
        public static IEnumerable<Domain> GetPlotDomains([NotNull] this IPlotConnection plotConnection) {
            if (plotConnection == null)
                throw new ArgumentNullException("plotConnection");

            // This is an iterator as well, so the null check, the cast and the validation are
            // deferred until the first MoveNext.
            PlotConnection plotConn = (PlotConnection)(plotConnection);
            plotConn.EnsureValidConnection();

            TBConnection tbConnection = plotConnection.Connection;

            // Check native plot domain tables first, to have caching take effect:
            ICollection<string> tableNames = DMConst.GetPlotModelDomainNames();
            // Domain names that do not exist in the document are skipped silently, so the result
            // may be shorter than the list of names.
            foreach (string tableName in tableNames) {
                Domain dm = tbConnection.Domains[tableName];
                if (null != dm)
                    yield return dm;
            }
        }

        /// <summary>Gets a collection of domains used by the native plot model of the connected document</summary>
        /// <param name="plotConnection">The IPlotConnection instance on which this extension method should be called</param>
        /// <returns>Zero or more strings of all domain table names used by the native plot model of the connected document</returns>
        [NotNull]
        public static IEnumerable<string> GetPlotDomainNames([NotNull] this IPlotConnection plotConnection) {
            // The connection is not used. Every connection gets the same list of native domain
            // names.
            return DMConst.GetPlotModelDomainNames();
        }

        /// <summary>Syntactic sugar method to recursively enumerate all descendingly linked topics on specified topic</summary>
        /// <param name="parentTopic">The Topic object to pop a recursion from</param>
        /// <param name="topicsAlreadyHit">An optional set of topics that have already been encountered and should be skipped then</param>
        /// <returns>An enumeration of all descendant topics, each yielded once</returns>
        private static IEnumerable<Topic> GetAllChildTopics([NotNull] Topic parentTopic, [CanBeNull] Autodesk.Map.IM.Collections.Generic.HashSet<long> topicsAlreadyHit) {
            // Requirements:
            if (parentTopic == null)
                yield break;
            // Defeaults: 
            if (null == topicsAlreadyHit)
                topicsAlreadyHit = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

            // Descendants are yielded depth-first, with a topic's children before the topic
            // itself. The shared set makes sure a topic reachable through several parents is
            // yielded only once.
            foreach (Topic child in parentTopic.ChildTopics) {
                // Recurse into the current topic before yielding it:
                foreach (Topic topic in GetAllChildTopics(child, topicsAlreadyHit)) {
                    // The recursive call has already added the topic's ID, so it is passed on as is.
                    yield return topic;
                }
                // Then yield the topic itself:
                if (topicsAlreadyHit.Put(child.ID))
                    yield return child;
            }
        }

        /// <summary>Verifies that the connection user has SELECT and UPDATE permissions on the provided domain table</summary>
        /// <param name="tbConnection">An instance of the document connection</param>
        /// <param name="domainTableName">A string with a valid domain table's name</param>
        /// <returns>True, if the connection user is the owner of the domain table or has both, SELECT and UPDATE permission on it, otherwise false</returns>
        private static bool VerifySingleDomainPermission(TBConnection tbConnection, string domainTableName) {
            if (tbConnection == null)
                throw new ArgumentNullException("tbConnection");
            // A null or empty name counts as permitted, so gaps in a name list do not fail the
            // whole check.
            if (String.IsNullOrEmpty(domainTableName))
                return true;
            // Both the table construction and the privilege query may throw a privilege error,
            // which is reported as a denial. Any other exception still propagates.
            try {
                Table mdImpl = new DBTable(tbConnection, domainTableName);
                return mdImpl.IsDatabaseOperationAllowed(new PrivilegeType[1]);
            } catch (InsufficientPrivilegesException) {
                return false;
            }
        }

        [NotNull]
        public static Attribute GetPlotAttribute([NotNull] this IPlotEntity plotEntity, [NotNull] string attributeName) {
            if (plotEntity == null)
                throw new ArgumentNullException("plotEntity");
            if (String.IsNullOrEmpty(attributeName))
                throw new ArgumentException("Parameter must neither be null nor an empty string", "attributeName");

            // Only PlotEntity implementations are supported. Any other IPlotEntity causes an
            // InvalidCastException.
            return ((PlotEntity)(plotEntity)).GetAttribute(attributeName);
        }
    }
}
