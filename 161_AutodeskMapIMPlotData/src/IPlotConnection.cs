namespace Autodesk.Map.IM.Plot.Data {
	using System;
	using System.Collections.Generic;
	using Autodesk.Map.IM.Forms;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.UnitSupport;
	using JetBrains.Annotations;

	/// <summary>
	/// Describes the connection of the plot library.
	/// </summary>
	public interface IPlotConnection : IEquatable<IPlotConnection> {
		/// <summary>
		/// gets the plot library this connection belongs to.
		/// </summary>
		IPlotLibrary Library { get; }

		/// <summary>
		/// Indicates whether this connection was invalidated in the meantime and should not longer be used.
		/// </summary>
		bool Valid { get; }

		/// <summary>
		/// The TBConnection in which is connected to the plotclasses.
		/// </summary>
		TBConnection Connection { get; }

		/// <summary>
		/// The document in which the plotclasses are stored in.
		/// </summary>
		Document Document { get; }

		/// <summary>
		/// All Scale definitions with unique scale.
		/// </summary>
		IEnumerable<IPlotScaleDef> ScaleDefinitions { get; }

		/// <summary>
		/// Gets the predefined / predefined scale
		/// </summary>
		/// <param name="predefinedScaleId">The predefined scale ID.</param>
		/// <returns>associated scale definition</returns>
		IPlotScaleDef GetPredefinedScale(long predefinedScaleId);

		/// <summary>
		/// Gets the settings.
		/// </summary>
		IPlotSettings Settings { get; }

		/// <summary>
		/// Gets a plot feature class by it's name.
		/// </summary>
		/// <param name="featureClassName">Name of the feature class.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentOutOfRangeException">featureClassName must not be null or empty - featureClassName</exception>
		/// <exception cref="DataModelException">If specified name does not match any plot feature class</exception>
		[NotNull]
		FeatureClass GetPlotFeatureClass(string featureClassName);

		/// <summary>
		/// Gets the plot feature class attribute of the feature class with the given name.
		/// </summary>
		/// <param name="featureClassName">Name of the feature class.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <returns></returns>
		[NotNull]
		Autodesk.Map.IM.Data.Attribute GetPlotFeatureClassAttribute(string featureClassName, string attributeName);

		/// <summary>
		/// Gets the default length unit, if specified within the data model, or default, if not.
		/// </summary>
		/// <param name="defaultLengthUnit">The default length unit.</param>
		/// <param name="lengthUnitUnique">Indicates whether the default unit is unique within the systemunit of the main map dataset.</param>
		/// <param name="fromSettingsOverride">Indicates whether the default length unit was set via tbSystemSettingsOverride.config file.</param>
		void GetDefaultLengthUnit(out MeasuringUnit defaultLengthUnit, out bool lengthUnitUnique, out bool fromSettingsOverride);

		/// <summary>
		/// Gets the default length unit, if specified within the data model, or default, if not.
		/// </summary>
		/// <returns>default length unit</returns>
		MeasuringUnit GetDefaultLengthUnit();

		/// <summary>
		/// Creates the plot information instance.
		/// </summary>
		/// <returns></returns>
		IPlotInfo CreatePlotInfoInstance();

		/// <summary>
		/// Creates the plot display model information instance.
		/// </summary>
		/// <returns></returns>
		IPlotDisplayModelInfo CreatePlotDisplayModelInfoInstance();

		/// <summary>
		/// This event is invoked once when the Validate() method is called
		/// for the first time.
		/// </summary>
		event EventHandler Invalidated;
	}
}
