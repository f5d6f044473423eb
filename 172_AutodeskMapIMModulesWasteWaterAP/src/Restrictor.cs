namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    using System;
    using System.Data.Common;
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Genuine;
    using Autodesk.Map.IM.Collections;
    using Autodesk.Map.IM.Utilities;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Modules.Common.API;
    using PlaneGeometry;
    using Exception;
    using Autodesk.Map.IM.Data.DataValidation;

    public partial class Restrictor
    {
        /// <summary>
        /// One logger is shared by all instances and is named after this type.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Restrictor));

        /// <summary>
        /// Determines whether the specified feature is valid (it has the correct class).
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns><c>true</c> if the specified feature is valid; otherwise, <c>false</c>.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature returns false instead of throwing, unlike IsValidFeatureClass, which
            // dereferences its argument.
            if (feature == null)
            {
                logger.Debug(@"argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Uses the same exact, case-sensitive class-name check as IsValidFeatureClass.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
