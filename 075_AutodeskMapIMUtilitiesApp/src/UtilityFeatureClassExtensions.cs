/*
 * Extension methods on UtilityFeatureClass that create utility features by digitizing or
 * converting in the map, and pick existing features of the class from the map selection or by
 * clicking. The single-feature Digitize and Convert methods return the first element of what the
 * multi-feature calls give, or null. The WithMask variants then show the new features in the
 * attribute class's dialog. FeatureInserter inserts one geometry feature at a time, pairs it with
 * a new attribute feature or collects the affected location features, and hands the results back
 * as one typed array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Utilities.App
{
    public static partial class UtilityFeatureClassExtensions
    {
        #region Private classes

        /// <summary>
        /// Accumulates the utility features created for one UtilityFeatureClass. Every insert
        /// through the same instance adds to the same list, which is read out through
        /// InsertedUtilityFeatures.
        /// </summary>
        private class FeatureInserter
        {
            #region Fields

            private readonly UtilityFeatureClass outer;
            private readonly Autodesk.Map.IM.Forms.Document document;
            private readonly SuppressMode suppressMode;
            private readonly IList utilityFeatures = new ArrayList();

            #endregion

            #region Constructor

            public FeatureInserter(UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document, SuppressMode suppressMode)
            {
                outer = ufc;
                this.document = document;
                this.suppressMode = suppressMode;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Throws if geomFeature is not of the outer geometry class. Returns false when
            /// InsertFeature reports failure, and in that case nothing is collected.
            /// </summary>
            public bool InsertFromGeometryFeature(ref Autodesk.Map.IM.Data.Feature geomFeature, bool readGeometryAfterInsert)
            {
                if (geomFeature.FeatureClass != outer.GeomFeatureClass)
                {
                    throw new WrongFeatureClassException(outer.GeomFeatureClass, geomFeature.FeatureClass);
                }

                // Rule FID sets that hold geomFeature's FID only for the duration of the insert,
                // so the point or line rules skip auto soft splitting or start and end point
                // creation for it.
                List<Autodesk.Map.IM.Collections.Generic.HashSet<long>> softSplitPreventSets =
                    new List<Autodesk.Map.IM.Collections.Generic.HashSet<long>>();

                try
                {
                    // NoAutoSplit uses the points' DontAutoSoftSplitFids set or the lines'
                    // DontSoftSplitLineAtVertices set, depending on the class type; other types
                    // add nothing.
                    if ((SuppressMode.NoAutoSplit & suppressMode) == SuppressMode.NoAutoSplit)
                    {
                        switch (geomFeature.FeatureClass.Type)
                        {
                            case Autodesk.Map.IM.Data.FeatureClassType.Point:
                                FeatureRules.UtilityPointFeatureRules pointRules = FeatureRules.UtilityPointFeatureRules.GetInstance(document.Connection);
                                if (pointRules != null)
                                {
                                    softSplitPreventSets.Add(pointRules.DontAutoSoftSplitFids);
                                }

                                break;
                            case Autodesk.Map.IM.Data.FeatureClassType.LineString:
                                FeatureRules.UtilityLineFeatureRules lineRules1 = FeatureRules.UtilityLineFeatureRules.GetInstance(document.Connection);
                                if (lineRules1 != null)
                                {
                                    softSplitPreventSets.Add(lineRules1.DontSoftSplitLineAtVertices);
                                }

                                break;
                        }
                    }

                    // NoStartEndPointCreation applies only to line features.
                    if ((SuppressMode.NoStartEndPointCreation & suppressMode) == SuppressMode.NoStartEndPointCreation)
                    {
                        if (geomFeature.FeatureClass.Type == Autodesk.Map.IM.Data.FeatureClassType.LineString)
                        {
                            FeatureRules.UtilityLineFeatureRules lineRules2 = FeatureRules.UtilityLineFeatureRules.GetInstance(document.Connection);
                            if (lineRules2 != null)
                            {
                                softSplitPreventSets.Add(lineRules2.DontCreateStartAndEndPointFids);
                            }
                        }
                    }

                    foreach (Autodesk.Map.IM.Collections.Generic.HashSet<long> softSplitPreventSet in softSplitPreventSets)
                    {
                        // The rule objects come from GetInstance per connection, so their sets can
                        // be shared; each add and each remove locks the set.
                        lock (softSplitPreventSet)
                        {
                            softSplitPreventSet.Add(geomFeature.FID);
                        }
                    }

                    Autodesk.Map.IM.Data.Feature attrFeature = outer.AttrFeatureClass.CreateFeature();
                    // Links the geometry to a newly created attribute feature by writing that
                    // feature's class ID and FID into the geometry's link attributes before the
                    // insert.
                    geomFeature.Attributes.Get("F_CLASS_ID_ATTR").Value = attrFeature.FeatureClass.ID;
                    geomFeature.Attributes.Get("FID_ATTR").Value = attrFeature.FID;

                    UtilityFeature insertedUtilityFeature = outer.GetUtilityFeature(geomFeature, attrFeature);
                    if (!outer.InsertFeature(insertedUtilityFeature))
                    {
                        return false;
                    }
                    utilityFeatures.Add(insertedUtilityFeature);
                    return true;
                }
                finally
                {
                    // Runs even when the insert fails or throws, so the FID never stays in a rule
                    // set after this call.
                    foreach (Autodesk.Map.IM.Collections.Generic.HashSet<long> softSplitPreventSet in softSplitPreventSets)
                    {
                        lock (softSplitPreventSet)
                        {
                            softSplitPreventSet.Remove(geomFeature.FID);
                        }
                    }
                }
            }

            /// <summary>
            /// Asks the map's after-digitizing event which location features are affected, then
            /// inserts geomFeature into the location class, which may replace the reference through
            /// ref. Each affected location feature is wrapped in a utility feature with no geometry
            /// feature. Always returns true.
            /// </summary>
            public bool InsertFromLocationGeometryFeature(ref Autodesk.Map.IM.Data.Feature geomFeature, bool readGeometryAfterInsert)
            {
                Autodesk.Map.IM.Data.FeatureList affectedLocationFeatures = document.Map.FireAfterDigitizingEvent(outer.AttrFeatureClass, outer.LocationFeatureClass, new Autodesk.Map.IM.Data.FeatureList(geomFeature));

                outer.LocationFeatureClass.InsertFeature(ref geomFeature);

                foreach (Autodesk.Map.IM.Data.Feature locFeature in affectedLocationFeatures)
                {
                    UtilityFeature utilityFeature = outer.GetUtilityFeature(null, locFeature);
                    utilityFeatures.Add(utilityFeature);
                }

                return true;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Copies into a UtilityLine[] or UtilityPoint[] that matches the class, so callers get
            /// an array of the concrete type. CopyTo throws if a collected element is not of that
            /// type, and a class that is neither line nor point throws NotImplementedException.
            /// </summary>
            public UtilityFeature[] InsertedUtilityFeatures
            {
                get
                {
                    UtilityFeature[] utilityFeatures;
                    if (outer.IsLine)
                    {
                        utilityFeatures = new UtilityLine[this.utilityFeatures.Count];
                    }
                    else if (outer.IsPoint)
                    {
                        utilityFeatures = new UtilityPoint[this.utilityFeatures.Count];
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }

                    this.utilityFeatures.CopyTo(utilityFeatures, 0);
                    return utilityFeatures;
                }
            }

            #endregion
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Digitizes a single feature with no suppression; returns null when nothing was digitized.
        /// </summary>
        public static UtilityFeature Digitize(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            UtilityFeature[] utilityFeatures = UtilityFeatureClassExtensions.Digitize(ufc, document, false, SuppressMode.None);
            if (utilityFeatures.Length == 0)
            {
                return null;
            }

            return utilityFeatures[0];
        }

        /// <summary>
        /// Same as the single digitize above, but passes suppressMode through.
        /// </summary>
        public static UtilityFeature Digitize(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document, SuppressMode suppressMode)
        {
            UtilityFeature[] utilityFeatures = UtilityFeatureClassExtensions.Digitize(ufc, document, false, suppressMode);
            if (utilityFeatures.Length == 0)
            {
                return null;
            }

            return utilityFeatures[0];
        }

        public static UtilityFeature[] DigitizeMultiple(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            return UtilityFeatureClassExtensions.Digitize(ufc, document, true, SuppressMode.None);
        }

        /// <summary>
        /// Digitizes one feature, then shows it in the attribute class's dialog through a query on
        /// its attribute FID; FID 42 gives "fid = 42". The dialog switches to edit mode only when
        /// the document setting asks for it.
        /// </summary>
        public static UtilityFeature DigitizeWithMask(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            UtilityFeature digitizedFeature = UtilityFeatureClassExtensions.Digitize(ufc, document);
            if (digitizedFeature == null)
            {
                return null;
            }

            string query = "fid = " + digitizedFeature.AttrFeature.FID;
            Autodesk.Map.IM.Forms.Dialog dialog = document.Dialogs.Item(ufc.AttrFeatureClass);
            dialog.Show(query);
            if (document.Map.DocumentSettings.OpenMaskInEditModus)
            {
                dialog.Mode = Autodesk.Map.IM.Forms.DialogMode.Edit;
            }

            return digitizedFeature;
        }

        /// <summary>
        /// Returns an empty array when the map is not connected or nothing was digitized.
        /// </summary>
        public static UtilityFeature[] DigitizeMultipleWithMask(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (!document.Map.IsConnected(true))
            {
                return new UtilityFeature[0];
            }


            // In edit mode, when the dialog's controls are obligate, only one feature is digitized
            // and shown through DigitizeWithMask, so the result has at most one element.
            if (document.Map.DocumentSettings.OpenMaskInEditModus)
            {
                Autodesk.Map.IM.Forms.Dialog attrFcDialog = document.Dialogs.Item(ufc.AttrFeatureClass);
                if (attrFcDialog.Controls.IsObligate)
                {
                    UtilityFeature digitizedUtilityFeature = ufc.DigitizeWithMask(document);
                    if (digitizedUtilityFeature == null)
                    {
                        return new UtilityFeature[0];
                    }

                    return new UtilityFeature[] { digitizedUtilityFeature };
                }
            }

            UtilityFeature[] digitizedFeatures = UtilityFeatureClassExtensions.Digitize(ufc, document, true, SuppressMode.None);
            if (digitizedFeatures.Length == 0)
            {
                return digitizedFeatures;
            }

            // Collects every new attribute FID so that they all go to a single dialog Show call.
            List<long> fids = new List<long>();
            foreach (UtilityFeature digitizedFeature in digitizedFeatures)
            {
                fids.Add(digitizedFeature.AttrFeature.FID);
            }

            Autodesk.Map.IM.Forms.Dialog dialog = document.Dialogs.Item(ufc.AttrFeatureClass);
            dialog.Show(fids.ToArray());
            if (document.Map.DocumentSettings.OpenMaskInEditModus)
            {
                dialog.Mode = Autodesk.Map.IM.Forms.DialogMode.Edit;
            }

            return digitizedFeatures;
        }

        /// <summary>
        /// Returns null when ConvertFeatures yields no features.
        /// </summary>
        public static UtilityFeature ConvertFeature(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            UtilityFeature[] utilityFeatures = UtilityFeatureClassExtensions.ConvertFeatures(ufc, document, false);
            if (utilityFeatures.Length == 0)
            {
                return null;
            }

            return utilityFeatures[0];
        }

        public static UtilityFeature[] ConvertMultipleFeatures(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            return UtilityFeatureClassExtensions.ConvertFeatures(ufc, document, true);
        }

        /// <summary>
        /// Same as DigitizeWithMask, but for a converted feature.
        /// </summary>
        public static UtilityFeature ConvertFeatureWithMask(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            UtilityFeature digitizedFeature = UtilityFeatureClassExtensions.ConvertFeature(ufc, document);
            if (digitizedFeature == null)
            {
                return null;
            }

            string query = "fid = " + digitizedFeature.AttrFeature.FID;
            Autodesk.Map.IM.Forms.Dialog dialog = document.Dialogs.Item(ufc.AttrFeatureClass);
            dialog.Show(query);
            if (document.Map.DocumentSettings.OpenMaskInEditModus)
            {
                dialog.Mode = Autodesk.Map.IM.Forms.DialogMode.Edit;
            }

            return digitizedFeature;
        }

        /// <summary>
        /// Same flow as DigitizeMultipleWithMask: connection check, then a single conversion with
        /// mask for obligate dialogs in edit mode, otherwise convert many and show all attribute
        /// FIDs in one dialog.
        /// </summary>
        public static UtilityFeature[] ConvertMultipleFeaturesWithMask(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (!document.Map.IsConnected(true))
            {
                return new UtilityFeature[0];
            }

            if (document.Map.DocumentSettings.OpenMaskInEditModus)
            {
                Autodesk.Map.IM.Forms.Dialog attrFcDialog = document.Dialogs.Item(ufc.AttrFeatureClass);
                if (attrFcDialog.Controls.IsObligate)
                {
                    UtilityFeature digitizedUtilityFeature = ufc.ConvertFeatureWithMask(document);
                    if (digitizedUtilityFeature == null)
                    {
                        return new UtilityFeature[0];
                    }

                    return new UtilityFeature[] { digitizedUtilityFeature };
                }
            }

            UtilityFeature[] digitizedFeatures = UtilityFeatureClassExtensions.ConvertFeatures(ufc, document, true);
            if (digitizedFeatures.Length == 0)
            {
                return digitizedFeatures;
            }

            List<long> fids = new List<long>();
            foreach (UtilityFeature digitizedFeature in digitizedFeatures)
            {
                fids.Add(digitizedFeature.AttrFeature.FID);
            }

            Autodesk.Map.IM.Forms.Dialog dialog = document.Dialogs.Item(ufc.AttrFeatureClass);
            dialog.Show(fids.ToArray());
            if (document.Map.DocumentSettings.OpenMaskInEditModus)
            {
                dialog.Mode = Autodesk.Map.IM.Forms.DialogMode.Edit;
            }

            return digitizedFeatures;
        }

        /// <summary>
        /// Returns, as utility features and in selection order, the features of the map selection
        /// that belong to this class. The result is an empty array when the map is disconnected,
        /// nothing is selected or nothing matches.
        /// </summary>
        public static UtilityFeature[] SelectMultipleFeaturesInGraphic(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            if (!document.Map.IsConnected(true))
            {
                return new UtilityFeature[0];
            }

            Autodesk.Map.IM.Data.FeatureList wholeSelection = document.Map.GetFeatures();

            if (wholeSelection == null)
            {
                return new UtilityFeature[0];
            }

            if (wholeSelection.Count == 0)
            {
                return new UtilityFeature[0];
            }

            ArrayList utilityFeatures = new ArrayList(wholeSelection.Count);

            foreach (Autodesk.Map.IM.Data.Feature feature in wholeSelection)
            {
                // A feature counts only if it is in this class's geometry class and its
                // F_CLASS_ID_ATTR holds this class's attribute class ID. That second test drops
                // geometry features linked to other attribute classes.
                if (feature.FeatureClass != ufc.GeomFeatureClass) // skip
                {
                    continue;
                }

                Autodesk.Map.IM.Data.Attribute attributeFCID = feature.Attributes["F_CLASS_ID_ATTR"];

                if (attributeFCID == null) // skip
                {
                    continue;
                }

                if (attributeFCID.IsDBNull || attributeFCID.ValueLong != ufc.AttrFeatureClass.ID) // skip
                {
                    continue;
                }

                // GetUtilityFeature may return null, and such features are left out.
                UtilityFeature utilityFeature = ufc.GetUtilityFeature(feature);
                if (utilityFeature != null)
                {
                    utilityFeatures.Add(utilityFeature);
                }
            }

            // Converts to an array whose element type is UtilityFeature, so the as-cast succeeds.
            return utilityFeatures.ToArray(typeof(UtilityFeature)) as UtilityFeature[];
        }

        /// <summary>
        /// Discards the two point indexes.
        /// </summary>
        public static UtilityFeature SelectSingleFeatureInGraphic(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document)
        {
            return UtilityFeatureClassExtensions.SelectSingleFeatureInGraphic(ufc, document, out _, out _);
        }

        /// <summary>
        /// Keeps prompting until the user picks a matching feature or ChooseFeature returns false.
        /// The indexes are those ChooseFeature reported for the last pick, or 0 when the map is not
        /// connected.
        /// </summary>
        public static UtilityFeature SelectSingleFeatureInGraphic(this UtilityFeatureClass ufc, Autodesk.Map.IM.Forms.Document document, out int idxFirstPoint, out int idxSecondPoint)
        {
            if (!document.Map.IsConnected(true))
            {
                idxFirstPoint = 0;
                idxSecondPoint = 0;
                return null;
            }

            string messageText = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Properties.Resources.msgSelectFeature, ufc.AttrFeatureClass.Caption, ufc.GeomFeatureClass.Caption) + "\n";

            string messageTextError = Properties.Resources.errorFeatureOfWrongClass + "\n";

            Autodesk.Map.IM.Data.Feature geomFeature;
            Autodesk.Map.IM.Data.FeatureClass geomFeatureClass;

            // Each rejected pick writes the error message, if the map supports WriteMessage, and
            // prompts again. A null feature from a successful choose ends the loop with null.
            while (document.Map.ChooseFeature(messageText, out geomFeature, out geomFeatureClass, out idxFirstPoint, out idxSecondPoint))
            {
                if (geomFeature == null)
                {
                    return null;
                }

                if (geomFeatureClass == ufc.GeomFeatureClass)
                {
                    Autodesk.Map.IM.Data.Attribute attributeFCID = geomFeature.Attributes["F_CLASS_ID_ATTR"];
                    if (attributeFCID != null)
                    {
                        // Same class test as in SelectMultipleFeaturesInGraphic.
                        if (!attributeFCID.IsDBNull && attributeFCID.ValueLong == ufc.AttrFeatureClass.ID)
                        {
                            UtilityFeature utilityFeature = ufc.GetUtilityFeature(geomFeature);
                            if (utilityFeature != null)
                            {
                                return utilityFeature;
                            }
                        }
                    }
                }

                if (document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.WriteMessage))
                {
                    document.Map.WriteMessage(messageTextError);
                }
            }

            return null;
        }


        #endregion
    }
}
