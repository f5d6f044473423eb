/*
 * Applies an edited line-string geometry to a feature of a line-string or collection class. It
 * removes adjacent duplicate vertices, validates within the class tolerance, and hands the
 * geometry to GeometryUpdater.UpdateGeometry, which writes it. Any other class type is refused
 * with false and no message.
 */
using System;

using Autodesk.Map;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    using System.Diagnostics.CodeAnalysis;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Map.Properties;

    /// <summary>
    /// Updates Feature with Geometry of type LineString
    /// Is used for FeatureClassTypes LineString and Collection only!
    /// </summary>
    internal class LineStringUpdater : GeometryUpdater, IFeatureUpdater
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool UpdateFeature(MessageDelegate message, MapInterface.EditorAction action)
        {
            var type = action.Feature.FeatureClass.Type;
            if (type != FeatureClassType.LineString && type != FeatureClassType.Collection)
            {
                return false;
            }

            var feature = action.Feature;
            var geometry = action.Geometry;
            // The cast assumes the factory only sends LineString here; a geometry
            // of another type throws.
            if (((LineString) geometry).RemoveDuplicateAdjacentVertices(feature.FeatureClass.Tolerance))
            {
                // Cleaning comes before validation, so the check sees the reduced geometry.
                message(Resources.DuplicateAdjacentVerticesRemovedNewLine);
            }

            if (geometry.ValidateGeometry(feature.FeatureClass.Tolerance) == false)
            {
                // The message names the class caption and the feature ID; nothing is written in
                // this case.
                message(
                    string.Format(
                        Resources.error_InvalidFeatureGeometry,
                        feature.FeatureClass.Caption,
                        feature.FID));
                return false;
            }

            return UpdateGeometry(feature, geometry);
        }

        }
    }
