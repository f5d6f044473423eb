using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Services;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Display.Settings
{
    /// <summary>
    /// The redraw options
    /// </summary>
    public enum DrawingOptionsTypes
    {
        /// <summary>
        /// The values start at 1, so a stored zero matches none of the defined options.
        /// </summary>
        Close = 1,
        Keep = 2,
        Reuse = 3,
        /// <summary>
        /// Draws a display model picked in a list with the option the user set (Settings.DrawingOptions).
        /// </summary>
        ClickDisplayModelDrawOptions = 4,
    }

    /// <summary>
    /// This interface defines the public methods and fields available through the display settings service
    /// </summary>
    public interface ISettings : IService, IDisposable
    {
        #region Public Fields

        /// <summary>
        /// This reads the default label template file path
        /// </summary>
        string PathLabelTemplate { get;}

        /// <summary>
        /// This reads the default point template file path
        /// </summary>
        string PathPointTemplate { get;}

        /// <summary>
        /// This reads the default line template file path
        /// </summary>
        string PathLineTemplate { get;}

        /// <summary>
        /// This reads the default polygon template file path
        /// </summary>
        string PathPolygonTemplate { get;}

        /// <summary>
        /// This reads the default collection template file path
        /// </summary>
        string PathCollectionTemplate { get;}

        /// <summary>
        /// This reads whether to use annotation always for Label type feature classes
        /// </summary>
        bool UseAnnotationForLabelFeatureClasses { get; }

        /// <summary>
        /// Returns a list of the last used display models
        /// </summary>
        IList<string> LastUsedDisplayModels { get; }

        /// <summary>
        /// Returns a dictionary of the last used display models. Key is the path, the value is the name (availible through file properties)
        /// </summary>
        IDictionary<string, string> LastUsedDisplayModelDictionary { get; }

        /// <summary>
        /// Maps a display model key to a pair whose key is a string and whose value is a dictionary
        /// of string pairs. The setter lets callers replace the whole mapping.
        /// </summary>
        IDictionary<string, KeyValuePair<string, IDictionary<string, KeyValuePair<string, string>>>> DisplayModelMappingToMapDefinition { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a path to a display model to the list as the last used opend display model
        /// </summary>
        /// <param name="displayModel"></param>
        void PushLastUsedDisplayModel(String displayModel);

        /// <summary>
        /// Same as the single-argument overload, but also supplies the name that
        /// LastUsedDisplayModelDictionary returns for this path.
        /// </summary>
        void PushLastUsedDisplayModel(String displayModel, String displayModelName);

        /// <summary>
        /// Takes a path in the same form as PushLastUsedDisplayModel, the form used as a key in
        /// LastUsedDisplayModelDictionary.
        /// </summary>
        void RemoveFromUsedDisplayModels(String displayModel);

        #endregion

        #region Public Properties

        /// <summary>
        /// Reads the last used opend display model
        /// </summary>
        String LastUsedDisplayModel { get;}
        /// <summary>
        /// Reads the default repository path
        /// </summary>
        string RepositoryPath { get; }

        /// <summary>
        /// Reads the default default repository path
        /// </summary>
        string DefaultRepositoryPath { get; }

        /// <summary>
        /// Write the repository path info back to registry
        /// </summary>
        /// <param name="newRepositoryPath"></param>
        void WriteRepositoryPath(string newRepositoryPath);

        /// <summary>
        /// Read the last opened repository path info
        /// </summary>
        string LastOpenedRepository { get; }

        /// <summary>
        /// Write the last opened path info back to registry
        /// </summary>
        /// <param name="repositoryPath"></param>
        void WriteLastOpenedRepositoryPath(string repositoryPath);

        /// <summary>
        /// Should we display timing info
        /// </summary>
        bool Timing { get; }

        /// <summary>
        /// Write timing option info back to registry
        /// </summary>
        /// <param name="flag"></param>
        void WriteTiming(bool flag);

        /// <summary>
        /// Should we force highlight the whole feature
        /// </summary>
        bool ForceHighlight { get; }

        /// <summary>
        /// Should we force highlight the whole feature
        /// </summary>
        /// <param name="flag"></param>
        void WriteForceHighlight(bool flag);

        /// <summary>
        /// Redraw options setting
        /// </summary>
        DrawingOptionsTypes DrawingOptions { get; }

        /// <summary>
        /// Write DrawingOptions to registry
        /// </summary>
        /// <param name="drawingOption"></param>
        void WriteDrawingOptions(DrawingOptionsTypes drawingOption);

        /// <summary>
        /// Read-only here; it changes only through WriteAlwaysReferenceLayers, like the other Write
        /// methods.
        /// </summary>
        bool AlwaysReferenceLayers { get;}

        /// <summary>
        /// No change event is declared for this option, so listeners have to read
        /// AlwaysReferenceLayers again to see a new value.
        /// </summary>
        void WriteAlwaysReferenceLayers(bool option);

        /// <summary>
        /// The reference to the application object
        /// </summary>
        Application Application { get;}

        #endregion

        #region Public Events

        /// <summary>
        ///  This event is fired when the settings.RepositoryPath is changed
        /// </summary>
        event EventHandler<EventArgs> RepositoryPathChanged;

        /// <summary>
        ///  This event is fired when the settings.DrawingOptions is changed
        /// </summary>
        event EventHandler<EventArgs> DrawingOptionsChanged;

        /// <summary>
        ///  This event is fired when the settings.LastUsedDisplayModels is changed
        /// </summary>
        event EventHandler<EventArgs> LastUsedDisplayModelsChanged;

        /// <summary>
        /// This event is fired when graphics generation should occur, prior to the graphics being generated (if not cached)
        /// </summary>
        event EventHandler<EventArgs> GraphicsGenerating;

        /// <summary>
        /// This event is fired after graphics generation has occured (or cached graphics have been reused)
        /// </summary>
        event EventHandler<EventArgs> GraphicsGenerated;
        #endregion
    }

    /// <summary>
    /// Represents the classes that can fire graphics generating and generated events
    /// </summary>
    public interface ISettingsEventFirer
    {
        /// <summary>
        /// Fires the GraphicsGenerating event for the settings object
        /// </summary>
        void FireGraphicsGenerating();

        /// <summary>
        /// Fires the GraphicsGenerated event for the settings object
        /// </summary>
        void FireGraphicsGenerated();
    }
}
