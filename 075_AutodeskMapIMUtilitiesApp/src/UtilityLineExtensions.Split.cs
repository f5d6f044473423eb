using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Utilities.App
{
    // The split of a utility line at a point, which the split commands of the utility document plug-in and the
    // workflows' non-split-point builder (084) call; the rest of UtilityLineExtensions is in ExtensionHelper.cs.
    public static partial class UtilityLineExtensions
    {
        /// <summary>
        /// Splits the line's geometry at the given point into two new lines. A soft split leaves both new lines on
        /// the line's attribute feature; a hard split gives the second line a copy of the attribute feature of its own.
        /// </summary>
        /// <returns><c>false</c> when the geometry or the new attribute feature could not be stored; the out lines
        /// are then null.</returns>
        public static bool Split([JetBrains.Annotations.NotNull] this UtilityLine lineToSplit, [JetBrains.Annotations.NotNull] Autodesk.Map.IM.Forms.Document document, [JetBrains.Annotations.NotNull] Autodesk.Map.IM.Graphic.Point splitPoint, out UtilityLine firstLine, out UtilityLine secondLine, bool hardSplit)
        {
            if (lineToSplit == null) throw new ArgumentNullException("lineToSplit");
            if (document == null) throw new ArgumentNullException("document");
            if (splitPoint == null) throw new ArgumentNullException("splitPoint");

            firstLine = null;
            secondLine = null;

            UtilityFeatureClass ufc = lineToSplit.UtilityFeatureClass;
            Feature firstGeom, secondGeom;
            if (!ufc.GeomFeatureClass.SplitFeature(lineToSplit.GeomFeature, splitPoint, out firstGeom, out secondGeom))
            {
                return false;
            }

            Feature attrFeature = lineToSplit.AttrFeature;
            if (hardSplit && attrFeature != null)
            {
                Feature newAttrFeature = ufc.AttrFeatureClass.CreateFeature(attrFeature);
                if (!ufc.AttrFeatureClass.InsertFeature(ref newAttrFeature))
                {
                    return false;
                }

                secondGeom.Attributes.Get("F_CLASS_ID_ATTR").Value = ufc.AttrFeatureClass.ID;
                secondGeom.Attributes.Get("FID_ATTR").Value = newAttrFeature.FID;
                if (!ufc.GeomFeatureClass.UpdateFeature(ref secondGeom, false, false, false))
                {
                    return false;
                }

                firstLine = (UtilityLine)ufc.GetUtilityFeature(firstGeom, attrFeature);
                secondLine = (UtilityLine)ufc.GetUtilityFeature(secondGeom, newAttrFeature);
                return true;
            }

            firstLine = (UtilityLine)ufc.GetUtilityFeature(firstGeom, attrFeature);
            secondLine = (UtilityLine)ufc.GetUtilityFeature(secondGeom, attrFeature);
            return true;
        }
    }
}
