using System.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Utilities.App.Properties;

namespace Autodesk.Map.IM.Utilities.App
{
    public static partial class UtilityPointExtensions
    {
        /// <summary>
        /// Takes the point out of its network: the two lines that meet at it are joined into one and
        /// the point is deleted. Of two lines with their own attribute features the user chooses the
        /// one to keep (after the chooser closes); one line's attributes are kept as they are; two
        /// lines without attributes are joined and the user is asked for the new line's attribute class.
        /// </summary>
        /// <param name="showMessages">whether a point that does not join exactly two lines is reported to the user</param>
        /// <returns>false when the point joins no two lines or the join failed</returns>
        public static bool ExtractFromNetwork([JetBrains.Annotations.NotNull] this UtilityPoint pointToExtract, [JetBrains.Annotations.NotNull] Document document, bool showMessages)
        {
            var lines = new List<UtilityLine>();
            foreach (UtilityFeature feature in pointToExtract.GetInteractingFeatures(FeatureClassType.LineString))
            {
                if (feature is UtilityLine line)
                    lines.Add(line);
            }

            if (lines.Count != 2)
            {
                if (showMessages)
                    document.ApplicationObject.MessageBox(lines.Count < 2 ? Resources.errorOnlyOneLineSelected : Resources.errorMoreTwoLinesAreConnected, ProductInfo.CurrentProductName);
                return false;
            }

            UtilityLine line1 = lines[0];
            UtilityLine line2 = lines[1];
            if (line1.AttrFeature != null && line2.AttrFeature != null && line1.AttrFeature.FID != line2.AttrFeature.FID)
                return pointToExtract.ExtractPoint_GeomsWithAttributes_1stPart(document, line1, line2);
            if (line1.AttrFeature != null)
                return pointToExtract.ExtractPoint_UseOneAttribute(document, line1, line2);
            if (line2.AttrFeature != null)
                return pointToExtract.ExtractPoint_UseOneAttribute(document, line2, line1);
            return pointToExtract.ExtractPoint_GeomsWithoutAttributes_1stPart(document, line1, line2);
        }
    }
}
