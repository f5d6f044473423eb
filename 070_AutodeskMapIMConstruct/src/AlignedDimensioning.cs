/*
 * Drives an interactive aligned dimension: it checks the CoGo data model, takes start and end
 * points from the user, stops if they coincide, and for the complete and abscissa-only kinds adds
 * an offset before creating the features.
 */
using System;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Construct
{
    class AlignedDimensioning : Dimensioning
    {
        public AlignedDimensioning(Document doc, string dimType, FeatureClass dimensionFeatureClass)
            : base(doc, dimType, dimensionFeatureClass) { }

        public override void ModifyDimensioning()
        {

        }

        /// <summary>
        /// Performs an aligned dimension.
        /// </summary>
        public override void PerformDimensioning()
        {
            // The map operations object is disposed when the block ends, including on each early
            // return.
            using (MapOperations mapOperations = new MapOperations(doc))
            {
                if (!mapOperations.EnsureCoGoDataModel(true))
                    return;

                if (!SelectStartPoint(mapOperations))
                    return;

                if (!SelectEndPoint(mapOperations))
                    return;

                if (StartPoint.Equals(EndPoint))
                {
                    doc.ApplicationObject.MessageBox(Resources.ErrorStartEndPointEqual, Resources.Error);
                    return;
                }

                // Only these two kinds need an offset; other dimension kinds go straight to
                // feature creation.
                if (string.Compare(dimensionType, ALIGNED_COMPLETE, StringComparison.Ordinal) == 0 ||
                    string.Compare(dimensionType, ALIGNED_ABSCISSA_ONLY, StringComparison.Ordinal) == 0)
                {
                    Autodesk.Map.IM.Settings.Database dbSettings = new Autodesk.Map.IM.Settings.Database(doc.Connection, doc.ApplicationObject.UserId);

                    double dimSettingsOffset = dbSettings.ReadDouble(THEMA_DIMENSION_SETTINGS, KEY_DIM_CONST_OFFSET_SETTINGS, Autodesk.Map.IM.Settings.Dependency.CurrentUser, 0);

                    // A stored offset of zero counts as unset, so the user picks an offset point
                    // instead; any result other than a valid selection ends without creating
                    // features.
                    if (dimSettingsOffset != 0.0)
                        listOfOffsets.Add(dimSettingsOffset);
                    else
                        if (SelectOffsetPoint(mapOperations) != SelectionResult.ValidSelection)
                        return;
                }

                // Builds the features from the chosen points and the offsets gathered in
                // listOfOffsets.
                CreateFeatures(mapOperations);
            }
        }
    }
}
