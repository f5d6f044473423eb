namespace Autodesk.Map.IM.Modules.Electric.Common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Autodesk.Map.IM.CommandRegistry.API;
    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc;
    using Autodesk.Map.IM.Data.Doc.Topologies;
    using static Autodesk.Map.IM.Data.Spatial_Mask;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.UserControls.DataBinding;
    using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Map;
    using Autodesk.Map.IM.Map.PromptResults;
    using Autodesk.Map.IM.Modules.Common;
    using Autodesk.Map.IM.Modules.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.Forms;
    using Autodesk.Map.IM.Modules.Electric.Common.Properties;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Tools;
    using Autodesk.Map.IM.Utilities;
    using JetBrains.Annotations;
    using log4net;
    using Map;
    using Application = Autodesk.Map.IM.Forms.Application;
    using Attribute = Autodesk.Map.IM.Data.Attribute;

    /// <summary>
    /// This helper-class provides helper functions for tools in the electric module.
    /// </summary>
    public abstract class ElectricHelper : IElectricHelper
    {

        /// <summary>
        /// Logging.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ElectricHelper));

        /// <summary>
        /// Workaround for the missing Client_Application.
        /// </summary>
        [CanBeNull]
        private readonly Application application;

        [NotNull]
        private readonly TBConnection connection;

        /// <summary>
        /// map api.
        /// </summary>
        [NotNull]
        private readonly MapLogic mapLogic;

        /// <summary>
        /// Explorer settings user tag.
        /// </summary>
        private ElectricExplorerSettings explorerSettings;

        /// <summary>
        /// Geometry field name.
        /// </summary>
        private const string GEOM = "GEOM";

        /// <summary>
        /// General admin settings user tag.
        /// </summary>
        private Autodesk.Map.IM.Modules.Electric.Common.FormsSettings.GeneralAdminTabPageSettings generalAdminTabPageSettings;

        /// <summary>
        /// Suspends the "Feature rule move feature" from the current feature (msdsTOPO_FEATURERULE_FEATURE_GEOM).
        /// </summary>
        /// <returns>The old state of the feature rule, which is assumed to be TRUE.</returns>
        public abstract bool SuspendFeatureRuleMoveInCrossSection();

        /// <summary>
        /// Resumes the "Feature rule move feature" for the current feature (msdsTOPO_FEATURERULE_FEATURE_GEOM).
        /// </summary>
        /// <param name="baseState">The former state value to be restored.</param>
        public abstract void ResumeFeatureRuleMoveInCrossSection(bool baseState);

        /// <summary>
        /// Returns the electric settings dependend on user, tenant and map
        /// </summary>
        /// <param name="dependency">Dependency.</param>
        /// <returns>User or Server Settings</returns>
        [NotNull]
        public abstract IElectricSettings GetElectricSettings(Dependency dependency);

        /// <summary>
        /// Gets the structure / structural topology.
        /// </summary>
        /// <remarks>
        /// Structure / structural topology should provide at least the following feature classes:
        /// <ul>
        ///   <li><see cref="StructureFC.Structure"/></li>
        ///   <li><see cref="StructureFC.StructureGeom"/></li>
        ///   <li><see cref="StructureFC.MidSpanSnap"/></li>
        ///   <li><see cref="StructureFC.MidSpanSnapGeom"/></li>
        ///   <li><see cref="StructureFC.Crossing"/></li>
        ///   <li><see cref="StructureFC.CrossingGeom"/></li>
        /// </ul>
        /// </remarks>
        /// <value>The structure / structural topology.</value>
        [NotNull]
        public abstract Data.Doc.Topologies.Topology StructureTopology { get; }

        /// <summary>
        /// Gets the topology for electrical equipment.
        /// </summary>
        [NotNull]
        public abstract Data.Doc.Topologies.Topology ElectricalTopology { get; }


        [NotNull]
        public static IElectricHelper GetInstance([NotNull] TBConnection connection)
        {
            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // Reads the helper registered by the constructor of a derived class. It throws instead
            // of returning null when no derived helper has been created on this connection yet.
            UserTagKey key = new UserTagKey(typeof(IElectricHelper));
            if (connection.UserTags.TryGetValue(key, out IElectricHelper helper))
            {
                return helper;
            }

            throw new ElectricToolsNotFoundException();
        }


        private static void AddInstance([NotNull] TBConnection connection, [NotNull] IElectricHelper helper)
        {
            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (helper is null)
            {
                throw new ArgumentNullException(nameof(helper));
            }

            // Only one helper is kept per connection, stored under the interface type. GetInstance
            // reads it back under the same key.
            UserTagKey key = new UserTagKey(typeof(IElectricHelper));
            if (!connection.UserTags.ContainsKey(key))
            {
                connection.UserTags.Add(key, helper, true);
                return;
            }

            // Check if the helper is already registered.
            connection.UserTags.TryGetValue(key, out Object value);
            // A second helper of the same concrete type replaces the first. A helper of a
            // different type is rejected so that two modules cannot overwrite each other's helper.
            if (!value.GetType().Equals(helper.GetType()))
            {
                throw new InvalidOperationException(string.Format(
                    "There is already another IElectricHelpter of type {0} registered.",
                    value.GetType().FullName));
            }
            // The old entry is removed before the new one is added, which replaces the instance
            // under the existing key.
            connection.UserTags.Remove(key);
            connection.UserTags.Add(key, helper, true);
        }


        /// <summary>
        /// Constructor only called by derived types.
        /// </summary>
        /// <param name="connection">The document connection.</param>
        /// <param name="mapLogic">The map logic instance.</param>
        [Obsolete("Use the constructor with Application instance.", true)]
        protected ElectricHelper([NotNull] TBConnection connection, MapLogic mapLogic)
            : this(GetApplicationInCtor(connection), connection, mapLogic)
        {
        }

        /// <summary>
        /// Gets the application of the document the connection belongs to.
        /// </summary>
        /// <param name="connection">The document connection.</param>
        /// <returns>The application instance or <c>null</c>.</returns>
        private static Application GetApplicationInCtor(TBConnection connection)
        {
            if (connection != null)
            {
                Autodesk.Map.IM.Forms.Document document = connection.GetDocument();
                if (document != null)
                {
                    return document.ApplicationObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Constructor only called by derived types.
        /// </summary>
        /// <param name="application">The application instance.</param>
        /// <param name="connection">The document connection.</param>
        /// <param name="mapLogic">The map logic instance.</param>
        protected ElectricHelper([CanBeNull] Application application, [NotNull] TBConnection connection, MapLogic mapLogic)
        {
            this.application = application;

            if (connection is null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            this.connection = connection;

            if (mapLogic is null)
            {
                throw new ArgumentNullException(nameof(mapLogic));
            }
            this.mapLogic = mapLogic;

            // Register current instance.
            AddInstance(this.connection, this);
        }


        //
        // For ForeignKeyOperator tool.
        //

        private readonly Dictionary<string, FeatureClass> lastUsedFeatureClasses = new Dictionary<string, FeatureClass>();

        private readonly Dictionary<FeatureClass, long> lastUsedFeatureOfFeatureClasses = new Dictionary<FeatureClass, long>();

        private readonly BoolFlag disableHighlightZoom = new BoolFlag(false);

        /// <summary>
        /// Checks if an tool action can be started.
        /// Ensures that the tool action can connect to the database
        /// </summary>
        /// <param name="checkGraphic">checks if a map is connected if true</param>
        /// <returns><c>true</c> if the connecction ist ok to database, <c>false</c> otherwise.</returns>
        public virtual bool CheckActionStartConditions(bool checkGraphic)
        {
            // Only the graphic check exists. Without it, the method always allows the start.
            if (checkGraphic && !Map.IsConnected(true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the client application class that can be used for opening windows => Desktop Document is opened.
        /// </summary>
        /// <value>Application class.</value>
        [CanBeNull]
        public Application Application => application;

        /// <summary>
        /// Gets the connection class.
        /// </summary>
        /// <value>The connection class.</value>
        public TBConnection Connection => connection;

        /// <summary>
        /// Gets the map logic class.
        /// </summary>
        /// <value>The map logic class.</value>
        public MapLogic Map => mapLogic;

        /// <summary>
        /// Gets the feature item fetcher.
        /// </summary>
        /// <value>The feature item fetcher.</value>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher {
            // The fetcher is looked up by name on each access, not cached.
            get { return Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher"); }
        }

        /// <summary>
        /// Gets the electric settings.
        /// </summary>
        /// <value>The electric settings.</value>
        [NotNull]
        public IElectricSettings ElectricSettings
        {
            get
            {
                return GetElectricSettings(Dependency.CurrentUser);
            }
        }

        /// <summary>
        /// Gets or sets the electric explorer.
        /// </summary>
        /// <value>The electric explorer.</value>
        public IElectricExplorer ElectricExplorer { get; set; }

        /// <summary>
        /// Gets or sets the name of the electric module.
        /// </summary>
        /// <value>The name of the electric module.</value>
        public string ModuleName { get; set; }


        /// <summary>
        /// Gets the electric explorer settings.
        /// </summary>
        /// <value>The electric explorer settings.</value>
        [NotNull]
        public ElectricExplorerSettings ExplorerSettings
        {
            get
            {
                if (explorerSettings == null)
                {
                    // Cached after the first read; the shared instance is tied to the explorer that
                    // last asked for it.
                    explorerSettings = ElectricExplorerSettings.GetInstance(ElectricExplorer);
                }

                return explorerSettings;
            }
        }


        /// <summary>
        /// Determines whether tools can display a form after creation of a new feature.
        /// </summary>
        /// <value>
        ///   <c>true</c> if display form after creation of a new feature; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayFormForNewFeatures => ExplorerSettings.ShowFormAfterCreateNew;

        /// <summary>
        /// Gets a value indicating whether automatic zoom is enabled.
        /// </summary>
        /// <value><c>true</c> if automatic zoom is enabled; otherwise, <c>false</c>.</value>
        public bool AutoZoom => ElectricExplorer.AutoZoom;

        /// <summary>
        /// Gets a value indicating whether automatic highlight is enabled.
        /// </summary>
        /// <value><c>true</c> if automatic highlight is enabled; otherwise, <c>false</c>.</value>
        public bool AutoHighlight => ElectricExplorer.AutoHighlight;

        /// <summary>
        /// Gets the pause between snapping points.
        /// </summary>
        /// <value>The pause is milliseconds.</value>
        public long PauseBetweenSnappingPoints => ExplorerSettings.PauseBetweenSnappingPoints;

        /// <summary>
        /// Gets the admin settings.
        /// </summary>
        /// <value>The electric admin settings.</value>
        [NotNull]
        public FormsSettings.GeneralAdminTabPageSettings GeneralAdminSettings
        {
            get
            {
                if (generalAdminTabPageSettings == null)
                {
                    // Server-level settings, read once and then cached.
                    generalAdminTabPageSettings = FormsSettings.GeneralAdminTabPageSettings.GetInstance(connection, Dependency.AllUsers);
                }

                return generalAdminTabPageSettings;
            }
        }

        #region Messages



        /// <summary>
        /// Shows a message box around the global application or the commandline depending on the Map status.
        /// </summary>
        /// <param name="message">The message to show.</param>
        /// <param name="mbox">Indicates if message box should be showed always.</param>
        /// <exception cref="ArgumentNullException"><c>message</c> is <c>null</c>.</exception>
        public void ShowMessageToUser([NotNull] string message, bool mbox)
        {
            ShowMessageToUser(message, false, mbox);
        }


        /// <summary>
        /// Shows a message box around the global application or the commandline depending on the Map status.
        /// </summary>
        /// <param name="message">The message to show.</param>
        /// <param name="error">Indicates if an error occurred.</param>
        /// <param name="mbox">Indicates if message box should be showed always.</param>
        /// <exception cref="ArgumentNullException"><c>message</c> is <c>null</c>.</exception>
        public void ShowMessageToUser([NotNull] string message, bool error, bool mbox)
        {
            if (message is null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            // Errors use the error caption. Other messages use ModuleName, which may be null if it
            // was never set.
            string messageCaption = error ? Resources.dlgTitle_Error : ModuleName;

            try
            {
                // With mbox set, the message box is shown even when a command line is available.
                if (mbox)
                {
                    Log.Debug("Show message with MessageBox");
                    // e.g. Server
                    if (this.application == null)
                    {
                        MessageBox.Show(message, messageCaption);
                    }
                    else
                    {
                        this.application.MessageBox(message, messageCaption);
                    }

                    return;
                }

                // In the web product with an application, messages go to the web command line with
                // quotes escaped.
                if (this.application != null && ProductInfo.CurrentlyRunning == Product.Web)
                {
                    Log.Debug("Show message in Web commandline");
                    SendMessageToCommandLine(message);
                    return;
                }

                // The desktop command line is used only when the map is connected and has an
                // active edit data source. Otherwise the code falls back to a message box.
                if (ProductInfo.CurrentlyRunning != Product.Web
                    && this.Map != null && this.Map.IsConnected(false) && this.Map.IsValid(MapLogic.Members.WriteMessage))
                {
                    Log.Debug("Show message in Client commandline");
                    this.Map.WriteMessage(message);
                    return;
                }

                Log.Debug("Show message with MessageBox (fallback)");
                // e.g. Server
                if (this.application == null)
                {
                    MessageBox.Show(message, messageCaption);
                }
                else
                {
                    this.application.MessageBox(message, messageCaption);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Failed to show message: {0}", ex);
                Log.Debug("Show message with MessageBox.");
                // e.g. Server
                if (this.application == null)
                {
                    MessageBox.Show(message, messageCaption);
                }
                else
                {
                    this.application.MessageBox(message, messageCaption);
                }
            }
        }

        /// <summary>
        /// Sends the message to command line.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <exception cref="System.ArgumentNullException"><c>message</c> is <c>null</c>.</exception>
        private void SendMessageToCommandLine([NotNull] string message)
        {
            if (message is null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            Log.DebugFormat("Send message: {0}", message);
            Log.Debug("Reformat message to");

            // Quotes are escaped and CRLF pairs removed for the web command line. Lone CR or LF
            // characters are kept.
            message = message
                .Replace("'", "\\'")
                .Replace("\"", "\\\"")
                .Replace("\r\n", string.Empty);

            Log.DebugFormat("Formated message: {0}", message);

            Map.WriteMessage(message);
        }

        #endregion Messages

        #region GUI prompts

        /// <summary>
        /// Prompts the user to select a feature class from the defined ones.
        /// </summary>
        /// <param name="lastUsedKey">Key of the last used settings (use different strings in different contexts).</param>
        /// <param name="prompt">The prompt to be presented on the command line.</param>
        /// <param name="allowedFeatureClasses">The FCs that are allowed to be selected by the user.</param>
        /// <returns>The selected feature class.</returns>
        [NotNull]
        public FeatureClass PromptForFeatureClass([NotNull] string lastUsedKey, [NotNull] string prompt, [NotNull] IList<FeatureClass> allowedFeatureClasses)
        {
            if (string.IsNullOrEmpty(lastUsedKey))
            {
                throw new ArgumentNullException(nameof(lastUsedKey));
            }

            if (string.IsNullOrEmpty(prompt))
            {
                throw new ArgumentNullException(nameof(prompt));
            }

            if (allowedFeatureClasses == null)
            {
                throw new ArgumentNullException(nameof(allowedFeatureClasses));
            }

            if (allowedFeatureClasses.Count == 0)
            {
                throw new ArgumentException("allowedFeatureClasses is empty");
            }

            MapPromptStringResult result;
            FeatureClass featureClass = null;
            List<string> errorList = new List<string>(allowedFeatureClasses.Count);
            // Default when the user presses Enter: the class last chosen under this key, or the
            // first allowed class on the first use of the key.
            FeatureClass lastUsedFeatureClass = (lastUsedFeatureClasses.ContainsKey(lastUsedKey)) ?
                lastUsedFeatureClasses[lastUsedKey] : allowedFeatureClasses[0];

            do
            {
                result = Map.GetString(new MapPromptStringOptions(string.Format(
                    "{0} <{1}>", prompt, lastUsedFeatureClass.Caption), true));

                // Any status other than OK, including a keyword or none, cancels the prompt by
                // throwing.
                if (result.Status != MapPromptStatus.OK)
                {
                    throw new Autodesk.Map.IM.Exception.OperationCanceledException(Resources.ExceptionTextSelectFeaturClassOperationCancelled);
                }


                string strInput = result.StringResult;
                if (string.IsNullOrEmpty(strInput))
                {
                    featureClass = lastUsedFeatureClass;
                }
                else
                {
                    // prompt can be feature class name or caption
                    foreach (FeatureClass fc in allowedFeatureClasses)
                    {
                        // Input may be a class name or a caption, both compared
                        // case-insensitively. Leading underscores are removed only for the name
                        // comparison.
                        if (String.Equals(fc.Name, strInput.TrimStart('_'), StringComparison.InvariantCultureIgnoreCase)
                            || String.Equals(fc.Caption, strInput, StringComparison.InvariantCultureIgnoreCase))
                        {
                            featureClass = fc;
                            break;
                        }
                    }
                }

                if (featureClass == null)
                {
                    // The sorted list of allowed captions is built once, on the first invalid
                    // input, and reused for later error messages.
                    if (errorList.Count == 0)
                    {
                        foreach (FeatureClass fc in allowedFeatureClasses)
                        {
                            if (!errorList.Contains(fc.Caption))
                            {
                                errorList.Add(fc.Caption);
                            }
                        }

                        errorList.Sort();
                    }

                    Map.WriteMessage(string.Format(Resources.CLI_Error_IsNotAValidFeatureClassNameOrCaption, strInput));
                    Map.WriteMessage(string.Format(Resources.CLI_Error_OnlyTheDefinedNamesCanBeUsed0, string.Join(", ", errorList.ToArray())));
                }
            } while (featureClass == null); // while no FC is found

            // Remembers the choice per key so that the next prompt in the same context offers it
            // as default.
            lastUsedFeatureClasses[lastUsedKey] = featureClass;

            return featureClass;
        }


        /// <summary>
        /// Prompts the user to select a feature for copy purpose.
        /// </summary>
        /// <param name="sourceFeatureClass">The feature class.</param>
        /// <returns>The feature from the specified feature class that was selected by the user.</returns>
        [NotNull]
        public Feature PromptForFeatureFID([NotNull] FeatureClass sourceFeatureClass)
        {
            if (sourceFeatureClass is null)
            {
                throw new ArgumentNullException(nameof(sourceFeatureClass));
            }

            // Zero is the default when no FID was used before for this class, and zero means
            // "none".
            long lastUsedFid =
                lastUsedFeatureOfFeatureClasses.ContainsKey(sourceFeatureClass) ? lastUsedFeatureOfFeatureClasses[sourceFeatureClass] : 0;

            while (true)
            {
                MapPromptStringResult fidResult = Map.GetString(new MapPromptStringOptions(string.Format(
                    "{0} <{1}>:", Resources.CLI_CopyValuesFromFeatureFIDOr0ForNone0, lastUsedFid), true));

                // Only Cancel aborts. Other non-OK statuses fall through and are handled by their
                // string result.
                if (fidResult.Status == MapPromptStatus.Cancel)
                {
                    throw new Autodesk.Map.IM.Exception.OperationCanceledException(Resources.ExceptionTextSelectFeatureOperationCancelled);
                }

                long fid = 0;
                // Empty input keeps fid at zero here and is replaced by the last used FID below.
                // Text that is not a number re-prompts.
                if (!string.IsNullOrEmpty(fidResult.StringResult) && !long.TryParse(fidResult.StringResult, out fid))
                {
                    Map.WriteMessage(string.Format(Resources.CLI_Error_InvalidFid0, fidResult.StringResult));
                    continue;
                }

                if (string.IsNullOrEmpty(fidResult.StringResult))
                {
                    fid = lastUsedFid;
                }

                // A nonzero FID that does not exist re-prompts after a message. Zero leaves the
                // loop and returns null, despite the NotNull annotation.
                if (fid != 0)
                {
                    // pan propertygrid and highlight feature
                    Feature fidFeature = sourceFeatureClass.GetFeature(fid);
                    if (fidFeature != null)
                    {
                        // Only FIDs that resolve to a feature are remembered as the next default.
                        lastUsedFeatureOfFeatureClasses[sourceFeatureClass] = fid;
                        return fidFeature;
                    }

                    Map.WriteMessage(string.Format(Resources.CLI_Error_FIDNotFoundInFeatureClass, sourceFeatureClass.Caption, fid));
                }
                else
                {
                    break;
                }
            }

            return null;
        }

        #endregion GUI prompts

        #region Highlighting and Unhighlighting

        /// <summary>
        /// Highlights the selected features of all containers.
        /// </summary>
        /// <param name="zoomToFeature">if set to <c>true</c> [zoom to feature].</param>
        public void HighlightSelectedFeaturesOfAllContainers(bool zoomToFeature)
        {
            // scroll throug all containers
            foreach (IFeatureContainer container in ElectricExplorer.Containers.Values)
            {
                HighlightSelectedFeatures(container, zoomToFeature);
            }
        }

        /// <summary>
        /// Highlights the selected features of a container class.
        /// </summary>
        /// <param name="featureContainer">A feature container from electric explorer form.</param>
        /// <param name="zoomToFeatures">if set to <c>true</c> [zoom to features].</param>
        /// <exception cref="System.ArgumentNullException"><c>featureContainer</c> is <c>null</c>.</exception>
        public void HighlightSelectedFeatures([NotNull] IFeatureContainer featureContainer, bool zoomToFeatures)
        {
            if (featureContainer is null)
            {
                throw new ArgumentNullException(nameof(featureContainer));
            }

            FeatureList features = null;
            // The container name picks how selected items turn into map features. Names not listed
            // here use the default mapping through utility feature classes.
            switch (featureContainer.Name)
            {
                case "Duct":
                    features = GetHighlightFeatures_Duct(featureContainer.SelectedItems);
                    break;

                case "Conductor":
                    features = GetHighlightFeatures_Conductor(featureContainer.SelectedItems);
                    break;

                case "Fiber":
                    features = GetHighlightFeatures_Fiber(featureContainer.SelectedItems);
                    break;

                case "Circuit":
                    features = GetHighlightFeatures_Circuit(featureContainer.SelectedItems);
                    break;

                default:
                    features = GetHighlightFeatures_Default(featureContainer.SelectedItems);
                    break;
            }

            // Guards against an overridden GetHighlightFeatures_ method that returns null, so
            // HighlightFeatures always receives a list.
            if (features == null)
            {
                features = new FeatureList();
            }

            HighlightFeatures(features, zoomToFeatures);
        }

        /// <summary>
        /// Highlights all features of all containers.
        /// </summary>
        /// <param name="zoomToFeature">if set to <c>true</c> [zoom to feature].</param>
        public void HighlightAllFeaturesOfAllContainers(bool zoomToFeature)
        {
            // scroll throug all containers
            foreach (var container in ElectricExplorer.Containers.Values)
            {
                HighlightAllFeatures(container, zoomToFeature);
            }
        }

        /// <summary>
        /// Highlights all features of a container class.
        /// </summary>
        /// <param name="featureContainer">A feature container from electric explorer form.</param>
        /// <param name="zoomToFeatures">if set to <c>true</c> [zoom to features].</param>
        /// <exception cref="System.ArgumentNullException"><c>featureContainer</c> is <c>null</c>.</exception>
        public void HighlightAllFeatures([NotNull] IFeatureContainer featureContainer, bool zoomToFeatures)
        {
            if (featureContainer == null)
            {
                throw new ArgumentNullException(nameof(featureContainer));
            }

            FeatureList features = null;
            switch (featureContainer.Name)
            {
                case "Duct":
                    features = GetHighlightFeatures_Duct(featureContainer.Items);
                    break;

                case "Conductor":
                    features = GetHighlightFeatures_Conductor(featureContainer.Items);
                    break;

                case "Fiber":
                    features = GetHighlightFeatures_Fiber(featureContainer.Items);
                    break;

                case "Circuit":
                    features = GetHighlightFeatures_Circuit(featureContainer.Items);
                    break;

                default:
                    features = GetHighlightFeatures_Default(featureContainer.Items);
                    break;
            }

            if (features == null)
            {
                features = new FeatureList();
            }

            HighlightFeatures(features, zoomToFeatures);
        }

        /// <summary>
        /// Highlights features specified by the <c>featureItems</c>.
        /// </summary>
        /// <param name="featureItems">A collection of features to be highlighted.</param>
        /// <exception cref="System.ArgumentNullException"><c>featureItems</c> is <c>null</c>.</exception>
        public void HighlightFeatures([NotNull] IEnumerable<IGeometryFeatureItem> featureItems)
        {
            HighlightFeatures(featureItems, false);
        }


        /// <summary>
        /// Highlights features specified by the <c>featureItems</c>.
        /// </summary>
        /// <param name="featureItems">A collection of features to be highlighted.</param>
        /// <param name="zoomTo">Make a zoom to the highlighted features.</param>
        /// <exception cref="ArgumentNullException"><c>featureItems</c> is <c>null</c>.</exception>
        public void HighlightFeatures([NotNull] IEnumerable<IGeometryFeatureItem> featureItems, bool zoomTo)
        {
            if (featureItems is null)
            {
                throw new ArgumentNullException(nameof(featureItems));
            }

            // Returns before enumerating, so nothing in featureItems is touched while highlighting
            // is suppressed.
            if (disableHighlightZoom.Value)
            {
                return;
            }

            FeatureList features = new FeatureList();
            foreach (IGeometryFeatureItem featureItem in featureItems)
            {
                // Null items are rejected with NullReferenceException rather than being skipped.
                if (featureItem is null)
                {
                    throw new System.NullReferenceException();
                }

                // add to highlight list system geometry or default a feature without geometry
                if (!(featureItem.GeomFeature is null))
                {
                    features.Add(featureItem.GeomFeature);
                }
                else
                {
                    features.Add(featureItem.Feature);
                }
            }

            HighlightFeatures(features, zoomTo);
        }


        /// <summary>
        /// Highlights features specified by the <c>features</c>.
        /// </summary>
        /// <param name="features">A collection of features to be highlighted.</param>
        /// <exception cref="System.ArgumentNullException"><c>features</c> is <c>null</c>.</exception>
        public void HighlightFeatures([NotNull] IEnumerable<Feature> features)
        {
            HighlightFeatures(features, false);
        }


        /// <summary>
        /// highlights features specified by the <c>features</c>.
        /// </summary>
        /// <param name="features">The features.</param>
        public void HighlightFeatures([NotNull] FeatureList features)
        {
            // call overwritten method
            HighlightFeatures(features, false);
        }


        /// <summary>
        /// Highlights features specified by the <c>features</c>.
        /// </summary>
        /// <param name="features">A collection of features to be highlighted.</param>
        /// <param name="zoomTo">Make a zoom to the highlighted features.</param>
        /// <exception cref="ArgumentNullException"><c>features</c> is <c>null</c>.</exception>
        public void HighlightFeatures([NotNull] IEnumerable<Feature> features, bool zoomTo)
        {
            // The disabled check runs before argument validation, so a null list is accepted
            // silently while highlighting is suppressed.
            if (disableHighlightZoom.Value)
            {
                return;
            }

            if (features == null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            if (!CheckActionStartConditions(true))
            {
                return;
            }

            FeatureList featureList = new FeatureList();
            foreach (Feature feature in features)
            {
                featureList.Add(feature);
            }

            HighlightFeatures(featureList, zoomTo);
        }


        /// <summary>
        /// Highlights features specified by the <c>features</c>.
        /// </summary>
        /// <param name="features">A collection of features to be highlighted.</param>
        /// <param name="zoomTo">Make a zoom to the highlighted features.</param>
        /// <exception cref="ArgumentNullException"><c>features</c> is <c>null</c>.</exception>
        public void HighlightFeatures([NotNull] FeatureList features, bool zoomTo)
        {
            if (disableHighlightZoom.Value)
            {
                return;
            }

            if (features is null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            if (!CheckActionStartConditions(true))
            {
                return;
            }

            // Zooming is cancelled while a structure internal document is active, unless every
            // feature to highlight is one of that structure's internal geometry features. This
            // keeps the view from leaving the internal drawing.
            if (zoomTo && features.Count > 0 && ProductInfo.CurrentlyRunning != Product.Web)
            {
                StructureInternalDocument doc = StructuralNode.GetActiveInternalDocument(Connection);
                if (doc != null)
                {
                    FeatureList internalGeomFeatures = doc.Structure.GetInternalGeomFeatures();
                    foreach (Feature f in features)
                    {
                        if (!internalGeomFeatures.Contains(f.FID))
                        {
                            zoomTo = false;
                            break;
                        }
                    }
                }
            }

            // An empty list clears the current highlight instead of highlighting nothing.
            if (features.Count == 0)
            {
                Map.UnhighlightFeatures();
                return;
            }

            // On the web product the previous highlight is kept, so the new highlight is added to
            // it. Elsewhere the previous highlight is cleared first.
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                Map.UnhighlightFeatures();
            }

            Map.HighlightFeatures(features, MapLogic.HighlightModes.Highlight, zoomTo);
        }


        /// <summary>
        /// Unhighlights the features.
        /// </summary>
        public void UnhighlightFeatures()
        {
            if (!CheckActionStartConditions(true))
            {
                return;
            }

            Map.UnhighlightFeatures();
        }

        #endregion Highlighting and Unhighlighting

        #region Elctric Explorer functions
        /// <summary>
        /// Indicates whether the specified <see cref="Graphic.Point"/> lies on a <see cref="LineString"/>.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="lineString">The line string.</param>
        /// <param name="sdoTolerance">The SDO tolerance.</param>
        /// <param name="includeEndPoints">if set to <c>true</c> [include end points].</param>
        /// <returns><c>true</c> if <paramref name="point"/> lies on <paramref name="lineString"/>, <c>false</c> else.</returns>
        public static bool IsPointOnLine([NotNull] Graphic.Point point, [NotNull] LineString lineString, double sdoTolerance, bool includeEndPoints)
        {
            if (point is null)
            {
                throw new ArgumentNullException(nameof(point));
            }

            if (lineString is null)
            {
                throw new ArgumentNullException(nameof(lineString));
            }

            PlaneGeometry.Line2D line = lineString.ToLine2D();
            PlaneGeometry.Point2D p = point.ToPoint2D();
            PlaneGeometry.Tolerance tol = PlaneGeometry.Tolerance.CreateFromSDOTolerance(sdoTolerance);

            // With includeEndPoints false, a point within tolerance of either end is rejected
            // before the on-line test.
            if (!includeEndPoints && (line.Start.Equals(p, tol) || line.End.Equals(p, tol)))
            {
                return false;
            }

            // The point lies on the line when the closest point on the line equals it within the
            // tolerance derived from the SDO tolerance.
            PlaneGeometry.Point2D closestPoint = line.CalculateClosestPoint(p);
            return closestPoint.Equals(p, tol);
        }

        /// <summary>
        /// Custom exception handler
        /// </summary>
        /// <param name="ex">The exception that occured why executing the tool instance. </param>
        /// <param name="result">The value returned by the <see cref="Autodesk.Map.IM.Exception.DatabaseExceptionHandler.Default"/>.</param>
        /// <param name="action">Predefined action to handle the exception.</param>
        /// <param name="title">The title of the MessageBox window</param>
        /// <returns>Especially value of the 'result'-param is returned.</returns>
        /// <remarks>
        /// Instead of a MessageBox this message can also be displayed on the command line window of the Map application.
        /// </remarks>
        public bool CustomExceptionHandler(Exception ex, CanHandleExceptionResult result, Autodesk.Map.IM.Exception.Response action, string title)
        {
            bool handled = true;

            // Seems that the custom handler is called when the internal handler is called (from exception constructor)
            // So, do not show custom handler for more general exceptions.
            if (ex is DatabaseException && !(ex is UnspecificDbException))
            {
                Log.Info("There exist a more specific exception to be caught.", ex);
            }

            // Cancellation messages go to the command line where possible, not to an error box.
            if (ex is Autodesk.Map.IM.Exception.OperationCanceledException)
            {
                ShowMessageToUser(ex.Message, false, false);
            }
            else if (action.Test(Response.ShowMessageBox))
            {
                ShowExceptionMessageBox(ex);
            }
            else
            {
                handled = false;
            }

            // False leaves the exception to the default handler. This happens when the action does
            // not request a custom message box.
            return handled;
        }


        /// <summary>
        /// Shows a message box with the specified text.
        /// </summary>
        /// <param name="text">The text of the message box.</param>
        /// <param name="messageBoxIcon">The specifies icon shown by the message box (see <see cref="MessageBoxIcon"/>).</param>
        /// <param name="formatArguments">An array containing zero or more objects for string format.</param>
        /// <exception cref="ArgumentNullException"><c>text</c> is <c>null</c> or message box <c>caption</c> is not defined (see <see cref="ModuleName"/>).</exception>
        public void ShowMessageBox([NotNull] string text, MessageBoxIcon messageBoxIcon, [CanBeNull] params object[] formatArguments)
        {
            ShowMessageBox(text, ModuleName, messageBoxIcon, formatArguments);
        }


        /// <summary>
        /// Shows a message box with the specified text.
        /// </summary>
        /// <param name="text">The text of the message box.</param>
        /// <param name="caption">The message box caption.</param>
        /// <param name="messageBoxIcon">The specifies icon shown by the message box (see <see cref="MessageBoxIcon"/>).</param>
        /// <param name="formatArguments">An array containing zero or more objects for string format.</param>
        /// <exception cref="ArgumentNullException"><c>text</c> or <c>caption</c> is <c>null</c>.</exception>
        public void ShowMessageBox([NotNull] string text, [NotNull] string caption, MessageBoxIcon messageBoxIcon, [CanBeNull] params object[] formatArguments)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException(nameof(text));
            }

            if (string.IsNullOrEmpty(caption))
            {
                throw new ArgumentNullException(nameof(caption));
            }

            // The text is formatted only when arguments are given, so literal braces in text
            // without arguments are left alone.
            if (formatArguments != null && formatArguments.Length > 0)
            {
                text = string.Format(CultureInfo.CurrentCulture, text, formatArguments);
            }

            // Outside the web product a Windows Forms box with the icon is shown. On the web, the
            // application box is used and the icon is ignored.
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                MessageBox.Show(text, caption, MessageBoxButtons.OK, messageBoxIcon);
            }
            else
            {
                application.MessageBox(text, caption);
            }
        }


        /// <summary>
        /// Shows a message box with the specified text and Yes and No buttons.
        /// </summary>
        /// <param name="message">The text of the message box.</param>
        /// <returns><c>true</c> if Yes-Button was pressed, <c>false</c> otherwise.</returns>
        /// <exception cref="ArgumentNullException"><c>message</c> is <c>null</c>.</exception>
        public bool ShowConfirmMessageBox([NotNull] string message)
        {
            bool aborted;
            return ShowConfirmMessageBox(message, true, out aborted);
        }
        /// <summary>
        /// Shows a message box with the specified text and Yes and No buttons.
        /// </summary>
        /// <param name="message">The text of the message box.</param>
        /// <param name="mbox">The mbox.</param>
        /// <param name="aborted">if set to <c>true</c> [aborted].</param>
        /// <returns><c>true</c> if Yes-Button was pressed, <c>false</c> otherwise.</returns>
        /// <exception cref="ArgumentNullException"><c>message</c> is <c>null</c>.</exception>
        public bool ShowConfirmMessageBox([NotNull] string message, bool mbox, out bool aborted)
        {
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException(nameof(message));
            }

            aborted = false;

            try
            {
                if (mbox)
                {
                    Log.Debug("Show confirm box");
                    // e.g. Server
                    if (application == null)
                    {
                        // Caption is empty here, unlike the application path, which uses
                        // ModuleName.
                        return MessageBox.Show(message, string.Empty, MessageBoxButtons.YesNo) == DialogResult.Yes;
                    }
                    else
                    {
                        return application.ConfirmBox(message, ModuleName);
                    }
                }

                // The command-line yes/no prompt is the only path that can set aborted to true.
                if (Map != null && Map.IsConnected(false) && Map.IsValid(MapLogic.Members.GetYesNo))
                {
                    Log.Debug("Show message in Client commandline");
                    return Map.GetYesNo(message, out aborted);
                }

                Log.Debug("Show message with confirm box (fallback)");
                // e.g. Server
                if (application == null)
                {
                    return MessageBox.Show(message, string.Empty, MessageBoxButtons.YesNo) == DialogResult.Yes;
                }
                else
                {
                    return application.ConfirmBox(message, ModuleName);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Failed to show message: {0}", ex);
                Log.Debug("Show message with MessageBox.");
                // e.g. Server
                if (application == null)
                {
                    return MessageBox.Show(message, string.Empty, MessageBoxButtons.YesNo) == DialogResult.Yes;
                }
                else
                {
                    return application.ConfirmBox(message, ModuleName);
                }
            }
        }


        /// <summary>
        /// Shows an exception message box.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <exception cref="ArgumentNullException"><c>exception</c> is <c>null</c>.</exception>
        public void ShowExceptionMessageBox([NotNull] Exception exception)
        {
            if (exception is null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            StringBuilder sb = new StringBuilder();
            // Collects messages along the inner-exception chain. The walk stops after the first
            // DatabaseException, so its inner exceptions are not shown.
            while (exception != null)
            {
                sb.AppendLine(exception.Message);
                if (exception is DatabaseException)
                {
                    break;
                }
                exception = exception.InnerException;
            }

            ShowExceptionMessageBox(sb.ToString());
        }

        /// <summary>
        /// Shows an exception message box with the specified text using the tool name as caption.
        /// </summary>
        /// <param name="text">The exception message.</param>
        /// <exception cref="ArgumentNullException"><c>text</c> is <c>null</c>.</exception>
        public void ShowExceptionMessageBox([NotNull] string text)
        {
            ShowExceptionMessageBox(text, ModuleName);
        }

        /// <summary>
        /// Shows an exception message box with the specified text and caption.
        /// </summary>
        /// <param name="text">The exception message.</param>
        /// <param name="caption">The message box caption.</param>
        /// <exception cref="ArgumentNullException"><c>text</c> or <c>caption</c> is <c>null</c>.</exception>
        public void ShowExceptionMessageBox([NotNull] string text, [NotNull] string caption)
        {
            ShowMessageBox(text, caption, MessageBoxIcon.Error);
        }
        #endregion

        /// <summary>
        /// Applies all fitting values of the given history feature to the given feature item.
        /// </summary>
        /// <param name="featureItem">The feature item that acts as a target for the history feature.</param>
        /// <param name="historyFeatureOrNull">The history feature (might be <c>null</c>, then the method returns).</param>
        /// <param name="performUpdate">Call feature item update after applying all values.</param>
        public void ApplyHistoryFeature([NotNull] IFeatureItem featureItem, [CanBeNull] Feature historyFeatureOrNull, bool performUpdate)
        {
            if (featureItem is null)
            {
                throw new ArgumentNullException(nameof(featureItem));
            }

            if (historyFeatureOrNull is null)
            {
                return;
            }

            // Values are copied only between features of the same class, so attribute names are
            // known to exist on the target.
            if (featureItem.FeatureClass != historyFeatureOrNull.FeatureClass)
            {
                throw new InvalidOperationException(Resources.InvalidOperationException_HistoryFeatureClass);
            }

            bool updated = false;
            foreach (Attribute attribute in historyFeatureOrNull.Attributes)
            {
                // skip system attributes and map values
                if (!attribute.IsSystemAttribute && !attribute.Name.Equals(GEOM, StringComparison.InvariantCultureIgnoreCase))
                {
                    featureItem.Feature.Attributes.Get(attribute.Name).Value = attribute.Value;
                    updated = true;
                }
            }

            // Update runs only when requested and when at least one attribute was actually copied.
            if (performUpdate & updated)
            {
                featureItem.Update();
            }
        }

        /// <summary>
        /// Adds the specified features to the container without removing other items.
        /// </summary>
        /// <param name="featureContainer">Electric explorer container.</param>
        /// <param name="features">The features to add to the container.</param>
        /// <param name="addToHistory">If <c>true</c> the features are also added to the history.</param>
        /// <exception cref="System.ArgumentNullException">If features is <c>null</c>.</exception>
        public void AddFeaturesToContainer([NotNull] IFeatureContainer featureContainer, [NotNull] IEnumerable<IFeatureItem> features, bool addToHistory)
        {
            if (featureContainer == null)
            {
                throw new ArgumentNullException(nameof(featureContainer));
            }

            if (features == null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            // While the controller is active, every HighlightFeatures overload returns
            // immediately. This suppresses highlight and zoom side effects while items are added
            // or selected. Disposing the controller restores the previous state.
            using (disableHighlightZoom.GetController(true))
            {
                List<Feature> toAdd = new List<Feature>();
                foreach (IFeatureItem item in features)
                {
                    if (item != null)
                    {
                        // A feature that is already listed is only selected, not added a second
                        // time. The history entry is still written for it.
                        if (!featureContainer.Items.Contains(new FeaturePropertyItem(item.Feature)))
                        {
                            toAdd.Add(item.Feature);
                        }
                        else
                        {
                            int index = featureContainer.Items.IndexOf(new FeaturePropertyItem(item.Feature));
                            DynamicPropertyItem dpi = featureContainer.Items[index];
                            dpi.Selected = true;
                        }

                        // add visited features
                        if (addToHistory)
                        {
                            featureContainer.AddHistory(item.Feature);
                        }
                    }
                }

                // New items are added in one batch after the loop rather than one at a time.
                AddFeaturesToContainerWithImage(featureContainer, toAdd);
            }
        }

        /// <summary>
        /// Method for setting the image of a container item - present method.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="features">The features.</param>
        /// <exception cref="System.ArgumentNullException">
        /// container
        /// or
        /// features
        /// </exception>
        private void AddFeaturesToContainerWithImage([NotNull] IFeatureContainer container, [NotNull] IEnumerable<Feature> features)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (features == null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            ElectricExplorerFunctions functions = (ElectricExplorerFunctions)ElectricExplorerFunctions.GetInstance(Connection);
            var items = new List<DynamicPropertyItem>();
            foreach (Feature f in features)
            {
                FeaturePropertyItem fpi = new FeaturePropertyItem(f);

                switch (container.Name)
                {
                    case "Circuit":
                        functions.FeatureImageApply_Circuit(fpi);
                        break;
                    case "Conductor":
                        functions.FeatureImageApply_Conductor(fpi);
                        break;
                    case "Devices":
                        functions.FeatureImageApply_Devices(fpi);
                        break;
                    case "Duct":
                        functions.FeatureImageApply_Duct(fpi);
                        break;
                    case "Fiber":
                        functions.FeatureImageApply_Fiber(fpi);
                        break;
                    case "Pole":
                        functions.FeatureImageApply_Pole(fpi);
                        break;
                    case "Segment":
                        functions.FeatureImageApply_Segment(fpi);
                        break;
                    case "Structural":
                        functions.FeatureImageApply_Structures(fpi);
                        break;
                    case "Tower":
                        functions.FeatureImageApply_Tower(fpi);
                        break;
                    default:
                        fpi.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Icon_IconForNotExistsingProperty.ToString();
                        break;
                }

                items.Add(fpi);
            }

            if (items.Count > 0)
            {
                container.Items.AddRange(items);
            }
        }

        /// <summary>
        /// Adds the specified features to the container without removing other items.
        /// </summary>
        /// <param name="featureContainer">Electric explorer container.</param>
        /// <param name="features">The features to add to the container.</param>
        /// <param name="addToHistory">If <c>true</c> the features are also added to the history.</param>
        /// <exception cref="System.ArgumentNullException">If features is <c>null</c>.</exception>
        public void AddFeaturesToContainer([NotNull] IFeatureContainer featureContainer, [NotNull] IEnumerable<Feature> features, bool addToHistory)
        {
            if (featureContainer == null)
            {
                throw new ArgumentNullException(nameof(featureContainer));
            }

            if (features == null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            // Replace loc features by real-world features.
            IList<Feature> realWorldFeatures = null;
            if (features is IList<Feature>)
            {
                realWorldFeatures = (IList<Feature>)features;
            }
            else
            {
                realWorldFeatures = new List<Feature>(features);
            }

            // The passed list is modified in place when the caller passes an IList, so the caller
            // sees the location features replaced. Any other collection is copied first.
            ReplaceLocationFeaturesByRealWorldFeatures(realWorldFeatures);

            using (disableHighlightZoom.GetController(true))
            {
                List<Feature> toAdd = new List<Feature>();
                foreach (Feature feature in realWorldFeatures)
                {
                    if (feature != null)
                    {
                        Feature featureOrAttrFeature = feature;

                        // Convert geom feature in to attr feature if attribute and geometric feature classes are separated.
                        if (!featureOrAttrFeature.FeatureClass.IsAttributeTable)
                        {
                            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(feature);
                            if (ufc != null)
                            {
                                featureOrAttrFeature = ufc.GetUtilityFeature(featureOrAttrFeature).AttrFeature;

                                // Feature without attribute representation can not be added to container
                                if (featureOrAttrFeature == null)
                                {
                                    continue;
                                }
                            }
                        }

                        if (!featureContainer.Items.Contains(new FeaturePropertyItem(featureOrAttrFeature)))
                        {
                            toAdd.Add(featureOrAttrFeature);
                        }
                        else
                        {
                            int index = featureContainer.Items.IndexOf(new FeaturePropertyItem(featureOrAttrFeature));
                            DynamicPropertyItem dpi = featureContainer.Items[index];
                            dpi.Selected = true;
                        }

                        // add visited features
                        if (addToHistory)
                        {
                            featureContainer.AddHistory(featureOrAttrFeature);
                        }
                    }
                }

                AddFeaturesToContainerWithImage(featureContainer, toAdd);
            }
        }


        /// <summary>
        /// Lets the user select a feature from the map
        /// </summary>
        /// <param name="expectedFCs">The expected FCs.</param>
        /// <param name="preSelection">The pre selection.</param>
        /// <param name="prompt">The prompt.</param>
        /// <returns>The result of selecting features from the map</returns>
        /// <exception cref="System.ArgumentNullException">expectedFCs</exception>
        [CanBeNull]
        public Autodesk.Map.IM.Map.PromptResults.MapPromptFeatureResult SelectFeatureFromMap([NotNull] ICollection<FeatureClass> expectedFCs, FeatureList preSelection, [CanBeNull] string prompt)
        {
            if (expectedFCs is null)
            {
                throw new ArgumentNullException(nameof(expectedFCs));
            }

            if (!CheckActionStartConditions(true))
            {
                return null;
            }

            MapPromptFeatureResult result;

            // Create list of geometric FCs.
            // Expected error shows geometric and attribute-only FCs.
            List<FeatureClass> geomFCs = new List<FeatureClass>(expectedFCs.Count);
            List<string> errorList = new List<string>(expectedFCs.Count);

            foreach (FeatureClass fc in expectedFCs)
            {
                errorList.Add(fc.Caption);

                // Check, if it's a real geometry FC.
                if (!fc.IsAttributeTable)
                {
                    // If yes, add to list.
                    geomFCs.Add(fc);
                }
                else
                {
                    // Otherwise, try to obtain corresponding geometry FC.
                    UtilityEntity utilityEntity = connection.Utilities[fc];

                    if (utilityEntity != null)
                    {
                        // Only used for error message.
                        if (!errorList.Contains(utilityEntity.GeomFeatureClass.Caption))
                        {
                            errorList.Add(utilityEntity.GeomFeatureClass.Caption);
                        }

                        geomFCs.Add(utilityEntity.GeomFeatureClass);
                    }
                }
            }

            string strPrompt = prompt;

            try
            {
                while (true)
                {
                    // On the web, earlier highlights are cleared before each pick so that rejected
                    // picks do not stay highlighted.
                    if (application != null && ProductInfo.CurrentlyRunning == Product.Web)
                    {
                        Map.UnhighlightFeatures();
                    }

                    result = Map.SelectFeature(strPrompt);
                    // Cancellation or picking nothing ends the prompt and returns the raw result.
                    // The finally block still clears highlights.
                    if (result.Status == MapPromptStatus.Cancel || result.Feature == null)
                    {
                        return result;
                    }

                    // The picked feature is mapped to its real-world feature before the class
                    // test. The returned result carries the mapped feature.
                    FeatureList features = new FeatureList(result.Feature);
                    ReplaceLocationFeaturesByRealWorldFeatures(features);

                    // Is the result an expected FC?
                    if (expectedFCs.Contains(features[0].FeatureClass) || geomFCs.Contains(features[0].FeatureClass))
                    {
                        result = new MapPromptFeatureResult(result.Status, features[0], result.FirstPointIndex, result.SecondPointIndex);
                        break;
                    }

                    // A pick of the wrong class loops with a prompt naming the allowed classes.
                    // The loop never exits until a valid pick or a cancel.
                    string strErrorList = string.Join(", ", errorList.ToArray());
                    string strMessage = errorList.Count == 1 ? Resources.NoFeaturesSelectedFilterFC : Resources.NoFeaturesSelectedFilterFCs;

                    strPrompt = string.Format(strMessage, strErrorList);
                }

                return result;
            }
            finally
            {
                Map.UnhighlightFeatures();
            }
        }

        /// <summary>
        /// Lets the user select one or more features from the map.
        /// </summary>
        /// <param name="expectedFCs">A list of the expected <see cref="Autodesk.Map.IM.Data.FeatureClass"/> or <see cref="Autodesk.Map.IM.Data.UtilityEntity"/> instances.</param>
        /// <param name="preSelection">The pre selection.</param>
        /// <param name="prompt">The prompt.</param>
        /// <returns>The results of the users selection.</returns>
        /// <exception cref="System.ArgumentException"><c>expectedFCs</c> does not contain any entries.</exception>
        [NotNull]
        public Autodesk.Map.IM.Map.PromptResults.MapPromptFeatureListResult SelectFeaturesFromMap([NotNull] ICollection<FeatureClass> expectedFCs, FeatureList preSelection, [CanBeNull] string prompt)
        {
            if (expectedFCs is null)
            {
                throw new ArgumentNullException(nameof(expectedFCs));
            }


            if (expectedFCs.Count == 0)
            {
                throw new ArgumentException("List has no entries");
            }

            if (!CheckActionStartConditions(true))
            {
                return new MapPromptFeatureListResult(MapPromptStatus.Cancel, new FeatureList());
            }

            if (preSelection == null)
            {
                // A null pre-selection is treated as empty, which forces a map selection.
                preSelection = new FeatureList(new Feature[0]);
            }

            List<FeatureClass> allowedFCs = new List<FeatureClass>(expectedFCs.Count);
            List<string> errorList = new List<string>(expectedFCs.Count);

            foreach (FeatureClass fc in expectedFCs)
            {
                if (!fc.IsAttributeTable)
                {
                    allowedFCs.Add(fc);
                }
                else
                {
                    UtilityEntity ue = connection.Utilities[fc];
                    if (ue != null)
                    {
                        if (!errorList.Contains(ue.GeomFeatureClass.Caption))
                        {
                            errorList.Add(ue.GeomFeatureClass.Caption);
                        }
                        if (!allowedFCs.Contains(ue.GeomFeatureClass))
                        {
                            allowedFCs.Add(ue.GeomFeatureClass);
                        }
                    }
                }
                if (!errorList.Contains(fc.Caption))
                {
                    errorList.Add(fc.Caption);
                }

            }

            // Pre-selected features whose class is expected are returned without prompting. The
            // check uses only expectedFCs, not the derived geometry classes.
            if (preSelection.Count > 0)
            {
                FeatureList valids = new FeatureList(preSelection);
                for (int i = valids.Count - 1; i >= 0; i--)
                {
                    if (!expectedFCs.Contains(valids[i].FeatureClass))
                    {
                        valids.RemoveAt(i);
                    }
                }
                if (valids.Count > 0)
                {
                    return new MapPromptFeatureListResult(MapPromptStatus.OK, valids);
                }
            }

            MapPromptFeatureListResult result = null;
            List<string> notAllowedFCs = new List<string>();
            string strPrompt = prompt;

            try
            {
                do
                {
                    notAllowedFCs.Clear();
                    result = Map.SelectFeatures(strPrompt, false);
                    // An empty selection returns at once instead of re-prompting.
                    if (result.Status == MapPromptStatus.Cancel || result.FeatureList.Count == 0)
                    {
                        return result;
                    }

                    if (application != null && ProductInfo.CurrentlyRunning == Product.Web)
                    {
                        Map.UnhighlightFeatures();
                    }

                    ReplaceLocationFeaturesByRealWorldFeatures(result.FeatureList);

                    // Backward loop because rejected features are removed by index. Features of an
                    // expected attribute class's geometry are kept.
                    for (int i = result.FeatureList.Count - 1; i >= 0; i--)
                    {
                        Feature feature = result.FeatureList[i];
                        if (!expectedFCs.Contains(feature.FeatureClass) && !allowedFCs.Contains(feature.FeatureClass))
                        {
                            UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(feature);
                            string caption = feature.FeatureClass.Caption;
                            if (ufc != null)
                            {
                                if (expectedFCs.Contains(ufc.AttrFeatureClass))
                                {
                                    continue;
                                }
                                else
                                {
                                    // Rejected geometry features are reported by the name of their
                                    // attribute class, not by a caption.
                                    caption = ufc.AttrFeatureClass.Name;
                                }
                            }

                            if (!notAllowedFCs.Contains(caption))
                            {
                                notAllowedFCs.Add(caption);
                            }

                            // Remove feature that does not fits
                            result.FeatureList.RemoveAt(i);
                        }
                    }

                    if (notAllowedFCs.Count > 0)
                    {
                        notAllowedFCs.Sort();
                        string strErrorList = string.Join(", ", notAllowedFCs.ToArray());
                        string strMessage = string.Format(Resources.CLI_Message_SelectionContainsUnsupportedItemS0, strErrorList);

                        ShowMessageToUser(strMessage, true, false);
                    }

                    if (result.FeatureList.Count == 0)
                    {
                        string strErrorList = string.Join(", ", errorList.ToArray());
                        string strMessage = allowedFCs.Count == 1 ? Resources.NoFeaturesSelectedFilterFC : Resources.NoFeaturesSelectedFilterFCs;

                        ShowMessageToUser(string.Format(strMessage, strErrorList), true, false);
                    }

                    // The prompt is reset each round, so the error text goes to the message output
                    // rather than into the prompt.
                    strPrompt = prompt;
                } while (result.FeatureList.Count == 0);
            }
            finally
            {
                Map.UnhighlightFeatures();
            }

            return result;
        }


        #region AddFeaturesToElectricExplorer overloads overwrite thier according to organizing container methods

        /// <summary>
        /// Adds the features to electric explorer.
        /// Features can be geometry and / or attributes class. The method organizes the features to there proper container
        /// </summary>
        /// <param name="features">The features.</param>
        /// <param name="electricExplorer">The electric explorer.</param>
        /// <exception cref="System.ArgumentNullException">If features is <c>null</c>.</exception>
        public void AddFeaturesToElectricExplorer([NotNull] ICollection<Feature> features, [NotNull] IElectricExplorer electricExplorer)
        {
            if (features == null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            // Features are grouped by target container, and the set ignores duplicates. Each
            // container then receives a single AddFeaturesToContainer call.
            Dictionary<IFeatureContainer, Autodesk.Map.IM.Collections.Generic.HashSet<IFeatureItem>> addToContainerLists = new Dictionary<IFeatureContainer, Autodesk.Map.IM.Collections.Generic.HashSet<IFeatureItem>>();

            // Replace loc features by real-world features.
            IList<Feature> realWorldFeatures = null;
            if (features is IList<Feature>)
            {
                realWorldFeatures = (IList<Feature>)features;
            }
            else
            {
                realWorldFeatures = new List<Feature>(features);
            }

            ReplaceLocationFeaturesByRealWorldFeatures(realWorldFeatures);

            foreach (Feature feature in realWorldFeatures)
            {
                List<IFeatureItem> allFeatures = GetAllRepresentingFeatureItems(electricExplorer, feature, out IFeatureContainer featureContainer);

                // Features with no matching container, a hidden container or no representing items
                // are dropped without notice.
                if (featureContainer == null || !featureContainer.Visible || allFeatures.Count == 0)
                {
                    continue;
                }

                if (!addToContainerLists.ContainsKey(featureContainer))
                {
                    addToContainerLists.Add(featureContainer, new Autodesk.Map.IM.Collections.Generic.HashSet<IFeatureItem>());
                }

                foreach (IFeatureItem fi in allFeatures)
                {
                    addToContainerLists[featureContainer].Put(fi);
                }
            }

            foreach (KeyValuePair<IFeatureContainer, Autodesk.Map.IM.Collections.Generic.HashSet<IFeatureItem>> targetsWithFeatureItems in addToContainerLists)
            {
                AddFeaturesToContainer(targetsWithFeatureItems.Key, targetsWithFeatureItems.Value, addToHistory: false);
            }
        }

        /// <summary>
        /// Method adds feature to behind resoponsible container
        /// </summary>
        /// <param name="feature">Feature class</param>
        /// <param name="electricExplorer">Electric explore</param>
        public void AddFeatureToElectricExplorer([NotNull] Feature feature, [NotNull] IElectricExplorer electricExplorer)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            List<IFeatureItem> allFeatures = GetAllRepresentingFeatureItems(electricExplorer, feature, out IFeatureContainer featureContainer);

            if (featureContainer == null || !featureContainer.Visible || allFeatures.Count == 0)
            {
                return;
            }

            AddFeaturesToContainer(featureContainer, allFeatures, false);
        }

        /// <summary>
        /// Gets all represnting feature items.
        /// </summary>
        /// <param name="electricExplorer">The electric explorer.</param>
        /// <param name="feature">The feature.</param>
        /// <param name="container">The container.</param>
        /// <returns>A list of represneting feature items</returns>
        [NotNull]
        protected virtual List<IFeatureItem> GetAllRepresentingFeatureItems([NotNull] IElectricExplorer electricExplorer, [NotNull] Feature feature, [CanBeNull] out IFeatureContainer container)
        {
            if (electricExplorer == null)
            {
                throw new ArgumentNullException(nameof(electricExplorer));
            }

            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }

            IFeatureItem item = FeatureItemFetcher.GetFeatureItem(feature);
            List<IFeatureItem> items = new List<IFeatureItem>();

            // Snap points and cross-section decorations are resolved to their cross section first,
            // so they fall into the cross-section branch below. If they have no cross section,
            // nothing is returned.
            if (item is Snappoint)
            {
                item = ((Snappoint)item).GetCrossSection();
                if (item == null)
                {
                    container = null;
                    return items;
                }
            }
            else if (item is CrossSectionDecoration)
            {
                item = ((CrossSectionDecoration)item).GetCrossSection();
                if (item == null)
                {
                    container = null;
                    return items;
                }
            }
            else if (item is CrossSectionDecorationLine)
            {
                item = ((CrossSectionDecorationLine)item).GetCrossSection();
                if (item == null)
                {
                    container = null;
                    return items;
                }
            }

            // A cross section is shown as its segment in the Segment container. Cross-section
            // ducts and cross-section conductors likewise map to their duct and conductor.
            if (item is CrossSection)
            {
                container = electricExplorer.Containers["Segment"];
                items.Add(((CrossSection)item).GetSegment());
            }
            else if (item is ISegment)
            {
                container = electricExplorer.Containers["Segment"];
                items.Add(item);
            }
            else if (item is IDuct)
            {
                container = electricExplorer.Containers["Duct"];
                items.Add(item);
            }
            else if (item is CrossSectionDuct)
            {
                container = electricExplorer.Containers["Duct"];
                CrossSectionDuct csd = (CrossSectionDuct)item;
                items.Add(csd.GetDuct());
            }
            else if (item is IConductor)
            {
                container = electricExplorer.Containers["Conductor"];
                items.Add(item);
            }
            else if (item is CrossSectionConductor)
            {
                container = electricExplorer.Containers["Conductor"];
                CrossSectionConductor csc = (CrossSectionConductor)item;
                IConductor conductor = csc.GetConductor();
                items.Add(conductor);
            }
            else if (item is IDevice)
            {
                container = electricExplorer.Containers["Devices"];
                items.Add(item);
            }
            else if (item is IPole && electricExplorer.Containers.ContainsKey("Pole"))
            {
                container = electricExplorer.Containers["Pole"];
                items.Add(item);
            }
            else if (item is ITower && electricExplorer.Containers.ContainsKey("Tower"))
            {
                container = electricExplorer.Containers["Tower"];
                items.Add(item);
            }
            else if (item is IStructuralNode)
            {
                container = electricExplorer.Containers["Structural"];
                items.Add(item);
            }
            else if (item is IFiber)
            {
                container = electricExplorer.Containers["Fiber"];
                items.Add(item);
            }
            else if (item is ICircuit)
            {
                container = electricExplorer.Containers["Circuit"];
                items.Add(item);
            }
            else
            {
                container = null;
                return items;
            }

            return items;
        }


        /// <summary>
        /// Gets the highlight features_ default.
        /// </summary>
        /// <param name="featureItems">The feature items.</param>
        /// <returns>The features to highlight</returns>
        /// <exception cref="System.ArgumentNullException">featureItems</exception>
        [NotNull]
        public virtual FeatureList GetHighlightFeatures_Default([NotNull] ICollection<DynamicPropertyItem> featureItems)
        {
            if (featureItems == null)
            {
                throw new ArgumentNullException(nameof(featureItems));
            }

            FeatureList result = new FeatureList();

            // The cast assumes every item is a FeaturePropertyItem. Any other DynamicPropertyItem
            // throws InvalidCastException.
            foreach (FeaturePropertyItem fpi in featureItems)
            {
                // add to result
                Feature feature = fpi.Feature;
                UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(feature);
                // Features outside utility feature classes are highlighted as they are.
                if (ufc == null)
                {
                    result.Add(feature);
                    continue;
                }

                // add attribute features with existing geometry feature
                if (feature.FeatureClass.IsAttributeTable)
                {
                    // An attribute feature can map to several utility features. Each contributes
                    // its geometry, or its attribute feature when it has no geometry.
                    UtilityFeature[] utilityFeatures = ufc.GetUtilityFeatures(feature);
                    for (int i = 0; i < utilityFeatures.Length; i++)
                    {
                        if (utilityFeatures[i].GeomFeature != null)
                        {
                            result.Add(utilityFeatures[i].GeomFeature);
                        }
                        else
                        {
                            result.Add(utilityFeatures[i].AttrFeature);
                        }
                    }
                }
                else // add geometric feature with existing attribute feature
                {
                    UtilityFeature utilityFeature = ufc.GetUtilityFeature(feature);
                    if (utilityFeature != null)
                    {
                        result.Add(utilityFeature.GeomFeature ?? utilityFeature.AttrFeature);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the highlight features_ duct.
        /// </summary>
        /// <param name="ductFeatureItems">The duct feature items.</param>
        /// <returns>The features to highlight</returns>
        /// <exception cref="System.ArgumentNullException">ductFeatureItems</exception>
        [NotNull]
        public virtual FeatureList GetHighlightFeatures_Duct([NotNull] ICollection<DynamicPropertyItem> ductFeatureItems)
        {
            if (ductFeatureItems == null)
            {
                throw new ArgumentNullException(nameof(ductFeatureItems));
            }

            FeatureList result = new FeatureList();

            foreach (FeaturePropertyItem fpi in ductFeatureItems)
            {
                // add to result
                IDuct ductItem = FeatureItemFetcher.GetFeatureItem<IDuct>(fpi.Feature);

                // When a duct has no geometry of its own, its segments are highlighted instead.
                // Cross-section ducts are added in both cases.
                if (ductItem.GeomFeature != null)
                {
                    result.Add(ductItem.GeomFeature);
                }
                else
                {
                    foreach (var segment in ductItem.GetSegments(false).GetFeatures())
                    {
                        result.Add(segment);
                    }
                }

                // add detailview
                foreach (var cs in ductItem.GetCrossSectionDucts())
                {
                    result.Add(cs.Feature);
                }
            }

            return result;
        }


        /// <summary>
        /// Gets the highlight features_ conductor.
        /// </summary>
        /// <param name="conductorFeatureItems">The conductor feature items.</param>
        /// <returns>The features to highlight</returns>
        /// <exception cref="System.ArgumentNullException">conductorFeatureItems</exception>
        [NotNull]
        public virtual FeatureList GetHighlightFeatures_Conductor([NotNull] ICollection<DynamicPropertyItem> conductorFeatureItems)
        {
            if (conductorFeatureItems == null)
            {
                throw new ArgumentNullException(nameof(conductorFeatureItems));
            }

            FeatureList result = new FeatureList();

            foreach (FeaturePropertyItem fpi in conductorFeatureItems)
            {
                // add to result
                IConductor conductorItem = FeatureItemFetcher.GetFeatureItem<IConductor>(fpi.Feature);

                if (conductorItem.GeomFeature != null)
                {
                    result.Add(conductorItem.GeomFeature);
                }
                else
                {
                    result.Add(conductorItem.Feature);
                }

                // add detailview
                foreach (var cs in conductorItem.GetCrossSectionConductors())
                {
                    result.Add(cs.Feature);
                }
            }

            return result;
        }


        /// <summary>
        /// Gets the highlight features_ fiber.
        /// </summary>
        /// <param name="fiberFeatureItems">The fiber feature items.</param>
        /// <returns>The features to highlight</returns>
        /// <exception cref="System.ArgumentNullException">fiberFeatureItems</exception>
        [NotNull]
        public virtual FeatureList GetHighlightFeatures_Fiber([NotNull] ICollection<DynamicPropertyItem> fiberFeatureItems)
        {
            if (fiberFeatureItems == null)
            {
                throw new ArgumentNullException(nameof(fiberFeatureItems));
            }

            FeatureList result = new FeatureList();
            IConductor conductor = null;

            foreach (FeaturePropertyItem fpi in fiberFeatureItems)
            {
                IFiber fiberItem = FeatureItemFetcher.GetFeatureItem<IFiber>(fpi.Feature);
                conductor = fiberItem.GetConductor();

                if (conductor != null)
                {
                    Feature feature = conductor.GeomFeature ?? conductor.Feature;

                    // Several fibers of the same conductor add the conductor and its cross
                    // sections only once.
                    if (!result.Contains(feature))
                    {
                        result.Add(feature);
                        foreach (var cs in conductor.GetCrossSectionConductors())
                        {
                            result.Add(cs.Feature);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the highlight features_ circuit.
        /// </summary>
        /// <param name="circuitFeatureItems">The circuit feature items.</param>
        /// <returns>The features to highlight</returns>
        /// <exception cref="System.ArgumentNullException">circuitFeatureItems</exception>
        [NotNull]
        public virtual FeatureList GetHighlightFeatures_Circuit([NotNull] ICollection<DynamicPropertyItem> circuitFeatureItems)
        {
            if (circuitFeatureItems == null)
            {
                throw new ArgumentNullException(nameof(circuitFeatureItems));
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<Feature> result = new Autodesk.Map.IM.Collections.Generic.HashSet<Feature>();

            foreach (FeaturePropertyItem fpi in circuitFeatureItems)
            {
                ICircuit circuitItem = FeatureItemFetcher.GetFeatureItem<ICircuit>(fpi.Feature);

                GeometryFeatureItemCollection<IElectricFeature> features = circuitItem.GetRelatedFeatureItems();
                foreach (IElectricFeature feature in features)
                {
                    // Put returns false for features already in the set, so cross sections of a
                    // conductor are collected once even when it appears in several circuits.
                    if (result.Put(feature.GeomFeature ?? feature.Feature) && feature is IConductor)
                    {
                        IConductor conductor = (IConductor)feature;

                        // include cross section if present
                        foreach (var cs in conductor.GetCrossSectionConductors().GetFeatures())
                        {
                            result.Put(cs);
                        }
                    }
                }
            }

            return new FeatureList(result);
        }

        #endregion

        /// <summary>
        /// Replaces location feature classes by feature classes specified by settings.
        /// </summary>
        /// <param name="features">The features to repace loc features in.</param>
        protected void ReplaceLocationFeaturesByRealWorldFeatures([NotNull] IList<Feature> features)
        {
            if (features == null)
            {
                throw new ArgumentNullException(nameof(features));
            }

            // Without location definitions no feature can be a location feature, so the list is
            // returned untouched.
            if (Connection.LocationDefs.Count == 0)
            {
                return;
            }

            // Collects the IDs of the point, line, polygon and collection feature classes of every
            // location definition. Classes that cannot be resolved on the connection are skipped.
            List<long> locationFeatureClassDefs = new List<long>();
            foreach (LocationDef ld in Connection.LocationDefs)
            {
                FeatureClass fc = Connection.FeatureClasses[ld.PointFeatureClassID];
                if (fc != null)
                {
                    locationFeatureClassDefs.Add(fc.ID);
                }
                fc = Connection.FeatureClasses[ld.LineFeatureClassID];
                if (fc != null)
                {
                    locationFeatureClassDefs.Add(fc.ID);
                }
                fc = Connection.FeatureClasses[ld.PolygonFeatureClassID];
                if (fc != null)
                {
                    locationFeatureClassDefs.Add(fc.ID);
                }
                fc = Connection.FeatureClasses[ld.CollectionFeatureClassID];
                if (fc != null)
                {
                    locationFeatureClassDefs.Add(fc.ID);
                }
            }

            Dictionary<long, IList<long>> realworldFcAndFids = new Dictionary<long, IList<long>>();
            // Walks backwards because matched location features are removed from the list while
            // iterating. Their real-world features are appended only after the loop, so the
            // backward walk never sees them. Features with neither a geometry pair
            // (F_CLASS_ID_GEOM/FID_GEOM) nor an attribute pair (F_CLASS_ID_ATTR/FID_ATTR) are left
            // in the list unchanged.
            for (int i = features.Count - 1; i >= 0; i--)
            {
                Feature feature = features[i];
                if (locationFeatureClassDefs.Contains(feature.FeatureClass.ID))
                {
                    long rwFcId;
                    long rwFid;
                    // The geometry reference is preferred. The attribute reference is used only
                    // when either geometry attribute is missing or DB-null.
                    Attribute rwFcIdAttribute = feature.Attributes["F_CLASS_ID_GEOM"];
                    Attribute rwFidAttribute = feature.Attributes["FID_GEOM"];
                    if (rwFcIdAttribute != null && !rwFcIdAttribute.IsDBNull && rwFidAttribute != null && !rwFidAttribute.IsDBNull)
                    {
                        rwFcId = rwFcIdAttribute.ValueLong;
                        rwFid = rwFidAttribute.ValueLong;
                    }
                    else
                    {
                        rwFcIdAttribute = feature.Attributes["F_CLASS_ID_ATTR"];
                        rwFidAttribute = feature.Attributes["FID_ATTR"];

                        if (rwFcIdAttribute == null || rwFcIdAttribute.IsDBNull || rwFidAttribute == null || rwFidAttribute.IsDBNull)
                        {
                            continue;
                        }

                        rwFcId = rwFcIdAttribute.ValueLong;
                        rwFid = rwFidAttribute.ValueLong;
                    }

                    if (realworldFcAndFids.ContainsKey(rwFcId))
                    {
                        realworldFcAndFids[rwFcId].Add(rwFid);
                    }
                    else
                    {
                        realworldFcAndFids.Add(rwFcId, new List<long>() { rwFid });
                    }

                    // Remove drops the first element equal to this feature, not necessarily index
                    // i. If the same feature appears twice, its FID is also queued twice.
                    features.Remove(feature);
                }
            }

            // Real-world features are fetched in one query per feature class. For example, three
            // location features pointing to FIDs 10 and 12 of class 5 and FID 7 of class 9 cause
            // two GetFeatures calls. The replacements end up at the end of the list, so the
            // original order is not kept.
            foreach (long fcId in realworldFcAndFids.Keys)
            {
                FeatureClass fc = Connection.FeatureClasses.Get(fcId);
                foreach (Feature realWorldFeature in fc.GetFeatures(false, realworldFcAndFids[fcId]))
                {
                    features.Add(realWorldFeature);
                }
            }
        }

        /// <summary>
        /// Performs zoom from feature item to feature item with a specified timeout inbetween.
        /// </summary>
        /// <param name="featureItemsToZoomTo">The feature items to zoom to.</param>
        /// <param name="milliseconds">The timeout (in milliseconds) between the zoom to feature operations.</param>
        public void ZoomToFeaturesProgressively([NotNull] ICollection<IGeometryFeatureItem> featureItemsToZoomTo, long milliseconds)
        {
            if (featureItemsToZoomTo == null)
            {
                throw new ArgumentNullException(nameof(featureItemsToZoomTo));
            }

            // With a positive pause, each item is zoomed in turn and the method waits between
            // zooms. A final zoom to all items follows in every case.
            if (milliseconds > 0)
            {
                foreach (IGeometryFeatureItem featureItem in featureItemsToZoomTo)
                {
                    // Zoom to feature item.
                    ZoomToFeature(featureItem.GeomFeature);

                    // Wait.
                    DateTime endTime = DateTime.Now.AddMilliseconds(milliseconds);
                    // The pause is split into 100 ms sleeps, and on the desktop each sleep pumps
                    // messages so the map can repaint. For example, 500 ms gives about five
                    // sleeps.
                    while (DateTime.Now < endTime)
                    {
                        System.Threading.Thread.Sleep(100);
                        // Checking the application for null does not work,
                        // so make sure that we are not running on Web.
                        if (ProductInfo.CurrentlyRunning != Product.Web)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
            }

            // Zoom.
            ZoomToFeatures(featureItemsToZoomTo);
        }

        /// <summary>
        /// Performs zoom to a single feature.
        /// </summary>
        /// <param name="featureToZoomTo">The feature to zoom to.</param>
        protected void ZoomToFeature([NotNull] Feature featureToZoomTo)
        {
            if (featureToZoomTo == null)
            {
                throw new ArgumentNullException(nameof(featureToZoomTo));
            }

            if (!CheckActionStartConditions(true))
            {
                return;
            }

            BoundingCube bounds = new BoundingCube();
            if (featureToZoomTo.Geometry != null)
            {
                bounds = featureToZoomTo.Geometry.Bounds;
            }

            // A point has zero extent. A box of the configured zoom-point size is centred on it,
            // for example width 40 gives X from p.X-20 to p.X+20.
            if ((bounds.MaxX - bounds.MinX) == 0 && (bounds.MaxY - bounds.MinY) == 0)
            {
                // use zoom point width and height from map settings
                int width = ((MapSettings)mapLogic.DocumentSettings).ZoomPointWidth;
                int height = ((MapSettings)mapLogic.DocumentSettings).ZoomPointHeight;

                // The cast assumes a zero-extent geometry is a point. A null geometry zooms to the
                // empty default bounds.
                Graphic.Point p = (Graphic.Point)featureToZoomTo.Geometry;
                if (p != null)
                {
                    bounds = new BoundingCube(p.X - (0.5 * width), p.Y - (0.5 * height), p.X + (0.5 * width), p.Y + (0.5 * height));
                }
            }

            Map.ZoomGoTo(new Graphic.Point(bounds.MinX, bounds.MinY), new Graphic.Point(bounds.MaxX, bounds.MaxY));
        }

        /// <summary>
        /// Performs zoom to a collection of features.
        /// </summary>
        /// <param name="featuresToZoomTo">The featured to zoom to.</param>
        protected void ZoomToFeatures([NotNull] ICollection<Feature> featuresToZoomTo)
        {
            if (featuresToZoomTo == null)
            {
                throw new ArgumentNullException(nameof(featuresToZoomTo));
            }

            if (!CheckActionStartConditions(true))
            {
                return;
            }

            if (featuresToZoomTo.Count == 0)
            {
                return;
            }

            BoundingCube extent = new BoundingCube();
            foreach (Feature feature in featuresToZoomTo)
            {
                if (feature.Geometry != null)
                {
                    extent.UpdateBounds(feature.Geometry.Bounds);
                }
            }

            // An infinite extent means no feature contributed bounds, so no zoom happens.
            if (!double.IsInfinity((extent.MaxX - extent.MinX)) && !double.IsInfinity((extent.MaxY - extent.MinY)))
            {
                Map.ZoomGoTo(new Graphic.Point(extent.MinX, extent.MinY), new Graphic.Point(extent.MaxX, extent.MaxY));
            }
        }

        /// <summary>
        /// Performs zoom to a collection of feature items.
        /// </summary>
        /// <param name="featureItemsToZoomTo">The feature items to zoom to.</param>
        public void ZoomToFeatures([NotNull] IEnumerable<IGeometryFeatureItem> featureItemsToZoomTo)
        {
            if (featureItemsToZoomTo == null)
            {
                throw new ArgumentNullException(nameof(featureItemsToZoomTo));
            }

            if (!CheckActionStartConditions(true))
            {
                return;
            }

            if (!featureItemsToZoomTo.Any())
            {
                return;
            }

            BoundingCube extent = new BoundingCube();
            foreach (IGeometryFeatureItem featureItem in featureItemsToZoomTo)
            {
                if (featureItem.Geometry != null)
                {
                    extent.UpdateBounds(featureItem.Geometry.Bounds);
                }
            }

            if (!double.IsInfinity((extent.MaxX - extent.MinX)) && !double.IsInfinity((extent.MaxY - extent.MinY)))
            {
                Map.ZoomGoTo(new Graphic.Point(extent.MinX, extent.MinY), new Graphic.Point(extent.MaxX, extent.MaxY));
            }
        }

        /// <summary>
        /// Compares the feature class.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This object is less than the <paramref name="a" /> parameter.Zero This object is equal to <paramref name="a" />. Greater than zero This object is greater than <paramref name="a" />.</returns>
        /// <exception cref="System.ArgumentNullException">a</exception>
        private static int CompareFeatureClass([NotNull] FeatureClass a, [NotNull] FeatureClass b)
        {
            if (a == null)
            {
                throw new ArgumentNullException(nameof(a));
            }

            if (b == null)
            {
                throw new ArgumentNullException(nameof(b));
            }

            // Empty or missing captions sort before all others. Non-empty captions compare
            // ordinally.
            if (string.IsNullOrEmpty(a.Caption))
            {
                if (string.IsNullOrEmpty(b.Caption))
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(b.Caption))
                {
                    return 1;
                }
                else
                {
                    return string.Compare(a.Caption, b.Caption, StringComparison.Ordinal);
                }
            }
        }

        /// <summary>
        /// Gets a list of the feature classes that are provided the electrical equipment topology.
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public IList<FeatureClass> GetElectricalFeatureClasses()
        {
            // The list is built once per helper type and connection and is cached in the user
            // tags. Later changes to the topology are not reflected.
            UserTagKey key = new UserTagKey(this.GetType(), "ElectricalFeatureClasses");

            if (!Connection.UserTags.TryGetValue(key, out List<FeatureClass> electricalFeatureClasses))
            {
                if (ElectricalTopology == null)
                {
                    throw new InvalidOperationException("Electrical Topology does not exits");
                }

                electricalFeatureClasses = new List<FeatureClass>(ElectricalTopology.FeatureClasses.Count);

                foreach (Utility utility in Connection.Utilities)
                {
                    // Prefers the attribute classes of the utilities on this topology. When none
                    // exist, the topology's own classes are used.
                    if (utility.Topology.Equals(ElectricalTopology))
                    {
                        foreach (UtilityEntity utilityEntity in utility.Dictionary)
                        {
                            electricalFeatureClasses.Add(utilityEntity.AttrFeatureClass);
                        }
                    }
                }

                // Add all the feature classes in the electrical equipment topology,
                // o.w. the electrical feature classes is ignored in the ElectricExplorerFunctions
                if (electricalFeatureClasses.Count == 0)
                {
                    electricalFeatureClasses.AddRange(ElectricalTopology.FeatureClasses);
                }

                // Support classes are removed in both cases, whichever way the list was filled.
                for (int i = ElectricalTopology.SupportFeatureClasses.Count - 1; i >= 0; i--)
                {
                    electricalFeatureClasses.Remove(ElectricalTopology.SupportFeatureClasses[i]);
                }

                electricalFeatureClasses.Sort(CompareFeatureClass);
                Connection.UserTags.Add(key, electricalFeatureClasses, true);
            }

            return electricalFeatureClasses;
        }

        /// <summary>
        /// Gets a list of the feature classes that are provided the structure topology.
        /// </summary>
        /// <returns></returns>
        public IList<FeatureClass> GetStructuralFeatureClasses()
        {
            // Cached per helper type and connection, like the electrical list.
            UserTagKey key = new UserTagKey(GetType(), "StructuralFeatureClasses");

            if (!Connection.UserTags.TryGetValue(key, out List<FeatureClass> structuralFeatureClasses))
            {
                if (StructureTopology == null)
                {
                    throw new InvalidOperationException("Structural Topology does not exits");
                }

                structuralFeatureClasses = new List<FeatureClass>(StructureTopology.FeatureClasses.Count);

                foreach (Utility utility in Connection.Utilities)
                {
                    if (utility.Topology.Equals(StructureTopology))
                    {
                        foreach (UtilityEntity utilityEntity in utility.Dictionary)
                        {
                            structuralFeatureClasses.Add(utilityEntity.AttrFeatureClass);
                        }
                    }
                }

                // Add all the feature classes in the structure topology,
                // o.w. the structure feature classes is ignored in the ElectricExplorerFunctions
                if (structuralFeatureClasses.Count == 0)
                {
                    structuralFeatureClasses.AddRange(StructureTopology.FeatureClasses);
                }

                for (int i = StructureTopology.SupportFeatureClasses.Count - 1; i >= 0; i--)
                {
                    structuralFeatureClasses.Remove(StructureTopology.SupportFeatureClasses[i]);
                }

                structuralFeatureClasses.Sort(CompareFeatureClass);
                Connection.UserTags.Add(key, structuralFeatureClasses, true);
            }

            return structuralFeatureClasses;
        }


        /// <summary>
        /// Gets the intercating conductors.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>A collection with all conductors that interact to the geometry</returns>
        [NotNull]
        public GeometryFeatureItemCollection<IConductor> GetInteractingConductors([NotNull] Geometry geometry)
        {
            if (geometry is null)
            {
                throw new ArgumentNullException(nameof(geometry));
            }

            FeatureClass geomFeatureClass = Conductor.GetGeometryFeatureClass(Connection);

            return GetInteractingFeatures<IConductor>(geomFeatureClass, geometry);
        }


        /// <summary>
        /// Gets the intercating segments.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>A collection with all segments that interact to the geometry</returns>
        [NotNull]
        public GeometryFeatureItemCollection<ISegment> GetInteractingSegments([NotNull] Geometry geometry)
        {
            if (geometry is null)
            {
                throw new ArgumentNullException(nameof(geometry));
            }

            FeatureClass geomFeatureClass = Segment.GetGeometryFeatureClass(Connection);

            return GetInteractingFeatures<ISegment>(geomFeatureClass, geometry);
        }


        /// <summary>
        /// Gets the interacting devices.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>A collection with all devices that interact to the geometry</returns>
        [NotNull]
        public GeometryFeatureItemCollection<IDevice> GetInteractingDevices([NotNull] Geometry geometry)
        {
            if (geometry is null)
            {
                throw new ArgumentNullException(nameof(geometry));
            }

            GeometryFeatureItemCollection<IDevice> result = new GeometryFeatureItemCollection<IDevice>(Connection);

            // Only point and multipoint classes are queried. Devices without geometry are dropped.
            IList<FeatureClass> geomEntityFC = ElectricalTopology.FeatureClasses;

            foreach (FeatureClass featureClass in geomEntityFC)
            {
                if (featureClass.Type == FeatureClassType.Point || featureClass.Type == FeatureClassType.Collection)
                {
                    GeometryFeatureItemCollection<IDevice> devices = GetInteractingFeatures<IDevice>(featureClass, geometry);
                    foreach (IDevice dev in devices)
                    {
                        if (dev.Geometry != null)
                        {
                            result.Add(dev);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the interacting structures.
        /// </summary>
        /// <param name="geometry">The geometry.</param>
        /// <returns>A collection with all structures that interact to the geometry</returns>
        [NotNull]
        public GeometryFeatureItemCollection<IStructuralNode> GetInteractingStuctures([NotNull] Geometry geometry)
        {
            if (geometry is null)
            {
                throw new ArgumentNullException(nameof(geometry));
            }

            GeometryFeatureItemCollection<IStructuralNode> result = new GeometryFeatureItemCollection<IStructuralNode>(Connection);

            IList<FeatureClass> geomEntityFC = StructureTopology.FeatureClasses;

            foreach (FeatureClass featureClass in geomEntityFC)
            {
                if (featureClass.Type == FeatureClassType.Point || featureClass.Type == FeatureClassType.Collection)
                {
                    GeometryFeatureItemCollection<IStructuralNode> infs = GetInteractingFeatures<IStructuralNode>(featureClass, geometry);
                    foreach (IStructuralNode infsn in infs)
                    {
                        if (infsn.Geometry != null)
                        {
                            result.Add(infsn);
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Gets the interacting features.
        /// </summary>
        /// <typeparam name="T">The needed type of <see cref="Autodesk.Map.IM.Modules.Common.API.IGeometryFeatureItem"/></typeparam>
        /// <param name="geomFeatureClass">A feature class must be a geometry feature class -> FeatureClass.IsAttributeTable == false.</param>
        /// <param name="geom">The geometry.</param>
        /// <returns>
        /// A collection of all features that interact to the geometry and can be loaded with
        /// IFeatureItemFetcher.GetFeatureItem() == typeof(T)
        /// </returns>
        [NotNull]
        private static GeometryFeatureItemCollection<T> GetInteractingFeatures<T>([NotNull] FeatureClass geomFeatureClass, [NotNull] Geometry geom) where T : class, IGeometryFeatureItem
        {
            if (geomFeatureClass == null)
            {
                throw new ArgumentNullException(nameof(geomFeatureClass));
            }

            if (geom == null)
            {
                throw new ArgumentNullException(nameof(geom));
            }

            GeometryFeatureItemCollection<T> result = new GeometryFeatureItemCollection<T>(geomFeatureClass.Connection);

            Autodesk.Map.IM.Graphic.LineString line = geom as Autodesk.Map.IM.Graphic.LineString;

            Struct mask = new Struct();
            // Line classes are matched by touch and all others by any interaction.
            if (geomFeatureClass.Type == FeatureClassType.LineString)
            {
                mask.Touch = true;
            }
            else
            {
                mask.AnyInteract = true;
            }

            FeatureList featuresToCheck = new FeatureList();
            // For a line string only its two end points are used as query geometry, so features
            // touching its interior are not found.
            if (line != null)
            {
                // for lines only check the end points
                featuresToCheck.AddRange(geomFeatureClass.GetFeatures(true, mask, line.StartPoint));
                featuresToCheck.AddRange(geomFeatureClass.GetFeatures(true, mask, line.EndPoint));
            }
            else
            {
                featuresToCheck.AddRange(geomFeatureClass.GetFeatures(true, mask, geom));
            }

            if (featuresToCheck.Count == 0)
            {
                return result;
            }

            // Check if intersecting features can be loaded
            IFeatureItemFetcher fetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(geomFeatureClass.Connection, "ElectricFeatureFetcher", true);
            foreach (Feature item in featuresToCheck)
            {
                // Only add items if they are of the proper type
                T fi = fetcher.GetFeatureItem<T>(item);
                // Features that do not load as T are skipped. The FID check removes duplicates,
                // for example one found at both end points.
                if (fi != null && !result.Contains(fi.FID))
                {
                    result.Add(fi);
                }
            }

            return result;
        }
    }
}
