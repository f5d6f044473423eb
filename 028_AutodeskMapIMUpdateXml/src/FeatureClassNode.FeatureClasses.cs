using System;
using System.ComponentModel;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	public partial class FeatureClassNode
	{
		private ObservableCollection<FeatureClassNode> featureClasses;

		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool FeatureClassesSpecified
		{
			get { return FeatureClasses.Count > 0; }
			set { } // do nothing with value
		}

		/// <summary>
		/// Gets or sets the feature classes specialised from this feature class.
		/// </summary>
		[NotNull, XmlArray("FeatureClasses")]
		public virtual System.Collections.ObjectModel.ObservableCollection<FeatureClassNode> FeatureClasses
		{
			get { return featureClasses ?? (featureClasses = new ObservableCollection<FeatureClassNode>(this)); }
			set { ReplaceCollection(ref featureClasses, (ObservableCollection<FeatureClassNode>)value, OnChildCollectionChanged, "FeatureClasses"); }
		}
	}
}
