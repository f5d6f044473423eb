using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	/// <summary>
	/// What a UniversalController asks of the control it drives (the desktop or the web explorer):
	/// the tree, its selection and the map and message calls of its actions.
	/// </summary>
	internal interface IFeatureExplorerController
	{
		INodeInformation Selected { get; set; }

		void RefreshExplorer();
		bool RemoveNodeFromTree(INodeInformation info);

		void ShowErrorMessage(string caption, string text);
		void ConfirmDelete(INodeInformation node, IList<FcFidPair> features, GenericDelegate<INodeInformation, IList<FcFidPair>> deleteConfirmed);
		void ZoomTo(BoundingCube bounds);
		void ZoomTo(IList<FcFidPair> features);
		void Highlight(IList<FcFidPair> features);
		void Unhighlight();
		void BringToFront();
	}
}
