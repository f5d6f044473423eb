using System;

namespace Autodesk.Map.IM.Utilities.App
{
    // The digitize and convert cores that UtilityFeatureClassExtensions.cs calls (Digitize with four arguments,
    // ConvertFeatures).
    public static partial class UtilityFeatureClassExtensions
    {
        /// <summary>
        /// Lets the user digitize geometry of this class in the map. Each digitized geometry is inserted as a utility
        /// feature (a location-based class inserts through its location feature class). Empty when the map is not connected.
        /// </summary>
        private static UtilityFeature[] Digitize(UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document, bool multiple, SuppressMode suppressMode)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (!document.Map.IsConnected(true))
            {
                return new UtilityFeature[0];
            }

            FeatureInserter inserter = new FeatureInserter(ufc, document, suppressMode);
            Autodesk.Map.IM.Data.FeatureClass locationFeatureClass = ufc.LocationFeatureClass;
            if (locationFeatureClass != null)
            {
                document.Map.DigitizeFeatures(locationFeatureClass, locationFeatureClass.Type, ufc.AttrFeatureClass.Caption, null, !multiple, null, inserter.InsertFromLocationGeometryFeature, null);
            }
            else
            {
                document.Map.DigitizeFeatures(ufc.GeomFeatureClass, ufc.GeometryType, ufc.AttrFeatureClass.Caption, null, !multiple, null, inserter.InsertFromGeometryFeature, null);
            }

            return inserter.InsertedUtilityFeatures;
        }

        /// <summary>
        /// Lets the user select existing features in the map and inserts a utility feature of this class with the
        /// geometry of each (only the first one unless multiple). Features without geometry are skipped.
        /// </summary>
        private static UtilityFeature[] ConvertFeatures(UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document, bool multiple)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (!document.Map.IsConnected(true))
            {
                return new UtilityFeature[0];
            }

            Autodesk.Map.IM.Map.PromptResults.MapPromptFeatureListResult result =
                document.Map.SelectFeatures(Properties.Resources.CreateNewFeatureFromGeometry, true);
            FeatureInserter inserter = new FeatureInserter(ufc, document, SuppressMode.None);
            if (result.Status != Autodesk.Map.IM.Map.PromptResults.MapPromptStatus.OK || result.FeatureList == null)
            {
                return inserter.InsertedUtilityFeatures;
            }

            foreach (Autodesk.Map.IM.Data.Feature source in result.FeatureList)
            {
                if (source.Geometry == null)
                {
                    continue;
                }

                Autodesk.Map.IM.Data.Feature geomFeature = ufc.GeomFeatureClass.CreateFeature();
                geomFeature.Geometry = source.Geometry;
                if (inserter.InsertFromGeometryFeature(ref geomFeature, false) && !multiple)
                {
                    break;
                }
            }

            return inserter.InsertedUtilityFeatures;
        }
    }
}
