using System;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Update.Xml.Properties;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.Tools;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Node for an LRS segment feature class.
    /// Has the role, equal to <see cref="Role.LrsSegmentFeatureClass"/>.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("LrsSegmentFeatureClassNode: FeatureClassName={FeatureClassName}; Op={Operation,nq}")]
    public class LrsSegmentFeatureClassNode : LrsFeatureClassNode
    {
        public LrsSegmentFeatureClassNode()
        { }

        protected LrsSegmentFeatureClassNode([NotNull] System.Runtime.Serialization.SerializationInfo info,
                         System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        public override bool Delete()
        {
            // A detached node has nothing to remove it from, so it reports failure instead of
            // throwing.
            if (object.ReferenceEquals(null, this.Parent))
                return false;
            return this.Parent.DeleteChild(this);
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that
        /// indicates whether the current instance precedes, follows, or occurs in the same position in the
        /// sort order as the other object.
        /// </summary>
        /// <remarks>
        /// Overrides method from the parenting <see cref="StructureNode"/> class and calls type-safe
        /// <see cref="CompareTo(LrsSegmentFeatureClassNode)"/>.
        /// </remarks>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared.
        /// The return value has these meanings: Value Meaning Less than zero This instance precedes <paramref name="other"/>
        /// in the sort order.Zero This instance occurs in the same position in the sort order as <paramref name="other"/>.
        /// Greater than zero This instance follows <paramref name="other"/> in the sort order.
        /// </returns>
        /// <param name="other">An object to compare with this instance.</param>
        public override int CompareTo(StructureNode other)
        {
            LrsSegmentFeatureClassNode otherTyped = other as LrsSegmentFeatureClassNode;
            // Any node that is not an LRS segment node, including null, sorts after this one.
            return ReferenceEquals(null, otherTyped) ? -1 : CompareTo(otherTyped);
        }

        /// <summary>
        /// Serves as a hash function for <see cref="LrsSegmentFeatureClassNode"/>, suitable for use in hashing
        /// algorithms and data structures such as a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="LrsSegmentFeatureClassNode"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Mixing in the role keeps segment nodes apart from other node types with the same
            // feature class name; an empty name always hashes to 0.
            return String.IsNullOrEmpty(this.FeatureClassName) ? 0 :
                this.FeatureClassName.GetHashCode() ^ Role.LrsSegmentFeatureClass.GetHashCode();
        }

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // Nodes marked for deletion keep their values.
            if (Operation == StructureOperation.Delete)
                return;

            // Removing the placeholder gives the fixed part of the name, whose length limits the
            // digits.
            var fcDraftName = Resources.LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC.Replace("{0}", String.Empty);
            // The random part keeps the filled name within 30 characters: the upper bound is 10 to
            // the power of the room left, capped at 6 digits, minus one. With a 20-character
            // draft, 10^6 - 1 gives numbers 1 to 999998.
            var randomPart = randomGeneratorForDefaultValues.Next(1, Convert.ToInt32(Math.Pow(10, Math.Min(30 - fcDraftName.Length /* 30 symbols is maximum both for FC and FC key names in XML */, 6))) - 1);
            this.FeatureClassName = string.Format(Resources.LrsSegmentFeatureClassNode_InitWithValidatingValues_Specify_SegmentFC, randomPart);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals([CanBeNull] LrsSegmentFeatureClassNode other)
        {
            return this.CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull] LrsSegmentFeatureClassNode other)
        {
            // Names are compared ignoring case with invariant culture, so Equals treats "Seg" and
            // "SEG" as the same node, although GetHashCode uses a case-sensitive hash.
            return ReferenceEquals(null, other) ? -1 : String.Compare(this.FeatureClassName, other.FeatureClassName,
                                                          StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
