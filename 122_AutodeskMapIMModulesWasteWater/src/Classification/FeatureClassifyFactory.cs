/*
 * Picks the feature classifier for a dialog's feature class by comparing its name with WW_SECTION,
 * WW_MANHOLE and WW_INSPECTION, ignoring case. The chosen classifier is built on the dialog
 * document's connection. Any other feature class yields null, which callers must handle.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    internal class FeatureClassifyFactory
    {
        [CanBeNull]
        internal static FeatureClassifier GetFeatureClassifier([NotNull] Dialog dialog)
        {
            if (string.Compare("WW_SECTION", dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new SectionClassifier(dialog.Document.Connection);
            }
            if (string.Compare("WW_MANHOLE", dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new ManholeClassifier(dialog.Document.Connection);
            }
            if (string.Compare("WW_INSPECTION", dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new InspectionClassifier(dialog.Document.Connection);
            }
            return null;
        }

    }
}
