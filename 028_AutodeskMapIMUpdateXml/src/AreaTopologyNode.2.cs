using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// An area topology node defines the topology of an area feature class.
    /// </summary>
    [Serializable]
    public partial class AreaTopologyNode : TopologyNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTopologyNode"/> class.
        /// </summary>
        public AreaTopologyNode()
        {
            // The constructor sets the fields directly, so these defaults raise no change events.
            arcLinearize = 0.08;
            areaModificationTolerance = 1;
            // This sets the value already stored in the field, so it normally changes nothing;
            // keep it consistent with the field default above.
            AreaModificationTolerance = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTopologyNode"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected AreaTopologyNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has restored the stored values, and every value-type property
            // is stored, so no default is set here: it would overwrite them.
        }

        /// <summary>
        /// Gets or sets the name of the line feature class.
        /// </summary>
        /// <value>
        /// The name of the line feature class.
        /// </value>
        [CanBeNull]
        [XmlAttribute]
        public string LineFeatureClass
        {
            get
            {
                return lineFeatureClass;
            }

            set
            {
                // Class names are stored in upper case, so names that differ only in case become
                // the same value.
                ReplaceValue(ref lineFeatureClass, value, nameof(LineFeatureClass), NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets the filter expression used for Line selection.
        /// </summary>
        /// <value>
        /// The filter expression used for Line selection.
        /// </value>
        [CanBeNull]
        [XmlAttribute]
        public string LineFilterExpression
        {
            get
            {
                return lineFilterExpression;
            }

            set
            {
                // Filter expressions are stored exactly as given, because their text may be case
                // sensitive.
                ReplaceValue(ref lineFilterExpression, value, nameof(LineFilterExpression));
            }
        }

        /// <summary>
        /// Gets or sets the name of the centroid feature class.
        /// </summary>
        /// <value>
        /// The name of the centroid feature class.
        /// </value>
        [CanBeNull]
        [XmlAttribute]
        public string CentroidFeatureClass
        {
            get
            {
                return centroidFeatureClass;
            }

            set
            {
                ReplaceValue(ref centroidFeatureClass, value, nameof(CentroidFeatureClass), NormalizeToUpper);
            }
        }

        /// <summary>
        /// Gets or sets the filter expression used for centroid selection.
        /// </summary>
        /// <value>
        /// The filter expression used for centroid selection.
        /// </value>
        [CanBeNull]
        [XmlAttribute]
        public string CentroidFilterExpression
        {
            get
            {
                return centroidFilterExpression;
            }

            set
            {
                ReplaceValue(ref centroidFilterExpression, value, nameof(CentroidFilterExpression));
            }
        }

        /// <summary>
        /// Gets or sets the segment length, as deviation in (mu) for the builtin interpolation of arcs.
        /// </summary>
        /// <value>
        /// The arc linearize.
        /// </value>
        [XmlAttribute]
        public double ArcLinearize
        {
            get
            {
                return arcLinearize;
            }

            set
            {
                ReplaceValue(ref arcLinearize, value, nameof(ArcLinearize));
            }
        }

        /// <summary>
        /// Gets or sets the fuzzy tolerance factor (in mu) to be used for change detection when updating an area feature class from a GIS Engine application.
        /// If this parameter is zero (default value), then no change detection is performed.
        /// </summary>
        /// <value>
        /// The fuzzy tolerance.
        /// </value>
        [XmlAttribute]
        public double AreaModificationTolerance
        {
            get
            {
                return areaModificationTolerance;
            }

            set
            {
                ReplaceValue(ref areaModificationTolerance, value, nameof(AreaModificationTolerance));
            }
        }

        /// <inheritdoc />
        public override int CompareTo(StructureNode other)
        {
            var areaTopologyNode = other as AreaTopologyNode;
            if (areaTopologyNode == null)
            {
                // Any node that is not an area topology node sorts after this one, so this
                // comparison is not symmetric across node types.
                return -1;
            }

            return CompareTo(areaTopologyNode);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash combines the base hash with a constant for this type, so an area topology
            // node and a base node with equal fields usually hash differently.
            return base.GetHashCode() ^ "AreaTopologyNode".GetHashCode();
        }

        /// <inheritdoc />
        public bool Equals([CanBeNull] AreaTopologyNode other)
        {
            // Equality means only that the names match, ignoring case; the line and centroid
            // settings are not compared.
            return CompareTo(other) == 0;
        }

        /// <inheritdoc />
        public int CompareTo([CanBeNull] AreaTopologyNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // The invariant culture ignoring case makes "area_topo_1" and "AREA_TOPO_1" equal and
            // sorts them the same on every machine.
            return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc />
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Delete operations keep their given name, because the name has to identify the
            // existing topology.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // The random suffix from 1 to 999998 makes a default name likely to be unique, but two
            // nodes can still get the same name.
            Name = $"AREA_TOPO_{XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999)}";
        }
    }
}
