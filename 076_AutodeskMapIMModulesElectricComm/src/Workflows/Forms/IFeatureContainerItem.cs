using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
	/// <summary>
	/// FeatureContainerItem provides an item that can exist as part of a 
	/// Feature Container.
	/// </summary>
	public interface IFeatureContainerItem
	{
		/// <summary>
		/// Get the Feature classes that this Container supports
		/// </summary>
		FeatureClass[] FeatureClasses { get; }


		/// <summary>
		/// The Key of the Container
		/// </summary>
		string Key { get; }


		/// <summary>
		/// Get the Display Columns of the Container
		/// </summary>
		string[] DisplayColumns { get; }


		/// <summary>
		/// Get the title of the Container
		/// </summary>
		string Title { get; }


		/// <summary>
		/// Is the Container resizable by the end user
		/// </summary>
		bool Resizable { get; }


		/// <summary>
		/// Gets or sets whether the Container Item is expanded
		/// </summary>
		bool Expanded { get; set; }


		/// <summary>
		/// Gets or sets the current Height of the Container Item
		/// </summary>
		int Height { get; set; }


		/// <summary>
		/// [deprecated] Gets whether all of the Data is availabe. 
		/// Only returns False if an asynchrounous DB Query is still running.
		/// No more use in internal constructions. Donot use it anymore.
		/// </summary>
		bool DataComplete { get; }


		/// <summary>
		/// Retrieves the Settings for the Container
		/// </summary>
		/// <param name="settingThema">The Setting Thema</param>
		/// <param name="settingKey">The Setting Key</param>
		/// <param name="dependency">The Setting dependency</param>
		void RetrieveSettings(String settingThema, String settingKey, Dependency dependency);


		/// <summary>
		/// Saves the Settings for the Container
		/// </summary>
		/// <param name="settingThema">The Setting Thema</param>
		/// <param name="settingKey">The Setting Key</param>
		/// <param name="dependency">The Setting dependency</param>
		void SaveSettings(String settingThema, String settingKey, Dependency dependency);

		/// <summary>
		/// Callback if History is clicked
		/// </summary> 
		/// <param name="featureContainer">The FeatureContainer</param> 
		/// <param name="historyFeature">The Historical Feature</param>
		void HistoryClicked(IFeatureContainer featureContainer, Feature historyFeature);


		/// <summary>
		/// Set the Data source the Feature Container Item
		/// </summary>
		/// <param name="items">The Items to Display</param>
		void SetDataSource(FeaturePropertyItemBindingList items);


		/// <summary>
		/// Add a Feature to the Display
		/// </summary>
		/// <param name="feature">Feature to be added</param>
		void AddFeature(Feature feature);


		/// <summary>
		/// Delete a Feature from Display
		/// </summary>
		/// <param name="fid">The FID of the Feature</param>
		void DeleteFeature(long fid);


		/// <summary>
		/// Delete all Features from display
		/// </summary>
		void DeleteAllFeatures();


		/// <summary>
		/// [deprecated] Get the Features from the Container. No use in internal constructions.
		/// Don't use this method anymore.
		/// </summary>
		/// <returns>The Features</returns>
		FeatureList GetFeatures();


		/// <summary>
		/// Event that indicates a Feature has been created
		/// </summary>
		event Events.FidEventHandler FeatureCreated;


		/// <summary>
		/// Event that indicates a Feature has been updated
		/// </summary>
		event Events.FidEventHandler FeatureUpdated;


		/// <summary>
		/// Event that indicates a Feature has been deleted
		/// </summary>
		event EventHandler FeatureDeleted;
	}
}
