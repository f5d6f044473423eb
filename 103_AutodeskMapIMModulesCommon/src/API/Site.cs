using System;
using System.Data;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// The names that tie a module's site class to its point, line, polygon and network point
    /// classes: each of those holds the site's FID in the linking attribute.
    /// </summary>
    public class SiteConstants
    {
        public SiteConstants([NotNull] string siteFClassName, [NotNull] string pointFClassName, [NotNull] string lineFClassName,
                             [NotNull] string polygonFClassName, [NotNull] string networkPointFClassName, [NotNull] string attrNameToSite)
        {
            SiteFClassName = siteFClassName;
            PointFClassName = pointFClassName;
            LineFClassName = lineFClassName;
            PolygonFClassName = polygonFClassName;
            NetworkPointFClassName = networkPointFClassName;
            AttrNameToSite = attrNameToSite;
        }

        [NotNull] public string SiteFClassName { get; private set; }
        [NotNull] public string PointFClassName { get; private set; }
        [NotNull] public string LineFClassName { get; private set; }
        [NotNull] public string PolygonFClassName { get; private set; }
        [NotNull] public string NetworkPointFClassName { get; private set; }
        [NotNull] public string AttrNameToSite { get; private set; }
    }

    /// <summary>
    /// A site feature with the point, line and polygon features linked to it through
    /// <see cref="SiteConstants.AttrNameToSite"/>.
    /// </summary>
    public class Site : FeatureItem
    {
        [NotNull] private readonly SiteConstants _siteConstants;

        public Site([NotNull] Feature feature, [NotNull] SiteConstants siteConstants)
            : base(feature)
        {
            if (siteConstants == null)
                throw new ArgumentNullException("siteConstants");
            _siteConstants = siteConstants;
        }

        public Site([NotNull] TBConnection connection, long fid, [NotNull] SiteConstants siteConstants)
            : this(connection.FeatureClasses.Get(siteConstants.SiteFClassName).GetFeature(fid), siteConstants)
        {
        }

        [NotNull]
        public SiteConstants SiteConstants
        {
            get { return _siteConstants; }
        }

        [NotNull]
        public FeatureList RelatedPoints
        {
            get { return GetRelated(_siteConstants.PointFClassName); }
        }

        [NotNull]
        public FeatureList RelatedLines
        {
            get { return GetRelated(_siteConstants.LineFClassName); }
        }

        [NotNull]
        public FeatureList RelatedPolygons
        {
            get { return GetRelated(_siteConstants.PolygonFClassName); }
        }

        /// <summary>
        /// The related points, lines and polygons of the site together.
        /// </summary>
        [NotNull]
        public FeatureList AllSubFeatures
        {
            get
            {
                FeatureList all = new FeatureList(RelatedPoints);
                all.AddRange(RelatedLines);
                all.AddRange(RelatedPolygons);
                return all;
            }
        }

        /// <summary>
        /// Runs before the constants are set, so any class is taken here; a module's site class
        /// narrows it to its own class name.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return featureClass != null;
        }

        [NotNull]
        private FeatureList GetRelated([NotNull] string featureClassName)
        {
            FeatureClass featureClass = Connection.FeatureClasses.Get(featureClassName);
            string whereClause = string.Format(CultureInfo.InvariantCulture, "{0} = :siteFid", _siteConstants.AttrNameToSite);
            DataParameter siteFid = new DataParameter("siteFid", DbDataType.Int64, FID, ParameterDirection.Input);
            return featureClass.GetFeatures(whereClause, new[] { siteFid }, "fid ASC");
        }
    }
}
