using System;
using Autodesk.Map;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    /// <summary>
    /// Updates Feature with Geometry of type Point
    /// Is used for FeatureClassTypes Basic, Point, Label and Collection only!
    /// </summary>
    internal class PointUpdater : GeometryUpdater, IFeatureUpdater
    {
        public bool UpdateFeature(MessageDelegate message, MapInterface.EditorAction action)
        {
            var type = action.Feature.FeatureClass.Type;
            if (type != FeatureClassType.Basic && 
                type != FeatureClassType.Point && 
                type != FeatureClassType.Label &&
                type != FeatureClassType.Collection)
            {
                return false;
            }

            var feature = action.Feature;
            var geometry = action.Geometry;
            var updateFeatureAttributes = false;

            Attributes attrs = feature.Attributes;
            // Orientation is written only when the class has this attribute; the action value is
            // in degrees and gets converted.
            if (attrs.Contains("ORIENTATION"))
            {
                var orientAtt = attrs.Get("ORIENTATION");
                // Converts from degrees with a zero reference into the connection's angular unit
                // with a reference of pi over two.
                double _orientation = Conversion.BetweenAzimuths(action.Orientation, MeasuringUnit.DegreeCounterClockwise, 0, feature.FeatureClass.Connection.GetUnit(MeasuringUnitType.Angle), Math.PI/2);
                
                //Check if feature attribute ORIENTATION needs an update
                if (orientAtt.IsDBNull == true || Conversion.AreInTolerance(orientAtt.ValueDouble, _orientation, feature.FeatureClass.Tolerance, feature.FeatureClass.Connection.GetUnit(MeasuringUnitType.Angle)) == false)
                {
                    // Written only when the stored value is null or lies outside the class
                    // tolerance, so small differences do not force a save.
                    orientAtt.Value = _orientation;
                    updateFeatureAttributes = true;
                }
            }

            // The label text is compared as a plain string, so any difference, including case,
            // triggers an update.
            if (attrs.Contains("LABEL_TEXT"))
            {
                var labelAtt = attrs.Get("LABEL_TEXT");

                //Check if feature attribute LABEL_TEXT needs an update
                if (labelAtt.ValueString != action.LabelText)
                {
                    labelAtt.Value = action.LabelText;
                    updateFeatureAttributes = true;
                }
            }
                   
            // Killed points should be revived when splitting attached line features
            bool shouldUpdateGeometry = false;
            // Saved again even with unchanged geometry when label children exist, so those points
            // are written back as well.
            if (!feature.Geometry.Equals(geometry) || feature.LabelChildFeatures.Count > 0)
            {
                shouldUpdateGeometry = UpdateGeometry(feature, geometry);
            }

            //Update Feature only if the geometry could not be updated since geometry update also does that but validates more...
            if (updateFeatureAttributes && !shouldUpdateGeometry)
            {
                return feature.FeatureClass.UpdateFeature(ref feature, false, false, true);
            }
            else
            {
                return shouldUpdateGeometry;
            }
        }       
    }
}
