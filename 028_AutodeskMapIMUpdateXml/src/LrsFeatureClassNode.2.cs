using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DefaultProperty("FeatureClassName")]
    [DebuggerDisplay("LrsFeatureClass: FeatureClassName={FeatureClassName}, Role={this.GetType().Name}; Op={Operation,nq}")]
    public abstract partial class LrsFeatureClassNode : StructureNode, IWithParent<LinearReferenceSystemNode>, IWithUniqueConstraints
    {
        /// <summary>Initializes a new instance of the <see cref="LrsFeatureClassNode"/> class.</summary>
        protected LrsFeatureClassNode() { }

        /// <summary>Initializes a new instance of the <see cref="LrsFeatureClassNode"/> class from the given serialized data.</summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The source and destination of the serialized data.</param>
        protected LrsFeatureClassNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // empty
        }

        /// <summary>Gets or sets the name of the feature class.</summary>
        /// <value>The name of the feature class.</value>
        [XmlAttribute("FeatureClass")]
        [PrimaryKeyProperty(UniqueConstraintType.UsedForExtendedCheck)]
        [CanBeNull]
        public string FeatureClassName
        {
            get { return featureClassName; }
            // The name is stored upper case, so names differing only in case count as the same
            // feature class in comparisons and unique checks.
            set { ReplaceValue(ref featureClassName, value, "FeatureClassName", NormalizeToUpper); }
        }

        public bool Equals([CanBeNull] LrsFeatureClassNode other)
        {
            // Equality follows CompareTo, so it agrees with the ordering rather than reference
            // identity.
            return CompareTo(other) == 0;
        }

        /// <summary>Gets the parent.</summary>
        /// <value>The parent.</value>
        [XmlIgnore]
        [Browsable(false)]
        [DiffIgnore]
        public virtual IWithChildren Parent
        {
            get { return parent; }
            set { this.ReplaceParent(ref parent, value, "Parent"); }
        }

	LinearReferenceSystemNode IWithParent<LinearReferenceSystemNode>.Parent
	{
		// The parent is held as IWithChildren; the cast throws if it is set to any node other than
		// a LinearReferenceSystemNode.
		get { return (LinearReferenceSystemNode)(object)Parent; }
		set { Parent = value; }
	}

        public ICollection<UniqueConstraint> Constraints
        {
            get
            {
                // The key joins the concrete role type name with the feature class name, so one
                // feature class may appear once per role under the same parent, e.g. two roles
                // sharing one name give two distinct keys.
                return new[]
                       {
                           new UniqueConstraint(UniqueConstraintType.UniquePerParent, () => string.Format("{0} - {1}", GetType().Name, FeatureClassName))
                       };
            }
        }
    }
}
