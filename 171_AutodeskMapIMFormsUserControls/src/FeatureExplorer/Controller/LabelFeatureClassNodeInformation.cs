/*
 * Represents a feature class of type Label as a category node, with the default image "Label" and
 * the class's Caption as the default caption.
 */
using System;
using Autodesk.Map.IM.Data;
using Api = Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	public class LabelFeatureClassNodeInformation : FeatureClassCategoryNodeInformation
	{
		#region Initialization

		private const string LabelImageName = "Label";

		[Api.DelegationMethod]
		public LabelFeatureClassNodeInformation(FeatureClass fc) : this(fc, LabelImageName) {}
		
		[Api.DelegationMethod]
		public LabelFeatureClassNodeInformation(FeatureClass fc, string imageName) : this(fc, imageName, fc.Caption) { }

		[Api.BlameCallerForException(typeof (ArgumentException))]
		public LabelFeatureClassNodeInformation(FeatureClass fc, string imageName, string caption)
			: base(fc, caption, imageName)
		{
			if (fc == null) { throw new ArgumentNullException("fc"); }
			// These checks run after the base constructor, which already rejects null; any class
			// whose Type is not Label throws ArgumentException.
			if (fc.Type != FeatureClassType.Label) { throw new ArgumentException("FeatureClass.Type must be FeatureClassType.Label"); }
		}

		#endregion
	}
}
