using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
	/// <summary>
	/// ITreeElementInformation for a plot.
	/// </summary>
	[PltEditActionEnabler(ActionKey = "TB_ACT_DELETE", Enabled = false, Visible = false)]
	public class PltPlotNodeInformation : CategoryNodeInformation
	{
		private readonly IPlotBase plot;


		/// <summary>
		/// Creates a new PltPlotNodeInformation
		/// </summary>
		/// <param name="plotBase">the IPlotBase which will be represented in the tree</param>
		public PltPlotNodeInformation(IPlotBase plotBase)
			: base(GetPlotName(plotBase), "PlotManipulation_Book_Plot")
		{
			plot = plotBase;
		}

		/// <summary>
		/// The represented IPlotBase.
		/// </summary>
		public IPlotBase Plot
		{
			get { return plot; }
		}

		#region ITreeElementInformation Members

		/// <summary>
		/// ITreeElementInformation.GetFcFidPairs
		/// </summary>
		/// <param name="list"></param>
		public override void GetFcFidPairs(IList<FcFidPair> list)
		{
			// Reports the plot's own feature, while highlight and zoom use the paper cover
			// feature.
			list.Add(new FcFidPair(plot.Feature));
		}

		/// <summary>
		/// ITreeElementInformation.GetFcFidPairsForHighlightOrZoom
		/// </summary>
		/// <param name="list"></param>
		public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
		{
			// A plot without a paper cover adds nothing, so the list can stay empty even though
			// the amount reported is Single.
			Feature paperCoverFeature = plot.PaperCoverFeature;
			if (paperCoverFeature != null)
				list.Add(new FcFidPair(paperCoverFeature));
		}

		/// <summary>
		/// ITreeElementInformation.GetAmountOfFeaturesForHighlightOrZoom
		/// </summary>
		/// <returns></returns>
		public override NodeInformation.Amount GetAmountOfFeaturesForHighlightOrZoom()
		{
			return NodeInformation.Amount.OneFeature;
		}

		/// <summary>
		/// ITreeElementInformation.GetAmountOfFeatures
		/// </summary>
		/// <returns></returns>
		public override NodeInformation.Amount GetAmountOfFeatures()
		{
			return NodeInformation.Amount.OneFeature;
		}

		#endregion

		private static string GetPlotName(IPlotBase plotBase)
		{
			// Runs inside the base constructor call, so a null plot fails before any field is
			// assigned.
			if (plotBase == null) throw new ArgumentNullException("plotBase");
			return plotBase.Name;
		}
	}

}
