using OSGeo.MisaLor;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// The feature service of a program that runs without a map server or map host: feature
    /// sources are reached over their FDO connections and the standalone commands edit them.
    /// </summary>
    public class StandaloneFeatureService : AbstractFeatureService
    {
        protected override FeatureServiceType FeatureServiceType
        {
            get { return FeatureServiceType.Standalone; }
        }

        public override MgResourceService ResourceService
        {
            get { return null; }
        }

        public override MgFeatureService FeatureService
        {
            get { return null; }
        }

        public override string FeatureResourceIdPrefix
        {
            get { return "Library://"; }
        }

        public override bool NeedsNewXml
        {
            get { return false; }
        }

        public override bool UseFdoConnection
        {
            get { return true; }
        }

        public override bool IsNestedTransaction(MgTransaction transaction)
        {
            return false;
        }

        public override MgResourceIdentifier GetTranslatedFeatureSourceIdentifer(string featureSourceResourceIdentifier)
        {
            return new MgResourceIdentifier(featureSourceResourceIdentifier);
        }
    }
}
