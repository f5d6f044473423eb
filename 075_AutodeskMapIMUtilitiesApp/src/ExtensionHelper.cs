/*
 * Extension helpers for utility features, covering four jobs: turning a refused database operation
 * into an exception, giving a utility feature new or existing geometry, extracting a point that
 * sits between two lines, and relinking line pieces to attribute features after a split. For
 * geometry, the public entry points build a prompt and, when a non-default location definition is
 * selected, store the location feature class on the UtilityFeatureClass first, because
 * ReplaceGeometry reads it back from there. ReplaceGeometry lets the map logic capture features
 * through FeatureModifier callbacks and then writes the first captured geometry into the linked
 * geometry or location feature. The point-extraction steps that need a user choice open a
 * non-modal form and finish in its Closed handler, which runs the remaining work inside an
 * application interaction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using static Autodesk.Map.IM.Data.Utility;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Basis;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Utilities.App.FeatureRules;
using Autodesk.Map.IM.Utilities.App.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Collections;

using Autodesk.Map.IM.Utilities.App.Properties;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Utilities.App
{
   /// <summary>
   /// Internal helpers shared by the extension classes in this namespace.
   /// </summary>
   static class ExtensionHelper
   {
           /// <summary>
           /// Asks the feature class whether all the given privilege operations are allowed. When
           /// they are not, it converts the reported reason into a typed exception, so callers only
           /// have to handle exceptions and never inspect a reason code.
           /// </summary>
           [BlameCallerForException(typeof(FeatureClassIsReadOnlyException))]
           [BlameCallerForException(typeof(FeatureClassInsufficientPrivilegesException))]
           internal static void VerifyDatabaseOperationsAllowed(FeatureClass featureClass, params PrivilegeType[] operations)
       {
           DatabaseOperationNotAllowedReason reason;
           // IsDatabaseOperationAllowed returns false and fills reason through its out parameter.
           // The switch then maps that reason to a specific exception.
           if (!featureClass.IsDatabaseOperationAllowed(operations, out reason))
           {
               switch (reason)
               {
                   case DatabaseOperationNotAllowedReason.TableReadOnly:
                           throw new FeatureClassIsReadOnlyException(featureClass);
                   case DatabaseOperationNotAllowedReason.InsufficientPrivileges:
                               throw new FeatureClassInsufficientPrivilegesException(featureClass, operations);
                   // Any reason that neither case covers ends in a plain InvalidOperationException
                   // with no message, so a denied operation never passes silently.
                   default:
                           throw new InvalidOperationException();
               }
           }
       }
   }

    public static class UtilityFeatureExtensions
    {
        /// <summary>
        /// Attribute name for the orientation of point features. ReplaceGeometry copies this value
        /// from the captured feature into the stored one.
        /// </summary>
        private const string NAME_POINT_ORIENTATION = "ORIENTATION";
        /// <summary>
        /// Opens the gereric dialog to edit feature the specified utility feature.
        /// </summary>
        /// <param name="utilityFeature">The utility feature.</param>
        /// <param name="document">The document.</param>
        public static void OpenGenericDialog([JetBrains.Annotations.NotNull] this UtilityFeature utilityFeature, [JetBrains.Annotations.NotNull] Document document)
        {
            // Both arguments are checked before the call, so a null shows up here as
            // ArgumentNullException and not inside the dialog code.
            if (utilityFeature == null)
                throw new ArgumentNullException("utilityFeature");

            if (document == null)
                throw new ArgumentNullException("document");

            Helper.OpenGenericDialog(document, utilityFeature);
        }

        /// <summary>
        /// Digitizes the new geometry.
        /// </summary>
        /// <param name="utilityFeature">The utility feature.</param>
        /// <param name="document">The document.</param>
        public static bool DigitizeNewGeometry([JetBrains.Annotations.NotNull] this UtilityFeature utilityFeature, [JetBrains.Annotations.NotNull] Document document)
        {
            if (utilityFeature == null)
                throw new ArgumentNullException("utilityFeature");

            UtilityFeatureClass ufc = utilityFeature.UtilityFeatureClass;
            TBConnection conn = utilityFeature.UtilityFeatureClass.Connection;

            string prompt;

            // When the selected location definition is the default one, the geometry goes straight
            // into the utility class's own geometry feature class. Otherwise it goes into a
            // location feature class chosen at run time.
            if (conn.LocationDefs.Selected == conn.LocationDefs.DefaultLocationDef)
            {
                // The prompt names the attribute class and the target geometry class. The trailing
                // newline ends the prompt line shown while digitizing.
                prompt = string.Format(CultureInfo.CurrentCulture, Resources.msgDigitizeNewGeometry, ufc.AttrFeatureClass.Caption, ufc.GeomFeatureClass.Caption) + "\n";
            }
            else
            {
                // The before-digitizing event on the document's map supplies the location feature
                // class. A null result means none was found: the user is told, and the method
                // returns false before anything is digitized.
                FeatureClass locFc = document.Map.FireBeforeDigitizingEvent(ufc.AttrFeatureClass);
                if (locFc != null)
                {
                    // Stored on the shared UtilityFeatureClass because ReplaceGeometry reads
                    // ufc.LocationFeatureClass, so this assignment must happen before that call.
                    ufc.LocationFeatureClass = locFc;
                    prompt = string.Format(CultureInfo.CurrentCulture, Resources.msgDigitizeNewGeometry, ufc.AttrFeatureClass.Caption, locFc.Caption) + "\n";
                }
                else
                {
                    document.ApplicationObject.MessageBox(Resources.LocationFeatureClassNotFound, ProductInfo.CurrentProductName);
                    return false;
                }

            }
            return ReplaceGeometry(utilityFeature, true, prompt);
        }

        /// <summary>
        /// Replaces the feature's geometry.
        /// </summary>
        /// <param name="utilityFeature">The utility feature.</param>
        public static bool AssignExistingGeometry([JetBrains.Annotations.NotNull] this UtilityFeature utilityFeature)
        {
            if (utilityFeature == null)
                throw new ArgumentNullException("utilityFeature");

            UtilityFeatureClass ufc = utilityFeature.UtilityFeatureClass;
            TBConnection conn = utilityFeature.UtilityFeatureClass.Connection;

            string prompt;

            // Uses the same location-definition test as DigitizeNewGeometry. ReplaceGeometry
            // repeats this test later, so its outcome must stay the same between the two calls.
            if (conn.LocationDefs.Selected == conn.LocationDefs.DefaultLocationDef)
            {
                prompt = string.Format(CultureInfo.CurrentCulture, Resources.msgSelectGeometry, ufc.AttrFeatureClass.Caption, ufc.GeomFeatureClass.Caption) + "\n";
            }
            else
            {
                // Without a Document parameter, the event is raised through the connection's map
                // logic, not through document.Map.
                FeatureClass locFc = conn.GetMapLogic().FireBeforeDigitizingEvent(ufc.AttrFeatureClass);
                if (locFc != null)
                {
                    ufc.LocationFeatureClass = locFc;
                    prompt = string.Format(CultureInfo.CurrentCulture, Resources.msgDigitizeNewGeometry, ufc.AttrFeatureClass.Caption, locFc.Caption) + "\n";
                }
                else
                {
                    // The document is looked up from the connection and may be null. In that case
                    // no message is shown, but the method still returns false.
                    Document document = utilityFeature.UtilityFeatureClass.Connection.GetDocument();
                    if (document!=null)
                        document.ApplicationObject.MessageBox(Resources.LocationFeatureClassNotFound, ProductInfo.CurrentProductName);
                    return false;
                }
            }

            return ReplaceGeometry(utilityFeature, false, prompt);
        }

        /// <summary>
        /// Drives one capture session. With digitizeNewGeom true the user digitizes a new shape;
        /// with it false, existing graphics are picked. In both cases, captured features are handed
        /// to FeatureModifier and not written by the map logic. The first captured feature then
        /// updates or creates the stored geometry, and the method returns true only when something
        /// was captured and written.
        /// </summary>
        private static bool ReplaceGeometry(this UtilityFeature utilityFeature, bool digitizeNewGeom, string prompt)
        {
            if (utilityFeature == null)
                throw new ArgumentNullException("utilityFeature");

            UtilityFeatureClass ufc = utilityFeature.UtilityFeatureClass;
            TBConnection conn = ufc.Connection;
            // The modifier's inserter methods are passed as callbacks below, and InsertedFeatures
            // collects whatever the map logic hands to them.
            FeatureModifier featureModifier = new FeatureModifier(ufc);

            if (digitizeNewGeom)
            {
                if (conn.LocationDefs.Selected == conn.LocationDefs.DefaultLocationDef)
                {
                    // Digitizes into the geometry feature class with the attribute class's
                    // user-defined orientation and elevation settings. FeatureInserter rejects
                    // features of any other class.
                    conn.GetMapLogic().DigitizeFeatures(ufc.GeomFeatureClass, ufc.GeometryType, prompt, null, true, null, featureModifier.FeatureInserter, ufc.AttrFeatureClass.UserDefinedOrientation, ufc.AttrFeatureClass.UserDefinedElevation);
                }
                else
                {
                    // In the location branch, the shape type comes from the location feature class
                    // itself, not from ufc.GeometryType.
                    conn.GetMapLogic().DigitizeFeatures(ufc.LocationFeatureClass, ufc.LocationFeatureClass.Type, prompt, null, true, null, featureModifier.LocationFeatureInserter, ufc.AttrFeatureClass.UserDefinedOrientation, ufc.AttrFeatureClass.UserDefinedElevation);
                }
            }
            else  // Assign existing geometry
            {
                if (conn.LocationDefs.Selected == conn.LocationDefs.DefaultLocationDef)
                {
                    conn.GetMapLogic().InsertEntitiesFromGraphics(ufc.GeomFeatureClass, prompt, true, null, featureModifier.FeatureInserter);
                }
                else
                {
                    conn.GetMapLogic().InsertEntitiesFromGraphics(ufc.LocationFeatureClass, prompt, true, null, featureModifier.LocationFeatureInserter);
                }
            }

            // An empty list means nothing reached an inserter callback, so no feature is changed
            // and the caller gets false.
            if (featureModifier.InsertedFeatures.Count == 0)
                    return false;
            // Only the first captured feature is used. Any further captured features are ignored.
            Feature featureToInsert = featureModifier.InsertedFeatures[0];

            if (conn.LocationDefs.Selected == conn.LocationDefs.DefaultLocationDef)
            {
                Feature geomFeature;

                // Create a geometry feature if it doesn't exist.
                if (utilityFeature.GeomFeature == null)
                {
                    // A missing geometry feature is created and linked to the attribute feature
                    // through F_CLASS_ID_ATTR and FID_ATTR before the new geometry is copied onto
                    // it.
                    Feature newGeomFeature = ufc.GeomFeatureClass.CreateFeature();

                    newGeomFeature.Attributes.Get("F_CLASS_ID_ATTR").Value = ufc.AttrFeatureClass.ID;
                    newGeomFeature.Attributes.Get("FID_ATTR").Value = utilityFeature.AttrFeature.FID;

                    // InsertFeature takes the feature by ref, so the variable is assigned to the
                    // utility feature only after the insert has run.
                    ufc.GeomFeatureClass.InsertFeature(ref newGeomFeature);
                    utilityFeature.GeomFeature = newGeomFeature;
                }

                geomFeature = utilityFeature.GeomFeature;

                // Only the geometry and, for points, the orientation are copied. Other attributes
                // of the stored feature stay as they are.
                geomFeature.Geometry = featureToInsert.Geometry;
                if (ufc.IsPoint)
                {
                        if (digitizeNewGeom)
                        {
                            // Newly digitized points always take the captured orientation without
                            // asking the user.
                            geomFeature.Attributes.Get(NAME_POINT_ORIENTATION).Value = featureToInsert.Attributes.Get(NAME_POINT_ORIENTATION).Value;
                        }
                        else 
                        {
                            Autodesk.Map.IM.Data.Attribute attrExists = geomFeature.Attributes.Get(NAME_POINT_ORIENTATION);
                            Autodesk.Map.IM.Data.Attribute attrNew = featureToInsert.Attributes.Get(NAME_POINT_ORIENTATION);
                            // For picked geometry the user is asked only when both orientations
                            // are set and they differ by more than one unit in the last stored
                            // decimal place. With Scale 2 the threshold is 0.01, so 45.00 against
                            // 45.005 keeps 45.00 silently, while 45.00 against 90.00 asks. A No
                            // answer keeps the existing value.
                            if (!attrExists.IsDBNull && !attrNew.IsDBNull && Math.Abs(attrExists.ValueDouble - attrNew.ValueDouble) > Math.Pow(10, -attrExists.Scale) && 
                                MessageBox.Show(null, string.Format(Resources.msgUseNewOrientation, attrNew.ValueDouble, attrExists.ValueDouble), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                attrExists.Value = attrNew.Value;
                            }
                        }
                }
                // The update is written whether or not a new geometry feature was inserted above.
                ufc.GeomFeatureClass.UpdateFeature(ref geomFeature);
            }
            else
            {
                // Finds the location feature already linked to this attribute feature. For
                // example, FID 17 in class 5 gives the filter "FID_ATTR=17 AND F_CLASS_ID_ATTR=5".
                string where = "{0}={1} AND {2}={3}";
                where = string.Format(where, "FID_ATTR", utilityFeature.AttrFeature.FID,  "F_CLASS_ID_ATTR", utilityFeature.AttrFeature.FeatureClass.ID);
                FeatureList resLocFeatures = ufc.LocationFeatureClass.GetFeatures(where);
                if (resLocFeatures != null && resLocFeatures.Count > 0)
                {
                    // If several location features match, only the first is updated.
                    Feature resultLocFeature = resLocFeatures[0];

                    resultLocFeature.Geometry = featureToInsert.Geometry;
                    if (ufc.IsPoint)
                    {
                        if (digitizeNewGeom)
                        {
                            resultLocFeature.Attributes.Get(NAME_POINT_ORIENTATION).Value = featureToInsert.Attributes.Get(NAME_POINT_ORIENTATION).Value;
                        }
                        else 
                        {
                            Autodesk.Map.IM.Data.Attribute attrExists = resultLocFeature.Attributes.Get(NAME_POINT_ORIENTATION);
                            Autodesk.Map.IM.Data.Attribute attrNew = featureToInsert.Attributes.Get(NAME_POINT_ORIENTATION);
                            if (!attrExists.IsDBNull && !attrNew.IsDBNull && Math.Abs(attrExists.ValueDouble - attrNew.ValueDouble) > Math.Pow(10, -attrExists.Scale) && 
                                MessageBox.Show(null, string.Format(Resources.msgUseNewOrientation, attrNew.ValueDouble, attrExists.ValueDouble), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                attrExists.Value = attrNew.Value;
                            }
                        }
                    }

                    ufc.LocationFeatureClass.UpdateFeature(ref resultLocFeature);
                }
                else
                {
                    // No linked location feature exists, so the captured feature itself is stored.
                    // It first gets all three link attributes, including the geometry class ID.
                    featureToInsert.Attributes.Get("F_CLASS_ID_GEOM").Value = ufc.GeomFeatureClass.ID;
                    featureToInsert.Attributes.Get("F_CLASS_ID_ATTR").Value = ufc.AttrFeatureClass.ID;
                    featureToInsert.Attributes.Get("FID_ATTR").Value = utilityFeature.AttrFeature.FID;
                    ufc.LocationFeatureClass.InsertFeature(ref featureToInsert);
                }
            }
            return true;
        }

        /// <summary>
        /// Collects the features that the map logic passes to its inserter callbacks, so
        /// ReplaceGeometry can read them after the session. One instance serves one capture
        /// session.
        /// </summary>
        private class FeatureModifier
        {
            private readonly UtilityFeatureClass expectedUfc;
            private readonly FeatureList features = new FeatureList();

            internal FeatureModifier(UtilityFeatureClass expectedUfc)
            {
                this.expectedUfc = expectedUfc;
            }

            /// <summary>
            /// Callback used for the default location definition. A feature from any class other
            /// than the expected geometry class causes WrongFeatureClassException.
            /// </summary>
            public bool FeatureInserter(ref Feature geomFeature, bool readGeometryAfterInsert)
            {
                if (geomFeature != null && geomFeature.FeatureClass != expectedUfc.GeomFeatureClass)
                {
                    throw new WrongFeatureClassException(expectedUfc.GeomFeatureClass, geomFeature.FeatureClass);
                }
                
                if (geomFeature != null)
                {
                    features.Add(geomFeature);
                }
                
                // After recording the feature, it hands null back to the caller through the ref
                // parameter and reports success.
                geomFeature = null;
                return true;
            }

            /// <summary>
            /// Callback used for location feature classes. It does no class check and leaves the
            /// ref argument unchanged, so the same object can later be inserted by ReplaceGeometry.
            /// </summary>
            public bool LocationFeatureInserter(ref Feature geomFeature, bool readGeometryAfterInsert)
            {
                if (geomFeature != null)
                {
                    features.Add(geomFeature);
                }
                return true;
            }

            internal FeatureList InsertedFeatures
            {
                get { return features; }
            }

        }
    }

    public static partial class UtilityPointExtensions
    {
        /// <summary>
        /// Joins the attribute-carrying line with the other one, then deletes the point. The point
        /// is deleted only when Join succeeds; otherwise false is returned and nothing is deleted.
        /// </summary>
        private static bool ExtractPoint_UseOneAttribute([JetBrains.Annotations.NotNull] this UtilityPoint pointToExtract, [JetBrains.Annotations.NotNull] Document document, [JetBrains.Annotations.NotNull] UtilityLine lineWithAttr, [JetBrains.Annotations.NotNull] UtilityLine lineWithoutAttr)
        {
            UtilityLine newLine;
            if (!lineWithAttr.Join(out newLine, lineWithoutAttr))
            {
                return false;
            }
            pointToExtract.UtilityFeatureClass.DeleteFeature(pointToExtract);
            // The references are cleared after the delete so the UtilityPoint object no longer
            // points at deleted features.
            pointToExtract.AttrFeature = null;
            pointToExtract.GeomFeature = null;
            return true;
        }

        /// <summary>
        /// Both lines carry attributes, so the user picks which one survives. The form is
        /// non-modal, so true means the choice has been offered, not that the extraction is done;
        /// the Closed handler carries on from there.
        /// </summary>
        private static bool ExtractPoint_GeomsWithAttributes_1stPart([JetBrains.Annotations.NotNull] this UtilityPoint pointToExtract, [JetBrains.Annotations.NotNull] Document document, [JetBrains.Annotations.NotNull] UtilityLine line1, [JetBrains.Annotations.NotNull] UtilityLine line2)
        {
            var featureChooser = new ChooseFeatureForm(document, pointToExtract, line1, line2);
            featureChooser.Title = ProductInfo.CurrentProductName;
            featureChooser.Closed += ExtractPoint_GeomsWithAttributes_2ndPart;
            featureChooser.Show();
            featureChooser.BringToFront();
            return true;
        }

        private static void ExtractPoint_GeomsWithAttributes_2ndPart(object sender, EventArgs e)
        {
            var featureChooser = (ChooseFeatureForm)sender;
            // The form is passed as interaction data, and the interaction handler gets it back
            // through e.Data.
            featureChooser.Application.Interaction(ExtractPoint_GeomsWithAttributes_2ndPart_Interaction, sender);
        }

        private static void ExtractPoint_GeomsWithAttributes_2ndPart_Interaction(object sender, InteractionEventArgs e)
        {
            var featureChooser = e.Data as ChooseFeatureForm;
            // Any result other than OK, or data that is not a ChooseFeatureForm, ends the
            // extraction with nothing changed.
            if (featureChooser == null || featureChooser.DialogResult != DialogResult.OK)
                return;

            UtilityPoint pointToExtract = featureChooser.PointToExtract;

            var selectedLine = featureChooser.SelectedFeature as UtilityLine; // with attributes
            var notSelectedLine = featureChooser.NotSelectedFeature as UtilityLine; // without attributes

            if (selectedLine == null || notSelectedLine == null)
                return;

            try
            {
                UtilityLine newLine;
                // Join is called on the chosen line with the other line as its argument. The point
                // is deleted only if the join succeeds.
                if (!selectedLine.Join(out newLine, notSelectedLine))
                {
                    return;
                }
                pointToExtract.UtilityFeatureClass.DeleteFeature(pointToExtract);
                pointToExtract.AttrFeature = null;
                pointToExtract.GeomFeature = null;
            }
            catch (System.Exception ex)
            {
                // Exceptions go to HandleException for this form's document, and are rethrown with
                // their stack kept only when it reports them as not handled.
                if (!ex.HandleException(featureChooser.Document, null))
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Joins the two attribute-less lines at once and deletes the point. If the joined line
        /// still has no attribute feature, the user is asked for an attribute feature class, and
        /// the Closed handler finishes the linking later. The return value does not wait for that
        /// choice.
        /// </summary>
        private static bool ExtractPoint_GeomsWithoutAttributes_1stPart ([JetBrains.Annotations.NotNull] this UtilityPoint pointToExtract, [JetBrains.Annotations.NotNull] Document document, [JetBrains.Annotations.NotNull] UtilityLine line1, [JetBrains.Annotations.NotNull] UtilityLine line2)
        {
            UtilityLine newLine;
            if (!line1.Join(out newLine, line2))
            {
                return false;
            }
            pointToExtract.UtilityFeatureClass.DeleteFeature(pointToExtract);
            pointToExtract.AttrFeature = null;
            pointToExtract.GeomFeature = null;

            if (newLine.AttrFeature == null)
            {
                var featureClassChooser = new ChooseFeatureClassForm(document, pointToExtract.UtilityFeatureClass.Utility.Dictionary.GetFeatureClasses(FeatureClassType.Attribute));
                featureClassChooser.Title = ProductInfo.CurrentProductName;
                // Tag carries the joined line's geometry feature to the Closed handler, which
                // needs it to write the link.
                featureClassChooser.Tag = newLine.GeomFeature;
                featureClassChooser.Instruction = Resources.errorConnectedLinesContainedNoAttributes;
                featureClassChooser.HelpContext = Resources.Help_ExtractPointMergeLine_Context;
                featureClassChooser.Closed += ExtractPoint_GeomsWithoutAttributes_2ndPart;
                featureClassChooser.Show();
                featureClassChooser.BringToFront();
            }
            return true;
        }

        private static void ExtractPoint_GeomsWithoutAttributes_2ndPart(object sender, EventArgs e)
        {
            var featureClassChooser = (ChooseFeatureClassForm)sender;
            // The interaction is started through the form's document application object, with the
            // form as data.
            featureClassChooser.Document.ApplicationObject.Interaction(ExtractPoint_GeomsWithoutAttributes_2ndPart_Interaction, sender);
        }

        private static void ExtractPoint_GeomsWithoutAttributes_2ndPart_Interaction(object sender, InteractionEventArgs e)
        {
            var featureClassChooser = e.Data as ChooseFeatureClassForm;
            if (featureClassChooser == null || featureClassChooser.DialogResult != DialogResult.OK)
                return;

            var newLineGeomFeature = featureClassChooser.Tag as Feature;
            var attrFC = featureClassChooser.SelectedFeatureClass;

            if (newLineGeomFeature == null || attrFC == null)
                return;
            // A new, empty attribute feature of the chosen class is inserted. If the insert fails,
            // the geometry is left unlinked and the method returns.
            Feature newLineAttrFeature = attrFC.CreateFeature();
            if(!attrFC.InsertFeature(ref newLineAttrFeature))
                return;
            // The link is written only after the insert, because FID_ATTR needs the inserted
            // feature's FID.
            newLineGeomFeature.Attributes.Get("F_CLASS_ID_ATTR").Value = attrFC.ID;
            newLineGeomFeature.Attributes.Get("FID_ATTR").Value = newLineAttrFeature.FID;
            newLineGeomFeature.FeatureClass.UpdateFeature(ref newLineGeomFeature, false, false, false);
        }
    }

    public static partial class UtilityLineExtensions
    {
        /// <summary>
        /// Walks outward from both split pieces in turn, one step per pass. Each step either
        /// returns the next connected line it relinked or null, and the loop ends once both chains
        /// have returned null.
        /// </summary>
        private static void ReplaceAttributesAfterSplit([JetBrains.Annotations.NotNull] this UtilityLine lineToSplit, [JetBrains.Annotations.NotNull] UtilityLine newLine1, [JetBrains.Annotations.NotNull] UtilityLine newLine2, Utilities.App.FeatureRules.GeometryFeatureRules geomRules)
        {
            while(newLine1!=null || newLine2!=null)
            {
                if(newLine1!=null)
                {
                    newLine1=ReplacementStep(lineToSplit,newLine1, geomRules);
                }

                if(newLine2!=null)
                {
                    newLine2=ReplacementStep(lineToSplit,newLine2, geomRules);
                }
            }

        }

        /// <summary>
        /// Looks for lines connected to newLine that still reference the split line's attribute
        /// feature. Only when exactly one is found does it relink that line to newLine's attribute
        /// feature and return it as the next piece of the chain.
        /// </summary>
        private static UtilityLine ReplacementStep([JetBrains.Annotations.NotNull] this UtilityLine lineToSplit, [JetBrains.Annotations.NotNull] UtilityLine newLine, Utilities.App.FeatureRules.GeometryFeatureRules geomRules)
        {
            UtilityLine[] cLines =GetConnectedLinesWithAttribute(newLine,lineToSplit.AttrFeature);
            // Zero matches, or two or more where the path would branch, stop this chain.
            if(cLines.Length!=1)
            {
                return null;
            }

            Feature linegf=cLines[0].GeomFeature;
            Feature lineAttrF=newLine.AttrFeature;

            linegf.Attributes.Get("F_CLASS_ID_ATTR").Value = lineAttrF.FeatureClass.ID;
            linegf.Attributes.Get("FID_ATTR").Value = lineAttrF.FID;
            // While the update runs, the disposable returned by
            // geomRules.DontDeleteAttributeFeatureFor for this geometry FID is held. The finally
            // block disposes it even if the update throws.
            IDisposable disposable = null;
            try
            {
                if (geomRules != null)
                {
                    disposable = geomRules.DontDeleteAttributeFeatureFor(new long[] { linegf.FID });
                }

                // A failed update returns null, which also stops the chain.
                if (linegf.FeatureClass.UpdateFeature(ref linegf, false, false, false))
                {
                    return (UtilityLine)newLine.UtilityFeatureClass.GetUtilityFeature(linegf, lineAttrF);
                }
            }
            finally
            {
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            
            return null;
        }

        /// <summary>
        /// Collects the lines that touch either end point of the given line, not counting the line
        /// itself, whose FID_ATTR equals attrFeature's FID. They are returned as UtilityLines of
        /// the attribute feature's utility class. A null attribute feature, or one with no utility
        /// class, gives an empty array.
        /// </summary>
        private static UtilityLine[] GetConnectedLinesWithAttribute([JetBrains.Annotations.NotNull] this UtilityLine lineToSplit, Feature attrFeature)
        {
            if(attrFeature==null) return new UtilityLine[0];            

            UtilityFeatureClass ufc=UtilityFeatureClassFactory.GetInstance(attrFeature);

            if(ufc==null)
            {
                return new UtilityLine[0];
            }

            ICollection<Feature> allFeatures=new List<Feature>();

            using(ElementFinder finder=new ElementFinder(lineToSplit.UtilityFeatureClass.Utility))
            {
                KeyValuePair<Feature, Feature> allPoints=finder.GetConnectedPoints(lineToSplit.GeomFeature);


                Feature[] points;

                // The end points arrive as a key/value pair that may hold nulls. With both null no
                // point is searched; with one null only the other is used.
                if(allPoints.Key==null)
                {
                    points=allPoints.Value==null?new Feature[0]:new Feature[]{allPoints.Value};
                }
                else
                {
                    // Equal FIDs mean both ends meet at the same point, so it is searched once.
                    // For example, Key FID 10 and Value FID 10 give just the key, and lines at
                    // that point are not collected twice.
                    points=allPoints.Value==null||(allPoints.Key.FID==allPoints.Value.FID)?new Feature[]{allPoints.Key}:new Feature[]{allPoints.Key,allPoints.Value};
                }

                foreach(Feature point in points)
                {
                    foreach(Feature line in finder.GetConnectedLines(point))
                    {
                        // The line being examined also touches its own end points, so it is
                        // skipped here.
                        if(line.FID!=lineToSplit.GeomFeature.FID)
                        {
                            if( (long)line.Attributes.Get("FID_ATTR").ValueLong==attrFeature.FID)
                            {
                                allFeatures.Add(line);
                            }
                        }
                    }
                }
            }

            // The features are converted by the attribute feature's utility class. Every element
            // must be a UtilityLine for the array copy below to succeed.
            UtilityFeature[] result=ufc.GetUtilityFeaturesFromGeomFeatures(allFeatures);

            UtilityLine[] result2=new UtilityLine[result.Length];
            result.CopyTo(result2,0);
            return result2;
        }

        /// <summary>
        /// Joins the specified line to join.
        /// </summary>
        /// <param name="lineToJoin">The line to join.</param>
        /// <param name="newLine">The result of joining lines.</param>
        /// <param name="linesToJoinWith">Lines to join with.</param>
        [Autodesk.Map.IM.Exception.DelegationMethod]
        public static bool Join([JetBrains.Annotations.NotNull] this UtilityLine lineToJoin, [JetBrains.Annotations.CanBeNull] out UtilityLine newLine, [JetBrains.Annotations.NotNull] params UtilityLine[] linesToJoinWith)
        {
            // Calls the overload that also reports a reason and drops that reason, so callers get
            // only the success flag and the joined line.
            string reason;
            return lineToJoin.Join(out newLine, out reason, linesToJoinWith);
        }
    }

}
