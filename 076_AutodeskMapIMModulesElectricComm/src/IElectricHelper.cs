using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.FormsSettings;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Helper for the electric module: access to connection, map, settings and common user interactions.
    /// </summary>
    public interface IElectricHelper
    {
        /// <summary>
        /// Checks whether an action can be started.
        /// </summary>
        /// <param name="checkGraphic">True, if the graphic should be checked too.</param>
        /// <returns>True, if the action can be started.</returns>
        bool CheckActionStartConditions(bool checkGraphic);

        /// <summary>
        /// Gets the connection.
        /// </summary>
        TBConnection Connection { get; }

        /// <summary>
        /// Gets the map logic.
        /// </summary>
        MapLogic Map { get; }

        /// <summary>
        /// Gets the feature item fetcher.
        /// </summary>
        IFeatureItemFetcher FeatureItemFetcher { get; }

        /// <summary>
        /// Gets or sets the electric explorer.
        /// </summary>
        IElectricExplorer ElectricExplorer { get; set; }

        /// <summary>
        /// Gets or sets the name of the module.
        /// </summary>
        string ModuleName { get; set; }

        /// <summary>
        /// Gets the explorer settings.
        /// </summary>
        ElectricExplorerSettings ExplorerSettings { get; }

        /// <summary>
        /// Gets the general admin settings.
        /// </summary>
        GeneralAdminTabPageSettings GeneralAdminSettings { get; }

        /// <summary>
        /// True, if the form should be displayed for new features.
        /// </summary>
        bool DisplayFormForNewFeatures { get; }

        /// <summary>
        /// True, if the map should zoom automatically.
        /// </summary>
        bool AutoZoom { get; }

        /// <summary>
        /// True, if features should be highlighted automatically.
        /// </summary>
        bool AutoHighlight { get; }

        /// <summary>
        /// Gets the pause between snapping points.
        /// </summary>
        long PauseBetweenSnappingPoints { get; }

        /// <summary>
        /// Shows a message to the user.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="mbox">True, if a message box should be used.</param>
        void ShowMessageToUser(string message, bool mbox);

        /// <summary>
        /// Shows a message to the user.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="error">True, if the message is an error.</param>
        /// <param name="mbox">True, if a message box should be used.</param>
        void ShowMessageToUser(string message, bool error, bool mbox);

        /// <summary>
        /// Suspends the feature rule that moves features in a cross section.
        /// </summary>
        /// <returns>The previous state.</returns>
        bool SuspendFeatureRuleMoveInCrossSection();

        /// <summary>
        /// Resumes the feature rule that moves features in a cross section.
        /// </summary>
        /// <param name="baseState">The state to restore.</param>
        void ResumeFeatureRuleMoveInCrossSection(bool baseState);

        /// <summary>
        /// Highlights the given feature items.
        /// </summary>
        /// <param name="featureItems">The feature items.</param>
        void HighlightFeatures(IEnumerable<IGeometryFeatureItem> featureItems);

        /// <summary>
        /// Highlights the given feature items.
        /// </summary>
        /// <param name="featureItems">The feature items.</param>
        /// <param name="zoomTo">True, if the map should zoom to the features.</param>
        void HighlightFeatures(IEnumerable<IGeometryFeatureItem> featureItems, bool zoomTo);

        /// <summary>
        /// Highlights the given features.
        /// </summary>
        /// <param name="features">The features.</param>
        void HighlightFeatures(IEnumerable<Feature> features);

        /// <summary>
        /// Highlights the given features.
        /// </summary>
        /// <param name="features">The features.</param>
        void HighlightFeatures(FeatureList features);

        /// <summary>
        /// Highlights the given features.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <param name="zoomTo">True, if the map should zoom to the features.</param>
        void HighlightFeatures(IEnumerable<Feature> features, bool zoomTo);

        /// <summary>
        /// Highlights the given features.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <param name="zoomTo">True, if the map should zoom to the features.</param>
        void HighlightFeatures(FeatureList features, bool zoomTo);

        /// <summary>
        /// Removes all highlights.
        /// </summary>
        void UnhighlightFeatures();

        /// <summary>
        /// Handles an exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="result">The result of the handling check.</param>
        /// <param name="action">The response.</param>
        /// <param name="title">The title.</param>
        /// <returns>True, if the exception was handled.</returns>
        bool CustomExceptionHandler(System.Exception ex, CanHandleExceptionResult result, Response action, string title);

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="messageBoxIcon">The icon.</param>
        /// <param name="formatArguments">The format arguments.</param>
        void ShowMessageBox(string text, MessageBoxIcon messageBoxIcon, params object[] formatArguments);

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="messageBoxIcon">The icon.</param>
        /// <param name="formatArguments">The format arguments.</param>
        void ShowMessageBox(string text, string caption, MessageBoxIcon messageBoxIcon, params object[] formatArguments);

        /// <summary>
        /// Shows a message box for an exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        void ShowExceptionMessageBox(System.Exception exception);

        /// <summary>
        /// Shows an error message box.
        /// </summary>
        /// <param name="text">The text.</param>
        void ShowExceptionMessageBox(string text);

        /// <summary>
        /// Shows an error message box.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caption">The caption.</param>
        void ShowExceptionMessageBox(string text, string caption);

        /// <summary>
        /// Asks the user for confirmation.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>True, if the user confirmed.</returns>
        bool ShowConfirmMessageBox(string message);

        /// <summary>
        /// Asks the user for confirmation.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="mbox">True, if a message box should be used.</param>
        /// <param name="aborted">True, if the user aborted.</param>
        /// <returns>True, if the user confirmed.</returns>
        bool ShowConfirmMessageBox([NotNull] string message, bool mbox, out bool aborted);

        /// <summary>
        /// Applies a history feature to a feature item.
        /// </summary>
        /// <param name="featureItem">The feature item.</param>
        /// <param name="historyFeatureOrNull">The history feature or null.</param>
        /// <param name="performUpdate">True, if an update should be performed.</param>
        void ApplyHistoryFeature(IFeatureItem featureItem, Feature historyFeatureOrNull, bool performUpdate);

        /// <summary>
        /// Lets the user select a feature from the map.
        /// </summary>
        /// <param name="expectedFCs">The expected feature classes.</param>
        /// <param name="preSelection">The preselection.</param>
        /// <param name="prompt">The prompt.</param>
        /// <returns>The prompt result.</returns>
        MapPromptFeatureResult SelectFeatureFromMap([NotNull] ICollection<FeatureClass> expectedFCs, [CanBeNull] FeatureList preSelection, [CanBeNull] string prompt);

        /// <summary>
        /// Lets the user select features from the map.
        /// </summary>
        /// <param name="expectedFC">The expected feature classes.</param>
        /// <param name="preSelection">The preselection.</param>
        /// <param name="prompt">The prompt.</param>
        /// <returns>The prompt result.</returns>
        MapPromptFeatureListResult SelectFeaturesFromMap([NotNull] ICollection<FeatureClass> expectedFC, [CanBeNull] FeatureList preSelection, [CanBeNull] string prompt);

        /// <summary>
        /// Zooms to the given feature items one after the other.
        /// </summary>
        /// <param name="featureItemsToZoomTo">The feature items.</param>
        /// <param name="milliseconds">The pause between the features.</param>
        void ZoomToFeaturesProgressively(ICollection<IGeometryFeatureItem> featureItemsToZoomTo, long milliseconds);

        /// <summary>
        /// Zooms to the given feature items.
        /// </summary>
        /// <param name="featureItemsToZoomTo">The feature items.</param>
        void ZoomToFeatures(IEnumerable<IGeometryFeatureItem> featureItemsToZoomTo);

        /// <summary>
        /// Adds features to the electric explorer.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <param name="electricExplorer">The electric explorer.</param>
        void AddFeaturesToElectricExplorer(ICollection<Feature> features, IElectricExplorer electricExplorer);

        /// <summary>
        /// Adds a feature to the electric explorer.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="explorer">The electric explorer.</param>
        void AddFeatureToElectricExplorer(Feature feature, IElectricExplorer explorer);

        /// <summary>
        /// Adds feature items to a feature container.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="features">The feature items.</param>
        /// <param name="addToHistory">True, if the features should be added to the history.</param>
        void AddFeaturesToContainer(IFeatureContainer featureContainer, IEnumerable<IFeatureItem> features, bool addToHistory);

        /// <summary>
        /// Adds features to a feature container.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="features">The features.</param>
        /// <param name="addToHistory">True, if the features should be added to the history.</param>
        void AddFeaturesToContainer(IFeatureContainer featureContainer, IEnumerable<Feature> features, bool addToHistory);

        /// <summary>
        /// Gets the electric settings for the given dependency.
        /// </summary>
        /// <param name="dependency">The dependency.</param>
        /// <returns>The electric settings.</returns>
        IElectricSettings GetElectricSettings(Dependency dependency);

        /// <summary>
        /// Highlights the selected features of all containers.
        /// </summary>
        /// <param name="zoomToFeatures">True, if the map should zoom to the features.</param>
        void HighlightSelectedFeaturesOfAllContainers(bool zoomToFeatures);

        /// <summary>
        /// Highlights the selected features of a container.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="zoomToFeatures">True, if the map should zoom to the features.</param>
        void HighlightSelectedFeatures(IFeatureContainer featureContainer, bool zoomToFeatures);

        /// <summary>
        /// Highlights all features of all containers.
        /// </summary>
        /// <param name="zoomToFeature">True, if the map should zoom to the features.</param>
        void HighlightAllFeaturesOfAllContainers(bool zoomToFeature);

        /// <summary>
        /// Highlights all features of a container.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="zoomToFeatures">True, if the map should zoom to the features.</param>
        void HighlightAllFeatures(IFeatureContainer featureContainer, bool zoomToFeatures);

        /// <summary>
        /// Gets the structure topology.
        /// </summary>
        [NotNull]
        Data.Doc.Topologies.Topology StructureTopology { get; }

        /// <summary>
        /// Gets the electrical topology.
        /// </summary>
        [NotNull]
        Data.Doc.Topologies.Topology ElectricalTopology { get; }

        /// <summary>
        /// Gets the electric settings.
        /// </summary>
        IElectricSettings ElectricSettings { get; }

        /// <summary>
        /// Gets the feature classes of the electrical topology.
        /// </summary>
        /// <returns>The electrical feature classes.</returns>
        [NotNull]
        IList<FeatureClass> GetElectricalFeatureClasses();

        /// <summary>
        /// Gets the feature classes of the structural topology.
        /// </summary>
        /// <returns>The structural feature classes.</returns>
        [NotNull]
        IList<FeatureClass> GetStructuralFeatureClasses();

        /// <summary>
        /// Gets the features to highlight for the given ducts.
        /// </summary>
        /// <param name="ductFeatureItems">The duct items.</param>
        /// <returns>The features to highlight.</returns>
        [NotNull]
        FeatureList GetHighlightFeatures_Duct([NotNull] ICollection<DynamicPropertyItem> ductFeatureItems);

        /// <summary>
        /// Gets the features to highlight for the given conductors.
        /// </summary>
        /// <param name="conductorFeatureItems">The conductor items.</param>
        /// <returns>The features to highlight.</returns>
        [NotNull]
        FeatureList GetHighlightFeatures_Conductor([NotNull] ICollection<DynamicPropertyItem> conductorFeatureItems);

        /// <summary>
        /// Gets the features to highlight for the given fibers.
        /// </summary>
        /// <param name="fiberFeatureItems">The fiber items.</param>
        /// <returns>The features to highlight.</returns>
        [NotNull]
        FeatureList GetHighlightFeatures_Fiber([NotNull] ICollection<DynamicPropertyItem> fiberFeatureItems);

        /// <summary>
        /// Gets the features to highlight for the given circuits.
        /// </summary>
        /// <param name="circuitFeatureItems">The circuit items.</param>
        /// <returns>The features to highlight.</returns>
        [NotNull]
        FeatureList GetHighlightFeatures_Circuit([NotNull] ICollection<DynamicPropertyItem> circuitFeatureItems);

        /// <summary>
        /// Gets the conductors interacting with the given geometry.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>The interacting conductors.</returns>
        GeometryFeatureItemCollection<IConductor> GetInteractingConductors(Geometry geometry);

        /// <summary>
        /// Gets the segments interacting with the given geometry.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>The interacting segments.</returns>
        GeometryFeatureItemCollection<ISegment> GetInteractingSegments(Geometry geometry);

        /// <summary>
        /// Gets the devices interacting with the given geometry.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>The interacting devices.</returns>
        GeometryFeatureItemCollection<IDevice> GetInteractingDevices(Geometry geometry);

        /// <summary>
        /// Gets the structures interacting with the given geometry.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>The interacting structures.</returns>
        GeometryFeatureItemCollection<IStructuralNode> GetInteractingStuctures(Geometry geometry);
    }
}
