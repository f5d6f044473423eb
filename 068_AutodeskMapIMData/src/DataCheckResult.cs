/*
 * Holds one result of a data check, identifying the checked feature by its class and FID together
 * with a user string. The constructor that is called decides Type: Complete when a loaded Feature
 * is given, and Limited when only the FID and class are known.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public class DataCheckResult
    {
        public enum ResultType
        {
            Complete,
            Limited
        }

        public ResultType Type
        {
            get;
            private set;
        }

        public long FID
        {
            get;
            private set;
        }

        [NotNull]
        public FeatureClass FeatureClass
        {
            get;
            private set;
        }

        [CanBeNull]
        public Feature Feature
        {
            get;
            private set;
        }

        [NotNull]
        public string UserString
        {
            get;
            private set;
        }

        internal DataCheckResult([NotNull] Feature feature, [NotNull] string userString)
        {
            FID = feature.FID;
            FeatureClass = feature.FeatureClass;
            Feature = feature;
            UserString = userString;
            Type = ResultType.Complete;
        }

        internal DataCheckResult(long fid, [NotNull]FeatureClass featureClass, [NotNull] string userString)
        {
            FID = fid;
            FeatureClass = featureClass;
            UserString = userString;
            // Feature is left unset here, so it is null for every Limited result.
            Type = ResultType.Limited;
        }
    }
}
