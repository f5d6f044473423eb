/*
 * Shared static helpers for the map layer collect the selected link features as connection/fid/tid
 * records, turn fid/tid sets into per-class SQL "fid in (...)" filters, reverse line geometries,
 * build label selection providers and turn exceptions into user messages. Selection data flows
 * from the map interface into ConnFidTidArray or FidTidArray, which are sorted by connection or by
 * TID so that entries of one connection or class sit next to each other. ReverseFeatures picks a
 * direct run, a web ProgressBarTask or a desktop StatusForm, and every path calls
 * BackgroundReverse and then restores map regeneration in a finally block. Errors raised while
 * reversing go to HandleFeatureClassGeneric, which returns false for exceptions it does not
 * recognize so that callers rethrow them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interaction;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Holds only static members and nested helper types, so no instance state exists apart from
    /// the static regex and the shared error form declared near the end.
    /// </summary>
    internal class MapCommon
    {
        #region Constants

        /// <summary>
        /// Threshold of features (default 10) to use for when to present the progress bar. To override this
        /// setting, specify this value when calling <see cref="ReverseFeatures(Autodesk.Map.IM.Forms.Application, MapLogic, System.Collections.Generic.List{Autodesk.Map.IM.Data.Feature}, long)"/> 
        /// method.
        /// </summary>
        internal const long DefaultProgressBarThreshold = 10L;

        /// <summary>
        /// Default maximum <see cref="System.Windows.Forms.ProgressBar"/> update interval (20)
        /// used when presenting the progress bar during background processing.
        /// </summary>
        internal const long DefaultMaxStepping = 20L;

        // Oracle error numbers.
        internal const int ORA_13035_INVALID_ARCS = 13035;
        /// <summary>
        /// ORA_13035 and ORA_13050 are compared against the numbers GetOracleErrors extracts from
        /// an Oracle message text in GetSpatialErrorMessage.
        /// </summary>
        internal const int ORA_13050_UNABLE_CONSTRUCT_SPATIAL_OBJECT = 13050;
        /// <summary>
        /// ORA_1400 is not parsed numerically; HandleFeatureClassGeneric searches for its decimal
        /// text inside the inner exception message of an UnspecificDbException.
        /// </summary>
        internal const int ORA_1400_CANNOT_INSERT_NULL = 1400;

        #endregion

        /// <summary>
        /// Retrieves the linked features of the map as connection-fid-tid triples sorted by connection.
        /// </summary>
        internal static MapPromptConnFidTidArrayResult GetLinkInfoSorted(MapInterface mapInterface, string prompt, bool implied)
        {
            // SetFocus is called only when the interface reports support for it, so interfaces
            // lacking that member are never called for it.
            if (mapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus))
            {
                mapInterface.SetFocus();
            }

            int[] connections;
            long[] fids;
            long[] tids;

            Autodesk.Map.IM.Map.PromptResults.MapPromptStatus status;

            // When implied is false the user is prompted with the given text; when true the
            // current selection is taken through GetLinkeInfoImplied and the prompt is ignored.
            if (!implied)
            {
                status = mapInterface.GetLinkInfo(prompt, out connections, out fids, out tids);
            }
            else
            {
                status = mapInterface.GetLinkeInfoImplied(out connections, out fids, out tids);
            }

            // A non-OK status or any missing array yields a result that carries that status and
            // null Features, so callers must check Features as well as the status.
            if (status != Autodesk.Map.IM.Map.PromptResults.MapPromptStatus.OK || connections == null || fids == null || tids == null)
            {
                return new MapPromptConnFidTidArrayResult(status, null);
            }

            int itemCount = fids.Length;

            // The three arrays are parallel, so index i of each describes the same feature; any
            // length mismatch aborts with an exception instead of pairing wrong values.
            if (tids.Length != itemCount || connections.Length != itemCount)
            {
                throw new ApplicationException("GetLinkInfo(): Number of FIDs does not equal the number of TIDs");
            }

            // An OK status with zero items returns null itself rather than a result object, so
            // callers need a null check on the returned value too.
            if (itemCount < 1) { return null; }

            ConnFidTidArray cta = new ConnFidTidArray();

            int idLen = fids.Length;
            int length = idLen;

            if (idLen != tids.Length || length != connections.Length)
            {
                throw new MapException("Arrays not of equal size.");
            }

            // make sure method is avail
            if (!mapInterface.IsImplemented(MapInterface.ImplementedMask.GetConnectionHandle))
            {
                // The support check comes before any triple is built, so a failing interface
                // throws without returning partial data.
                throw new MapException("MapInterface does not implement the necessary GetConnectionHandle member");
            }

            // Create connection fid tid triple and
            // if some connection has already been closed do not add it to
            // the result.
            for (int i = 0; i < length; i++)
            {
                int conn = connections[i];
                // Only add entity if its connection has 
                // not been closed: This may happen if you
                // run the same application more than once
                // simultaniously in different processes or
                // threads of the same process.
                if (conn != -1)
                {
                    // A handle that no longer resolves to a TBConnection is skipped silently, and
                    // so is the feature at that index.
                    Autodesk.Map.IM.Data.TBConnection lConn = mapInterface.GetTBConnection(conn);
                    if (lConn != null)
                    {
                        long fid = fids[i];
                        long tid = tids[i];
                        // A TID that is not among the connection's feature classes returns null
                        // and the feature is dropped from the result.
                        Autodesk.Map.IM.Data.FeatureClass fClass = lConn.FeatureClasses[tid];
                        if (fClass != null)
                        {
                            Autodesk.Map.IM.Data.FeatureClass viewSourceClass;
                            // When the class is a view, the TID is replaced by the source class
                            // behind it, so later grouping by TID works on the real class; for
                            // example a feature picked through a view class 50 whose source class
                            // has ID 12 is stored as (conn, fid, 12).
                            if (ViewSupport.GetFeatureClassFromView(fClass, fid, out viewSourceClass))
                            {
                                tid = viewSourceClass.ID;
                            }

                            cta.Add(new ConnFidTid(conn, fid, tid));
                        }
                    }
                }
            }

            // The comparer looks only at the connection handle, so triples of one connection
            // become adjacent; ArrayList.Sort is not stable, so the order within one connection is
            // not kept.
            cta.Sort();

            return new MapPromptConnFidTidArrayResult(Autodesk.Map.IM.Map.PromptResults.MapPromptStatus.OK, cta);
        }

        /// <summary>
        /// Replaces all labels in <paramref name="fta"/> with their parent objects
        /// </summary>
        /// <param name="tbc">The connection holding the features for which we want to replace the labels</param>
        /// <param name="fta">The array holding the features identifiers</param>
        /// <returns>An array where all the labels have been replaced with their parent objects</returns>
        internal static FidTidArray ReplaceLabelsWithParents(Autodesk.Map.IM.Data.TBConnection tbc, FidTidArray fta)
        {
            var dimFidTidArrayLength = fta.Count;

            // An empty array is returned as the same instance without sorting.
            if (dimFidTidArrayLength < 1) { return fta; }

            // Make sure the arrays are sorted by TID
            fta.Sort(false);

            long[] dimFids;
            long[] dimTids;

            // Make local arrays to avoid having to call fta.GetIDsAndTIDs() every time we want to check a FID or TID.
            fta.GetFidsAndTids(out dimFids, out dimTids);

            // The outer loop handles one TID run per pass: the class is looked up once for the run
            // and the inner loop advances i over every entry with that TID.
            int i = 0;
            bool bChanged = false;

            while (i < dimFidTidArrayLength)
            {
                long dimTID = dimTids[i];
                Autodesk.Map.IM.Data.FeatureClass fc = tbc.FeatureClasses.Get(dimTID);
                // Only label classes are replaced; setting fc to null makes the inner loop just
                // step i over the run and leave those entries untouched.
                if (fc.Type != Autodesk.Map.IM.Data.FeatureClassType.Label)
                {
                    fc = null;
                }

                while (i < dimFidTidArrayLength && dimTID == dimTids[i])
                {
                    if (fc != null)
                    {
                        // A label whose feature cannot be read keeps its own fid and tid in the
                        // arrays.
                        Autodesk.Map.IM.Data.Feature f = fc.GetFeature(dimFids[i], false, false);
                        if (f != null)
                        {
                            foreach (Autodesk.Map.IM.Data.Relation rel in
                                // Only look at relations where the label is the child class
                                        tbc.Relations[f.FeatureClass.Name, false, true])
                            {
                                // Check if this relation has a parent and the parent's parent class is the same as the current feature's parent's class
                                if (rel.ParentFeatureClass != null && f.FeatureClass.ParentFeatureClass != null && rel.ParentFeatureClass.ID == f.FeatureClass.ParentFeatureClass.ID)
                                {
                                    // Replace label with actual object
                                    long fidOfParent = f.Attributes.Get(rel.ChildColumnName).ValueLong;
                                    // The parent FID is read from the label's attribute named by
                                    // the relation's child column, and the parent TID comes from
                                    // the relation's parent class.
                                    long tidOfParent = rel.ParentFeatureClass.ID;
                                    // The local arrays are edited in place; once a tid changes the
                                    // arrays are no longer grouped by TID, which is why a new
                                    // FidTidArray is built from them afterwards.
                                    dimFids[i] = fidOfParent;
                                    dimTids[i] = tidOfParent;
                                    bChanged = true;
                                    // Only the first matching relation is applied to a label, so a
                                    // label is replaced at most once.
                                    break;
                                }
                            }
                        }
                    }
                    i++;
                }
            }

            // Create new Fid Tid arrays sorted by TIDs
            if (bChanged)
            {
                // Without any replacement the original (now sorted) instance is returned, so
                // callers cannot assume they received a new array; for example labels 7 and 8
                // pointing at parent fids 100 and 101 of class 10 come back as (100,10) and
                // (101,10) in a new array.
                fta = new FidTidArray(dimFids, dimTids);
            }

            return fta;
        }

        /// <summary>
        /// Help structure aimed to keep the necessary information to extend
        /// the Data.Provider.FilterOption.
        /// </summary>
        internal class TidFilterPair
        {
            /// <summary>
            /// TID of one feature class plus the SQL predicate text built by GetFilters for that
            /// class, for example "fid in (4,9,15)".
            /// </summary>
            internal long TID;
            internal string filter;

            internal TidFilterPair(long TID, string filter)
            {
                this.TID = TID;
                this.filter = filter;
            }
        }

        /// <summary>
        /// A null or empty list returns null; otherwise each feature's FID and class ID are copied
        /// into a FidTidArray and the array overload builds the filters.
        /// </summary>
        internal static TidFilterPair[] GetFilters(FeatureList features)
        {
            if (features == null) { return null;  }
            int count = features.Count;
            if (count < 1) { return null;  }

            FidTidArray tmp = new FidTidArray(count);
            for (int i = 0; i < count; i++)
            {
                Feature f = features[i];
                tmp.Add(new FidTidPair(f.FID, f.FeatureClass.ID));
            }

            return GetFilters(tmp);
        }

        /// <summary>
        /// Produces one TidFilterPair per TID, listing that class's FIDs in chunks of at most 1000
        /// joined by "or", for example 2500 fids give "fid in (1000 fids) or fid in (1000 fids) or
        /// fid in (500 fids)". A null or empty array returns null.
        /// </summary>
        internal static TidFilterPair[] GetFilters(FidTidArray sort)
        {
            if (sort == null)   { return null;  }
            
            // The passed array is sorted in place, so the caller's array changes; the run scan
            // below needs all pairs of one TID to be adjacent.
            sort.Sort(false);
            FidTidPair[] pairs = sort.ToArray();
            
            int idx = 0;
            int startIdx = 0;
            int len = pairs.Length;
            if (len < 1)    { return null; }
            
            long currentTID = pairs[idx].TID;
            char[] trimChars = new char[]{ ',' };
            System.Collections.ArrayList al = new System.Collections.ArrayList();

            while (idx < len)
            {
                // Moves idx past the current TID run, so pairs startIdx through idx - 1 belong to
                // currentTID.
                while (idx < len && pairs[idx].TID == currentTID)
                {
                    idx++;
                }

                int featureCount = (idx - startIdx);
                if (featureCount > 0)
                {
                    // Big sets?
                    int n = featureCount / 1000;
                    // left overs?
                    if (featureCount % 1000 > 0) { ++n; }
                    // n counts chunks rounded up, so 2500 fids give 2 full chunks plus 1 for the
                    // 500 left over; ip is the next pair to write and iat marks where the current
                    // chunk began.
                    int ip = startIdx;
                    int iat = ip;
                    System.Text.StringBuilder sb = new System.Text.StringBuilder("fid in ");
                    for (int ii = 0; ii < n; ii++)
                    {
                        System.Text.StringBuilder tmp = new System.Text.StringBuilder();
                        if (ii > 0) { tmp.Append(" or fid in "); }
                        tmp.Append("(");
                        // Stops at the end of the run or once the current chunk holds 1000 fids,
                        // since ip - iat counts what the chunk already contains.
                        while ((ip - startIdx) < featureCount && (ip - iat) < 1000)
                        {
                            // Each FID is written followed by a comma, and the trailing comma is
                            // trimmed afterwards, giving "(4,9,15)" rather than "(4,9,15,)".
                            tmp.AppendFormat("{0:g}{1}", pairs[ip++].FID, ',');
                        }
                        sb.Append(tmp.ToString().TrimEnd(trimChars));
                        sb.Append(")");
                        iat = ip;
                    }

                    TidFilterPair tf;
                    tf = new TidFilterPair(currentTID, sb.ToString());

                    al.Add(tf);
                }

                // Starts the next run at idx; when idx has reached len the outer loop ends.
                if (idx < len) {  startIdx = idx; currentTID = pairs[idx].TID; }
            }

            TidFilterPair[] filters;
            // An empty result is reported as null, never as an empty array.
            if (al.Count < 1)
            {
                filters = null;
            }
            else
            {
                filters = (TidFilterPair[]) al.ToArray(typeof(TidFilterPair));
            }

            return filters;
        }

        /// <summary>
        /// Plain record of connection handle, feature ID and feature class ID, with fields set once
        /// by the constructor.
        /// </summary>
        internal class ConnFidTid
        {
            internal int conn;
            internal long fid;
            internal long tid;

            internal ConnFidTid(int conn, long fid, long tid)
            {
                this.conn = conn;
                this.fid = fid;
                this.tid = tid;
            }
        }

        /// <summary>
        /// Wraps an ArrayList of ConnFidTid and acts as its own IComparer, ordering by connection
        /// handle so that Sort groups the triples of each connection.
        /// </summary>
        internal class ConnFidTidArray :
            IComparer
        {
            private readonly ArrayList _arr;

            /// <summary>
            /// Builds from parallel arrays whose lengths must match, otherwise ArgumentException;
            /// entries with a negative connection handle are skipped.
            /// </summary>
            internal ConnFidTidArray(int[] connArr, long[] fidArr, long[] tidArr)
                : this()
            {
                int fidLen = fidArr.Length;
                int length = fidLen;

                if (fidLen != tidArr.Length || length != connArr.Length)
                {
                    throw new ArgumentException("Arrays not of equal size.");
                }

                for (int i = 0; i < length; i++)
                {
                    int conn = connArr[i];
                    if (conn > -1)
                    {
                        _arr.Add(new MapCommon.ConnFidTid(conn, fidArr[i], tidArr[i]));
                    }
                }
            }

            internal ConnFidTidArray()
            {
                _arr = new ArrayList();
            }

            internal void Add(MapCommon.ConnFidTid connFidTid)
            {
                _arr.Add(connFidTid);
            }

            internal void Sort()
            {
                _arr.Sort(this);
            }

            /// <summary>
            /// Linear scan that copies every fid/tid of the given handle in stored order; an
            /// unknown handle yields an empty FidTidArray, not null.
            /// </summary>
            internal FidTidArray GetFidTid4Conn(int connectionHandle)
            {
                FidTidArray fta = new FidTidArray();
                for (int i = 0, n = _arr.Count; i < n; i++)
                {
                    ConnFidTid cft = (MapCommon.ConnFidTid)_arr[i];

                    if (cft.conn == connectionHandle)
                    {
                        fta.Add(new FidTidPair(cft.fid, cft.tid));
                    }
                }
                return fta;
            }

            #region IComparer Members

            /// <summary>
            /// Two nulls are equal, a null sorts before any triple, and a non-null argument of
            /// another type throws; otherwise only conn is compared, so triples with the same
            /// handle compare equal whatever their fid or tid.
            /// </summary>
            public int Compare(object x, object y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                ConnFidTid cftx = x as ConnFidTid;
                ConnFidTid cfty = y as ConnFidTid;

                if (x != null && cftx == null)
                {
                    throw new ArgumentException("parameter is not null and not of the ConnFidTid type", "x");
                }

                if (y != null && cfty == null)
                {
                    throw new ArgumentException("parameter is not null and not of the ConnFidTid type", "y");
                }

                if (x == null) { return -1; }
                if (y == null) { return 1; }
                return cftx.conn.CompareTo(cfty.conn);
            }

            #endregion
        }

        // Simple structure allowing for a WorkingResult with connection-fid-tid triple features
        // as active (feature) results. We make this construct to avoid excessive parsing of features
        // later on.
        internal class MapPromptConnFidTidArrayResult :
            Autodesk.Map.IM.Map.PromptResults.MapPromptResult
        {
            /// <summary>
            /// Null when the status is not OK, as built by GetLinkInfoSorted.
            /// </summary>
            private MapCommon.ConnFidTidArray features;

            internal MapPromptConnFidTidArrayResult(Autodesk.Map.IM.Map.PromptResults.MapPromptStatus status, MapCommon.ConnFidTidArray features) :
                base(status)
            {
                this.features = features;
            }

            public MapCommon.ConnFidTidArray Features
            {
                get { return features; }
                set { features = value; }
            }
        }

        /// <summary>
        /// For each TID returned by GetTids, opens the document's dialog for that class with all of
        /// the array's fids of that TID; a null array does nothing.
        /// </summary>
        internal static void ShowInfoForDoc(Autodesk.Map.IM.Forms.Document doc, Autodesk.Map.IM.Data.FidTidArray fta, bool useBypassHandler)
        {
            if (fta != null)
            {
                long[] tids;

                fta.GetTids(out tids);

                if (tids != null)
                {
                    foreach (long tid in tids)
                    {
                        Autodesk.Map.IM.Data.FeatureClass fc = doc.Connection.FeatureClasses[tid];

                        // May return null if the feature class is not
                        // included in the connection filter.
                        if (fc != null)
                        {
                            // Classes without a dialog in the document are skipped without a
                            // message.
                            Autodesk.Map.IM.Forms.Dialog dialog = doc.Dialogs.Item(fc);

                            if (dialog != null)
                            {
                                long[] fids;

                                fta.GetFidsOfTid(tid, out fids);
                                if (fids != null)
                                {
                                    // The dialog is opened by class name and fid list, with
                                    // useBypassHandler passed on unchanged.
                                    doc.OpenDialog(fc.Name, fids, useBypassHandler);
                                }

                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Only dimension and line class types are candidates for reversing; all other
        /// types return false.
        /// </summary>
        internal static bool NativeFeatureClassAllowsReverse(Autodesk.Map.IM.Data.FeatureClassType featureClassType)
        {
            // Only the enum value is checked; RuntimeReversibleVerification does the per-class
            // data and rights checks.
            return Autodesk.Map.IM.Data.FeatureClassType.Dimension == featureClassType
                   || Autodesk.Map.IM.Data.FeatureClassType.LineString == featureClassType;
        }

        /// <summary>
        /// Runtime determination of whatever the specified data allows for reverse, taking in consideration
        /// some items which are known to be impossible to reverse.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="application"></param>
        /// <returns></returns>
        internal static bool RuntimeReversibleVerification(Autodesk.Map.IM.Data.FeatureClass featureClass, Autodesk.Map.IM.Forms.Application application)
        {
            // The checks run in order and the first failure returns false; only the job check and
            // the privilege check show a message, while the intersection and dimension checks fail
            // silently.
            if (!featureClass.ModifiableInSelectedJob)
            {
                // The class caption is placed into the resource text so the user sees which class
                // is not editable in the selected job.
                string message = string.Format(
                                                 Resources.MsgNotEditableInSelectedJob,
                                                 featureClass.Caption);
                application.MessageBox(message, ProductInfo.CurrentProductName);
                return false;
            }

            string errorReason;
            // Check for Read and Update rights, this is the _minimum_ before any changes
            // can be done to any of the relevant data.
            if (!featureClass.IsDatabaseOperationAllowed(
                new Data.Provider.PrivilegeType[]
                            {
                                Data.Provider.PrivilegeType.Select,
                                Data.Provider.PrivilegeType.Update
                            }, out errorReason))
            {
                // errorReason comes from IsDatabaseOperationAllowed and is shown as is.
                application.MessageBox(errorReason, ProductInfo.CurrentProductName);
                return false;
            }

            // Check if the Feature Class is maintained by system tools, can then not be edited manually
            if (MapLogicImpl.IsIntersectionFeature(featureClass, application))
            {
                return false;
            }

            // Dimension Help Line Rules: We can Stretch, Disconnect and Reverse
            // Dimension Line: We can only Move and Reverse, and Stretch but Dimension Help-Lines
            // should be stretched instead. Reverse of Dimension is not allowed
            // Dimension Text: We can Stretch. Nothing else. Stretch will have only an impact
            // on the Text Position attribute.
            if (MapLogicImpl.IsDimensionFeature(featureClass, application))
            {
                // Dimension classes are rejected here although NativeFeatureClassAllowsReverse
                // accepts the Dimension type, so a class has to pass both checks to be reversed.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the specified geometry, reverses the resulting geometry and returns it.
        /// If the geometry is either null or not a type which can be reversed, a null reference is returned.
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        internal static Autodesk.Map.IM.Graphic.Geometry ReverseGeometry(Autodesk.Map.IM.Graphic.Geometry geometry)
        {
            // Types are matched exactly with GetType, so subclasses of LineString or
            // MultiLineString are not reversed and give null.
            Autodesk.Map.IM.Graphic.Geometry retVal = null;
            if (geometry != null)
            {
                Type geomType = geometry.GetType();
                if (typeof(Autodesk.Map.IM.Graphic.LineString) == geomType)
                {
                    // The copy constructor leaves the input untouched, so Reverse affects only the
                    // copy handed back.
                    Autodesk.Map.IM.Graphic.LineString tmpLine = new Autodesk.Map.IM.Graphic.LineString((Autodesk.Map.IM.Graphic.LineString)geometry);
                    tmpLine.Reverse();
                    retVal = tmpLine;
                }
                else if (typeof(Autodesk.Map.IM.Graphic.MultiLineString) == geomType)
                {
                    // An empty MultiLineString yields null, the same as an unsupported type.
                    if (((Autodesk.Map.IM.Graphic.MultiLineString)geometry).Count > 0)
                    {
                        Autodesk.Map.IM.Graphic.LineString lineString;
                        Autodesk.Map.IM.Graphic.MultiLineString tmpLine = new Autodesk.Map.IM.Graphic.MultiLineString();
                        foreach (Autodesk.Map.IM.Graphic.LineString line in ((Autodesk.Map.IM.Graphic.MultiLineString)geometry))
                        {
                            // Each part is copied and reversed but the parts keep their order;
                            // parts A(1 to 2) and B(3 to 4) become A(2 to 1) and B(4 to 3), not B
                            // before A.
                            lineString = new Autodesk.Map.IM.Graphic.LineString(line);
                            lineString.Reverse();
                            tmpLine.Add(lineString);
                        }
                        retVal = tmpLine;
                    }
                }
            }
            return retVal;
        }

        // Used for callback from the background task.
        private delegate void GeometryReversed(Autodesk.Map.IM.Data.Feature feature, Autodesk.Map.IM.Graphic.Geometry oldGeometry);

        /// <summary>
        /// The default is <see cref="System.Windows.Forms.ProgressBar"/> shown if there are 10 or more features to modify.
        /// </summary>
        internal static void ReverseFeatures(Autodesk.Map.IM.Forms.Application application, MapLogic activeMapLogic, List<Autodesk.Map.IM.Data.Feature> toReverse)
        {
            // Uses DefaultProgressBarThreshold, so 10 or more features get a progress display.
            ReverseFeatures(application, activeMapLogic, toReverse, DefaultProgressBarThreshold);
        }

        /// <summary>
        /// Reverses and saves each feature's geometry with auto regeneration off, then regenerates
        /// once from the modification log and reports how many geometries were reversed. Fewer
        /// features than the threshold run on the calling thread; otherwise the web product uses a
        /// ProgressBarTask and the desktop a modal StatusForm, both with a cancel button.
        /// </summary>
        internal static void ReverseFeatures(Autodesk.Map.IM.Forms.Application application, MapLogic activeMapLogic, List<Autodesk.Map.IM.Data.Feature> toReverse, long statusFormThreshold)
        {
            // A zero or negative threshold falls back to DefaultProgressBarThreshold.
            if (statusFormThreshold <= 0L)
            {
                statusFormThreshold = DefaultProgressBarThreshold;
            }

            long reversedGeometries = 0L;
            // The callback only counts; reversedGeometries is captured by the anonymous method, so
            // the count written at the end includes work done inside the background job.
            GeometryReversed geometryReversedCallback =
                delegate(Autodesk.Map.IM.Data.Feature feature, Autodesk.Map.IM.Graphic.Geometry oldGeometry)
                    {
                        ++reversedGeometries;
                    };

            int count = toReverse.Count;

            // An empty list returns before AutoRegenerate is touched, so no regeneration or
            // message happens.
            if (count == 0)
            {
                return;
            }

            // Regeneration is suspended so that each UpdateFeature does not redraw; every finally
            // block turns it on, regenerates once and then restores the original setting.
            bool initialAutoRegenerate = activeMapLogic.AutoRegenerate;
            if (initialAutoRegenerate)
            {
                activeMapLogic.AutoRegenerate = false;
            }

            // With the default threshold, 9 features run directly here and 10 or more use a
            // progress display.
            if (count < statusFormThreshold)
            {
                try
                {
                    // Just do the operation without waiting for anything else.
                    BackgroundReverse(null, new object[] { toReverse, geometryReversedCallback });
                }
                catch (BackgroundTaskInterruptedException<long> i)
                {
                    // Parameters hold the class ID and FID as thrown by BackgroundReverse; only
                    // the FID goes into the message, together with the first feature's class
                    // caption, the same class BackgroundReverse uses.
                    long ctrl = i.Parameters[0];
                    long fid = i.Parameters[1];
                    Data.FeatureClass fc = toReverse[0].FeatureClass;
                    string message;
                    if (string.IsNullOrEmpty(i.ErrorMessage))
                    {
                        message = string.Format(Resources.MsgNotReversed, fid,
                                                 fc.Caption);
                    }
                    else
                    {
                        message = string.Format(Resources.MsgNotReversedMessage, fid,
                                                 fc.Caption, i.ErrorMessage);
                    }
                    application.MessageBox(message, ProductInfo.CurrentProductName);
                }
                catch (System.Exception e)
                {
                    // Exceptions HandleFeatureClassGeneric does not recognize are rethrown, and
                    // the finally block still restores regeneration.
                    if (!HandleFeatureClassGeneric(application, e, toReverse[0].FeatureClass, long.MinValue, null))
                    {
                        throw;
                    }
                }
                finally
                {
                    // AutoRegenerate is set true before RegenenerateFromModificationLog and reset
                    // afterwards; the message reports the callback count, which is lower than the
                    // list size when cancel or an error stopped the loop.
                    activeMapLogic.AutoRegenerate = true;
                    activeMapLogic.RegenenerateFromModificationLog();
                    activeMapLogic.AutoRegenerate = initialAutoRegenerate;
                    activeMapLogic.WriteMessage(string.Format(Resources.msgFeaturesReversed, reversedGeometries));
                }
            }
            else
            {
                if (Product.Web == ProductInfo.CurrentlyRunning)
                {
                    // The reversal and its cleanup run inside the Execute handler, so Done and the
                    // regeneration restore happen in that handler rather than after Run.
                    ProgressBarTask webIntersectProgressBar = new ProgressBarTask();
                    webIntersectProgressBar.Execute +=
                        delegate(object sender, EventArgs e)
                            {
                                try
                                {
                                    BackgroundReverse(webIntersectProgressBar, new object[] { toReverse, geometryReversedCallback });
                                }
                                catch (BackgroundTaskInterruptedException<long> i)
                                {
                                    long ctrl = i.Parameters[0];
                                    long fid = i.Parameters[1];
                                    Data.FeatureClass fc = toReverse[0].FeatureClass;
                                    string message;
                                    if (string.IsNullOrEmpty(i.ErrorMessage))
                                    {
                                        message = string.Format(Resources.MsgNotReversed, fid, fc.Caption);
                                    }
                                    else
                                    {
                                        message = string.Format(Resources.MsgNotReversedMessage, fid, fc.Caption,
                                                                 i.ErrorMessage);
                                    }
                                    application.MessageBox(message, ProductInfo.CurrentProductName);
                                }
                                catch (System.Exception exc)
                                {
                                    if (!HandleFeatureClassGeneric(application, exc, toReverse[0].FeatureClass, long.MinValue, null))
                                    {
                                        throw;
                                    }
                                }
                                finally
                                {
                                    webIntersectProgressBar.Done();
                                    activeMapLogic.AutoRegenerate = true;
                                    activeMapLogic.RegenenerateFromModificationLog();
                                    activeMapLogic.AutoRegenerate = initialAutoRegenerate;
                                    activeMapLogic.WriteMessage(string.Format(Resources.msgFeaturesReversed, reversedGeometries));
                                }
                            };

                    // Max equals the feature count, matching the zero-based index
                    // BackgroundReverse writes to Value.
                    webIntersectProgressBar.Value = 0L;
                    webIntersectProgressBar.Max = count;
                    webIntersectProgressBar.ShowCancelButton = true;
                    webIntersectProgressBar.Status = Resources.sReversingGeometries;
                    webIntersectProgressBar.UpdateInterval = 2; // update every 2% of the progress
                    webIntersectProgressBar.Run();
                }
                else
                {
                    // Use multithreaded StatusForm
                    BackgroundJob<object> backgroundJob = BackgroundReverse;

                    // The StatusForm runs BackgroundReverse with the parameters given through
                    // SetParameters, and the using block disposes the form once the dialog ends.
                    using (StatusForm<object> localWorkingForm = new StatusForm<object>(backgroundJob))
                    {
                        // Determine the optimum progress bar update interval.
                        // We do not want to communicate with the display thread more often than absolutely necessary
                        // just to keep things fairly smooth.
                        int statusUpdateInterval = count / 10;
                        // The interval is a tenth of the count, replaced by 20 when zero or above
                        // 20: 50 features give 5, 150 give 15, 500 give 50 which becomes 20.
                        if (statusUpdateInterval <= 0 ||
                            statusUpdateInterval > DefaultMaxStepping)
                        {
                            statusUpdateInterval = (int)DefaultMaxStepping;
                        }

                        localWorkingForm.Type = Forms.Desktop.ProgressBarType.ProgressBar;
                        localWorkingForm.Minimum = 0;
                        localWorkingForm.Maximum = count;
                        localWorkingForm.UpdateInterval = statusUpdateInterval;
                        localWorkingForm.CancelButtonVisible = true;
                        localWorkingForm.CancelButtonEnabled = true;
                        localWorkingForm.Status = Resources.sReversingGeometries;

                        // The same two-element array as the other paths: the feature list and the
                        // counting callback.
                        localWorkingForm.SetParameters(new object[] { toReverse, geometryReversedCallback });

                        try
                        {
                            // Exceptions from the job arrive wrapped in StatusFormException; the
                            // inner exception decides between the per-feature message and the
                            // generic handler.
                            localWorkingForm.ShowDialog();
                        }
                        catch (Autodesk.Map.IM.Forms.Desktop.StatusFormException cvxEx)
                        {
                            // Unboxing
                            BackgroundTaskInterruptedException<long> i =
                                cvxEx.InnerException as BackgroundTaskInterruptedException<long>;

                            if (i != null)
                            {
                                long ctrl = i.Parameters[0];
                                long fid = i.Parameters[1];
                                Data.FeatureClass fc = toReverse[0].FeatureClass;
                                string message;
                                if (string.IsNullOrEmpty(i.ErrorMessage))
                                {
                                    message = string.Format(Resources.MsgNotReversed, fid, fc.Caption);
                                }
                                else
                                {
                                    message = string.Format(Resources.MsgNotReversedMessage, fid, fc.Caption,
                                                             i.ErrorMessage);
                                }
                                application.MessageBox(message, ProductInfo.CurrentProductName);
                            }
                            else
                            {
                                if (!HandleFeatureClassGeneric(application, cvxEx.InnerException, toReverse[0].FeatureClass, long.MinValue, null))
                                {
                                    // The rethrow passes on the StatusFormException wrapper, not
                                    // its inner exception.
                                    throw;
                                }
                            }
                        }
                        finally
                        {
                            activeMapLogic.AutoRegenerate = true;
                            activeMapLogic.RegenenerateFromModificationLog();
                            activeMapLogic.AutoRegenerate = initialAutoRegenerate;
                            activeMapLogic.WriteMessage(string.Format(Resources.msgFeaturesReversed, reversedGeometries));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Worker for all three paths: parameters[0] must be a List of features and parameters[1]
        /// an optional GeometryReversed callback. Features are reversed and saved in list order; a
        /// failure throws BackgroundTaskInterruptedException with class ID and FID, and features
        /// updated before it stay updated.
        /// </summary>
        private static void BackgroundReverse(Data.Util.IStatusDisplay progressForm, object[] parameters)
        {
            GeometryReversed geomReversed = null;
            bool hasGeomReversedSupport = false;
            
            // The first element holds the features to reverse, the optional second element
            // is the callback invoked for each reversed geometry.
            List<Data.Feature> toReverse;
            int len;
            // A null array, an empty array or a first element of another type throws
            // ArgumentException before any feature is touched.
            if (parameters == null ||
                (len = parameters.Length) == 0 ||
                (toReverse = parameters[0] as List<Data.Feature>) == null)
            {
                throw new ArgumentException("The parameter passed has to be an array of with a minimum length of 1 where the first element is of type List<Feature>", "parameters");
            }

            // progressForm is null on the direct path, so cancel and progress are only checked
            // when a display exists.
            bool progressBarVisible = (progressForm != null);

            if (len > 1)
            {
                // A second element of another type is ignored, since the as-cast yields null, and
                // no error is raised.
                geomReversed = parameters[1] as GeometryReversed;

                hasGeomReversedSupport = geomReversed != null;
            }

            int count = toReverse.Count;

            if (count > 0)
            {
                // Reverse the amount of features, not the nodes - i.e. exactly what is present
                Data.FeatureClass fc = toReverse[0].FeatureClass;
                // The class and its type come from the first feature and are used for every
                // feature, including UpdateFeature, so the list is meant to hold features of one
                // class.
                bool fcIsLineFC = (Data.FeatureClassType.LineString == fc.Type);

                for (int i = 0; i < count; i++)
                {
                    Data.Feature f = toReverse[i];

                    // Allow for Cancel without breaking any _logical_ records.
                    if (progressBarVisible && progressForm.CancelRequested)
                    {
                        // Cancel is checked before each feature, so the feature in progress always
                        // finishes and the remaining ones are left unchanged.
                        break;
                    }

                    Graphic.Geometry oldGeometry = f.Geometry;
                    // Features without geometry are skipped and are not counted.
                    if (oldGeometry != null)
                    {
                        // Multi line geometries are not supported in line feature classes.
                        if ((oldGeometry is Graphic.MultiLineString) && fcIsLineFC)
                        {
                            // In a line class a MultiLineString stops the whole run with a
                            // specific message, while earlier features stay reversed.
                            throw new BackgroundTaskInterruptedException<long>(new long[] { f.FeatureClass.ID, f.FID }, Resources.error_MultiLinesInLineFeatureClassNotSupported);
                        }

                        // Use the helper method to reverse a copy of the geometry.
                        Graphic.Geometry tmpGeometry = ReverseGeometry(oldGeometry);

                        // A null from ReverseGeometry, for an unsupported type or an empty multi
                        // line, skips the feature without an error.
                        if (tmpGeometry != null)
                        {
                            f.Geometry = tmpGeometry;
                            // UpdateFeature receives f by ref; a false result stops the run with
                            // no error text, so the caller shows MsgNotReversed.
                            if (!fc.UpdateFeature(ref f, false))
                            {
                                throw new BackgroundTaskInterruptedException<long>(new long[] { f.FeatureClass.ID, f.FID });
                            }

                            if (hasGeomReversedSupport)
                            {
                                geomReversed(f, oldGeometry);
                            }

                            if (progressBarVisible)
                            {
                                // Value is the zero-based index, so the last feature sets count -
                                // 1.
                                progressForm.Value = i;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The callback may swap the feature for another one; a null callback or a null result
        /// keeps the original. The provider holds just that one feature with count 1.
        /// </summary>
        internal static IDynamicSelectionProvider CreateLabelSelectionProvider(Data.Feature feature, ValidateLabelFeature labelFeatureCallback)
        {
            Data.Feature newFeature;
            if (labelFeatureCallback != null && ((newFeature = labelFeatureCallback(feature)) != null))
            {
                feature = newFeature;
            }

            List<Data.Feature> tmpList = new List<Data.Feature>();
            tmpList.Add(feature);
            return new DefaultSelectionProvider(feature.FeatureClass, tmpList, 1L);
        }

        /// <summary>
        /// Groups the map's linked features by the class whose LabelFeatureClass has label
        /// definitions and returns one provider per such class, at most maxFeatureClassCount of
        /// them. Returns null when GetLinkInfo gives null, and an empty array after a message when
        /// nothing is selected or no class qualifies.
        /// </summary>
        internal static DefaultSelectionProvider[] CreateLabelSelectionProviders(Forms.Application formsApplication, MapLogic mapLogic, ValidateLabelFeature labelFeatureCallback, 
                        Data.TBConnection connection, long maxFeatureClassCount)
        {
            List<DefaultSelectionProvider> proxies = null;

            // Get hold of the FIDs and TIDs of links and nodes
            Data.FidTidArray fidTids = mapLogic.GetLinkInfo();

            //Improve Performance
            Dictionary<long, Data.FeatureClass> dictFeatureClass = new Dictionary<long, Data.FeatureClass>();
            // Keyed by FeatureClass object; Dictionary enumeration order is not specified, so
            // which classes survive the maxFeatureClassCount cap is not tied to selection order.
            Dictionary<Data.FeatureClass, ICollection<Data.Feature>> dictFeatureDic = new Dictionary<Data.FeatureClass, ICollection<Data.Feature>>();

            if (fidTids != null)
            {
                proxies = new List<DefaultSelectionProvider>();

                if (fidTids.Count != 0)
                {
                    long[] fids, tids;
                    fidTids.GetFidsAndTids(out fids, out tids);

                    Data.FeatureClass selectedFeatureClass;
                    for (int i = 0; i < fids.Length; i++)
                    {
                        //Get from cache
                        if (!dictFeatureClass.TryGetValue(tids[i], out selectedFeatureClass))
                        {
                            // Each TID is resolved once and stored under the class ID; later
                            // entries with the same TID reuse the cached class.
                            selectedFeatureClass = connection.FeatureClasses.Get(tids[i]);
                            //Add to cache
                            dictFeatureClass.Add(selectedFeatureClass.ID, selectedFeatureClass);
                        }

                        long fid = fids[i];

                        Data.Feature currentFeature;
                        if ((currentFeature = selectedFeatureClass.GetFeature(fid)) != null)
                        {
                            Data.Feature labelFeature;
                            Data.FeatureClass refFeatureClass;
                            // When the callback returns a feature, grouping and the label check
                            // use that feature's class; otherwise the selected feature itself is
                            // used.
                            if ((labelFeature = labelFeatureCallback(currentFeature)) != null)
                            {
                                refFeatureClass = labelFeature.FeatureClass;
                            }
                            else
                            {
                                labelFeature = currentFeature;
                                refFeatureClass = currentFeature.FeatureClass;
                            }
                            Data.FeatureClass labelFeatureClass;
                            if ((labelFeatureClass = refFeatureClass.LabelFeatureClass) != null)
                            {
                                ICollection<Data.LabelDef> labelsDef = labelFeatureClass.LabelDefinitions;
                                // Only classes whose label class defines at least one LabelDef
                                // contribute features.
                                if (labelsDef != null && labelsDef.Count > 0)
                                {
                                    ICollection<Data.Feature> dicValue;
                                    if (!dictFeatureDic.TryGetValue(refFeatureClass, out dicValue))
                                    {
                                        // cache it for performance
                                        dicValue = new List<Data.Feature>();


                                        dictFeatureDic.Add(refFeatureClass, dicValue);
                                    }

                                    dicValue.Add(labelFeature);
                                }
                            }
                        }
                    }

                    foreach (KeyValuePair<Data.FeatureClass, ICollection<Data.Feature>> item in dictFeatureDic)
                    {
                        DefaultSelectionProvider proxy = new DefaultSelectionProvider(item.Key, item.Value, item.Value.Count);
                        proxies.Add(proxy);
                        // The limit is checked after adding, so a maxFeatureClassCount of 0 or 1
                        // still yields one provider.
                        if (proxies.Count >= maxFeatureClassCount)
                        {
                            break;
                        }
                    }

                    if (proxies.Count == 0)
                    {
                        // Shown when features were selected but none of their classes has label
                        // definitions; the empty array is still returned.
                        formsApplication.MessageBox(Resources.msgNoLabelDefsFound, ProductInfo.CurrentProductName);

                    }
                }
                else
                {
                    string docName = connection.DocumentName;
                    // A document without a name gives an empty string in the message; the empty
                    // proxies list is still returned.
                    formsApplication.MessageBox(string.Format(Resources.msgNoFeaturesSelected, string.IsNullOrEmpty(docName) ? String.Empty : docName), ProductInfo.CurrentProductName);
                   
                }
            }

            return proxies != null ? proxies.ToArray() : null;
        }
        
        #region Error Handling

        /// <summary>
        /// Provides generic feature failure messages which are presented to the user
        /// </summary>
        internal static bool HandleFeatureClassGeneric([NotNull] Autodesk.Map.IM.Forms.Application application, [NotNull] System.Exception sysEx, [CanBeNull] Autodesk.Map.IM.Data.FeatureClass featureClass, long fid = long.MinValue, [CanBeNull] IErrorMessagesForm errorMessages = null)
        {
            // Handlers are tried in order: Forms.Extensions.HandleException with
            // CustomExceptionHandler, then database exceptions, IMException, MapException and
            // IndustryModelException. True means a message was shown or added to errorMessages;
            // false means unhandled, and callers rethrow.
            string featureClassName = featureClass == null ? string.Empty : featureClass.Caption;

            // Check for potential FACET errors first.
            if (Forms.Extensions.HandleException(sysEx, application, ProductInfo.CurrentProductName, CustomExceptionHandler))
            {
                return true;
            }

            // Then check for Map dependent errors.
            if (sysEx is Autodesk.Map.IM.Exception.DbException.DatabaseException)
            {
                // These database exceptions already carry a readable message, which is shown
                // unchanged.
                if (sysEx is Autodesk.Map.IM.Exception.DbException.JobIsReadOnlyException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.FeatureOutsideJobPerimeterException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.FeatureLockedException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.UserDefinedServerException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.FeatureClassNotModifiableInJobException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.NoJobSelectedException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.NoSuchJobFoundException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.FeatureIsInvalidException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.NoSuchFeatureException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.ValueTooLargeException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.InvalidIndexException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.SpatialException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.FeatureHasChildrenException
                    || sysEx is Autodesk.Map.IM.Exception.DbException.InvalidTriggerException)
                {
                    WriteMessage(sysEx.Message, errorMessages, application);
                }
                else if (sysEx is Autodesk.Map.IM.Exception.DbException.TableViewNotExistsException)
                {
                    WriteMessage(string.Format(Resources.msgFeatureClassNotExist, featureClassName), errorMessages, application);
                }
                else if (sysEx is Autodesk.Map.IM.Exception.DbException.NotNullException)
                {
                    // Not-null failures on a dimension help line get their own message; other
                    // classes get the insert failure message with the class caption.
                    if (IsDimensionHelpLine(featureClass))
                    {
                        WriteMessage(Resources.msgNoFeatureOfSelected, errorMessages, application);
                    }
                    else
                    {
                        WriteMessage(string.Format(Resources.msgCanNotInsertFeatureIntoTable, featureClassName), errorMessages, application);
                    }
                }
                else if (sysEx is Autodesk.Map.IM.Exception.DbException.UniqueConstraintViolatedException)
                {
                    WriteMessage(string.Format(Resources.msgConstraintViolated, featureClassName), errorMessages, application);
                }
                else if (sysEx is Autodesk.Map.IM.Exception.DbException.UnspecificDbException)
                {
                    // The inner message is searched for the text of ORA_1400_CANNOT_INSERT_NULL,
                    // and a match is handled like NotNullException above.
                    if (sysEx.InnerException.Message.Contains(ORA_1400_CANNOT_INSERT_NULL.ToString()))
                    {
                        if (IsDimensionHelpLine(featureClass))
                        {
                            WriteMessage(Resources.msgNoFeatureOfSelected, errorMessages, application);
                        }
                        else
                        {
                            WriteMessage(string.Format(Resources.msgCanNotInsertFeatureIntoTable, featureClassName), errorMessages, application);
                        }
                    }
                    else
                    {
                        WriteMessage(sysEx.Message, errorMessages, application);
                    }
                }
                else if (sysEx is Autodesk.Map.IM.Exception.DbException.MissingOrInvalidColumnNameException)
                {
                    WriteMessage(sysEx.Message, errorMessages, application);
                }
                else if (sysEx is Autodesk.Map.IM.Exception.DbException.UncaughtJavaException)
                {
                    // Returns false so that the caller rethrows it.
                    return false;
                }
                else if (sysEx is Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException)
                {
                    Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException bulkEx = sysEx as Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException;
                    // One message is written for each failed statement of the bulk operation.
                    for (int i = 0; i < bulkEx.ErrorCount; i++)
                    {
                        System.Exception localEx = bulkEx[i].Value;
                        WriteMessage(localEx.Message, errorMessages, application);
                    }
                }
                else 
                {
                    return false;
                }

                // Every DatabaseException that reached a handling branch returns true.
                return true;
            }

            if (sysEx is Autodesk.Map.IM.Exception.IMException)
            {
                IErrorMessagesForm spatialMessage;
                Autodesk.Map.IM.Exception.IMException exception = (Autodesk.Map.IM.Exception.IMException)sysEx;
                // SQL statement construction errors show their message directly.
                if (exception.Type == Autodesk.Map.IM.Exception.IMExceptionType.CstrctUncorrectSQLStatement)
                {
                    WriteMessage(exception.Message, errorMessages, application);
                    return true;
                }

                // Other IMExceptions are handled only when Oracle error 13035 or 13050 is found in
                // the message; the shared form is then shown and errorMessages is not used.
                if ((spatialMessage = GetSpatialErrorMessage(exception.Message, application.Connection.Identifier)) != null)
                {
                    spatialMessage.ShowErrorMessages();
                    return true;
                }
                return false;
            }

            if (sysEx is MapException)
            {
                MapException mapException = (MapException)sysEx;
                // Among MapExceptions only PolygonAreaTooLargeException is handled.
                if (mapException is PolygonAreaTooLargeException)
                {
                    WriteMessage(mapException.Message, errorMessages, application);
                    return true;
                }
                return false;
            }

            if (sysEx is Autodesk.Map.IM.Exception.IndustryModelException)
            {
                if ((sysEx is Data.MissingLabelTextException) ||
                    (sysEx is Data.InvalidParameterCountException) ||
                    (sysEx is Data.ReadAfterInsertException))
                {
                    WriteMessage(sysEx.Message, errorMessages, application);
                }
                else if (sysEx is Data.InvalidFIDException)
                {
                    WriteMessage(sysEx.Message, errorMessages, application);
                }
                else if (sysEx is Data.FeatureJobDeletedException)
                {
                    // Uses the fid argument, which stays long.MinValue when callers pass none, as
                    // ReverseFeatures does.
                    WriteMessage(string.Format(Resources.MsgFeatureDeletedInJob, fid), errorMessages, application);
                }
                else if (Autodesk.Map.IM.Exception.IndustryModelException.IsDatabaseOperationException(sysEx))
                {
                    WriteMessage(sysEx.Message, errorMessages, application);
                }
                else if (sysEx is Autodesk.Map.IM.Exception.IConfigurationRelatedException)
                {
                    WriteMessage(sysEx.Message, errorMessages, application);
                }
                else if (sysEx is Data.WrongGeometryTypeException)
                {
                    WriteMessage(sysEx.Message, errorMessages, application);
                }
                else
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        private static bool CustomExceptionHandler(System.Exception ex, Autodesk.Map.IM.Exception.CanHandleExceptionResult result, Autodesk.Map.IM.Exception.Response action, string title)
        {
            // Passed to Forms.Extensions.HandleException; MgUnclassifiedException and
            // NullReferenceException open the exception dialog and count as handled, and any other
            // exception returns false.
            bool retVal = false;
            // If there is something wrong with the geometry, MisaLor raises an OSGeo.MisaLor.MgUnclassifiedException
            // Unfortunately, there is no specific exception we can catch.
            if (ex is OSGeo.MisaLor.MgUnclassifiedException || ex is NullReferenceException)
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(null, ex, false, true);
                retVal = true;
            }
            return retVal;
        }

        private static void WriteMessage(string exceptionMessage, IErrorMessagesForm errorMessages, Autodesk.Map.IM.Forms.Application application)
        {
            // With a form supplied, messages are collected so several can be shown together;
            // otherwise each one is shown at once.
            if (errorMessages != null)
            {
                errorMessages.AddMessage(exceptionMessage);
            }
            else
            {
                application.ShowErrorMessage(null, ProductInfo.CurrentProductName, exceptionMessage);
            }
        }

        /// <summary>
        /// Returns true if the <paramref name="featureClass"/> is a dimension help line.
        /// </summary>
        [System.Diagnostics.Contracts.Pure]
        internal static bool IsDimensionHelpLine(Data.FeatureClass featureClass)
        {
            // A help line is a LineString class whose parent's parent's parent class has type
            // Dimension; a null class or any missing parent level returns false.
            if (featureClass == null)
            {
                return false;
            }
            if (featureClass.Type != Data.FeatureClassType.LineString)
            {
                return false;
            }

            if (featureClass.ParentFeatureClass == null
                || featureClass.ParentFeatureClass.ParentFeatureClass == null
                || featureClass.ParentFeatureClass.ParentFeatureClass.ParentFeatureClass == null)
            {
                return false;
            }

            Data.FeatureClass textFC = featureClass.ParentFeatureClass.ParentFeatureClass.ParentFeatureClass;
            if (textFC.Type != Data.FeatureClassType.Dimension)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if <paramref name="exceptionMessage"/> contains one of the handled Oracle error messages and if connected to Oracle
        /// </summary>
        /// <param name="exceptionMessage">The exception message to inspect</param>
        /// <param name="identifier">The identifier of the current connection; only Oracle connections are inspected</param>
        /// <returns>The form holding the error messages or null if no match</returns>
        [CanBeNull]
        private static IErrorMessagesForm GetSpatialErrorMessage([NotNull] string exceptionMessage, [NotNull] Autodesk.Map.IM.Data.Provider.ConnectionIdentifier identifier)
        {
            // Non-Oracle connections return null before the message is parsed.
            if (!string.Equals(identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            IErrorMessagesForm retVal;
            List<int> errors = GetOracleErrors(exceptionMessage);
            if (errors.Contains(ORA_13035_INVALID_ARCS))
            {
                // retVal is the static formProvider, so every call adds to one shared form
                // instance; 13035 is checked first and wins if both numbers appear.
                retVal = formProvider;
                retVal.AddMessage(Resources.msgUnableToInsertArcsIntoGeodeticCs);
                retVal.AddMessage("\n");
                retVal.AddMessage(Resources.msgSeeOracleError);
                retVal.AddMessage(exceptionMessage);
            }
            else if (errors.Contains(ORA_13050_UNABLE_CONSTRUCT_SPATIAL_OBJECT))
            {
                retVal = formProvider;
                retVal.AddMessage(Resources.msgUnableToCreateSpatialObject);
                retVal.AddMessage("\n");
                retVal.AddMessage(Resources.msgSeeOracleError);
                retVal.AddMessage(exceptionMessage);
            }
            else
            {
                retVal = null;
            }
            return retVal;
        }

        /// <summary>
        /// Finds the Oracle errors and extracts the error numbers
        /// </summary>
        /// <param name="exceptionMessage">The exception to inspect</param>
        /// <returns>A collection of error numbers</returns>
        [NotNull]
        private static List<int> GetOracleErrors([NotNull] string exceptionMessage)
        {
            // For example "ORA-13035 ... ora-00001" yields [13035, 1]; TryParse drops leading
            // zeros, and numbers too large for int are skipped.
            List<int> retVal = new List<int>();

            // "ORA-" is 4 characters, therefore the captured string starts after those 4 chars
            var matches = oracleRegEx.Value.Matches(exceptionMessage);
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                // Pick up the number, skip the match.Value.Substring(0,4)
                string errorNumberString = (match.Value).Substring("ORA-".Length);
                int number;
                if (int.TryParse(errorNumberString, out number))
                {
                    retVal.Add(number);
                }
            }
            return retVal;
        }

        /// <summary>
        /// The word boundary keeps ORA- from matching inside a longer word, and IgnoreCase also
        /// accepts "ora-", whose length matches the prefix removed above; Lazy builds the compiled
        /// regex on first use.
        /// </summary>
        internal static System.Lazy<System.Text.RegularExpressions.Regex> oracleRegEx = new System.Lazy<System.Text.RegularExpressions.Regex>(
                () => new System.Text.RegularExpressions.Regex(@"\bORA-[\d]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled)
            );

        /// <summary>
        /// Single form instance returned by GetSpatialErrorMessage, created with null arguments
        /// when the class is first used.
        /// </summary>
        private static readonly ErrorMessagesForm formProvider = new ErrorMessagesForm(null, null);

        #endregion
        #region Helper methods

        internal static Map.MeasuringUnitOptions.MeasuringUnitDoubleOption GetOrthogonalAngle(Data.TBConnection connection)
        {
            Data.UnitSupport.MeasuringUnit degreesUnit = connection.GetUnit(Data.UnitSupport.MeasuringUnitType.Angle);
            // The option value is -π/2 passed through FromInternalUnit into the connection's angle
            // unit; if the internal unit is radians and the angle unit is degrees, this gives -90.
            return new MeasuringUnitOptions.MeasuringUnitDoubleOption(degreesUnit, Data.UnitSupport.Conversion.FromInternalUnit(-System.Math.PI / 2, degreesUnit));
        }
        #endregion
    }

}
