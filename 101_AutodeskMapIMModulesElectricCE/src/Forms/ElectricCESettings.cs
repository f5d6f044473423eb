/*
 * Holds the CE module's persisted options, on top of the common electric settings: how
 * multi-conductor lines are drawn and labelled, and which display model structure-internal views
 * use. Each property marked [SettingsName] is a plain get/set over a private field, and the field
 * initializer supplies the value a fresh object starts with. GetInstance obtains the object
 * through SaveRestoreSettings for a connection and dependency scope. Callers then call Save or
 * LoadSettings with a scope, as the fly-ins and option page in this document do.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.ElectricCE.Forms
{
    /// <summary>
    /// The theme name given to the attribute comes from the private SETTINGS_THEMA constant below,
    /// so both must stay in step.
    /// </summary>
    [SettingsThemaName(SETTINGS_THEMA)]
    public class ElectricCESettings : ElectricSettings
    {
        #region Settings

        private const string SETTINGS_THEMA = "Autodesk.Map.IM.Modules.ElectricCE";

        #region MultiConductor

        /// <summary>
        /// Starts with the Offset layout for multi-conductor start and end decoration.
        /// </summary>
        private MultilineStartEndLayout multiConductorDecorationType = MultilineStartEndLayout.Offset;

        [SettingsName]
        public MultilineStartEndLayout MultiConductorDecorationType
        {
            get { return multiConductorDecorationType; }
            set { multiConductorDecorationType = value; }
        }

        private bool multiConductorApplyStyleOnlyOnStructureFeature = true;

        [SettingsName]
        public bool MultiConductorApplyStyleOnlyOnStructureFeature
        {
            get { return multiConductorApplyStyleOnlyOnStructureFeature; }
            set { multiConductorApplyStyleOnlyOnStructureFeature = value; }
        }

        /// <summary>
        /// Starts at -1, the only negative default among the double offsets here.
        /// </summary>
        private double multiConductorDefaultDecorationRadiusOffset = -1;

        [SettingsName]
        public double MultiConductorDefaultDecorationRadiusOffset
        {
            get { return multiConductorDefaultDecorationRadiusOffset; }
            set { multiConductorDefaultDecorationRadiusOffset = value; }
        }

        private double multiConductorOffset = 1.0;

        [SettingsName]
        public double MultiConductorOffset
        {
            get { return multiConductorOffset; }
            set { multiConductorOffset = value; }
        }

        /// <summary>
        /// Starts at two conductors.
        /// </summary>
        private int multiConductorLastNumberOfConductors = 2;

        [SettingsName]
        public int MultiConductorLastNumberOfConductors
        {
            get { return multiConductorLastNumberOfConductors; }
            set { multiConductorLastNumberOfConductors = value; }
        }

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value,
        /// default(MultilineDistribution).
        /// </summary>
        private Schematics.Core.WorkflowSteps.Layouting.MultilineDistribution multiConductorLastDistribution;

        [SettingsName]
        public Schematics.Core.WorkflowSteps.Layouting.MultilineDistribution MultiConductorLastDistribution
        {
            get { return multiConductorLastDistribution; }
            set { multiConductorLastDistribution = value; }
        }

        /// <summary>
        /// Starts at 0.5, half the default MultiConductorOffset of 1.0.
        /// </summary>
        private double multiConductorOffsetConductorToDuct = 0.5;

        [SettingsName]
        public double MultiConductorOffsetConductorToDuct
        {
            get { return multiConductorOffsetConductorToDuct; }
            set { multiConductorOffsetConductorToDuct = value; }
        }

        private double multiConductorOffsetBetweenLabels = 1.0;

        [SettingsName]
        public double MultiConductorOffsetBetweenLabels
        {
            get { return multiConductorOffsetBetweenLabels; }
            set { multiConductorOffsetBetweenLabels = value; }
        }

        /// <summary>
        /// A long identifier that starts at -1.
        /// </summary>
        private long multiConductorLabelDefinition = -1;

        [SettingsName]
        public long MultiConductorLabelDefinition
        {
            get { return multiConductorLabelDefinition; }
            set { multiConductorLabelDefinition = value; }
        }

        #endregion

        #region StructureInternal
        private bool structureInternalUseCurrentDisplayModel = false;

        [SettingsName]
        public bool StructureInternalUseCurrentDisplayModel
        {
            get { return structureInternalUseCurrentDisplayModel; }
            set { structureInternalUseCurrentDisplayModel = value; }
        }

        /// <summary>
        /// Starts as an empty string, so a fresh object never returns null here.
        /// </summary>
        private string structureInternalOutDisplayModel = "";

        [SettingsName]
        public string StructureInternalOutDisplayModel
        {
            get { return structureInternalOutDisplayModel; }
            set { structureInternalOutDisplayModel = value; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Passes the Database straight to the base class; no field here depends on it.
        /// </summary>
        protected ElectricCESettings(Database settings) : base(settings) { }

        /// <summary>
        /// Leaves every field at its initializer value.
        /// </summary>
        public ElectricCESettings()
        {
        }

        /// <summary>
        /// Delegates to the generic SaveRestoreSettings.GetInstance for this type. The desktop
        /// fly-in and option page pass Dependency.AllUsers, while the web fly-in passes
        /// Dependency.Document.
        /// </summary>
        public static ElectricCESettings GetInstance(TBConnection connection, Dependency dependency)
        {
            return SaveRestoreSettings.GetInstance<ElectricCESettings>(connection, dependency);
        }
    }
}
