/*
 * Applies an edited multi-line-string geometry to a feature of a collection class: each part is
 * cleaned and the whole is then written through GeometryUpdater.UpdateGeometry. A wrong class type
 * or geometry type shows a message box through the Application given at construction, which is why
 * that instance is required.
 */
using JetBrains.Annotations;
using System;

using Autodesk.Map;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    using System.Diagnostics.CodeAnalysis;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Map.Properties;

    /// <summary>
    /// Updates Feature with abstract Geometry MultiLineString
    /// Is used for FeatureClassType Collection only!
    /// </summary>
    internal class MultiLineStringUpdater : GeometryUpdater, IFeatureUpdater
    {
        private readonly Application application;

        public MultiLineStringUpdater([NotNull] Application application)
        {
            if(application == null)
            {
                throw new ArgumentNullException("application");
            }

            this.application = application;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool UpdateFeature(MessageDelegate message, MapInterface.EditorAction action)
        {
            FeatureClassType type = action.Feature.FeatureClass.Type;
            if (type != FeatureClassType.Collection || !(action.Geometry is MultiLineString))
            {
                // The message box and the false result cover both refusal cases alike.
                application.MessageBox(Resources.msgMultilineOnlyInCollectionFC);
                return false;
            }               

            var feature = action.Feature;               
            var geometry = (MultiLineString)action.Geometry;
            // Each part is cleaned in place and may write its own notice, so three affected parts
            // produce three messages.
            foreach (LineString part in geometry)
            {
                if (part.RemoveDuplicateAdjacentVertices(feature.FeatureClass.Tolerance))
                {
                    message(Resources.DuplicateAdjacentVerticesRemovedNewLine);
                }
            }               
            // The validity check in UpdateGeometry only covers Polygon, so the cleaned multi-line
            // string is assigned and written with no further geometry check.
            return UpdateGeometry(feature, geometry);
        }
    }
}
