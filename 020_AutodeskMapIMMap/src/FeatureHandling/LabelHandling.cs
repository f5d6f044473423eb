/*
 * Handles label classes, which cannot be digitized here: a request only reports that the class
 * type is unsupported and yields no feature.
 */
namespace Autodesk.Map.IM.Map.FeatureHandling
{
    using Autodesk.Map.IM.Data;
    
    /// <summary>
    /// Handler for FeatureClassType.Label
    /// </summary>
    internal class LabelHandling : SimpleFeatureHandling
    {
        public override Feature DigitizeFeatures(FeatureClass featureClass, MapInterface mapInterface, int graphicsConnection, string prompt, bool onlyOne)
        {
            if (featureClass == null)
            {
                return null;
            }
            
            // The class type's name fills the placeholder of the resource message.
            string message = string.Format(Properties.Resources.DigitizingOfGeometryTypeNotSupported, featureClass.Type.ToString());

            // The message is written only when the map interface reports WriteMessage as
            // implemented; either way the method returns null.
            if (mapInterface.IsImplemented(MapInterface.ImplementedMask.WriteMessage))
            {
                mapInterface.WriteMessage("\n" + message + "\n");
            }            
            
            return null;

        }

        /// <summary>
        /// Liefert bevorzugte Element-Art, basierter Behaelter
        /// </summary>
        /// <returns>Element-Art (inbes. auch Fehler- und NULL-Behaelter)</returns>
        public override MapLogic.Members GetDigitizeMember()
        {
            return MapLogic.Members.DigitizePoint;
        }
    }    
}
