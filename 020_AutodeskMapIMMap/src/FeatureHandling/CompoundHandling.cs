using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.FeatureHandling
{
    /// <summary>
    /// Handler for CompoundCurve and CompoundSurface
    /// </summary>
    internal class CompoundHandling : AbstractFeatureHandling
    {
        /// <summary>
        /// Compound types support neither update nor digitizing here; both methods return null.
        /// </summary>
        public override Feature[] UpdateFeatures(long[] FIDs, FeatureClass fc, MapInterface mapInterface, int graphicsConnection)
        {
            return null;
        }

        public override Feature DigitizeFeatures(FeatureClass featureClass, MapInterface mapInterface, int graphicsConnection, string prompt, bool onlyOne)
        {
          return null;
        }

        /// <summary>
        /// Liefert bevorzugte Element-Art, basierter Behaelter
        /// </summary>
        /// <returns>Element-Art (inbes. auch Fehler- und NULL-Behaelter)</returns>
        public override MapLogic.Members GetDigitizeMember()
        {
            return MapLogic.Members.None;
        }
    }
}
