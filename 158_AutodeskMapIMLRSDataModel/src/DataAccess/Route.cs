/*
 * Wraps a feature from an LRS definition's route table, gives access to its NAME attribute, and
 * saves an optional linked RouteSegment before the route itself. Instances come from the static
 * factories CreateNew, TryGet and Get, which first check that the feature's class is the route
 * table of an LRS definition, since the constructor is private. GetRouteSegments queries the route
 * segment table for rows pointing at this route. Equality compares FIDs only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    public class Route : FeatureItem, ILRSDataTable, IEquatable<ILRSDataTable>, IEquatable<Route>
    {
        [NotNull] private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType);

        public const string ATTRIBUTE_NAME = "NAME";

        private Route([NotNull] Feature feature)
            : base(feature)
        {
        }

        #region LRSDataTable
        /// <summary>
        /// Set only from within the assembly. When present, Update, Insert and
        /// IsDatabaseOperationAllowed also act on it.
        /// </summary>
        [CanBeNull]
        public RouteSegment RouteSegment { get; internal set; }
        #endregion

        #region LRSGeometryFeatureItem
        /// <summary>
        /// Matches the route table name of each LRS definition against this item's class name,
        /// ignoring case. It throws if none matches.
        /// </summary>
        public Lrs LRS
        {
            get
            {
                Lrs lrs;
                if (!Connection.LrsDefinitions.TryGetFirst(out lrs,
                    l => string.Equals(l.RouteTableName, FeatureClass.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException(Properties.Resources.Exception_CouldNotFindTheLRSDefinition(FeatureClass.Name));
                }

                return lrs;
            }
        }

        /// <summary>
        /// Reads and writes the NAME attribute on the in-memory feature only. The change reaches
        /// the database through Update.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME)]
        public string Name
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME);
                return attr.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME);
                attr.Value = value;
            }
        }

        /// <summary>
        /// The linked segment is written first, inserted or updated depending on whether it exists.
        /// If that fails, the route itself is not saved and false is returned.
        /// </summary>
        public override bool Update()
        {
            if (RouteSegment != null)
            {
                if (!RouteSegment.IsInDatabase())
                {
                    if (!RouteSegment.Insert())
                    {
                        return false;
                    }
                }
                else
                {
                    if (!RouteSegment.Update())
                    {
                        return false;
                    }
                }
            }

            // The route row is written only when modified, and an unmodified route returns true
            // with no database call. UpdateFeature takes the feature by ref, and the possibly
            // replaced instance is stored back only on success.
            var f = Feature;
            if (f.Modified)
            {
                var result = FeatureClass.UpdateFeature(ref f);
                if (result)
                {
                    Feature = f;
                }

                return result;
            }

            return true;
        }

        /// <summary>
        /// A segment that is not yet in the database is inserted. An existing one is updated only
        /// when its feature is modified, unlike Update, which updates it unconditionally. A segment
        /// failure stops the route insert and returns false.
        /// </summary>
        public override bool Insert()
        {
            if (RouteSegment != null &&
                !RouteSegment.IsInDatabase())
            {
                if (!RouteSegment.Insert())
                {
                    return false;
                }
            }
            else if (RouteSegment != null &&
                     RouteSegment.Feature.Modified)
            {
                if (!RouteSegment.Update())
                {
                    return false;
                }
            }

            return base.Insert();
        }

        /// <summary>
        /// The results are combined with &amp;=, so both checks always run and a denial from either
        /// makes the result false.
        /// </summary>
        public override bool IsDatabaseOperationAllowed([NotNull] params PrivilegeType[] operations)
        {
            var result = true;

            if (RouteSegment != null)
            {
                result &= RouteSegment.IsDatabaseOperationAllowed(operations);
            }

            result &= FeatureClass.IsDatabaseOperationAllowed(operations);

            return result;
        }

        /// <summary>
        /// Only the first LRS definition that GetWithFC returns for the class is examined. The
        /// class is valid when that definition names it as the route table, compared without case.
        /// </summary>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug(@"argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
				Log.DebugFormat(@"Validate FeatureClass {0}", featureClass.Name);
			}
            
            Lrs lrsDef;
			if (!(featureClass.Connection.LrsDefinitions.GetWithFC(featureClass, null).TryGetFirst(out lrsDef)
                                           && string.Equals(lrsDef.RouteTableName, featureClass.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same check on the feature's class. It is static so the factories can use it
        /// before any Route exists.
        /// </summary>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Log.Debug(@"argument is null");
                return false;
            }
            
            if (Log.IsDebugEnabled)
            {
				Log.DebugFormat(@"Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			}
            
            Lrs lrsDef;
			if (!(feature.FeatureClass.Connection.LrsDefinitions.GetWithFC(feature.FeatureClass, null).TryGetFirst(out lrsDef)
                                           && string.Equals(lrsDef.RouteTableName, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                return false;
            }

            return true;
        }

        #endregion
        #region Route
        /// <summary>
        /// Returns null when no LRS definition has this prefix. Otherwise it creates a feature in
        /// that definition's route table class and wraps it, throwing if wrapping fails.
        /// </summary>
        [CanBeNull]
        public static Route CreateNew([NotNull] TBConnection connection, string lrsPrefix)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            Lrs lrs;
            if (!connection.LrsDefinitions.TryGet(lrsPrefix, out lrs))
            {
                return null;
            }

            var fc = connection.FeatureClasses.Get(lrs.RouteTableName);
            Feature routeFeature = fc.CreateFeature();
            Route route;
            if (!TryGet(routeFeature, out route))
            {
                throw new InvalidOperationException("Failed to create a RouteSegment wrapper");
            }

            return route;
        }

        /// <summary>
        /// Uses only the first feature class reported to hold the FID. Wrapping then fails if that
        /// class is not a route table.
        /// </summary>
        public static bool TryGet(TBConnection connection, long fid, out Route route)
        {
            KeyValuePair<FeatureClass, ICollection<long>> resultItem;
            if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new long[] { fid })
                .TryGetFirst(out resultItem))
            {
                route = null;
                return false;
            }

            Feature routeFeature = resultItem.Key.GetFeature(fid);
            return TryGet(routeFeature, out route);
        }

        /// <summary>
        /// Fails for null or invalid features, leaving route null.
        /// </summary>
        [CanBeNull]
        public static bool TryGet([CanBeNull] Feature feature, out Route route)
        {
            if (feature == null || !IsValidFeature(feature))
            {
                route = null;
                return false;
            }

            route = new Route(feature);
            return true;
        }

        public static Route Get([CanBeNull] Feature routeFeature)
        {
            Route route;
            if (routeFeature != null && TryGet(routeFeature, out route))
            {
                return route;
            }

            return null;
        }

        /// <summary>
        /// Returns all <see cref="RouteSegment"/>s that has been added to this <see cref="Route"/>
        /// Ordered by SegmentOrder
        /// </summary>
        public IEnumerable<RouteSegment> GetRouteSegments(long? fidAxis)
        {
            // Selects rows from the route segment table whose FID_ROUTE equals this route's FID,
            // also matching FID_AXIS when one is given, sorted by SEGMENT_ORDER ascending. Rows
            // that RouteSegment.TryGet rejects are dropped. The Select and Where steps are
            // deferred until the result is enumerated.
            FeatureClass fc = this.Connection.FeatureClasses[this.LRS.RouteSegmentTableName];
            Condition whereCondition;
            if (fidAxis.HasValue)
            {
                whereCondition = new QField("FID_ROUTE") == this.FID & new QField("FID_AXIS") == fidAxis.Value;
            }
            else
            {
                whereCondition = new QField("FID_ROUTE") == this.FID;
            }

            return fc.GetFeatures(whereCondition,
                                  new OrderByExpression(new QField("SEGMENT_ORDER"), Autodesk.Map.IM.Data.DAL.Queries.Support.SortOrder.Ascending))
                .Select(f =>
                    {
                        RouteSegment rs;
                        return Autodesk.Map.IM.LRS.DataModel.DataAccess.RouteSegment.TryGet(f, out rs) ? rs : null;
                    }).Where(rs => rs != null);
        }
        #endregion

        #region IEquatable
        /// <summary>
        /// Any other must be a Route. A different implementation casts to null and compares
        /// unequal.
        /// </summary>
        public bool Equals(ILRSDataTable other)
        {
            return this.Equals(other as Route);
        }
        /// <summary>
        /// Compares only FID, not the feature class or connection.
        /// </summary>
        public bool Equals(Route other)
        {
            if (other == null)
            {
                return false;
            }

            return this.FID == other.FID;
        }
        #endregion
    }
}
