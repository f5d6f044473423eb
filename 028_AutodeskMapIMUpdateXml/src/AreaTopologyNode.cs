using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// The Area topology node is containing informations about linework feature class, central point feature class and various linear parameters.
	/// </summary>
	[Serializable]
	public partial class AreaTopologyNode : TopologyNode
	{
		private double arcLinearize = 0.08;
		private double areaModificationTolerance = 1.0;
		private string centroidFeatureClass;
		private string centroidFilterExpression;
		private string lineFeatureClass;
		private string lineFilterExpression;

		/// <summary>
		/// Initializes a new instance of the <see cref="AreaTopologyNode"/> class.
		/// </summary>
		public AreaTopologyNode()
		{
			// The backing fields are assigned directly so the defaults do not go through
			// ReplaceValue. Arcs linearize at 0.08 and the area tolerance is 1.0 unless the XML
			// sets them.
			arcLinearize = 0.08;

			areaModificationTolerance = 1.0;
			// This also assigns the tolerance through the property setter, with the same value 1.0
			// that the field already holds.
			AreaModificationTolerance = 1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TopologyNode"/> class with serialized
		/// data.
		/// </summary>
		/// <param name="info">
		/// The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being
		/// thrown.
		/// </param>
		/// <param name="context">
		/// The <see cref="StreamingContext"/> that contains contextual information about the source or
		/// destination.
		/// </param>
		protected AreaTopologyNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The deserialization path takes the same defaults from the field initializers, which
			// run before the base constructor restores the stored values. Keep these values in step
			// with the parameterless constructor.
		}

		/// <summary>
		/// Gets and sets the feature class for the line definition to use for this area topology node.
		/// </summary>
		/// <value>
		/// The name of the feature class that holds the line definitions for this area topology node;
		/// otherwise, <c>null</c> (<c>Nothing</c> in VisualBasic) if no line definition is present.
		/// </value>
		[XmlAttribute, CanBeNull]
		public string LineFeatureClass
		{
			get { return lineFeatureClass; }
			// Feature class names are normalized to upper case. Filter expressions are stored
			// unchanged, so their case is kept.
			set { ReplaceValue(ref lineFeatureClass, value, nameof(LineFeatureClass), NormalizeToUpper); }
		}

		/// <summary>
		/// Gets and sets a filter expression to apply the the line definition data.
		/// </summary>
		/// <value>
		/// If used, the filter expression that should applied to the line definition data;
		/// otherwise, <c>null</c> (<c>Nothing</c> in VisualBasic).
		/// </value>
		[XmlAttribute, CanBeNull]
		public string LineFilterExpression
		{
			get { return lineFilterExpression; }
			set { ReplaceValue(ref lineFilterExpression, value, nameof(LineFilterExpression)); }
		}

		/// <summary>
		/// Gets and sets the feature class for the area central point to use for this area topology node.
		/// </summary>
		/// <value>
		/// The name of the feature class that holds the mapping information for this area topology node;
		/// otherwise, <c>null</c> (<c>Nothing</c> in VisualBasic) if no central point is present.
		/// </value>
		[XmlAttribute, CanBeNull]
		public string CentroidFeatureClass
		{
			get { return centroidFeatureClass; }
			set { ReplaceValue(ref centroidFeatureClass, value, nameof(CentroidFeatureClass), NormalizeToUpper); }
		}

		/// <summary>
		/// Gets and sets a filter expression to apply the the central point data.
		/// </summary>
		/// <value>
		/// If used, the filter expression that should applied to the central point data;
		/// otherwise, <c>null</c> (<c>Nothing</c> in VisualBasic).
		/// </value>
		[XmlAttribute, CanBeNull]
		public string CentroidFilterExpression
		{
			get { return centroidFilterExpression; }
			set { ReplaceValue(ref centroidFilterExpression, value, nameof(CentroidFilterExpression)); }
		}

		/// <summary>
		/// Gets and sets the value used to linearize arcs.
		/// </summary>
		[XmlAttribute]
		public double ArcLinearize
		{
			get { return arcLinearize; }
			set { ReplaceValue(ref arcLinearize, value, nameof(ArcLinearize)); }
		}

		/// <summary>
		/// Gets or sets the modification tolerance to use when area is changed.
		/// </summary>
		[XmlAttribute]
		public double AreaModificationTolerance
		{
			get { return areaModificationTolerance; }
			set { ReplaceValue(ref areaModificationTolerance, value, nameof(AreaModificationTolerance)); }
		}

		/// <summary>
		/// Performs a comparison of two <see cref="TopologyNode"/>:
		/// 1) Compare on type. Note The content must be of the same type to get a valid result.
		/// 2) Compare on <see cref="TopologyNode.Name"/>
		/// </summary>
		/// <param name="other">The <see cref="TopologyNode"/> to compare against this instance.</param>
		/// <returns>An indication of the relative values of the elements.</returns>
		public override int CompareTo(StructureNode other)
		{
			// Any structure node that is not an area topology node, including null, sorts before
			// this one.
			var value = other as AreaTopologyNode;

			// We are now comparing with the opposite type :(
			if (value == null)
				return -1;

			// This resolves to the AreaTopologyNode overload, which compares names only.
			return CompareTo(value);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The type name is mixed into the hash so that this node differs from other nodes
			// whose base hash is the same.
			return base.GetHashCode() ^ nameof(AreaTopologyNode).GetHashCode();
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified <see cref="AreaTopologyNode"/> object.
		/// </summary>
		/// <param name="other">An object to compare to this instance.</param>
		/// <returns>true if <paramref name="other"/> has the same value as this instance; otherwise, false.</returns>
		public bool Equals([CanBeNull] AreaTopologyNode other)
		{
			// Equality depends only on Name, compared with the invariant culture and ignoring
			// case. A null argument is never equal.
			return CompareTo(other) == 0;
		}

		/// <summary>
		/// Compares the name of this instance to the specified <see cref="AreaTopologyNode"/> using case insensitive ordinal comparison.
		/// </summary>
		/// <param name="other">The <see cref="AreaTopologyNode"/> to use in the comparison.</param>
		/// <returns>A signed number indicating the relative values of <c>this</c> and the value of the <paramref name="other"/> parameter.</returns>
		/// <exclude/>
		public int CompareTo([CanBeNull]AreaTopologyNode other)
		{
			// Normally this check will be done by ReferenceEquals(), but there's no guarantee that all code is using
			// this ReferenceEquals() check, i.e. the string.CompareOrdinal() may perform the exact same reference
			// check.
			if (other == null)
				return -1;

			// Use string.Compare instead of string.CompareOrdinal due to unexpected behavior in some weird languages.
			// This ensures that the default framework behavior is being used and correction is taken into account if
			// required.
			return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Initialize the <see cref="AreaTopologyNode"/> with validated names to ensure any name
		/// bound constraints not being violated.
		/// </summary>
		public override void InitWithValidatingValues()
		{
			base.InitWithValidatingValues();

			// Nodes marked for deletion keep their name, so the delete still refers to the
			// existing item.
			if (Operation == StructureOperation.Delete)
				return;

			// Random.Next has an exclusive upper bound, so the suffix ranges from 1 to 999998. For
			// example, "AREA_TOPO_42".
			Name = "AREA_TOPO_" + randomGeneratorForDefaultValues.Next(1, 999999);
		}
	}
}
