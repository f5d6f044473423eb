using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using MeasuringUnit = Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit;

namespace Autodesk.Map.IM.Modules.Electric.Common.API {
    /// <summary>
    /// Instances wrap either a point feature in the electric topology or a utility feature whose
    /// geometry half lives in this class.
    /// </summary>
    [FeatureItem(UTILITY_GEOM_FEATURE_CLASS_NAME)]
    public abstract class Device : ElectricFeature, IDevice {

        /// <summary> A constant containing the FeatureClass name for the underlying FeatureClass used to manipulate the Geometric properties of a Point Utility Feature. </summary>
        public const string UTILITY_GEOM_FEATURE_CLASS_NAME = "EL_POINT";

        /// <summary> The name of the Z attribute. It has the value "Z". </summary>
        public const string ATTRIBUTE_Z = "Z";

        /// <summary> The name of the ORIENTATION attribute. It has the value "ORIENTATION". </summary>
        public const string ATTRIBUTE_ORIENTATION = "ORIENTATION";

        /// <summary> The name of the structure Feature ID attribute. It has value "FID_STRUCTURE". </summary>
        public const string ATTRIBUTE_FID_STRUCTURE = "FID_STRUCTURE";

        protected Device([NotNull] Feature feature)
            : base(feature)
        {
        }

        protected Device([NotNull] Feature feature, [NotNull] Data.Doc.Topologies.LogicalTopology topology)
            : base(feature, topology) {
            // Only collection features need this check, since their geometry type is not fixed by
            // the class; a null geometry is accepted so that a device can be built before it is
            // placed.
            if (feature.FeatureClass.Type == FeatureClassType.Collection && feature.Geometry != null && !(feature.Geometry is Graphic.Point))
                throw new InvalidOperationException("Device must be a point feature");
        }

        protected Device([NotNull] UtilityFeature utilityFeature)
            : base(utilityFeature) { }

        /// <summary> Provides access to the Z value of this Device. </summary>
        [FeatureAttribute(ATTRIBUTE_Z)]
        public double? Z {
            // A DB null Z reads as null rather than 0, so a missing height stays distinguishable
            // from a height of zero.
            get {
                Data.Attribute attributes = GeomFeature.Attributes.Get(ATTRIBUTE_Z);
                if (attributes.IsDBNull)
                    return null;
                return attributes.ValueDouble;
            }
            // Assigning null writes DBNull, which the getter reads back as null.
            set {
                Data.Attribute attributes = GeomFeature.Attributes.Get(ATTRIBUTE_Z);
                if (value == null)
                    attributes.Value = DBNull.Value;
                else
                    attributes.Value = value;
            }
        }


        /// <summary> Provides access to the Orientation of this Device as a double. </summary>
        [FeatureAttribute(ATTRIBUTE_ORIENTATION)]
        public double Orientation {
            // The value is read through ValueDouble, matching the double the setter stores, so
            // any fraction is kept on the way back.
            get { return GeomFeature.Attributes.Get(ATTRIBUTE_ORIENTATION).ValueDouble; }
            set { GeomFeature.Attributes.Get(ATTRIBUTE_ORIENTATION).Value = value; }
        }


        /// <summary> Provides access to the Orientation of this Device as a <see cref="DocumentOrientation" />. </summary>
        public DocumentOrientation DocumentOrientation {
            // The stored number is wrapped with the document's angle unit.
            get {
                MeasuringUnit measuringUnit = Connection.GetUnit(MeasuringUnitType.Angle);

                return new DocumentOrientation(Orientation, measuringUnit);
            }
            // Only an angle in the document's own angle unit is accepted, because the raw
            // value is stored without any unit conversion.
            set {
                MeasuringUnit measuringUnit = Connection.GetUnit(MeasuringUnitType.Angle);
                if (value.Unit != measuringUnit)
                    throw new ArgumentException("DocumentOrientation.MeasuringUnit does not match the Document MeasuringUnit.");
                Orientation = value.Value;
            }
        }

        #region IElectricFeature Members

        /// <summary> Provides access to the Geometry of the underlying Feature. </summary>
        [CanBeNull]
        public new Graphic.Point Geometry {
            get { return (Graphic.Point)base.Geometry; }
            // A plain null is allowed and clears the geometry; any other shape is rejected.
            set {
                if ((value != null) && !(value is Graphic.Point))
                    throw new InvalidOperationElectricException("Device must be a point feature");
                base.Geometry = value;
            }
        }

        #endregion

        /// <summary>  Provides access to the Structures, if any, on which this Device is mounted. </summary>
        public long? StructureFID {
            // Feature classes without an FID_STRUCTURE attribute report no structure rather than
            // failing.
            get {
                Data.Attribute attribute = Feature.Attributes[ATTRIBUTE_FID_STRUCTURE];
                if (attribute == null || attribute.IsDBNull)
                    return null;
                return attribute.ValueLong;
            }
            // On classes without the attribute the assignment is silently ignored, so reading back
            // after setting may still give null.
            set {
                Data.Attribute attribute = Feature.Attributes[ATTRIBUTE_FID_STRUCTURE];
                if (attribute == null)
                    return;
                attribute.Value = value;
            }
        }

        /// <summary> Gets all ILineStringLogicalTopologyFeatureItems connected to this Device. </summary>
        /// <returns> A LineStringFeatureItemCollection containing all ILineStringLogicalTopologyFeatureItems connected to this Device. </returns>
        [NotNull]
        public LineStringFeatureItemCollection<ILineStringLogicalTopologyFeatureItem> GetConnectedLines([NotNull] IFeatureItemFetcher featureItemFetcher) {
            // Copies the connected conductors into a collection bound to this device's connection;
            // the fetcher argument is not used.
            LineStringFeatureItemCollection<ILineStringLogicalTopologyFeatureItem> retVal = new LineStringFeatureItemCollection<ILineStringLogicalTopologyFeatureItem>(Connection);
            foreach (ILineStringLogicalTopologyFeatureItem conductors in GetConnectedConductors())
                retVal.Add(conductors);

            return retVal;
        }

        /// <summary> Constructs a new <see cref="Device" /> based on the specified attribute FeatureClass with all attributes set to their default values. </summary>
        /// <param name="connection"> The <see cref="Data.TBConnection" /> to use. </param>
        /// <param name="attrFeatureClassName"> The name of an attribute FeatureClass with underlying FeatureClass equal to <see cref="UTILITY_GEOM_FEATURE_CLASS_NAME" />, to use when constructing the new Device. </param>
        /// <returns> A new Device based on the specified attribute FeatureClass. </returns>
        [NotNull]
        public static Device CreateNew([NotNull] TBConnection connection, [NotNull] string attrFeatureClassName) {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (string.IsNullOrEmpty(attrFeatureClassName))
                throw new ArgumentNullException("attrFeatureClassName");

            // Attribute tables go through the utility feature class so that both the attribute row
            // and the geometry row are created together.
            FeatureClass featureClass = connection.FeatureClasses.Get(attrFeatureClassName);
            Device retVal;
            string failureMessageFeatureDesc;
            if (featureClass.IsAttributeTable) {
                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                UtilityFeature feature = utilityFeatureClass.Create();
                retVal = Get(feature);
                failureMessageFeatureDesc = feature.AttrFeature.GetStringForUser();
            }
            else {
                Feature feature = featureClass.CreateFeature();
                // Collection features get a placeholder point at the origin so that the point-only
                // checks in Get accept the new feature.
                if (featureClass.Type == FeatureClassType.Collection) {
                    feature.Geometry = new Graphic.Point(0, 0);
                }
                retVal = Get(feature);
                failureMessageFeatureDesc = feature.GetStringForUser();
            }
            // Get returns null when validation rejects the feature; that is turned into an
            // exception here so the result is never null.
            if (retVal == null)
                throw new InvalidOperationElectricException(string.Format(Resources.ExceptionCouldNotCreateDeviceFromFeature, failureMessageFeatureDesc));
            return retVal;
        }


        /// <summary> Gets a Device from the provided Feature, if possible. </summary>
        /// <param name="feature"> The Feature to get the Device from. </param>
        /// <returns> The Device if successful, <c><see langword="else" /> null</c>. </returns>
        [CanBeNull]
        public static Device Get([NotNull] Feature feature) {
            if (feature == null)
                throw new ArgumentNullException("feature");

            FeatureClass featureClass = feature.FeatureClass;


            // A utility feature with no utility object is a soft split, which is rejected
            // outright; a missing attribute row just yields no device.
            if (IsUtilityFeature(feature, out UtilityFeature utilityFeature)) {
                if (utilityFeature == null)
                    throw new System.NotSupportedException("The Electric Module does not support soft split");
                if (utilityFeature.AttrFeature == null)
                    return null;
                return Get(utilityFeature);
            }
            else {
                // Plain features qualify only as point classes, or as collections whose current
                // geometry is a point; a collection with null geometry returns null here.
                if ((feature.FeatureClass.Type == FeatureClassType.Point) ||
                    (feature.FeatureClass.Type == FeatureClassType.Collection && feature.Geometry is Graphic.Point)
                   ) {
                    return UnknownDevice.Get(feature);
                }
            }

            return null;
        }


        /// <summary> Gets a Device from the provided UtilityFeature, if possible. </summary>
        /// <param name="utilityFeature"> The UtilityFeature to get the Device from. </param>
        /// <returns> The Device if successful, <c><see langword="else" /> null</c>. </returns>
        [CanBeNull]
        public static Device Get([NotNull] UtilityFeature utilityFeature) {
            if (utilityFeature == null)
                throw new ArgumentNullException("utilityFeature");

            return UnknownDevice.Get(utilityFeature);
        }

        /// <summary> Gets a value that indicates whether the provided Feature is a possible feature for the Device class. </summary>
        /// <param name="feature"> The Feature to check. </param>
        /// <returns> <c>true</c> if the Feature is a possible Feature for the Device class; <c><see langword="else" /> false</c>. </returns>
        public static bool IsValidFeature([CanBeNull] Feature feature) {
            if (feature == null)
                return false;

            // Utility classes qualify only if their geometry class holds points and they belong to
            // the connection's electric topology.
            if (IsUtilityFeatureClass(feature.FeatureClass, out UtilityFeatureClass utilityFeatureClass)) {
                if (utilityFeatureClass == null)
                    utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(feature);
                if (utilityFeatureClass == null)
                    return false;
                if (utilityFeatureClass.GeomFeatureClass.Type != FeatureClassType.Point)
                    return false;
                if (utilityFeatureClass.Utility.Topology != ElectricFeature.GetTopology(feature.FeatureClass.Connection))
                    return false;
                return true;
            }
            else if ((feature.FeatureClass.Type != FeatureClassType.Point && feature.FeatureClass.Type != FeatureClassType.Collection)
                     || (feature.FeatureClass.Type == FeatureClassType.Collection && feature.Geometry != null && !(feature.Geometry is Graphic.Point)))
                return false;

            Data.Doc.Topologies.Topology electricalTopology = ElectricFeature.GetTopology(feature.FeatureClass.Connection);
            return electricalTopology.FeatureClasses.Contains(feature.FeatureClass);
        }


        /// <summary> Gets a collection of FeatureClasses that are valid for the Device class. </summary>
        /// <param name="connection"> The <see cref="Data.TBConnection" /> to use. </param>
        /// <returns> A collection of <see cref="FeatureClass">FeatureClasses</see>. </returns>
        [NotNull]
        public static IList<FeatureClass> GetDeviceFeatureClasses([NotNull] TBConnection connection) {
            if (connection == null)
                throw new ArgumentNullException("connection");

            List<FeatureClass> retVal = new List<FeatureClass>(ElectricHelper.GetInstance(connection).GetElectricalFeatureClasses());

            // Iterates backwards so that RemoveAt does not shift the indices still to be visited.
            for (int i = retVal.Count - 1; i >= 0; --i) {
                FeatureClass featureClass = retVal[i];
                
                // Attribute tables are judged by the geometry type of their utility class; other
                // classes must be point or collection classes.
                if (featureClass.IsAttributeTable) {
                    UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                    if (utilityFeatureClass == null || utilityFeatureClass.GeometryType != FeatureClassType.Point)
                        retVal.RemoveAt(i);
                }
                else if (featureClass.Type != FeatureClassType.Point 
                     && featureClass.Type != FeatureClassType.Collection
                        )
                    retVal.RemoveAt(i);
            }
            return retVal;
        }

        /// <summary>
        /// Returns null when no structure FID is set.
        /// </summary>
        public IStructuralNode GetStructure() {
            return StructureFID == null ? null : StructuralNode.Get(Connection, (long)StructureFID);
        }

        /// <summary>
        /// Fallback device type for any point-like feature in the electric topology that no more
        /// specific class claims.
        /// </summary>
        public class UnknownDevice : Device {
            protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass) {
                if (featureClass == null)
                    return false;
                FeatureClass _featureClass;
                if (featureClass.IsAttributeTable) {
                    UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                    if (utilityFeatureClass == null)
                        return false;
                    _featureClass = utilityFeatureClass.GeomFeatureClass;
                }
                else {
                    _featureClass = featureClass;
                }
                // The base check receives the original class, while the geometry type is taken
                // from the geometry class of an attribute table.
                return base.IsValidFeatureClass(featureClass)
                    && (_featureClass.Type == FeatureClassType.Point
                       || _featureClass.Type == FeatureClassType.Collection
                       );
                
            }

            /// <summary>
            /// The Validate methods return null for "no opinion" and false to reject; the Get
            /// methods act only on an explicit false.
            /// </summary>
            [UsedImplicitly]
            static bool? ValidateAttributeFeatureClass([NotNull] FeatureClass attributeFeatureClass) {
                return null;
            }

            [UsedImplicitly]
            static bool? ValidateGeometryFeatureClass([NotNull] FeatureClass geometryFeatureClass) {
                // Membership in the electrical topology and a point or collection type are both
                // required.
                return ElectricHelper.GetInstance(geometryFeatureClass.Connection).ElectricalTopology.FeatureClasses.Contains(geometryFeatureClass) &&
                (geometryFeatureClass.Type == FeatureClassType.Point
                || geometryFeatureClass.Type == FeatureClassType.Collection
                );
            }

            [UsedImplicitly]
            static bool? ValidateAttributeFeature([NotNull] Feature attributeFeature) {
                return null;
            }

            [UsedImplicitly]
            static bool? ValidateGeometryFeature([NotNull] Feature geometryFeature) {
                // As elsewhere, null geometry is not rejected, so an unplaced collection feature
                // can still pass.
                if (geometryFeature.FeatureClass.Type == FeatureClassType.Collection && geometryFeature.Geometry != null && !(geometryFeature.Geometry is Graphic.Point))
                    return false;
                return null;
            }

            public UnknownDevice([NotNull] Feature feature, [NotNull] Data.Doc.Topologies.Topology topology)
                : this(feature, (Data.Doc.Topologies.LogicalTopology)topology) { }

            public UnknownDevice([NotNull] Feature feature, [NotNull] Data.Doc.Topologies.LogicalTopology topology)
                : base(feature, topology) { }

            public UnknownDevice([NotNull] UtilityFeature utilityFeature)
                : base(utilityFeature) { }

            [CanBeNull]
            public new static UnknownDevice Get([CanBeNull] Feature feature) {
                if (feature == null)
                    return null;

                // Utility features are routed to the utility overload so that both halves are
                // validated together.
                if (IsUtilityFeature(feature, out UtilityFeature utilityFeature)) {
                    if (utilityFeature == null)
                        throw new System.NotSupportedException("The Electric Module does not support soft split");
                    return Get(utilityFeature);
                }

                bool? attributeClassValid = ValidateAttributeFeatureClass(feature.FeatureClass);
                if (attributeClassValid != null && attributeClassValid == false)
                    return null;

                bool? attributeValid = ValidateAttributeFeature(feature);
                if (attributeValid != null && attributeValid == false)
                    return null;

                bool? geometryClassValid = ValidateGeometryFeatureClass(feature.FeatureClass);
                if (geometryClassValid != null && geometryClassValid == false)
                    return null; 

                bool? geometryValid = ValidateGeometryFeature(feature);
                if (geometryValid != null && geometryValid == false)
                    return null;

                // The topology is looked up per call from the feature's connection.
                Data.Doc.Topologies.Topology topology = ElectricFeature.GetTopology(feature.FeatureClass.Connection);
                if (topology == null)
                    throw new InvalidOperationException("GetTopology() is not implemented");
                return new UnknownDevice(feature, topology);
            }

            [CanBeNull]
            public static UnknownDevice Get([CanBeNull] UtilityFeature utilityFeature) {
                if (utilityFeature == null)
                    return null;
                if (utilityFeature.AttrFeature == null)
                    return null;

                bool? attributeClassValid = ValidateAttributeFeatureClass(utilityFeature.UtilityFeatureClass.AttrFeatureClass);
                if (attributeClassValid != null && attributeClassValid == false)
                    return null;

                bool? attributeValid = ValidateAttributeFeature(utilityFeature.AttrFeature);
                if (attributeValid != null && attributeValid == false)
                    return null;

                bool? geometryClassValid = ValidateGeometryFeatureClass(utilityFeature.UtilityFeatureClass.GeomFeatureClass);
                if (geometryClassValid != null && geometryClassValid == false)
                    return null;

                // The geometry row may be missing, in which case only the class-level checks
                // apply.
                if (utilityFeature.GeomFeature != null) {
                    bool? geometryValid = ValidateGeometryFeature(utilityFeature.GeomFeature);
                    if (geometryValid != null && geometryValid == false)
                        return null;
                }
                return new UnknownDevice(utilityFeature);
            }

            [CanBeNull]
            public static UnknownDevice Get([NotNull] TBConnection connection, long fid) {
                if (connection == null)
                    throw new ArgumentNullException("connection");

                // A FID belonging to no known feature class yields null instead of an exception.
                FeatureClass featureClass = connection.FeatureClasses.GetFeatureClassWithFID(fid);
                if (featureClass == null)
                    return null;

                if (featureClass.IsAttributeTable) {
                    bool? geometryClassValid = ValidateAttributeFeatureClass(featureClass);
                    if (geometryClassValid != null && geometryClassValid == false)
                        return null;
                }

                Feature utilityFeature = featureClass.GetFeature(fid);

                return utilityFeature == null ? null : Get(utilityFeature);
            }

            [NotNull]
            public static FeatureItemCollection<UnknownDevice> Get([NotNull] TBConnection connection, [NotNull] long[] fids) {
                if (connection == null)
                    throw new ArgumentNullException("connection");
                if (fids == null)
                    throw new ArgumentNullException("fids");

                // An empty FID array returns an empty collection without querying any feature
                // class.
                if (fids.Length == 0)
                    return new FeatureItemCollection<UnknownDevice>(connection, 0);

                FeatureItemCollection<UnknownDevice> retVal = new FeatureItemCollection<UnknownDevice>(connection, fids.Length);

                // FIDs are grouped by feature class so that each class is fetched in a single
                // query.
                foreach (KeyValuePair<FeatureClass, ICollection<long>> kvpFeatureClassFIDs in connection.FeatureClasses.GetFeatureClassesWithFIDs(fids)) {
                    if (kvpFeatureClassFIDs.Key.IsAttributeTable) {
                        bool? geometryClassValid = ValidateAttributeFeatureClass(kvpFeatureClassFIDs.Key);
                        // A rejected attribute class discards every result, including devices
                        // already collected from other classes.
                        if (geometryClassValid != null && geometryClassValid == false)
                            return new FeatureItemCollection<UnknownDevice>(connection, 0);
                    }
                    FeatureList features = kvpFeatureClassFIDs.Key.GetFeatures(false, kvpFeatureClassFIDs.Value);

                    foreach (Feature feature in features) {
                        UnknownDevice device = Get(feature);
                        if (device != null)
                            retVal.Add(device);
                    }
                }

                return retVal;
            }
        }
    }

}
