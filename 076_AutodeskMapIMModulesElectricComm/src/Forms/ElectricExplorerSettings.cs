using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using FeatureContainers = Autodesk.Map.IM.Forms.UserControls.FeatureContainer;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Represents the settings of the ElectricExplorer control
    /// </summary>
	public class ElectricExplorerSettings : SaveRestoreControlState
    {
        /// <summary>
        /// Null when built from a connection alone; Apply and LoadState then cannot be used, and
        /// Save skips the profile step.
        /// </summary>
        private IElectricExplorer electricExplorer;
        private string selectedProfileName;
        /// <summary>
        /// Field initializers are the defaults LoadSettings passes as fallbacks, so a key missing
        /// from the settings database keeps these values.
        /// </summary>
        private bool autoHighlight = true;
        private bool autoZoom = true;

        private bool showFormAfterCreateNew = false;
        /// <summary>
        /// Gets or sets whether the feature form is shown after the creation of a new feature
        /// </summary>
        public bool ShowFormAfterCreateNew
        {
            get { return showFormAfterCreateNew; }
            set { showFormAfterCreateNew = value; }
        }

        /// <summary>
        /// Becomes the container history size in Apply, cast to int there.
        /// </summary>
        private long numberPerContainer = 5;
        /// <summary>
        /// In milliseconds; read and saved, but not applied to the explorer by this class.
        /// </summary>
        private long pauseBetweenSnappingPoints = 400;
        
        private bool createCSAutomatically = true;
        private bool autoMirrorCrossSection = true;
        private double defaultCSScaleFactor = 1;




        #region Ctors

        /// <summary>
        /// Private so that instances come only from the static helpers, which pick whether an
        /// explorer is attached.
        /// </summary>
        private ElectricExplorerSettings(Settings.Database settings, IElectricExplorer electricExplorer)
            : base(settings, null)
        {
            this.electricExplorer = electricExplorer;
        }

        private ElectricExplorerSettings(Settings.Database settings)
            : this(settings, null)
        { }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the current instance of the ElectricExplorer
        /// </summary>
        public IElectricExplorer ElectricExplorer
        {
            get { return electricExplorer; }
        }

        /// <summary>
        /// Gets or sets the name of the current selected 
        /// FeatureContainerProfile to show
        /// </summary>
        public string SelectedProfileName
        {
            get { return selectedProfileName; }
            set { selectedProfileName = value; }
        }

        /// <summary>
        /// Gets or sets whether the features should be automatically highlighted
        /// when being selected in the explorer
        /// </summary>
        public bool AutoHighlight
        {
            get { return autoHighlight; }
            set { autoHighlight = value; }
        }

        /// <summary>
        /// Gets or sets whether the view should automatically zoom to selected features
        /// </summary>
        public bool AutoZoom
        {
            get { return autoZoom; }
            set { autoZoom = value; }
        }

        /// <summary>
        /// Gets or sets the number of visible features in the containers
        /// </summary>
        public long NumberPerContainer
        {
            get { return numberPerContainer; }
            set { numberPerContainer = value; }
        }

        /// <summary>
        /// Gets or sets the milliseconds between the snapping of two points
        /// </summary>
        public long PauseBetweenSnappingPoints
        {
            get { return pauseBetweenSnappingPoints; }
            set { pauseBetweenSnappingPoints = value; }
        }
        
        /// <summary>
        /// Gets or sets whether cross sections are automatically created
        /// </summary>
        public bool AutoCreateCrossSection
        {
            get { return createCSAutomatically; }
            set { createCSAutomatically = value; }
        }
        
        /// <summary>
        /// Gets or sets whether the cross section is automatically mirrored
        /// </summary>
        public bool AutoMirrorCrossSection
        {
            get { return autoMirrorCrossSection; }
            set { autoMirrorCrossSection = value; }
        }

        /// <summary>
        /// Gets or sets the default cross section scale factor
        /// </summary>
        public double DefaultCSScaleFactor
        {
            get { return defaultCSScaleFactor; }
            set { defaultCSScaleFactor = value; }
        }

        private bool _insertDefaultCsOnRightSide = true;

        public bool InsertDefaultCsOnRightSide
        {
            get { return _insertDefaultCsOnRightSide; }
            set { _insertDefaultCsOnRightSide = value; }
        }
        private bool _considerSegmentWhenInsertingCrossSection = true;

        public bool ConsiderSegmentWhenInsertingCrossSection
        {
            get { return _considerSegmentWhenInsertingCrossSection; }
            set { _considerSegmentWhenInsertingCrossSection = value; }
        }

        private bool defaultConfirmNeededShorterSegment = true;
        public bool AutoCreateCrossSectionConfirmNeeded
        {
            get { return defaultConfirmNeededShorterSegment; }
            set { defaultConfirmNeededShorterSegment = value; }
        }

        private double defaultAutoSegmentCreateLength = 1;
        public double AutoCreateCrossSectionThreshold
        {
            get { return defaultAutoSegmentCreateLength; }
            set { defaultAutoSegmentCreateLength = value; }
        }
        private double defaultCrossSectionOffset = 1;
        public double CrossSectionOffset
        {
            get { return defaultCrossSectionOffset; }
            set { defaultCrossSectionOffset = value; }
        }

        /// <summary>
        /// Must stay a defined enum member; the setter below rejects anything else.
        /// </summary>
        private PositionNumberTextOption defaultPositionNumberTextOption = PositionNumberTextOption.PositionOrder;

        /// <summary>
        /// Gets or sets the text option of the position numbers
        /// </summary>
        public PositionNumberTextOption PositionNumberText
        {
            get { return defaultPositionNumberTextOption; }
            set 
            {
                // The guard also applies when LoadSettings casts a stored integer, so a bad stored
                // value such as 0 throws there instead of being kept.
                if (!Enum.IsDefined(typeof(PositionNumberTextOption), value))
                {
                    throw new ArgumentOutOfRangeException("value", "Assigned value is not an valid PositionNumberTextOption object");
                }
                defaultPositionNumberTextOption = value; 
            }
        }

        #endregion

        #region Public static methods

        /// <summary>
        /// Applies the current settings to the given control
        /// </summary>
        /// <param name="electricExplorer">The electric explorer</param>
        /// <param name="settings">The settings to read from</param>
        /// <param name="dependency">The dependency</param>
        public static void ApplySettings(IElectricExplorer electricExplorer, Settings.Database settings, Settings.Dependency dependency)
        {
            // A fresh instance, not the shared one from GetInstance, so values loaded here are not
            // cached on the connection.
            ElectricExplorerSettings ss = new ElectricExplorerSettings(settings, electricExplorer);
            ss.ApplySettings(dependency);
        }

        /// <summary>
        /// Copies the state of the explorer into the settings
        /// </summary>
        /// <param name="electricExplorer">The electric explorer</param>
        /// <param name="settings">The settings to save to</param>
        /// <param name="dependency">The dependency</param>
        public static void SaveStateToSettings(IElectricExplorer electricExplorer, Settings.Database settings, Settings.Dependency dependency)
        {
            // Uses the cached per-connection instance, tied to this explorer, so the settings passed
            // in are ignored; the instance keeps the database it was built with.
            ElectricExplorerSettings ss = GetInstance(electricExplorer);
            ss.SaveState(dependency);
        }

        #endregion

        #region SaveRestoreControlState implementation

        /// <summary>
        /// Indicates that a value of is changed, without
        /// setting it first.
        /// </summary>
        /// <param name="name">The name of the value that is changed</param>
        public override void OnKeyChanged(string name)
        {}

        /// <summary>
        /// Applies the current state the explorer
        /// </summary>
        public override void Apply()
        {
            // Needs a non-null ElectricExplorer; on an instance made from a connection alone this
            // throws.
            ElectricExplorer.AutoZoom = this.AutoZoom;
            ElectricExplorer.AutoHighlight = this.AutoHighlight;

            // Update number per container
            foreach (FeatureContainers.IFeatureContainer fc in ElectricExplorer.Containers.Values)
            {
                // Narrowing cast: a stored value above int.MaxValue wraps and does not saturate.
                fc.HistoryMaxCount = (int)this.NumberPerContainer;
            }

            // Show the profile
            ElectricExplorer.CurrentProfileName = this.SelectedProfileName;
        }

        /// <summary>
        /// Loads the settings and applies them to the explorer
        /// </summary>
        /// <param name="dependency">The dependency</param>
        public override void ApplySettings(Settings.Dependency dependency)
        {
            // Load before Apply, or Apply pushes the field defaults instead of the stored values.
            this.LoadSettings(dependency);
            Apply();
        }

        /// <summary>
        /// Loads all settings
        /// </summary>
        /// <param name="dependency">The dependency</param>
        /// <returns>True if loaded successfull</returns>
        public override bool LoadSettings(Settings.Dependency dependency)
        {
            // Load values
            AutoHighlight = Settings.ReadBoolean("ElectricExplorer", "Auto_Highlight", dependency, AutoHighlight);
            // Each read falls back to the current property value, so a missing key leaves the
            // earlier value unchanged.
            AutoZoom = Settings.ReadBoolean("ElectricExplorer", "Auto_Zoom", dependency, AutoZoom);
            ShowFormAfterCreateNew = Settings.ReadBoolean("ElectricExplorer", "Show_Form", dependency, ShowFormAfterCreateNew);
            NumberPerContainer = Settings.ReadInt64("ElectricExplorer", "Last_Used_Features", dependency, NumberPerContainer);
            PauseBetweenSnappingPoints = Settings.ReadInt64("ElectricExplorer", "Pause_Between_Snappoints", dependency, PauseBetweenSnappingPoints);
            SelectedProfileName = Settings.ReadString("ElectricExplorer", "Selected_Profile_Name", dependency, SelectedProfileName);
            AutoCreateCrossSection = Settings.ReadBoolean("ElectricExplorer", "Auto_Create_CrossSection", dependency, AutoCreateCrossSection);
            AutoMirrorCrossSection = Settings.ReadBoolean("ElectricExplorer", "Auto_Mirror_CrossSection", dependency, AutoMirrorCrossSection);
            DefaultCSScaleFactor = Settings.ReadDouble("ElectricExplorer", "Default_Scale_Factor", dependency, DefaultCSScaleFactor);
            AutoCreateCrossSectionConfirmNeeded = Settings.ReadBoolean("ElectricExplorer", "Auto_Create_Confirm", dependency, AutoCreateCrossSectionConfirmNeeded);
            AutoCreateCrossSectionThreshold = Settings.ReadDouble("ElectricExplorer", "Auto_Create_Confirm_Threshold", dependency, AutoCreateCrossSectionThreshold);
            CrossSectionOffset = Settings.ReadDouble("ElectricExplorer", "CrossSection_Offset", dependency, CrossSectionOffset);
            // Stored as int; the cast goes through the validating setter, so an undefined number
            // throws ArgumentOutOfRangeException.
            PositionNumberText = (PositionNumberTextOption)Settings.ReadInt32("ElectricExplorer", "Position_Number_Text_Option", dependency, (int)PositionNumberText);
            // Always true; read failures are not reported here.
            return true;
        }

        /// <summary>
        /// Loads the current state
        /// </summary>
        public override void LoadState()
        {
            // Only these three values come back from the explorer; the rest keep what was loaded
            // or set.
            AutoHighlight = ElectricExplorer.AutoHighlight;
            AutoZoom = ElectricExplorer.AutoZoom;
            SelectedProfileName = ElectricExplorer.CurrentProfileName;
        }


        /// <summary>
        /// Copies all settings into the settings
        /// and save the changed settings
        /// </summary>
        /// <param name="dependency">The current dependency</param>
        public override void Save(Settings.Dependency dependency)
        {
            // Every key here must match the section and key read in LoadSettings, or a saved value
            // will never be read back.
            Settings.Write("ElectricExplorer", "Auto_Highlight", dependency, AutoHighlight);
            Settings.Write("ElectricExplorer", "Auto_Zoom", dependency, AutoZoom);
            Settings.Write("ElectricExplorer", "Show_Form", dependency, ShowFormAfterCreateNew);
            Settings.Write("ElectricExplorer", "Last_Used_Features", dependency, NumberPerContainer);
            Settings.Write("ElectricExplorer", "Pause_Between_Snappoints", dependency, PauseBetweenSnappingPoints);
            Settings.Write("ElectricExplorer", "Selected_Profile_Name", dependency, SelectedProfileName);
            Settings.Write("ElectricExplorer", "Auto_Create_CrossSection", dependency, AutoCreateCrossSection);
            Settings.Write("ElectricExplorer", "Auto_Mirror_CrossSection", dependency, AutoMirrorCrossSection);
            Settings.Write("ElectricExplorer", "Default_Scale_Factor", dependency, DefaultCSScaleFactor);
            Settings.Write("ElectricExplorer", "Auto_Create_Confirm", dependency, AutoCreateCrossSectionConfirmNeeded);
            Settings.Write("ElectricExplorer", "Auto_Create_Confirm_Threshold", dependency, AutoCreateCrossSectionThreshold);
            Settings.Write("ElectricExplorer", "CrossSection_Offset", dependency, CrossSectionOffset);
            Settings.Write("ElectricExplorer", "Position_Number_Text_Option", dependency, (int)PositionNumberText);


            // The profile must exist on the connection; without this check, saving an unknown or
            // empty name is left to SaveStateToProfile.
            if (ElectricExplorer != null && ! string.IsNullOrEmpty( ElectricExplorer.CurrentProfileName) &&
                ElectricExplorer.Document.Connection.FeatureContainerBase.Profiles.Contains(ElectricExplorer.CurrentProfileName))
            {
                // Save the state to the current profile
                List<FeatureContainers.IFeatureContainer> containers = new List<FeatureContainers.IFeatureContainer>(ElectricExplorer.Containers.Count);
                // Copied into a list because SaveStateToProfile takes a list, not the dictionary's
                // value collection.
                foreach (FeatureContainers.IFeatureContainer fc in ElectricExplorer.Containers.Values)
                {
                    containers.Add(fc);
                }
                // Save to profile
                FeatureContainers.FeatureContainersProfile.SaveStateToProfile(ElectricExplorer.CurrentProfileName, ElectricExplorer.Document, containers);
            }
        }

        /// <summary>
        /// Saves the state to the setting object
        /// </summary>
        /// <param name="dependency">The dependency of the settings</param>
        public override void SaveState(Settings.Dependency dependency)
        {
            // Without an explorer there is no state to read, so nothing is written, not even the
            // plain settings.
            if (ElectricExplorer != null)
            {
                // Load the Current state
                LoadState();

                // Save the state
                Save( dependency);
            }
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Gets an instance of the ExplorerSetting-Class for the given explorer
        /// </summary>
        /// <param name="electricExplorer">the electric explorer</param>
        /// <returns>ExplorerSetting-Class</returns>
        public static ElectricExplorerSettings GetInstance(IElectricExplorer electricExplorer)
        {
            // Cached per connection through a user tag, so explorers that share a connection share
            // one instance.
            TBConnection c = electricExplorer.Document.Connection;

            UserTagKey key = new UserTagKey(typeof(ElectricExplorerSettings));
            ElectricExplorerSettings es;
            if (!c.UserTags.TryGetValue<ElectricExplorerSettings>(key, out es))
            {
                // Shared by the explorers on the connection; below it is tied to the one asking.
                es = new ElectricExplorerSettings(electricExplorer.Document.Settings, electricExplorer);
                // Loaded at user level once, when the instance is created; later calls do not
                // reload.
                es.LoadSettings(Autodesk.Map.IM.Settings.Dependency.CurrentUser);

                c.UserTags.Add(key, es, true);
            }
            es.electricExplorer = electricExplorer;
            return es;
        }

        /// <summary>
        /// Gets an instance of the <see cref="ElectricExplorerSettings"/> class
        /// for the specified connection
        /// </summary>
        /// <param name="connection">The tb connection</param>
        /// <returns>The explorer settings class</returns>
        internal static ElectricExplorerSettings GetInstance(TBConnection connection)
        {
            UserTagKey key = new UserTagKey(typeof(ElectricExplorerSettings));
            ElectricExplorerSettings es;
            if (!connection.UserTags.TryGetValue<ElectricExplorerSettings>(key, out es))
            {
                // No explorer is attached, so the instance only suits reading and saving values.
                es = new ElectricExplorerSettings(connection.GetSettings());
                es.LoadSettings(Autodesk.Map.IM.Settings.Dependency.CurrentUser);

                connection.UserTags.Add(key, es, true);
            }
            return es;
        }

        #endregion

        /// <summary>
        /// The options for the text of the position numbers
        /// </summary>
        public enum PositionNumberTextOption
        {
            /// <summary>
            /// A simple sequence number
            /// </summary>
            SimpleSequenceNumber = 1,

            /// <summary>
            /// The order of the positions
            /// </summary>
            PositionOrder = 2,

            /// <summary>
            /// No text
            /// </summary>
            None = 3,
        }
    }
}
