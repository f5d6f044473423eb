/*
 * Three extension methods on a document that act on a collection of utility features: open the
 * generic dialog for them, highlight them, or zoom the map to them. Each throws
 * ArgumentNullException for a null document or collection and returns quietly on an empty one.
 * Highlighting and zooming also return quietly when the map reports that operation as not valid.
 * Both work on each feature's geometry feature and leave out features that have none.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Utilities.App
{
    // The document-side helpers of UtilityFeatureClassExtensions (moved here from UtilityFeatureClassExtensions.cs,
    // whose digitizing half is written against another version and stays out): the feature explorer opens, highlights
    // and zooms to utility features through them.
    public static partial class UtilityFeatureClassExtensions
    {
        public static void OpenGenericDialog(this Autodesk.Map.IM.Forms.Document aDocument, ICollection<UtilityFeature> utilityFeatures)
        {
            if (aDocument == null)
            {
                throw new ArgumentNullException("aDocument");
            }

            if (utilityFeatures == null)
            {
                throw new ArgumentNullException("utilityFeatures");
            }

            // The empty check comes before the helper call, so an empty collection never reaches
            // Helper.OpenGenericDialog.
            if (utilityFeatures.Count == 0)
            {
                return;
            }

            Helper.OpenGenericDialog(aDocument, utilityFeatures);
        }

        public static void HighlightFeatures(this Autodesk.Map.IM.Forms.Document aDocument, ICollection<UtilityFeature> utilityFeatures, bool zoomTo)
        {
            if (aDocument == null)
            {
                throw new ArgumentNullException("aDocument");
            }

            if (utilityFeatures == null)
            {
                throw new ArgumentNullException("utilityFeatures");
            }

            if (utilityFeatures.Count == 0)
            {
                return;
            }

            // No message is shown when the map cannot highlight; the call does nothing.
            if (!aDocument.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.HighlightFeatures))
            {
                return;
            }

            Autodesk.Map.IM.Data.FeatureList features = new Autodesk.Map.IM.Data.FeatureList();

            // A utility feature whose GeomFeature is null is dropped here. If every one is
            // dropped, the map still receives the call, with an empty list.
            foreach (UtilityFeature utilityFeature in utilityFeatures)
            {
                if (utilityFeature.GeomFeature != null)
                {
                    features.Add(utilityFeature.GeomFeature);
                }
            }

            // zoomTo is passed on to the map unchanged.
            aDocument.Map.HighlightFeatures(features, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, zoomTo);
        }

        public static void ZoomToFeatures(this Autodesk.Map.IM.Forms.Document aDocument, ICollection<UtilityFeature> utilityFeatures)
        {
            if (aDocument == null)
            {
                throw new ArgumentNullException("aDocument");
            }

            if (utilityFeatures == null)
            {
                throw new ArgumentNullException("utilityFeatures");
            }

            if (utilityFeatures.Count == 0)
            {
                return;
            }

            if (!aDocument.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.ZoomGoTo))
            {
                return;
            }

            // Features without geometry are skipped. If none had geometry, the bounds stay empty
            // (not valid) and no zoom happens.
            Autodesk.Map.IM.Graphic.BoundingCube bounds = new Autodesk.Map.IM.Graphic.BoundingCube();
            foreach (UtilityFeature utilityFeature in utilityFeatures)
            {
                if (utilityFeature.GeomFeature != null && utilityFeature.GeomFeature.Geometry != null)
                {
                    bounds.UpdateBounds(utilityFeature.GeomFeature.Geometry.Bounds);
                }
            }

            if (bounds.IsValid2D)
            {
                // Only the 2D extent is used, and Z is ignored. Example: bounds (0,0)-(10,5) and
                // (20,-3)-(25,2) merge to corners (0,-3) and (25,5).
                aDocument.Map.ZoomGoTo(new Autodesk.Map.IM.Graphic.Point(bounds.MinX, bounds.MinY), new Autodesk.Map.IM.Graphic.Point(bounds.MaxX, bounds.MaxY));
            }
        }
    }
}
