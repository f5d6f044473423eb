/*
 * Represents a label feature as a node whose text names its label definition and FID.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	public class LabelFeatureNodeInformation : FeatureNodeInformation
	{
		private readonly LabelDef labelDef;

		#region Initialization

		public LabelFeatureNodeInformation(LabelDef labelDef, Feature feature)
			: this(labelDef, feature, feature == null ? null : GetImageName(feature.FeatureClass.Type)) { }

		public LabelFeatureNodeInformation(LabelDef labelDef, Feature feature, string imageName)
			: base(feature, imageName)
		{
			this.labelDef = labelDef;
		}

		#endregion

		public override string Text
		{
			// For a definition named "Roads" and FID 42, the text is "Roads: 42".
			get { return labelDef.Name + ": " + Feature.FID; }
		}
	}
}
