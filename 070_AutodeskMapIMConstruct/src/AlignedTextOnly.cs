/*
 * Aligned dimension that inserts no help lines, forces any picked offset point to zero offset, and
 * tags its abscissa with the suffixed type "AL_".
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Construct
{
    public class AlignedTextOnly : AlignedDimension
    {
        public AlignedTextOnly(FeatureClass dimFC)
          : base(dimFC)
        {

        }

        protected override void CalculateHelpLines()
        {
            helpLineStart = null;
            helpLineEnd = null;
        }

        /// <summary>
        /// Only the picked-point path is zeroed; a scalar offset set in Preparation still applies.
        /// </summary>
        protected override void CalculateOffset(Point offsetPoint)
        {
            offset = 0;
        }

        protected override string GetAbscissaLineType()
        {
            return "AL" + INVISIBLE_FEATURE_SUFFIX;
        }
    }
}
