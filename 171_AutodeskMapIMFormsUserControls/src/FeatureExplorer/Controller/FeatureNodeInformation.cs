/*
 * Represents one feature as a tree node. A static table maps feature class types to image names,
 * and the feature-class node classes also use it. The node text is the feature's GetStringForUser
 * result unless explicit node text was given. The node always counts as one feature, and it is
 * offered for highlight or zoom only when its class is not an attribute table and the feature has
 * a geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using Api = Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	/// <summary>
	/// If you want to create your own node information you should extend this class.
	/// </summary>
	/// <requires>
	/// <argumentNotNull name="feature"/>
	/// </requires>
	public class FeatureNodeInformation : CategoryNodeInformation
	{
		private Feature feature;
		[CanBeNull]
		private readonly string imageName;
		private readonly bool useOverrideNodeText;
		private readonly string overrideNodeText;

		/// <summary>
		/// Filled once by the static constructor. Types not in the table have no image;
		/// CompoundPolygon maps to "CompoundSurface".
		/// </summary>
		private static readonly HashMap<FeatureClassType, string> typeToImage = new HashMap<FeatureClassType, string>();
		static FeatureNodeInformation()
		{
			typeToImage.Add(FeatureClassType.Attribute, "Attribute");
			typeToImage.Add(FeatureClassType.Centroid, "Centroid");
			typeToImage.Add(FeatureClassType.Collection, "Collection");
			typeToImage.Add(FeatureClassType.CompoundLineString, "CompoundLineString");
			typeToImage.Add(FeatureClassType.CompoundPolygon, "CompoundSurface");
			typeToImage.Add(FeatureClassType.Dimension, "Dimension");
			typeToImage.Add(FeatureClassType.Label, "Label");
			typeToImage.Add(FeatureClassType.LineString, "LineString");
			typeToImage.Add(FeatureClassType.Point, "Point");
			typeToImage.Add(FeatureClassType.Polygon, "Polygon");
		}

		[CanBeNull]
		public static string GetImageName(FeatureClassType type)
		{
			string key;
			// Gives null for a type that is absent from the table.
			typeToImage.TryGetValue(type, out key);
			return key;
		}

		[NotNull]
		public static ICollection<string> ImageNames()
		{
			// Returns each distinct image name in the table once, compared as strings.
			return Autodesk.Map.IM.Collections.Generic.HashSet<string>.Items(EqualityComparers.StringEqualityComparer.Instance, typeToImage.Values);
		}

		[NotNull]
		public static ICollection<string> ImageNames([NotNull]ICollection<FeatureClassType> types)
		{
			if (types == null)
			{
				throw new ArgumentNullException("types");
			}
			// Types without an image are skipped, so the result can be shorter than types;
			// duplicate names are kept.
			var list = new List<string>(types.Count);
			foreach (var type in types)
			{
				var image = GetImageName(type);
				if (image != null) list.Add(image);
			}
			return list;
		}


		#region Initialization

		[Api.DelegationMethod]
		public FeatureNodeInformation([NotNull]Feature feature) : this(feature, null, feature == null ? null : GetImageName(feature.FeatureClass.Type)) { }

		[Api.DelegationMethod]
		public FeatureNodeInformation([NotNull]Feature feature, [CanBeNull]string imageName) : this(feature, null, imageName) { }

		[Api.BlameCallerForException(typeof(ArgumentNullException))]
		public FeatureNodeInformation([NotNull]Feature feature, [CanBeNull]string nodeText, [CanBeNull]string imageName) : base(nodeText ?? VerifyNotNull(feature).GetStringForUser())
		{
			if (feature == null) { throw new ArgumentNullException("feature"); }
			this.feature = feature;
			this.imageName = imageName;
			// Keeps the explicit text; without it, Caption re-reads GetStringForUser on every
			// call.
			if (nodeText != null)
			{
				overrideNodeText = nodeText;
				useOverrideNodeText = true;
			}
		}

		#endregion

		public override string ImageName
		{
			get { return imageName; }
		}

		protected override string Caption
		{
			get { return (!useOverrideNodeText) ? Feature.GetStringForUser() : overrideNodeText; }
		}

		public override string Text
		{
			get { return Caption; }
		}

		public override object Key
		{
			get { return Feature; }
		}

		public override void GetFcFidPairs(IList<FcFidPair> list)
		{
			list.Add(new FcFidPair(Feature));
		}

		public override Amount GetAmountOfFeatures()
		{
			return Amount.OneFeature;
		}

		public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
		{
			// Attribute-table features and features with a null geometry add nothing.
			if (!Feature.FeatureClass.IsAttributeTable && Feature.Geometry != null) { list.Add(new FcFidPair(Feature)); }
		}

		public override Amount GetAmountOfFeaturesForHighlightOrZoom()
		{
			return (Feature.FeatureClass.IsAttributeTable || Feature.Geometry == null) ? Amount.NoFeatures : Amount.OneFeature;
		}

		#region properties

		[NotNull]
		public Feature Feature
		{
			get
			{
				return feature;
			}
			// Lets subclasses swap the feature but never to null.
			protected set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value"); //not translatable
				}
				feature = value;
			}
		}

		#endregion
	}
}
