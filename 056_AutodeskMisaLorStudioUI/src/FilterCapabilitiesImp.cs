/*
 * Copies the filter section of an FDO provider capabilities document into editor form. The
 * condition, distance and spatial operation lists are cast element by element to the FDO enums,
 * and the geodesic and non-literal geometry flags are kept as booleans. A list missing from the
 * source stays null; callers such as the evaluator context skip null lists.
 */
using System;

using System.Xml.Serialization;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;
using OSGeo.FDO.Schema;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Common;
using OSGeo.FDO.Connections;
using System.Data.Common;
using System.Data.SqlClient;
using Autodesk.MisaLor.Studio.Feature.Xml;
using OSGeo.FDO.Connections.Capabilities;


namespace Autodesk.MisaLor.Studio.UI
{
    public class FilterCapabilitiesImp : IFilterCapabilities,IDisposable
    {
        private ConditionType[] condition;
        private DistanceOperations[] distance;
        private SpatialOperations[] spatial;
        private bool supportsGeodesicDistance;
        private bool supportsNonLiteralGeometricOperations;

        public FilterCapabilitiesImp(FdoProviderCapabilitiesFilter inFilter)
        {
            // inFilter must be non-null, since it is dereferenced without a check.
            if (inFilter.Condition != null)
            {
                condition = new ConditionType[inFilter.Condition.Length];
                for (int i = 0; i < inFilter.Condition.Length; i++)
                    condition[i] = (ConditionType)inFilter.Condition[i];
            }
            if (inFilter.Distance != null)
            {
                distance = new DistanceOperations[inFilter.Distance.Length];
                for (int i = 0; i < inFilter.Distance.Length; i++)
                    distance[i] = (DistanceOperations)inFilter.Distance[i];
            }
            if (inFilter.Spatial != null)
            {
                spatial = new SpatialOperations[inFilter.Spatial.Length];
                for (int i = 0; i < inFilter.Spatial.Length; i++)
                    spatial[i] = (SpatialOperations)inFilter.Spatial[i];
            }
            supportsGeodesicDistance = inFilter.SupportsGeodesicDistance;
            supportsNonLiteralGeometricOperations = inFilter.SupportsNonLiteralGeometricOperations;
        }

        #region IFilterCapabilities Members
        public ConditionType[] ConditionTypes
        {
            get { return condition; }
        }

        public DistanceOperations[] DistanceOperations
        {
            get { return distance; }
        }

        public SpatialOperations[] SpatialOperations
        {
            get { return spatial; }
        }

        public bool SupportsGeodesicDistance() 
        {
            return supportsGeodesicDistance;
        }
        public bool SupportsNonLiteralGeometricOperations()
        {
            return supportsNonLiteralGeometricOperations;
        }

        /// <summary>
        /// Only the three arrays are cleared: the list properties then return null, while the two
        /// flag methods still answer.
        /// </summary>
        void IDisposable.Dispose()
        {
            condition = null;
            distance = null;
            spatial = null;
        }

        #endregion
    }

}
