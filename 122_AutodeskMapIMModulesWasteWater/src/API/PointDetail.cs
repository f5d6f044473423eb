using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Represents a feature of a point on a its network node.
    /// </summary>
    internal class PointDetail
    {
        #region Fields

        /// <summary>
        /// The default connection.
        /// </summary>
        private readonly TBConnection _connection;

        /// <summary>
        /// The detail feature.
        /// </summary>
        private readonly Feature _detailFeature;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PointDetail"/> class.
        /// </summary>
        /// <param name="connection">The default connection.</param>
        /// <param name="detailFeature">The detail feature.</param>
        internal PointDetail(TBConnection connection, Feature detailFeature)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (detailFeature == null)
            {
                throw new ArgumentNullException("detailFeature");
            }

            _connection = connection;
            _detailFeature = detailFeature;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointDetail"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fidDetail">The unique ID of detail.</param>
        internal PointDetail(TBConnection connection, long fidDetail)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            _connection = connection;
            // The feature class is looked up from the FID itself, so any detail class can be
            // given.
            FeatureClass fc = connection.FeatureClasses.GetFeatureClassWithFID(fidDetail);
            if (fc != null)
            {
                _detailFeature = fc.GetFeature(fidDetail);
            }

            // Throws when no class holds this FID or the class holds no such feature, so
            // DetailFeature is never null.
            if (_detailFeature == null)
            {
                throw new ArgumentException("The fid given in not vaild.", "fidDetail");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the detail feature.
        /// </summary>
        /// <value>
        /// The detail feature.
        /// </value>
        public Feature DetailFeature
        {
            get { return _detailFeature; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the point details.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fidNode">The fid of the node.</param>
        /// <returns>The point details array.</returns>
        internal static IList<PointDetail> GetPointDetails(TBConnection connection, long fidNode)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            List<PointDetail> details = new List<PointDetail>();
            // The result always lists point details first, then line details, then polygon
            // details.
            details.AddRange(GetPointDetails(connection, fidNode, FeatureClassType.Point));
            details.AddRange(GetPointDetails(connection, fidNode, FeatureClassType.LineString));
            details.AddRange(GetPointDetails(connection, fidNode, FeatureClassType.Polygon));
            return details;
        }

        /// <summary>
        /// Gets the point details.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fidNode">The fid of the node.</param>
        /// <param name="fClassType">Type of the fClass.</param>
        /// <returns>
        /// The point details array.
        /// </returns>
        internal static IList<PointDetail> GetPointDetails(TBConnection connection, long fidNode, FeatureClassType fClassType)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            string fcName;
            switch (fClassType)
            {
                case FeatureClassType.Point:
                    fcName = "WW_POINT_DETAIL_POINT";
                    break;
                case FeatureClassType.LineString:
                    fcName = "WW_POINT_DETAIL_LINE";
                    break;
                case FeatureClassType.Polygon:
                    fcName = "WW_POINT_DETAIL_POLYGON";
                    break;
                default:
                    // Only these three geometry types have detail classes, so any other type is
                    // rejected.
                    throw new ArgumentException("Only Point, LineString and Polygon are allowed.", "fClassType");
            }

            List<PointDetail> details = new List<PointDetail>();
            FeatureClass fc = connection.FeatureClasses[fcName];
            // Selects the details whose FID_POINT refers to the node; the FID is a long, so it is
            // placed in the condition as a plain number.
            foreach (Feature detail in fc.GetFeatures("FID_POINT = " + fidNode.ToString()))
            {
                details.Add(new PointDetail(connection, detail));
            }

            return details;
        }
        #endregion
    }
}
