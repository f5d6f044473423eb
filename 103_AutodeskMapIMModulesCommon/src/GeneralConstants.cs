/*
 * Holds the feature class and attribute names that link marker and maintenance features to other
 * features, plus a network point class name. All values are fixed at construction and read through
 * properties.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common {
    public class GeneralConstants {
        [NotNull]
        private readonly string _maintenanceFClassName;

        [NotNull]
        private readonly string _attrNameMaintenanceToFeatures;

        [NotNull]
        private readonly string _markerFClassName;

        [NotNull]
        private readonly string _attrNameMarkerToFeatures;

        /// <summary>
        /// Unlike the other four names, this one is not checked and may be null.
        /// </summary>
        private readonly string _networkPointFClassName;

        /// <summary>
        /// Throws ArgumentNullException for the first null among the four required names, checked
        /// in parameter order; empty strings are accepted. The network point name is stored as
        /// given.
        /// </summary>
        public GeneralConstants([NotNull] string maintenanceFClassName, [NotNull] string attrNameMaintenanceToFeatures, [NotNull] string markerFClassName, [NotNull] string attrNameMarkerToFeatures, string networkPointFClassName) {
            if (maintenanceFClassName == null) {
                throw new ArgumentNullException("maintenanceFClassName");
            }
            if (attrNameMaintenanceToFeatures == null) {
                throw new ArgumentNullException("attrNameMaintenanceToFeatures");
            }
            if (markerFClassName == null) {
                throw new ArgumentNullException("markerFClassName");
            }
            if (attrNameMarkerToFeatures == null) {
                throw new ArgumentNullException("attrNameMarkerToFeatures");
            }
            _maintenanceFClassName = maintenanceFClassName;
            _attrNameMaintenanceToFeatures = attrNameMaintenanceToFeatures;
            _markerFClassName = markerFClassName;
            _attrNameMarkerToFeatures = attrNameMarkerToFeatures;
            _networkPointFClassName = networkPointFClassName;
        }

        /// <summary>
        /// Name of the maintenance class's column that holds the FID of the linked feature;
        /// GeneralFunctionsOnFeature writes that FID into it when it creates work orders.
        /// </summary>
        [NotNull]
        public string AttrNameMaintenanceToFeatures {
            get { return _attrNameMaintenanceToFeatures; }
        }

        [NotNull]
        public string MaintenanceFClassName {
            get { return _maintenanceFClassName; }
        }

        [NotNull]
        public string AttrNameMarkerToFeatures {
            get { return _attrNameMarkerToFeatures; }
        }

        [NotNull]
        public string MarkerFClassName {
            get { return _markerFClassName; }
        }

        public string NetworkPointFClassName {
            get { return _networkPointFClassName; }
        }
    }
}
