using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	/// <summary>
	/// A node of the explorer tree: what it shows, its subnodes, the features it stands for and how
	/// it adapts the controller's actions. NodeInformation is the base its implementations extend.
	/// </summary>
	public interface INodeInformation
	{
		string ImageName { get; }
		string Text { get; }
		object Key { get; }
		bool HasSubnodes { get; }
		string ToolTipText { get; }

		IList<INodeInformation> GetSubnodes();

		void GetFcFidPairs(IList<FcFidPair> list);
		NodeInformation.Amount GetAmountOfFeatures();
		void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list);
		NodeInformation.Amount GetAmountOfFeaturesForHighlightOrZoom();

		bool TryAdaptAction(UniversalController controller, UniversalAction action);
	}
}
