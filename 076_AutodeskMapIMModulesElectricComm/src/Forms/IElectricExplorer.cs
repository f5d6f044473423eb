using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
	/// <summary>
	/// Delegate used by IElectricExplorer to define functions that stores navigation triggers for
	/// auto zoom automation.
	/// </summary>
	/// <param name="electricExplorer">Reference to an object type of IElectricExplorer.</param>
	public delegate void ElectricExplorerFunction(IElectricExplorer electricExplorer);

	/// <summary>	
	/// [deprecated] provides Public Interface of ElectricExplorer Plugin. Use ElectricExplorerPane.ExplorerView.
	/// </summary>
	public interface IElectricExplorer : IElectricDashboard
	{

		/// <summary>
		/// Gets a collection of all Feature containers in the explorer.
		/// </summary>
		Dictionary<string, IFeatureContainer> Containers { get; }

		/// <summary>
		/// Gets the associated Autodesk Map 3D document object 
		/// </summary>
		Document Document { get; }

		/// <summary>
		/// CurrentProfileName.
		/// </summary>
		string CurrentProfileName { get; set; }

		/// <summary>
		/// Called when the containers list has been changed.
		/// </summary>
		void OnSettingsChanged();

		/// <summary>
		/// Gets or sets a value indicating whether the explorer is enabled or not.
		/// When the enabled property is set to False the explorer will stop analysis.
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the current selected <see cref="IFeatureItem"/> will auto zoom to
		/// the extends of the map.
		/// </summary>
		bool AutoZoom { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the current selected <see cref="IFeatureItem"/> will stay highlightened
		/// or not.
		/// </summary>
		bool AutoHighlight { get; set; }

		/// <summary>
		/// Gets a Set of Map Move and Map Zoom Commands not specific to Autodesk Map 3D.
		/// </summary>
		CommonMapCommands MapCommands { get; }

		/// <summary>
		/// Adds a feature container to container list to the explorer.
		/// </summary>
		/// <param name="container">Feature container you want to add.</param>
		void AddContainer(IFeatureContainer container);

	}
}
