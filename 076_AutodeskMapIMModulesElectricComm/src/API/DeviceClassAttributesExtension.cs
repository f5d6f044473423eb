using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API {
    public static class DeviceClassAttributesExtension {
        [NotNull]
        public static DeviceClasses GetDeviceClassAttributes([NotNull]this Data.TBConnection connection) {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // The list is cached once per connection in the connection's user tags, keyed by type,
            // and reused on later calls.
            Data.Doc.UserTagKey key = new Data.Doc.UserTagKey(typeof(DeviceClasses));

            DeviceClasses attributes;
            if (!connection.UserTags.TryGetValue(key, out attributes)) {
                attributes = new DeviceClasses(connection);
                connection.UserTags.Add(key, attributes, true);
            }
            return attributes;
        }

        /// <summary> Gets the <see cref="DeviceType" /> matching the result of the <see cref="ElectricFeature.FeatureClass" /> getter. </summary>
        /// <param name="electricFeature"> The <see cref="IElectricFeature" /> to use. </param>
        /// <returns> A <see cref="DeviceType" />, if successful, <see cref="DeviceType.NotSupported" /> otherwise. </returns>
        public static DeviceType GetDeviceType([NotNull] this IElectricFeature electricFeature) {
            return electricFeature.FeatureClass.GetDeviceType();
        }

        /// <summary> Gets the <see cref="DeviceType" /> matching the provided FeatureClass. </summary>
        /// <param name="featureClass"> The <see cref="Data.FeatureClass" /> to use. </param>
        /// <returns> The <see cref="DeviceType" />, if successful, <see cref="DeviceType.NotSupported" /> otherwise. </returns>
        public static DeviceType GetDeviceType([NotNull] this Data.FeatureClass featureClass) {
            DeviceClasses attributes = featureClass.Connection.GetDeviceClassAttributes();
            // The class ID is looked up in the F_CLASS_ID index; a class with no row reports
            // NotSupported.
            DeviceClass attribute = attributes[featureClass.ID];

            if (attribute == null)
                return DeviceType.NotSupported;

            return attribute.DeviceType;
        }
    }
}
