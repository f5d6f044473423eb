/*
 * Aligned dimension whose help lines are stored with the suffixed type "HL_"; everything else
 * follows AlignedDimension.
 */
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Construct
{
    public class AlignedAbscissaOnly : AlignedDimension
    {
        public AlignedAbscissaOnly(FeatureClass dimFC)
          : base(dimFC)
        {

        }

        protected override string GetHelpLineType()
        {
            return "HL" + INVISIBLE_FEATURE_SUFFIX;
        }
    }
}
