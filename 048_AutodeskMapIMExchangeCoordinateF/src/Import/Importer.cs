using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Gis.UI.CoordinateSystem;
using Autodesk.Map.IM.CoordinateSystem.Factory;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Import.Generic;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using JetBrains.Annotations;
using Point = Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Point;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import
{
    /// <summary>
    /// The Importer is the instance holding InputFile, DBWriter,
    /// FormatDefinition and indicates if it has already been parsed.
    /// </summary>
    public class Importer : INotifyPropertyChanged, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Returns the application which was provided at constructor.
        /// </summary>
        public Application Application => document.ApplicationObject;

        /// <summary>
        /// Returns the document which was provided at constructor.
        /// </summary>
        public Document Document => document;

        /// <summary>
        /// Gets or sets the Database writer to write the points to database tables.
        /// </summary>
        public DBWriter Writer { get; set; }

        /// <summary>
        /// Returns true if there are points left, which have not been distributed so far,
        /// else false.
        /// </summary>
        public bool HasNotDistributedPoints
        {
            // Requires Writer to be set (see CheckDistribution). It reads the writer's list, which
            // is the same list the importer parses into.
            get
            {
                foreach (var p in Writer.Points)
                {
                    if (!p.Distributed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns a list of points, which have not been distributed so far.
        /// </summary>
        public List<Point> NotDistributedPoints
        {
            get
            {
                var pointList = new List<Point>();
                foreach (var p in Writer.Points)
                {
                    if (!p.Distributed)
                    {
                        pointList.Add(p);
                    }
                }
                return pointList;
            }
        }

        /// <summary>
        /// Tells if a not distributable point exists.
        /// </summary>
        public bool HasNotDistributablePoints
        {
            get
            {
                foreach (var p in Writer.Points)
                {
                    if (!p.CanBeDistributed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Tells if there are points left which can be distributed.
        /// </summary>
        public bool HasDistributablePoints
        {
            get
            {
                foreach (var p in Writer.Points)
                {
                    if (p.CanBeDistributed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a list of not distributable points.
        /// </summary>
        public List<Point> NotDistributablePoints
        {
            get
            {
                var pointList = new List<Point>();
                foreach (var p in Writer.Points)
                {
                    if (!p.CanBeDistributed)
                    {
                        pointList.Add(p);
                    }
                }
                return pointList;
            }
        }

        /// <summary>
        /// Returns a list of strings with
        /// original lines of points which have not been distributed.
        /// </summary>
        public List<string> ErrorLines
        {
            get
            {
                var list = new List<string>();
                foreach (var p in NotDistributedPoints)
                {
                    if (!p.Distributed)
                    {
                        list.Add(p.Line);
                    }
                }
                return list;
            }
        }
        
        /// <summary>
        /// Gets a list of all selected coordinate files.
        /// </summary>
        public List<FileInfo> Files => files;

        /// <summary>
        /// Gets or sets the selected definition file.
        /// </summary>
        public FileInfo DefinitionFile { get; set; }

        /// <summary>
        /// Gets or sets the selected featureClass (if DistributeWithFC is true).
        /// </summary>
        public FeatureClass FeatureClass { get; set; }

        /// <summary>
        /// Gets or sets the selected SurveyProject (if DistributeWithFC is false).
        /// </summary>
        public SurveyProject SurveyProject { get; set; }

        /// <summary>
        /// Gets or sets the switch whether the coordinates should be distributed
        /// with a feature class or within the survey module.
        /// </summary>
        public bool DistributeWithFC { get; set; }

        /// <summary>
        /// Returns true if the coordinate file has been selected.
        /// </summary>
        public bool CoordinateFileSelected => Files.Count > 0;

        /// <summary>
        /// Returns true if the definition file is selected and exists.
        /// </summary>
        public bool DefinitionFileSelected => DefinitionFile != null && DefinitionFile.Exists;

        /// <summary>
        /// Gets or sets a value indicating whether the coordinate system transformation is enabled.
        /// </summary>
        public bool IsCoordinateSystemTransformationEnabled
        {
            get => isCoordinateSystemTransformationEnabled;
            set
            {
                // Notifies only on an actual change, so repeated identical assignments do not
                // refresh bindings.
                if (isCoordinateSystemTransformationEnabled == value)
                    return;

                isCoordinateSystemTransformationEnabled = value;
                NotifyPropertyChanged(nameof(IsCoordinateSystemTransformationEnabled));
            }
        }

        /// <summary>
        /// Gets the document coordinate system.
        /// </summary>
        [CanBeNull]
        public ICsDescription DocumentCoordinateSystem => documentCoordinateSystem;
        
        /// <summary>
        /// Gets and sets the source coordinate system.
        /// </summary>
        [CanBeNull]
        public ICoordinateSystem SourceCoordinateSystem
        {
            get => sourceCoordinateSystem;
            set
            {
                // The importer disposes the instance held here when it is itself disposed. Every
                // assignment raises a change notification, even the same value.
                sourceCoordinateSystem = value;
                NotifyPropertyChanged(nameof(SourceCoordinateSystem));
            }
        }

        /// <summary>
        /// Returns true if the survey project and definition file have been selected.
        /// </summary>
        public bool DistributionSettingsValid
        {
            get
            {
                // The selection must match the mode. A chosen feature class does not count while
                // DistributeWithFC is false, and a survey project does not count while it is true.
                if (DistributeWithFC && FeatureClass != null)
                {
                    return true;
                }
                if (!DistributeWithFC && SurveyProject != null)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Constructs an Importer object.
        /// </summary>
        /// <param name="document">The document containing the connection to the database.</param>
        public Importer(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            this.document = document;
            connection = document.Connection;
            // The target coordinate system is read only once, here, so a later change of the
            // connection default is not picked up. It may be null, in which case transformation is
            // skipped with a warning.
            documentCoordinateSystem = connection.DefaultCoordinateSystem;
            //initialize members
            files = new List<FileInfo>();
            points = new List<Point>();
            logMessages = new Dictionary<string, LogMessageType>();
        }

        ~Importer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Uses the connection to the database, which is contained in the provided document to get an instance of
        /// all available plugins which can be used to parse the infiles.
        /// </summary>
        public System.Collections.Generic.ICollection<Autodesk.Map.IM.PlugInHandler.PlugIn> ParserPlugins
        {
            get
            {
                // Plug-ins are loaded once, on first access, and only those registered as
                // CoordinateFileImportPlugin.
                if (pluginHandler == null)
                {
                    pluginHandler = new Handler(connection, Application.Workspace.ID);
                    pluginHandler.LoadPlugIns(new[] { "CoordinateFileImportPlugin" });
                }
                return pluginHandler.LoadedPlugIns;
            }
        }

        /// <summary>
        /// Set for the duration of Parse, CheckDistribution and WriteToDB, and reset in their
        /// finally blocks even when they throw.
        /// </summary>
        public bool IsTaskRunning { get; set; }

        /// <summary>
        /// Parses the coordinate files.
        /// </summary>
        /// <param name="display">A status display object.</param>
        /// <returns>
        /// The number of points which have been parsed from the coordinate files.
        /// </returns>
        public int Parse(IStatusDisplay display)
        {
            IsTaskRunning = true;
            try
            {
                // Each parse starts from an empty log and point list, so parsing again replaces
                // earlier results instead of adding to them.
                ClearLogMessages();

                // Cleared in place. A writer created earlier holds this same list and sees the
                // change.
                points.Clear();
                // DefinitionFile must be set; it is not checked for null here.
                var definition = FormatDefinition.Load(DefinitionFile.FullName);
                foreach (var file in Files)
                {
                    // Cancelling stops before the next file. Points from files already parsed are
                    // kept and counted in the result.
                    if (display.IsCancelRequested())
                    {
                        break;
                    }

                    FileParser parser = new GenericFileParser(file, definition);
                    var status = string.Format(CultureInfo.CurrentCulture, Resources.ParsingCoordinateFile, file.Name);
                    display.Status = status;
                    AddLogMessage(status, LogMessageType.Log);
                    points.AddRange(parser.Parse());

                    // One progress step per file, not per point.
                    display.PerformStep();
                }

                AddLogMessage(string.Format(CultureInfo.CurrentCulture,
                                            Resources.LogTextNPointsParsedFromFile,
                                            points.Count),
                              LogMessageType.Log);
            }
            catch (ParseException pe)
            {
                // Only parse errors are logged before being rethrown; other exceptions pass
                // through unlogged.
                AddLogMessage(pe.Message, LogMessageType.Error);
                throw;
            }
            finally
            {
                IsTaskRunning = false;
            }

            return points.Count;
        }

        public bool CheckDistribution(IStatusDisplay display)
        {
            IsTaskRunning = true;
            try
            {
                // A new writer is built on every check, so a changed mode or target takes effect.
                // If none can be built, the previous writer is dropped as well and Writer stays
                // null.
                if (!SetDBWriter())
                {
                    return false;
                }

                Writer.CheckDistribution(display);
            }
            finally
            {
                IsTaskRunning = false;
            }

            return true;
        }

        /// <summary>
        /// Writes the parsed points into the database.
        /// </summary>
        /// <param name="display">A status display object.</param>
        /// <returns>
        /// True if there are no points to write or points are left which have not been distributed,
        /// false if the distribution failed or all points were distributed.
        /// </returns>
        public bool WriteToDB(IStatusDisplay display)
        {
            IsTaskRunning = true;
            try
            {
                // Nothing parsed counts as success, not as an error.
                if (points.Count <= 0)
                {
                    return true;
                }

                // Writer only exists after a successful CheckDistribution.
                if (Writer == null)
                {
                    AddLogMessage(Resources.LogTextDistributionConfigurationError, LogMessageType.Error);
                    return false;
                }

                // Transformation runs before writing, so the stored coordinates are in the
                // document system. A false result aborts without writing anything. A missing
                // source or target system still returns true, and the points are then written
                // untransformed.
                if (IsCoordinateSystemTransformationEnabled)
                {
                    if (!TransformPointsToDocumentCoordinateSystem(display))
                    {
                        return false;
                    }
                }

                /* Subscribe to log event */
                Writer.Log += AddLogMessage;

                /* Write points to Database */
                var distributed = Writer.WriteToDB(display);

                /* Log */
                if (distributed > 0)
                {
                    AddLogMessage(string.Format(CultureInfo.CurrentCulture,
                        Resources.LogTextNFeaturesInsertedInTotal,
                        distributed), LogMessageType.Log);
                }
                else
                {
                    AddLogMessage(string.Format(CultureInfo.CurrentCulture, Resources.LogTextNoFeaturesInserted), LogMessageType.Log);
                }

                // True means at least one point is still undistributed, including points never
                // attempted; false means all points were written.
                return HasNotDistributedPoints;
            }
            finally
            {
                IsTaskRunning = false;
            }
        }

        /// <summary>
        /// Determines the DBWriter type depending on the provided settings (DistributeWithFC, FeatureClass, SurveyProject).
        /// </summary>
        /// <returns>
        /// True if one of the DBWriters could be initialized, false otherwise.
        /// </returns>
        private bool SetDBWriter()
        {
            // Cleared first, so a failed setup never leaves behind a writer for an earlier mode or
            // target.
            Writer = null;
            if (!DistributeWithFC && SurveyProject != null)
            {
                var fieldCodeList = SurveyProject.FieldCodeList;
                // A survey project without a field code list cannot be distributed to.
                if (fieldCodeList != null)
                {
                    var docDist = new SurveyDocumentDistributions(connection, SurveyProject.FID, fieldCodeList);
                    Writer = new SurveyDBWriter(Application, points, docDist);
                    return true;
                }
                return false;
            }

            if (DistributeWithFC && FeatureClass != null)
            {
                // This version tells a utility network class by the utility class the factory finds
                // for it; a point class outside any network is a normal class. Any other class
                // yields false.
                var utilityFC = UtilityFeatureClassFactory.GetInstance(FeatureClass);
                if (utilityFC != null)
                {
                    Writer = new UtilityDBWriter(Application, points, utilityFC);
                    return true;
                }

                if (FeatureClass.Type == FeatureClassType.Point)
                {
                    Writer = new StandardDBWriter(Application, points, FeatureClass);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Transfrom points based on System.Collections.Generic.List{{Impoter}}.Points source and target coordinate systems.
        /// </summary>
        private bool TransformPointsToDocumentCoordinateSystem(IStatusDisplay display)
        {
            // Each point is transformed at most once, tracked by IsCoordinateTransformed, so
            // calling WriteToDB again does not shift coordinates a second time.
            if (IsCoordinateSystemTransformationEnabled)
            {
                /* Prerequisite? */
                if (points != null && points.Count > 0)
                {
                    /* Coordinate system transformation is not possible without source and target coordinate system. */

                    // is target coordinate system available?
                    if (documentCoordinateSystem == null)
                    {
                        AddLogMessage(Resources.MessageNoCoordinateSystemTransformationMissingTargetDefinition,
                                      LogMessageType.Warning);
                        return true; // return true in order to avoid error message about incompatible coordinate system
                    }

                    // is source coordinate system available?
                    if (SourceCoordinateSystem == null)
                    {
                        AddLogMessage(Resources.MessageNoCoordinateSystemTransformationMissingSourceDefinition,
                                      LogMessageType.Warning);
                        return true; // return true in order to avoid error message about incompatible coordinate system
                    }

                    /* Try transformation from source to target coordinate system */
                    try
                    {
                        // update log
                        if (display != null)
                        {
                            display.Status = Resources.StatusMessageStartCoordinateSystemTransformation;
                        }

                        // create coordinate system factory
                        var fact = new CoordinateSystemFactory();

                        // get target coordinate system instance = document coordinate system
                        using (var documentCs =
                            documentCoordinateSystem.GetCoordinateSystem())
                        {
                            // This failure throws instead of returning false, so it propagates out
                            // of WriteToDB.
                            if (documentCs == null)
                            {
                                throw new InvalidOperationException(
                                    "Cannot create a coordinate system from the document coordinate system definition.");
                            }

                            // create coordinate system transformation (source -> target)
                            using (var tranformation =
                                fact.Transformations().Create(SourceCoordinateSystem, documentCs, false))
                            {
                                // A transformation that cannot be created aborts the whole write.
                                if (tranformation == null)
                                {
                                    AddLogMessage(
                                        Resources.MessageNoCoordinateSystemTransformation_CannotCreateTransformation,
                                        LogMessageType.Error);
                                    return false;
                                }

                                // is transformation needed?
                                if (!tranformation.IsTransformationNeeded)
                                {
                                    // The systems need no transformation, so the points are left
                                    // as they are and writing continues.
                                    AddLogMessage(Resources.MessageNoCoordinateSystemTransformationIsNeeded,
                                                  LogMessageType.Warning);
                                    return true;
                                }

                                // try transform points to target coordinate system
                                foreach (var point in points)
                                {
                                    if (!point.IsCoordinateTransformed)
                                    {
                                        // source coordinates
                                        var geometry = point.GetGeometry();
                                        // Read before the coordinates are overwritten. A point
                                        // without a height keeps a null height instead of
                                        // receiving the transformed Z.
                                        var includeHeight = point.Height != null;

                                        // transform coordinates
                                        Graphic.Point transformedGeometry;
                                        try
                                        {
                                            transformedGeometry = tranformation.Transform(geometry);
                                        }
                                        catch (InvalidConversionException)
                                        {
                                            // A failing point is marked and keeps its source
                                            // coordinates; the remaining points are still
                                            // transformed.
                                            point.PreDistributionStatus =
                                                Point.DistributionCheck.TransformationFailed;
                                            point.IsCoordinateTransformed = false;
                                            continue;
                                        }

                                        // update point target coordinates 
                                        point.Easting = transformedGeometry.X;
                                        point.Northing = transformedGeometry.Y;
                                        if (includeHeight)
                                        {
                                            point.Height = transformedGeometry.Z;
                                        }
                                        point.IsCoordinateTransformed = true;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The status text is reset whether the transformation succeeds, fails or
                        // throws.
                        if (display != null)
                        {
                            display.Status = string.Empty;
                        }
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Tries to create a coordinate system for user input
        /// and returns true if a cartesian coordinate system
        /// could be created.
        /// </summary>
        /// <param name="coordinateSystemID">The coordinate system.</param>
        /// <returns>True if ID is convertible into a coordinate system.</returns>
        internal bool TrySetSourceCoordinateSystem(string coordinateSystemID)
        {
            // An empty code leaves the current source system unchanged.
            if (string.IsNullOrEmpty(coordinateSystemID))
            {
                return false;
            }

            var fact = new CoordinateSystemFactory();
            try
            {
                var cs = fact.CoordinateSystems().CreateFromCode(coordinateSystemID);
                if (cs != null)
                {
                    // Only cartesian systems are accepted. A non-cartesian system that was created
                    // is disposed, and the previous source system is kept.
                    if (cs.IsCartesian)
                    {
                        SourceCoordinateSystem = cs;
                        return true;
                    }
                    cs.Dispose();
                }
            }
            catch (CoordinateSystemException)
            {
                // invalid ID has been specified
            }

            return false;
        }

        #region Log

        /// <summary>
        /// This event is called when message should be logged.
        /// </summary>
        public event MessageEventHandler Log;

        /// <summary>
        /// Gets all log messages.
        /// </summary>
        public Dictionary<string, LogMessageType> LogMessages
        {
            get { return logMessages; }
        }

        /// <summary>
        /// Logs a message into the log.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="type">The message type.</param>
        public void AddLogMessage(string message, LogMessageType type)
        {
            // prevent multiple identical log messages (and preserve highest severity level)
            if (!LogMessages.ContainsKey(message))
            {
                // Keyed by the message text, so a repeated message keeps the type of its first
                // occurrence. The Log event still fires on every call.
                LogMessages.Add(message, type);
            }

            // just log the message if someone is listening
            if (Log != null)
            {
                Log(message, type);
            }
        }

        /// <summary>
        /// Clears all log messages.
        /// </summary>
        public void ClearLogMessages()
        {
            LogMessages.Clear();
        }
        #endregion

        #region Generic Support
        /// <summary>
        /// Raised when a property value has changed.
        /// </summary>
        [field:NonSerialized]
        private event PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Explicit implementation, so the event is reachable only through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>
        /// It informs every control (bound to this instance) the property has been changed.
        /// </summary>
        /// <param name="propertyName">Name of changed property.</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (propertyChanged != null)
            {
                propertyChanged(this,new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Releases the source coordinate system and clears the points.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Bypass for all Dispose methods (IDisposable.Dispose() and Finalize()).
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Runs only on an explicit Dispose; the finalizer path releases nothing. Clearing the
            // points also empties the writer's list, because it is the same instance.
            if (disposing)
            {
                if (SourceCoordinateSystem != null)
                {
                    SourceCoordinateSystem.Dispose();
                }
                points.Clear();
            }
        }
        #endregion

        #region Members

        //references
        private readonly TBConnection connection;
        private readonly Document document;
        private bool isCoordinateSystemTransformationEnabled;
        [CanBeNull]
        private readonly ICsDescription documentCoordinateSystem;
        [CanBeNull]
        private ICoordinateSystem sourceCoordinateSystem;

        private readonly List<FileInfo> files;
        private readonly Dictionary<string, LogMessageType> logMessages;
        private readonly List<Point> points;

        // mainly used to provide plugins
        private Handler pluginHandler;

        #endregion

        #region Nested types

        public delegate void MessageEventHandler(string message, LogMessageType type);
        #endregion
    }
}
