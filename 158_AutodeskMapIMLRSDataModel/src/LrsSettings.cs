using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;
using Dependency = Autodesk.Map.IM.Settings.Dependency;

namespace Autodesk.Map.IM.LRS.DataModel
{
    /// <summary>
    /// LRS settings
    /// </summary>
    [SettingsThemaName(SETTINGS_THEMA)]
    public class LrsSettings:SaveRestoreSettings
    {
        /// <summary>
        /// Settings thema name.
        /// </summary>
        /// <remarks>It is used by the SettingsThemaNameAttribute</remarks>
        private const string SETTINGS_THEMA = "Autodesk.Map.IM.Lrs.DataModel.Options";

        /// <summary>
        /// These are the backing fields of the persisted [SettingsName] properties. The two
        /// Tolerance fields are caches used only by FunctionToRound.
        /// </summary>
        private AfterMeasureChangedBehavior afterMeasureChangedBehavior;
        private AfterDeleteAxisBehavior afterDeleteAxisBehavior;
        private AfterDeleteSegmentBehavior afterDeleteSegmentBehavior;
        private AssetPartInSegmentRangeBehavior assetPartInSegmentRangeBehavior;
        /// <summary>
        /// Null means no rounding tolerance is configured. FunctionToRound then uses the tolerance
        /// its caller passes.
        /// </summary>
        private double? measureRoundTolerance;
        private Tolerance defaultToleranceInstance;
        private Tolerance userTolerance;

        /// <summary>
        /// Constructor protected, to get an instance use the static <see cref="GetInstance"/> instead.
        /// </summary>
        /// <remarks>It's required by <see cref="SaveRestoreSettings.GetInstance{T}"/></remarks>
        /// <param name="settings"></param>
        protected LrsSettings(Database settings):base(settings)
        {
            // Both constructors start from the same defaults.
            SetDefaultSettings();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LrsSettings()
        {
            SetDefaultSettings();
        }

        /// <summary>
        /// Gets a new instance of <see cref="LrsSettings"/>
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="dependency"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        [NotNull]
        public static LrsSettings GetInstance(TBConnection connection, Dependency dependency)
        {
            // A null result is turned into an InvalidOperationException, so this method never
            // returns null.
            LrsSettings lrsSettings = GetInstance<LrsSettings>(connection, dependency);
            if (lrsSettings == null)
                throw new InvalidOperationException("LrsSettings not found");
            return lrsSettings;
        }

        /// <summary>
        /// Set the default settings
        /// </summary>
        private void SetDefaultSettings()
        {
            AfterMeasureChangedBehavior = AfterMeasureChangedBehavior.KeepFollowingMeasures;
            AfterDeleteAxisBehavior = AfterDeleteAxisBehavior.DeleteChildSegments;
            AfterDeleteSegmentBehavior = AfterDeleteSegmentBehavior.DetachChildAssets;
            AssetPartInSegmentRangeBehavior = AssetPartInSegmentRangeBehavior.DetachLineAsset;
            // With no measure tolerance, rounding falls back to the caller's tolerance. The
            // RoundValues extensions pass twice the feature class tolerance.
            measureRoundTolerance = null;
        }

        /// <summary>
        /// Behavior to follow after measure value changes
        /// </summary>
        [SettingsName]
        public AfterMeasureChangedBehavior AfterMeasureChangedBehavior
        {
            get { return afterMeasureChangedBehavior; }
            set { afterMeasureChangedBehavior = value; }
        }

        /// <summary>
        /// Behavior to follow after deleting an axis/route
        /// </summary>
        [SettingsName]
        public AfterDeleteAxisBehavior AfterDeleteAxisBehavior
        {
            get { return afterDeleteAxisBehavior; }
            set { afterDeleteAxisBehavior = value; }
        }

        /// <summary>
        /// Behavior to follow after deleting a segment/routegment
        /// </summary>
        [SettingsName]
        public AfterDeleteSegmentBehavior AfterDeleteSegmentBehavior
        {
            get { return afterDeleteSegmentBehavior; }
            set { afterDeleteSegmentBehavior = value; }
        }

        /// <summary>
        /// Behavior to follow while measure values for a linear asset are outside the segment bounds
        /// </summary>
        [SettingsName]
        public AssetPartInSegmentRangeBehavior AssetPartInSegmentRangeBehavior
        {
            get { return assetPartInSegmentRangeBehavior; }
            set { assetPartInSegmentRangeBehavior = value; }
        }

        /// <summary>
        /// Tolerance to round the Measure values.
        /// </summary>
        /// <remarks>If null, the tolerance defined in the FeatureClass/NetworkLayers will be used.<br/>
        /// Round to zero decimals ("5"), two decimals ("5.22"), etc. Use <see cref="Tolerance"/> values (0.1, 0.001...)</remarks>
        [SettingsName]
        public double? MeasureRoundTolerance
        {
            get { return measureRoundTolerance; }
            set { measureRoundTolerance = value; }
        }

        /// <summary>
        /// Get a function to round the Measure values of an asset.
        /// </summary>
        /// <remarks>Round to zero decimals ("5"), two decimals ("5.22"), etc.</remarks>
        /// <param name="defaultTolerance"></param>
        /// <returns></returns>
        public Func<double, double> FunctionToRound(double defaultTolerance)
        {
            // A configured MeasureRoundTolerance takes precedence, and defaultTolerance is then
            // ignored.
            if (!this.MeasureRoundTolerance.HasValue)
            {
                // Only the first default tolerance this instance sees is cached.
                if (defaultToleranceInstance == null)
                    defaultToleranceInstance = Tolerance.Create(defaultTolerance);

                // Any other default, such as one from another feature class, gets a new Tolerance
                // on every call. Callers that round many values should keep the returned function.
                if (defaultToleranceInstance.Value != defaultTolerance)
                {
                    Tolerance t = Tolerance.Create(defaultTolerance);
                    return t.Round;
                }
                else
                {
                    return defaultToleranceInstance.Round;
                }
            }
            else
            {
                // The user tolerance is built on first use and then kept. A later change of
                // MeasureRoundTolerance on this instance rebuilds it.
                if (userTolerance == null || userTolerance.Value != this.MeasureRoundTolerance.Value)
                    userTolerance = Tolerance.Create(this.MeasureRoundTolerance.Value);
                // The returned delegate is bound to the cached Tolerance, so every caller shares
                // the same instance.
                return userTolerance.Round;
            }
        }
    }
}
