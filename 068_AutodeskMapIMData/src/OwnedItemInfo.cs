using System;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents information about an &lt;see cref="object"/&gt; that is owned by another object and
    /// thus can not be deleted. Contains the object and a message specifying why the object
    /// can not be deleted.
    /// </summary>
    public class OwnedItemInfo
    {
        /// <summary>
        /// The owned item. That is the object that can not be deleted.
        /// </summary>
        /// <value>
        /// The owned item.
        /// </value>
        [NotNull]
        public object Item { get; private set; } 

        /// <summary>
        /// The message specifying why the item can not be deleted (thus being owned)
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; private set; }

        /// <summary>
        /// Initializes a new instance of the OwnedItemInfo class.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="message">The message.</param>
        public OwnedItemInfo([NotNull] object item, [NotNull]string message)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // An empty message is rejected as well as null, so every instance always carries a
            // non-empty reason to show the user.
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }
            // Both setters are private and only set here, so Item and Message never change after
            // construction.
            Item = item;
            Message = message;
        }
    }

    /// <summary>
    /// The generic version of the <see cref="OwnedItemInfo"/>.
    /// </summary>
    /// <typeparam name="T">The type of the owned item.</typeparam>
    public class OwnedItemInfo<T> : OwnedItemInfo
    {
        /// <summary>
        /// The owned item
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        [NotNull]
        public new T Item
        {
            // Safe cast: the only constructor passes a T to the base, so the stored object is
            // always a T (or null for a nullable T, which the base rejects).
            get { return (T)base.Item; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OwnedItemInfo{T}"/> class.
        /// </summary>
        /// <param name="item">The owned item.</param>
        /// <param name="message">The owner message.</param>
        public OwnedItemInfo([NotNull] T item, [NotNull] string message)
            : base(item, message)
        {

        }
    }

    /// <summary>
    /// OwnedItemInfo about a LRS-owned <see cref="Domain"/>.
    /// </summary>
    public class LrsOwnedDomainInfo : OwnedItemInfo<Domain>
    {
        /// <summary>
        /// The message is built from item.Caption before the base null check runs, so a null item
        /// throws NullReferenceException here rather than ArgumentNullException.
        /// </summary>
        public LrsOwnedDomainInfo([NotNull] Domain item)
            : base(item, string.Format(Properties.Resources.LrsOwnedDomainExceptionException_Message, item.Caption))
        {

        }
    }

    /// <summary>
    /// OwnedItemInfo about a LRS-owned <see cref="FeatureClass"/>.
    /// </summary>
    public class LrsOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {

        /// <summary>
        /// The setter is protected so derived constructors can assign it after chaining to the
        /// message-only constructor.
        /// </summary>
        public Autodesk.Map.IM.Data.Doc.Lrs.Lrs LrsDefinition { get; protected set; }

        /// <summary>
        /// Lets subclasses supply their own formatted message while reusing the feature class check
        /// in the base.
        /// </summary>
        protected LrsOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull]string message)
            : base(featureClass, message)
        {
        }

        /// <summary>
        /// Chains to the protected constructor first, so LrsDefinition is assigned only after the
        /// base has validated the feature class and message.
        /// </summary>
        public LrsOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull]Autodesk.Map.IM.Data.Doc.Lrs.Lrs lrsDefinition)
            : this(featureClass, string.Format(Properties.Resources.LrsFeatureClassUsedException_Message, featureClass.Caption, lrsDefinition.Caption))
        {
            LrsDefinition = lrsDefinition;
        }

    }

    /// <summary>
    /// OwnedItemInfo about a LRS-owned ASSET <see cref="FeatureClass"/>.
    /// </summary>
    public class LrsOwnedAssetFeatureClassInfo : LrsOwnedFeatureClassInfo
    {

        /// <summary>
        /// Chains to the protected base constructor, so each subclass sets LrsDefinition itself;
        /// without the assignment below it would stay null.
        /// </summary>
        public LrsOwnedAssetFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull]Lrs lrsDefinition)
            : base(featureClass, string.Format(Properties.Resources.LrsAssetFeatureClassUsedException_Message, featureClass.Caption, lrsDefinition.Caption))
        {
            LrsDefinition = lrsDefinition;
        }


    }

    /// <summary>
    /// OwnedItemInfo about a LRS-owned SEGMENT <see cref="FeatureClass"/>.
    /// </summary>
    public class LrsOwnedSegmentFeatureClassInfo : LrsOwnedFeatureClassInfo
    {
        public LrsOwnedSegmentFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull]Autodesk.Map.IM.Data.Doc.Lrs.Lrs lrsDefinition)
            : base(featureClass, string.Format(Properties.Resources.LrsSegmentFeatureClassUsedException_Message, featureClass.Caption, lrsDefinition.Caption))
        {
            LrsDefinition = lrsDefinition;
        }

    }

    /// <summary>
    /// OwnedInformation about a PERIMETER owned <see cref="FeatureClass"/>.
    /// </summary>
    public class PerimeterOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {
        public PerimeterOwnedFeatureClassInfo([NotNull] FeatureClass perimeterFeatureClass)
            : base(perimeterFeatureClass, string.Format(Properties.Resources.PerimeterFeatureClassUsedException_Message, perimeterFeatureClass.Caption))
        {

        }
    }

    /// <summary>
    /// OwnedInformation about a DIMENSION owned <see cref="FeatureClass"/>.
    /// </summary>
    public class DimensionOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {
        /// <summary>
        /// featureClass is the owned item that cannot be deleted; dimensionFeatureClass is the one
        /// that uses it and only appears in the message and the property.
        /// </summary>
        public DimensionOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull] FeatureClass dimensionFeatureClass)
            : base(featureClass, string.Format(Properties.Resources.DimensionFeatureClassUsedException_Message, featureClass.Caption, dimensionFeatureClass.Caption))
        {
            DimensionFeatureClass = dimensionFeatureClass;
        }


        /// <summary>
        /// Gets the <see cref="FeatureClass"/> of the <see cref="Dimension"/> that uses this
        /// <see cref="FeatureClass"/>.
        /// </summary>
        /// <value>
        /// The dimension feature class.
        /// </value>
        public FeatureClass DimensionFeatureClass { get; private set; }
    }

    /// <summary>
    /// OwnedInformation about a INTERSECTION owned <see cref="FeatureClass"/>.
    /// </summary>
    public class IntersectionOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {
        public IntersectionOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull] Intersection intersection)
            : base(featureClass, string.Format(Properties.Resources.IntersectionFeatureClassUsedException_Message, featureClass.Caption, intersection.Caption))
        {
            Intersection = intersection;
        }

        /// <summary>
        /// Gets the intersection.
        /// </summary>
        /// <value>
        /// The intersection.
        /// </value>
        public Intersection Intersection { get; private set; }


    }
    /// <summary>
    /// OwnedInformation about a UtilityEntity owned <see cref="FeatureClass"/>.
    /// </summary>
    public class UtilityEntityOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {
        /// <summary>
        /// The message names the utility entity by its ID rather than by a caption.
        /// </summary>
        public UtilityEntityOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull] UtilityEntity utilityEntity)
            : base(featureClass, string.Format(Properties.Resources.UtilityEntityFeatureClassUsedException_Message, featureClass.Caption, utilityEntity.ID))
        {
            UtilityEntity = utilityEntity;
        }
        
        public UtilityEntity UtilityEntity { get; private set; }
    }

    /// <summary>
    /// OwnedInformation about a UTILITY owned <see cref="FeatureClass"/>.
    /// </summary>
    public class UtilityOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {
        /// <summary>
        /// The message names the utility by Name rather than Caption.
        /// </summary>
        public UtilityOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull] Utility utility)
            : base(featureClass, string.Format(Properties.Resources.UtilityFeatureClassUsedException_Message, featureClass.Caption, utility.Name))
        {
            Utility = utility;
        }

        public Utility Utility { get; private set; }
    }

    /// <summary>
    /// OwnedInformation about a TOPOLOGY owned <see cref="FeatureClass"/>.
    /// </summary>
    public class TopologyOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {


        /// <summary>
        /// Gets the topology definition. That is the Topology that is using a FeatureClass.
        /// </summary>
        /// <value>
        /// The topology definition.
        /// </value>
        public Topology Topology { get; private set; }

        public TopologyOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull] Topology topology)
            : base(featureClass, string.Format(Properties.Resources.TopologyFeatureClassUsedException_Message, featureClass.Caption, topology.Caption))
        {
            Topology = topology;
        }
    }

    /// <summary>
    /// OwnedInformation about a SCHEMATIC owned <see cref="FeatureClass"/>.
    /// </summary>
    public class SchematicOwnedFeatureClassInfo : OwnedItemInfo<FeatureClass>
    {
        public LocationDef LocationDefinition { get; private set; }

        /// <summary>
        /// The message names the location definition by Name rather than Caption.
        /// </summary>
        public SchematicOwnedFeatureClassInfo([NotNull] FeatureClass featureClass, [NotNull] LocationDef locationDefinition)
            : base(featureClass, string.Format(Properties.Resources.SchematicFeatureClassUsedException_Message, featureClass.Caption, locationDefinition.Name))
        {
            LocationDefinition = locationDefinition;
        }
    }
}
