/*
 * Holds one FeatureClassType value, fixed at construction and exposed read-only through Type.
 */
namespace Autodesk.Map.IM.Data.FeatureRules
{
    public class FeatureClassTypeDef
    {
        private FeatureClassType _type;

        public FeatureClassTypeDef(FeatureClassType type)
        {
            _type = type;
        }

        public FeatureClassType Type => _type;
    }
}
