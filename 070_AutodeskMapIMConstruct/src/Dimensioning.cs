/*
 * Base for the interactive dimensioning commands. The user picks points on the map, and the picks
 * are turned into a stored dimension feature. GetHandler checks the target class and picks the
 * subclass for a type code. Subclasses then call the Select methods to fill the start point, end
 * point and offset list, and call CreateFeatures last. CreateFeatures flattens those points into
 * coordinate arrays sized to the class's dimension count. It hands them to the connection's
 * DimensioningHelper and then regenerates the child features of the new dimension. Every picked
 * point must lie within the connection's default extents.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.CommandRegistry.API;
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Construct
{
    public abstract class Dimensioning
    {
        /// <summary>
        /// Type codes stored with dimension features. GetHandler compares them case-sensitively,
        /// while CommonDimensioningHelper upper-cases its input and also accepts "A" and "O".
        /// </summary>
        public const string ALIGNED_COMPLETE = "AC";
        public const string ALIGNED_TEXT_ONLY = "AT";
        public const string ALIGNED_ABSCISSA_ONLY = "AA";
        public const string ORTHOGONAL_COMPLETE = "OC";
        public const string ORTHOGONAL_EXTENSION = "OE";

        public const string THEMA_DIMENSION_SETTINGS = "DIMENSIONING";
        public const string KEY_DIM_CONST_OFFSET_SETTINGS = "CONST_OFFSET";

        /// <summary>
        /// Result of SelectOffsetPoint: ValidSelection appends a point, Skipped means the pick fell
        /// outside the valid extents, and Aborted means the user cancelled or the map operations
        /// were disposed.
        /// </summary>
        protected enum SelectionResult
        {
            ValidSelection,
            Skipped,
            Aborted
        }

        protected readonly Document doc;
        protected readonly string dimensionType;
        protected readonly FeatureClass parentFeatureClass;
        /// <summary>
        /// Flat coordinate list with two values per offset point for 2D classes and three for other
        /// classes, for example [x1, y1, x2, y2] after two 2D picks. It is passed as is to the
        /// helper as the offset array.
        /// </summary>
        protected readonly List<double> listOfOffsets = new List<double>();
        /// <summary>
        /// Start and end are set by the Select methods or the internal properties, and are read
        /// only when CreateFeatures builds its arrays.
        /// </summary>
        private Point3D startPoint;
        private Point3D endPoint;

        public abstract void PerformDimensioning();
        public abstract void ModifyDimensioning();


        /// <summary>
        /// All three arguments are required; unlike GetHandler, this constructor does not check
        /// that the class is of type Dimension.
        /// </summary>
        protected Dimensioning([NotNull] Document doc, [NotNull] string dimType, [NotNull] FeatureClass dimensionFeatureClass)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            if (dimType == null)
            {
                throw new ArgumentNullException("dimType");
            }
            if (dimensionFeatureClass == null)
            {
                throw new ArgumentNullException("dimensionFeatureClass");
            }

            this.doc = doc;
            this.dimensionType = dimType;
            this.parentFeatureClass = dimensionFeatureClass;
        }

        /// <summary>
        /// Factory that checks its arguments and returns the subclass for a type code. The three
        /// aligned codes share one class, which receives the code so it can tell them apart.
        /// </summary>
        [NotNull]
        public static Dimensioning GetHandler([NotNull] string dimType
                                            , [NotNull] Document doc
                                            , [NotNull] FeatureClass dimensionFeatureClass)
        {
            if (dimType == null)
            {
                throw new ArgumentNullException("dimType");
            }
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            if (dimensionFeatureClass == null)
            {
                throw new ArgumentNullException("dimensionFeatureClass");
            }
            // A class of any other type is rejected here, before any handler is built.
            if (dimensionFeatureClass.Type != FeatureClassType.Dimension)
            {
                throw new ArgumentException("Feature Class must be of type FeatureClassType.Dimension", "dimensionFeatureClass");
            }

            switch (dimType)
            {
                case Dimensioning.ALIGNED_ABSCISSA_ONLY:
                case Dimensioning.ALIGNED_TEXT_ONLY:
                case Dimensioning.ALIGNED_COMPLETE:
                    return new AlignedDimensioning(doc, dimType, dimensionFeatureClass);

                case Dimensioning.ORTHOGONAL_COMPLETE:
                    return new OrthogonalDimensioning(doc, dimType, dimensionFeatureClass);

                case Dimensioning.ORTHOGONAL_EXTENSION:
                    return new OrthogonalDimensioningExtension(doc, dimType, dimensionFeatureClass);

                default:
                    // Unknown codes, and lower-case forms of known ones, end here.
                    throw new ArgumentException("Invalid value for dimensioning type: " + dimType, "dimType");
            }
        }

        internal Point3D StartPoint 
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        internal Point3D EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }

        internal void CreateFeatures(MapOperations mapOps)
        {
            if (this.parentFeatureClass == null)
            {    // CreateFeatures(...) is called before adding the dimension feature class to the database
                return;
            }

            // Arrays are sized from the class's dimension count, so a 2D class gets [x, y] and
            // other classes get three values.
            double[] startPointArray = new double[parentFeatureClass.Dimensions];
            double[] endPointArray = new double[parentFeatureClass.Dimensions];

            if (parentFeatureClass.Dimensions == 2)
            {
                startPointArray[0] = startPoint.X;
                startPointArray[1] = startPoint.Y;

                endPointArray[0] = endPoint.X;
                endPointArray[1] = endPoint.Y;
            }
            else
            {
                startPointArray[0] = startPoint.X;
                startPointArray[1] = startPoint.Y;
                // Z is always written as 0.0, whatever Z the picked point had.
                startPointArray[2] = 0.0; ;

                endPointArray[0] = endPoint.X;
                endPointArray[1] = endPoint.Y;
                endPointArray[2] = 0.0;
            }

            long fid = -1;

            DimensioningHelper helper;
            // The helper is looked up per connection. If none is registered,
            // CommonDimensioningHelper is registered as the type and the lookup is retried.
            if (false == doc.Connection.TryGetDbSpecificInstance<DimensioningHelper>(out helper))
            {
                // set the type if this is the first time we have been called
                doc.Connection.RegisterDbSpecificType<DimensioningHelper, CommonDimensioningHelper>(false);

                // try again - if we're still not set that's fine as the exception handler will catch the error and display a friendly message
                doc.Connection.TryGetDbSpecificInstance<DimensioningHelper>(out helper);
            }

            try
            {
                fid = helper.CreateFeatures(doc.Connection,
                                                        this.dimensionType,
                                                        this.parentFeatureClass.Name,
                                                        startPointArray,
                                                        endPointArray,
                                                        listOfOffsets.ToArray()
                                                       );
            }
            catch (System.Exception e)
            {
                // HandleException decides whether the error was reported to the user; only when it
                // returns false is the exception rethrown to the caller.
                if (!e.HandleException(doc, Properties.Resources.Construct))
                {
                    throw;
                }
            }

            // fid stays -1 when the helper returned -1 or an exception was handled, and then no
            // regeneration happens.
            if (fid != -1)
            {
                // This prevents the extended table from going out of date from the primary table
                RegenerateFeatures(mapOps, fid, parentFeatureClass);

            }

        }

        /// <summary>
        /// Replaces the whole offset list with a single point, unlike SelectOffsetPoint, which
        /// appends; a null point leaves the list unchanged.
        /// </summary>
        internal void SetOffsetPoint(Point3D offsetPoint)
        {
            if (offsetPoint != null)
            {
                this.listOfOffsets.Clear();

                if (this.parentFeatureClass.Dimensions == 2)
                {
                    this.listOfOffsets.Add(offsetPoint.X);
                    this.listOfOffsets.Add(offsetPoint.Y);
                }
                else
                {
                    this.listOfOffsets.Add(offsetPoint.X);
                    this.listOfOffsets.Add(offsetPoint.Y);
                    this.listOfOffsets.Add(0.0);
                }
            }
        }

        /// <summary>
        /// If false is returned, then the user hit escape. In this case, we should NOT continue to recursive 
        /// call MapOperations.Warp().
        /// </summary>
        protected bool SelectStartPoint(MapOperations mapOps)
        {
            bool cancelEvent;

            // cancelEvent reports that the user cancelled the pick; in that case, or when the map
            // operations were disposed, nothing is stored.
            Element.Point startPoint = mapOps.SelectPoint(Properties.Resources.SelectStartPoint, out cancelEvent);

            if (cancelEvent || mapOps.IsDisposed)
            {
                return false;
            }

            // A point that fails ValidateSelectedPoint also returns false and keeps the previous
            // start point, so the result alone does not separate it from a cancel.
            if (ValidateSelectedPoint(startPoint))
            {
                this.StartPoint = startPoint.Point3D;
                return true;
            }

            return false;
        }

        protected bool SelectEndPoint(MapOperations mapOps)
        {
            bool cancelEvent;
            // Same flow as SelectStartPoint: cancel, disposed map operations or an invalid point
            // return false, and EndPoint changes only on success.
            Element.Point endPoint = mapOps.SelectPoint(Properties.Resources.SelectEndPoint, out cancelEvent);
            if (cancelEvent || mapOps.IsDisposed)
            {
                return false;
            }

            if (ValidateSelectedPoint(endPoint))
            {
                this.EndPoint = endPoint.Point3D;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Appends rather than replaces, so calling it again adds a further offset. For example,
        /// two valid picks in a 2D class leave four values in listOfOffsets.
        /// </summary>
        protected SelectionResult SelectOffsetPoint(MapOperations mapOps)
        {
            bool cancelEvent;

            Element.Point offsetPoint = mapOps.SelectPoint(Properties.Resources.SelectOffsetPoint, out cancelEvent);

            if (cancelEvent || mapOps.IsDisposed)
            {
                return SelectionResult.Aborted;
            }

            if (ValidateSelectedPoint(offsetPoint))
            {
                if (this.parentFeatureClass.Dimensions == 2)
                {
                    this.listOfOffsets.Add(offsetPoint.Point3D.X);
                    this.listOfOffsets.Add(offsetPoint.Point3D.Y);
                }
                else
                {
                    this.listOfOffsets.Add(offsetPoint.Point3D.X);
                    this.listOfOffsets.Add(offsetPoint.Point3D.Y);
                    // As in CreateFeatures, the third value is 0.0 rather than the picked Z.
                    this.listOfOffsets.Add(0.0);
                }
                return SelectionResult.ValidSelection;
            }
            else
            {
                return SelectionResult.Skipped;
            }
        }

        /// <summary>
        /// Collects the FIDs of features hanging below one dimension feature and regenerates them
        /// in one call. It walks down to three levels: the dimension's child classes, then the
        /// children of line-string classes, and then the children of label classes. The dimension
        /// feature itself is not included.
        /// </summary>
        protected void RegenerateFeatures(MapOperations mapOps, long fidDimensionFeature, FeatureClass dimensionFeatureClass)
        {
            ArrayList listAL = new ArrayList();

            IList<FeatureClass> dimFcList = dimensionFeatureClass.ChildFeatureClasses;

            for (int i = 0; i < dimFcList.Count; i++)
            {
                FeatureClass dimFc = dimFcList[i];

                // Children are found by a FID_PARENT filter built as text, with the parent FID
                // inside single quotes.
                long[] fids = dimFc.GetFeatureIDs("FID_PARENT='" + fidDimensionFeature + "'");
                listAL.AddRange(fids);

                // Only line-string child classes are searched further, and within them only label
                // classes go one level deeper. Children of any other type contribute their own
                // FIDs only.
                if (dimFc.Type == FeatureClassType.LineString)
                {
                    IList<FeatureClass> labFcList = dimFc.ChildFeatureClasses;
                    foreach (FeatureClass labFc in labFcList)
                    {
                        foreach (long fidLine in fids)
                        {
                            long[] fids1 = labFc.GetFeatureIDs("FID_PARENT='" + fidLine + "'");
                            listAL.AddRange(fids1);

                            if (labFc.Type == FeatureClassType.Label)
                            {
                                IList<FeatureClass> pointFcList = labFc.ChildFeatureClasses;
                                foreach (FeatureClass pointFc in pointFcList)
                                {
                                    foreach (long fid in fids1)
                                    {
                                        long[] fids2 = pointFc.GetFeatureIDs("FID_PARENT='" + fid + "'");
                                        listAL.AddRange(fids2);
                                    }

                                }
                            }

                        }
                    }
                }


            }

            // The ArrayList holds boxed longs, so each entry is converted back to build the long[]
            // that RegenerateFeaturesByFID takes.
            long[] fidArray = new long[listAL.Count];
            for (int i = 0; i < listAL.Count; i++)
            {
                long fid = Convert.ToInt64(listAL[i]);
                fidArray[i] = fid;
            }

            mapOps.MapLogic.RegenerateFeaturesByFID(true, fidArray);
        }

        /// <summary>
        /// Rejects a pick that has no Point3D or an undefined one, and accepts only points inside
        /// the connection's default extents.
        /// </summary>
        private bool ValidateSelectedPoint(Element.Point point)
        {
            if (null == point.Point3D)
            {
                return false;
            }

            if (false == point.Point3D.IsDefined())
            {
                return false;
            }

            // Bounds are inclusive on every axis, so a point exactly on DefaultMaxX still passes.
            // Z is tested too, even though CreateFeatures later stores 0.0.
            return (point.Point3D.X <= doc.Connection.DefaultMaxX &&
                   point.Point3D.X >= doc.Connection.DefaultMinX &&
                   point.Point3D.Y <= doc.Connection.DefaultMaxY &&
                   point.Point3D.Y >= doc.Connection.DefaultMinY &&
                   point.Point3D.Z <= doc.Connection.DefaultMaxZ &&
                   point.Point3D.Z >= doc.Connection.DefaultMinZ);
        }
    }
}
