/*
 * Represents a label definition as a category node, using the image "LabelDefinition" and the
 * definition's Name as caption unless others are given.
 */
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	public class LabelDefNodeInformation : CategoryNodeInformation
	{
		private LabelDef labelDef;

		private const string LabelDefImageName = "LabelDefinition";

		#region Initialization

		public LabelDefNodeInformation(LabelDef labelDef)
			: this(labelDef, LabelDefImageName, labelDef.Name) { }

		public LabelDefNodeInformation(LabelDef labelDef, string imageName)
			: this(labelDef, imageName, labelDef.Name) { }

		/// <summary>
		/// labelDef is stored without a null check; the shorter constructors read its Name first.
		/// </summary>
		public LabelDefNodeInformation(LabelDef labelDef, string imageName, string caption)
			: base(caption, imageName)
		{
			this.labelDef = labelDef;
		}

		#endregion

		public LabelDef LabelDef
		{
			get
			{
				return labelDef;
			}
		}


	}
}
