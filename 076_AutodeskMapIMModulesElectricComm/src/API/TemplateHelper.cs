/*
 * Wraps one template and a connection to read the template's snappoint features and the
 * reference-row attributes behind them (POSITION_NUMBER, POSITION_ORDER, IS_ASSIGNED). The
 * snappoint list and a map from position number to feature are built lazily on first read and kept
 * for the life of the instance, and the assignment queries all go through that map.
 * ValidateTemplate reports bad position or assignment data as a message, while the other readers
 * throw on the same data. Static helpers compare and look up segment templates, and number sets of
 * points either row by row or by angle around their centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Derived classes such as DuctTemplateHelper add their own rules by overriding
    /// ValidateTemplate and calling the base version first.
    /// </summary>
    public abstract class TemplateHelper
    {
        #region Fields
        private readonly Template template;
        private readonly TBConnection connection;
        /// <summary>
        /// Maps position number to snappoint feature; null until PositionNumberCache is first read.
        /// </summary>
        private Dictionary<long, TemplateFeature> positionNumberCache;
        /// <summary>
        /// Snappoint features of the template; null until first read, then never rebuilt by this
        /// class.
        /// </summary>
        private List<TemplateFeature> snappointTemplateFeatures;
        #endregion

        #region Constructors
        protected TemplateHelper(Template template, TBConnection connection)
        {
            this.template = template;
            this.connection = connection;
        }

        protected TemplateHelper(long fidTemplate, TBConnection connection)
        {
            // Looks the template up by its FID through the connection's template collection.
            this.template = connection.Templates[fidTemplate];
            this.connection = connection;
        }
        #endregion

        #region Properties
        public Template Template
        {
            get
            {
                return this.template;
            }
        }

        protected TBConnection Connection
        {
            get
            {
                return this.connection;
            }
        }

        /// <summary>
        /// Read by IsAssignedPositionNumber and GetPositionNumbers; the first read also fills
        /// SnappointTemplateFeatures.
        /// </summary>
        public Dictionary<long, TemplateFeature> PositionNumberCache
        {
            get
            {
                // Once built, the map is reused on later reads even if the template's reference
                // rows change in between.
                if (positionNumberCache != null)
                    return positionNumberCache;

                Dictionary<long, TemplateFeature> cache = new Dictionary<long, TemplateFeature>(SnappointTemplateFeatures.Count);
                foreach (TemplateFeature templateFeature in SnappointTemplateFeatures)
                {
                    Autodesk.Map.IM.Data.Attribute positionNumberAttribute
                        = GetReferenceAttribute(templateFeature, "POSITION_NUMBER");
                    // throw exception, if position number is missing or database null.
                    if (positionNumberAttribute == null ||
                        positionNumberAttribute.IsDBNull)
                        throw new NoPositionNumberException(templateFeature.ID, templateFeature.TemplateID);

                    #region throw exception, if position number is not unique.
                    // Field is assigned only after the loop finishes, so if this throws, nothing
                    // is cached and the next read runs the checks again.
                    if (cache.ContainsKey(positionNumberAttribute.ValueLong))
                        throw new NotUniquePositionNumberException(positionNumberAttribute.ValueLong);
                    #endregion

                    cache.Add(positionNumberAttribute.ValueLong, templateFeature);
                }

                positionNumberCache = cache;
                return positionNumberCache;
            }
        }

        private List<TemplateFeature> SnappointTemplateFeatures
        {
            get
            {
                if (snappointTemplateFeatures != null)
                    return snappointTemplateFeatures;

                // Only features of the EL_SNAPPOINT class count as snappoints: a template with 6
                // features, 4 of them snappoints, yields a list of 4.
                FeatureClass snappointFeatureClass = Connection.FeatureClasses.Get("EL_SNAPPOINT");
                snappointTemplateFeatures = GetTemplateFeatures(snappointFeatureClass);
                return snappointTemplateFeatures;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Validate template.
        /// One snappoint of the template should have one referrow and it attribute of the referrow 'POSITION_NUMBER' must exists,
        /// and 'POSITION_NUMBER' cann't be null or repeat.
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public virtual bool ValidateTemplate(out string errorMsg)
        {
            //position numbers already checked
            List<long> nullIdSnappoint = new List<long>(SnappointTemplateFeatures.Count);

            // The list above collects the position numbers seen so far. Checks stop at the first
            // failing snappoint, and a template without snappoints passes. Unlike
            // PositionNumberCache, problems come back as messages instead of exceptions.
            foreach (TemplateFeature templateFeature in SnappointTemplateFeatures)
            {
                #region validate position number.

                Autodesk.Map.IM.Data.Attribute positionNumberAttribute
                      = GetReferenceAttribute(templateFeature, "POSITION_NUMBER");
                if (positionNumberAttribute == null)
                {
                    errorMsg = string.Format(Resources.InvalidTemplate0UseNoExistingReferRow, Template.Name);
                    return false;
                }

                if (positionNumberAttribute.IsDBNull)
                {
                    errorMsg = string.Format(Resources.InvalidTemplate0NullPositionNumber, Template.Name);
                    return false;
                }

                // A linear search over earlier numbers: snappoints numbered 1, 2, 1 fail on the
                // third, with 1 in the message.
                if (nullIdSnappoint.Contains(positionNumberAttribute.ValueLong))
                {
                    errorMsg = string.Format(Resources.InvalidTemplate0Positionnumber1NotUnique, Template.Name
                        , positionNumberAttribute.ValueLong);
                    return false;
                }
                nullIdSnappoint.Add(positionNumberAttribute.ValueLong);
                #endregion

                // IS_ASSIGNED only has to be present and non-null here; its true or false value is
                // not checked.
                Autodesk.Map.IM.Data.Attribute isAssignedAttribute = GetReferenceAttribute(templateFeature, "IS_ASSIGNED");
                if (isAssignedAttribute == null || isAssignedAttribute.IsDBNull)
                {
                    errorMsg = string.Format(Resources.InvalidTemplate0NullIsAssigned, Template.Name);
                    return false;
                }
            }

            errorMsg = string.Empty;
            return true;
        }

        public List<TemplateFeature> GetTemplateFeatures(FeatureClass featureClass)
        {
            // Keeps the template's feature order and compares by feature class ID only.
            List<TemplateFeature> featureClassFeatures = new List<TemplateFeature>(Template.Features.Count);

            foreach (TemplateFeature templateFeature in Template.Features)
            {
                if (templateFeature.FeatureClassID == featureClass.ID)
                    featureClassFeatures.Add(templateFeature);
            }

            return featureClassFeatures;
        }

        /// <summary>
        /// same reference attribute as template feature.
        /// </summary>
        /// <param name="templateFeature"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public Autodesk.Map.IM.Data.Attribute GetReferenceAttribute(TemplateFeature templateFeature, string attributeName)
        {
            // Without a reference row the result is null, which every caller here handles together
            // with IsDBNull.
            ReferenceRow referenceRow = GetReferenceRow(templateFeature);
            if (referenceRow == null)
                return null;

            return referenceRow.ReferenceAttributes[attributeName];
        }

        /// <summary>
        /// type of positionNumber is long.
        /// </summary>
        /// <param name="snappointTemplateFeature"></param>
        /// <returns></returns>
        public long GetSnappointPositionNumber(TemplateFeature snappointTemplateFeature)
        {
            Autodesk.Map.IM.Data.Attribute positionNumberAttribute =
                 GetReferenceAttribute(snappointTemplateFeature, "POSITION_NUMBER");

            // throw exception, if position number is missing or database null.
            if (positionNumberAttribute == null ||
                positionNumberAttribute.IsDBNull)
                throw new NoPositionNumberException(snappointTemplateFeature.ID, snappointTemplateFeature.TemplateID);

            // Unlike GetSnappointPositionOrder there is no fallback: a missing or null
            // POSITION_NUMBER always throws.
            return positionNumberAttribute.ValueLong;
        }

        public long GetSnappointPositionOrder(TemplateFeature snappointTemplateFeature)
        {
            //if it is not null, return 'POSITION_ORDER'.
            Autodesk.Map.IM.Data.Attribute attribute =
                 GetReferenceAttribute(snappointTemplateFeature, "POSITION_ORDER");

            // POSITION_ORDER wins when set; otherwise POSITION_NUMBER is used, so a null order and
            // number 7 give 7. It throws only when both are missing or null.
            if (attribute == null || attribute.IsDBNull)
            {
                attribute = GetReferenceAttribute(snappointTemplateFeature, "POSITION_NUMBER");

                // throw exception, if position number is null.
                if (attribute == null || attribute.IsDBNull)
                    throw new NoPositionNumberException(snappointTemplateFeature.ID, snappointTemplateFeature.TemplateID);
            }
            return attribute.ValueLong;
        }

        public bool IsAssignedSnappoint(TemplateFeature snappointTemplateFeature)
        {
            // Unlike ValidateTemplate, missing IS_ASSIGNED data raises an exception here.
            Autodesk.Map.IM.Data.Attribute isAssignedAttribute = GetReferenceAttribute(snappointTemplateFeature, "IS_ASSIGNED");
            if (isAssignedAttribute == null || isAssignedAttribute.IsDBNull)
                throw new NullIsAssignedSnappointException();

            return isAssignedAttribute.ValueBool;
        }

        public bool IsAssignedPositionNumber(long positionNumber)
        {
            // Reading PositionNumberCache may itself throw when position numbers are missing or
            // repeated.
            if (!PositionNumberCache.ContainsKey(positionNumber))
            {
                string message = string.Format(Resources.exception_CantFindSnappointWithPositionNumber0, positionNumber);
                throw new SnappointNotFoundException(message);
            }

            // Builds the whole sorted list of assigned numbers and searches it, so each call reads
            // IS_ASSIGNED for every snappoint.
            List<long> assignedPositionNumbers = GetPositionNumbers(true);
            return assignedPositionNumbers.Contains(positionNumber);
        }

        public List<long> GetPositionNumbers(bool isAssigned)
        {
            List<long> positionNumbers = new List<long>(PositionNumberCache.Count);
            foreach (KeyValuePair<long, TemplateFeature> keyValuePair in PositionNumberCache)
            {
                // True collects assigned numbers and false unassigned ones. IsAssignedSnappoint
                // throws if any snappoint lacks IS_ASSIGNED, even one of the kind not asked for.
                if (isAssigned == IsAssignedSnappoint(keyValuePair.Value))
                    positionNumbers.Add(keyValuePair.Key);
            }

            // Ascending order regardless of dictionary order: 1003, 1001, 1002 come back as 1001,
            // 1002, 1003.
            positionNumbers.Sort();

            return positionNumbers;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// get referrow by featureID and refer row ObrdID.
        /// </summary>
        /// <param name="templateFeature"></param>
        /// <returns></returns>
        private ReferenceRow GetReferenceRow(TemplateFeature templateFeature)
        {
            // The feature class selects the reference table that holds the row.
            FeatureClass featureClass = Connection.FeatureClasses[templateFeature.FeatureClassID];

            if (!templateFeature.ReferenceRecordID.HasValue)
                return null;

            // A linear scan over the class's reference rows, matched by ID; no match gives null.
            foreach (ReferenceRow referenceRow in connection.ReferenceRows[featureClass])
            {
                if (referenceRow.ID == templateFeature.ReferenceRecordID.Value)
                    return referenceRow;
            }

            return null;
        }

        /// <summary>
        /// 获取fcTabel中具有“templateFidAttributeName”属性的字段的值，不重复。
        /// </summary>
        /// <param name="fc"></param>
        /// <param name="resultValue"></param>
        /// <param name="templateFidAttributeName"></param>
        protected static void GetTemplateIDs(FeatureClass fc, ICollection<long> resultValue, string templateFidAttributeName)
        {
            #region Query FeatureClass
            // Gives a filter such as FID_TEMPLATE is not null.
            string queryString = string.Format("{0} is not null", templateFidAttributeName);

            FeatureList featureList = fc.GetFeatures(false, queryString);
            foreach (Feature feature in featureList)
            {
                Autodesk.Map.IM.Data.Attribute attribute = feature.Attributes[templateFidAttributeName];

                // Null is checked again for each feature, even though the query already excludes
                // it.
                if (attribute != null && !attribute.IsDBNull)
                {
                    // Duplicates are skipped with Contains on the caller's collection, so values
                    // added by an earlier call also stay unique.
                    if (!resultValue.Contains(attribute.ValueLong))
                        resultValue.Add(attribute.ValueLong);
                }
            }
            #endregion
        }
        #endregion

        #region Segment with Template Method
        /// <summary>
        /// 线段是否是同一个模型
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="fidTemplate"></param>
        /// <returns></returns>
        public static bool IsSegmentsShareSameTemplate(ICollection<Feature> segments, out long fidTemplate)
        {
            // Empty input returns true with fidTemplate left at long.MinValue, the marker for no
            // template seen yet.
            bool isSameTemplate = true;
            fidTemplate = long.MinValue;

            foreach(Feature feature in segments)
            {
                ISegment segment = Segment.Get(feature);
                // A feature that is not a segment, or a segment without a template, ends the scan
                // with false.
                if (segment == null || segment.Template == null)
                {
                    isSameTemplate = false;
                    break;
                }

                if (fidTemplate == long.MinValue)
                {
                    fidTemplate = segment.Template.ID.Value;
                }
                else
                {
                    // On a mismatch, fidTemplate keeps the first segment's template ID.
                    if (fidTemplate != segment.Template.ID.Value)
                    {
                        isSameTemplate = false;
                        break;
                    }
                }
            }

            return isSameTemplate;
        }

        /// <summary>
        /// 断面金是否被线段所使用
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="fidTemplate"></param>
        /// <returns></returns>
        public static bool IsTemplateBeingUsedByAnySegments(TBConnection connection, long fidTemplate)
        {
            FeatureClass featureClassEL_SEGMENT = connection.FeatureClasses.Get("EL_SEGMENT");
            string query = string.Format("{0}={1}", "FID_TEMPLATE", fidTemplate);
            // Counts matches instead of loading them; any EL_SEGMENT row matching FID_TEMPLATE=42
            // gives true for template 42.
            return (featureClassEL_SEGMENT.GetFeatureCount(query) > 0);
        }

        public static ICollection<ISegment> GetSegmentsByTemplate(TBConnection connection, long fidTemplate)
        {
            FeatureClass featureClassEL_SEGMENT = connection.FeatureClasses.Get("EL_SEGMENT");
            // A typed query on FID_TEMPLATE, where IsTemplateBeingUsedByAnySegments builds the
            // same filter as a string.
            var query = new QField("FID_TEMPLATE") == fidTemplate;
            var segmentFeatures = featureClassEL_SEGMENT.GetFeatures(query);
            List<ISegment> segmentItems = new List<ISegment>();
            // If no fetcher is returned, the result is an empty list even when segments match.
            var itemFetcher = FeatureItemFetcher.GetInstance(connection, "ElectricFeatureFetcher", true);
            if (itemFetcher != null)
            {
                foreach (Feature feature in segmentFeatures)
                {
                    // Each feature is turned into its ISegment item through the fetcher.
                    segmentItems.Add(feature.GetFeatureItem<ISegment>(itemFetcher));
                }
            }
            return segmentItems;
        }
        #endregion

        #region Number Price Method
        /// <summary>
        /// Number the points row by row: rows ordered by their average Y, points in a row ordered by X.
        /// Assigned points start each row at the next thousand (1001, 1002 ... 2001, 2002 ...),
        /// unassigned points are numbered continuously from 1.
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="assigned"></param>
        /// <returns></returns>
        private static Dictionary<Point, long> NumberSnappointPositionWithMatrix(
            IEnumerable<KeyValuePair<List<Point>, Point>> matrix, bool assigned)
        {
            #region for np style group

            // The outer key is the row's average Y and the inner key each point's X, so both
            // levels come out sorted ascending. A repeated X within a row, or a repeated average Y
            // among rows, makes SortedList.Add throw.
            SortedList<double, SortedList<double, Point>> xGroup = new SortedList<double, SortedList<double, Point>>();
            foreach (KeyValuePair<List<Point>, Point> keypair in matrix)
            {
                List<Point> yPointGroup = keypair.Key;
                Point averageXPoint = keypair.Value;

                SortedList<double, Point> yGroup = new SortedList<double, Point>();
                foreach (Point pt in yPointGroup)
                {
                    yGroup.Add(pt.X, pt);
                }
                // The pair's value is the row's average point; only its Y is used, as the row key.
                xGroup.Add(averageXPoint.Y, yGroup);
            }
            #endregion

            Dictionary<Point, long> results = new Dictionary<Point, long>();
            if (assigned)
            {
                #region number order is 1001, 1002 ----- 2001, 2002 -----
                // Example: rows at Y=0 with X=0,5 and Y=10 with X=0,5 are numbered 1001, 1002 then
                // 2001, 2002. Unassigned numbering of the same rows gives 1, 2, 3, 4.
                long startNumber = 1000;
                long flagBit = 0;
                for (int i = 0; i < xGroup.Count; i++)
                {
                    SortedList<double, Point> yGroup = xGroup.Values[i];
                    for (int j = 0; j < yGroup.Count; j++)
                    {
                        ++flagBit;
                        results.Add(yGroup.Values[j], startNumber + flagBit);
                    }

                    // Resets the in-row counter and moves to the next thousand for the next row.
                    flagBit = 0;
                    startNumber += 1000;
                }
                #endregion
            }
            else
            {
                #region number order is 1, 2, 3, 4, 5
                long number = 0;
                for (int i = 0; i < xGroup.Count; i++)
                {
                    SortedList<double, Point> yGroup = xGroup.Values[i];
                    for (int j = 0; j < yGroup.Count; j++)
                    {
                        ++number;
                        results.Add(yGroup.Values[j], number);
                    }
                }
                #endregion
            }
            return results;
        }

        /// <summary>
        /// Group the points into rows. A point joins the first row whose average point
        /// lies at almost the same Y or nearly horizontal to it; otherwise it starts a new row.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        private static List<KeyValuePair<List<Point>, Point>> GetMatrixFromPoints(ICollection<Point> points)
        {
            List<KeyValuePair<List<Point>, Point>> matrix = new List<KeyValuePair<List<Point>, Point>>();
            // A single point becomes one row with itself as the average; the loop returns on its
            // only pass.
            if (points.Count == 1)
            {
                foreach (Point point in points)
                {
                    List<Point> singleGroup = new List<Point>(1) { point };
                    matrix.Add(new KeyValuePair<List<Point>, Point>(singleGroup, point));

                    return matrix;
                }
            }

            foreach (Point pt in points)
            {
                if (matrix.Count == 0)
                {
                    List<Point> yGroup = new List<Point>() { pt };
                    // The average is a copy, so updating it later does not move the input point.
                    matrix.Add(new KeyValuePair<List<Point>, Point>(yGroup, new Point(pt.X, pt.Y)));
                    continue;
                }

                KeyValuePair<List<Point>, Point>? equalYGroup = null;
                // Rows are tried in creation order and the first match wins, so the grouping can
                // depend on the order of the input points.
                foreach (KeyValuePair<List<Point>, Point> group in matrix)
                {
                    Point averagePoint = group.Value;
                    double deltaX = Math.Abs(averagePoint.X - pt.X);
                    double deltaY = Math.Abs(averagePoint.Y - pt.Y);
                    // A deltaY below 0.0001 covers points at the same height and is tested before
                    // the ratio. Otherwise the point must lie far more sideways than up: average
                    // (0,0) with point (12,1) gives 12 > 11.43 and joins, while point (10,1) gives
                    // 10 and starts a new row.
                    if (deltaY < 0.0001 || deltaX / deltaY > 11.43)
                    {
                        equalYGroup = group;
                        break;
                    }
                }

                if (!equalYGroup.HasValue)
                {
                    List<Point> yGroup = new List<Point>() { pt };
                    matrix.Add(new KeyValuePair<List<Point>, Point>(yGroup, new Point(pt.X, pt.Y)));
                    continue;
                }

                List<Point> rowGroup = equalYGroup.Value.Key;
                rowGroup.Add(pt);

                double averageX = 0;
                double averageY = 0;
                // The average is recomputed over all points in the row, including the new one.
                foreach (Point item in equalYGroup.Value.Key)
                {
                    averageX += item.X;
                    averageY += item.Y;
                }
                averageX /= rowGroup.Count;
                averageY /= rowGroup.Count;

                // Point must be a reference type for these assignments to compile, so the row's
                // stored average is updated in place and later points are compared against it.
                equalYGroup.Value.Value.X = averageX;
                equalYGroup.Value.Value.Y = averageY;
            }

            return matrix;
        }

        /// <summary>
        /// Number the points by their angle around the average point, from the largest angle down.
        /// Assigned points start with 1001, unassigned points with 1.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="assigned"></param>
        /// <returns></returns>
        private static Dictionary<Point, long> NumberSnappointPositionWithPoar(ICollection<Point> points, bool assigned)
        {
            Dictionary<Point, long> results = new Dictionary<Point, long>(points.Count);

            #region if count == 1, return
            // A single point gets 1001 or 1 straight away.
            if (points.Count == 1)
            {
                foreach (Point point in points)
                {
                    if (assigned)
                        results.Add(point, 1001);
                    else
                        results.Add(point, 1);
                }

                return results;
            }
            #endregion

            #region collect the average point.
            double averageX = 0;
            double averageY = 0;
            foreach (Point pt in points)
            {
                averageX += pt.X;
                averageY += pt.Y;
            }

            averageX /= points.Count;
            averageY /= points.Count;

            #endregion

            // Atan2 gives angles in (-π, π], sorted ascending here; the loop below numbers from
            // the largest angle down.
            List<Point> pointGrroups = points.OrderBy(
                pt => Math.Atan2(pt.Y - averageY, pt.X - averageX)).ToList();

            long number;
            number = (long)(assigned ? 1000 : 0);

            // Example: points (1,0), (0,1), (-1,0), (0,-1) around (0,0) have angles 0, π/2, π,
            // -π/2, and assigned numbering gives (-1,0)=1001, (0,1)=1002, (1,0)=1003, (0,-1)=1004.
            for (int i = pointGrroups.Count() - 1; i >= 0; i--)
            {
                results.Add(pointGrroups[i], ++number);
            }

            return results;
        }

        /// <summary>
        /// Whether all points lie at the same distance from their average point.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        private static bool IsPolarPattern(ICollection<Point> points)
        {
            // One point is never treated as polar, so NumberUnassignedPoint sends it to row
            // numbering, where it gets 1.
            if (points.Count == 1)
                return false;

            double averageX = 0;
            double averageY = 0;
            double minDistance;
            double maxDistance;

            #region calculate average point.

            foreach (Point pt in points)
            {
                averageX += pt.X;
                averageY += pt.Y;
            }

            averageX /= points.Count;
            averageY /= points.Count;
            Point averagePoint = new Point(averageX, averageY);
            #endregion

            minDistance = double.PositiveInfinity;
            maxDistance = double.NegativeInfinity;
            foreach (Point pt in points)
            {
                double distance = averagePoint.Distance2D(pt);
                if (distance < minDistance)
                    minDistance = distance;

                if (distance > maxDistance)
                    maxDistance = distance;
            }

            // Polar when all distances differ by less than 0.001. The four corners of a square
            // qualify; a 2 by 3 grid centred at (1,0.5) has corners about 1.118 away and middle
            // points 0.5 away, so it does not.
            return (maxDistance - minDistance) < 1e-3;
        }

        /// <summary>
        /// Number pattern is 'AA' or 'AB' or 'ABA'. int set begin with '1001'.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static Dictionary<Point, long> NumberAssignedPoint(ICollection<Point> points)
        {
            List<KeyValuePair<List<Point>, Point>> matrix = GetMatrixFromPoints(points);

            // Row numbering is used only when every row has the same number of points; empty input
            // and a single row both count as matching.
            bool isNP = true;
            long oneYGroupCount = -1;
            foreach (KeyValuePair<List<Point>, Point> keypair in matrix)
            {
                if (oneYGroupCount == -1) // first element
                {
                    oneYGroupCount = keypair.Key.Count;
                    continue;
                }

                if (oneYGroupCount != keypair.Key.Count) // break
                {
                    isNP = false;
                    break;
                }
            }

            if (isNP)
                return NumberSnappointPositionWithMatrix(matrix, true);

            // Rows of unequal length, such as 3 points then 2, fall back to angle numbering from
            // 1001.
            return NumberSnappointPositionWithPoar(points, true);
        }

        /// <summary>
        /// Start number from '1', and increment single.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static Dictionary<Point, long> NumberUnassignedPoint(ICollection<Point> points)
        {
            // Here equal distance from the centre is tested first, unlike in NumberAssignedPoint.
            // So the four corners of an axis-aligned square are numbered by angle from 1, while
            // NumberAssignedPoint numbers them as two rows from 1001.
            if (IsPolarPattern(points))
                return NumberSnappointPositionWithPoar(points, false);

            List<KeyValuePair<List<Point>, Point>> matrix = GetMatrixFromPoints(points);
            return NumberSnappointPositionWithMatrix(matrix, false);
        }
        #endregion
    }
}
