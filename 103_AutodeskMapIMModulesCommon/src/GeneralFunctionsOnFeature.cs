/*
 * Creates and opens marker and maintenance features linked to the features shown in a dialog, and
 * tests whether a dialog's feature class is related to the marker or maintenance class.
 * GeneralConstants supplies every class and link attribute name used here. Both create paths
 * gather FIDs, let FunctionOnFeatureHelper drop those that already have a linked feature, and
 * insert a new linked feature for each remaining FID. They then look up the linked features for
 * all gathered FIDs and open them in a generic dialog. Marker creation runs as a map interaction
 * and may digitize a point through the nested FeatureInserter, whose Tag carries the target FID.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;
using Autodesk.Map.IM.Modules.Common.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common {
    public class GeneralFunctionsOnFeature {
        [NotNull]
        private readonly GeneralConstants _generalConstants;

        /// <summary>
        /// Cached result of IsRelatedToMaintenance; it stays null until the first call computes it.
        /// </summary>
        private bool? isRelatedToMaintenance;

        /// <summary>
        /// Cached result of IsRelatedToMarker; it stays null until the first call computes it.
        /// </summary>
        private bool? isRelatedToMarker;

        public GeneralFunctionsOnFeature([NotNull] GeneralConstants generalConstants) {
            if (generalConstants == null) {
                throw new ArgumentNullException("generalConstants");
            }
            _generalConstants = generalConstants;
        }

        /// <summary>
        /// Looks up the maintenance class by name and passes it, with the dialog's feature class
        /// and the maintenance link attribute, to CheckRelationToFeatureClass. The first result is
        /// cached, so later calls return it even when they are given a different dialog.
        /// </summary>
        public bool IsRelatedToMaintenance([NotNull] Dialog dialog) {
            if (dialog == null) {
                throw new ArgumentNullException("dialog");
            }
            if (!isRelatedToMaintenance.HasValue) {
                FeatureClass parentFClass = dialog.Document.Connection.FeatureClasses.Get(_generalConstants.MaintenanceFClassName);
                isRelatedToMaintenance = CheckRelationToFeatureClass(dialog.FeatureClass, parentFClass, _generalConstants.AttrNameMaintenanceToFeatures);
            }
            return isRelatedToMaintenance.Value;
        }

        /// <summary>
        /// Same as IsRelatedToMaintenance, but it uses the marker class and the marker link
        /// attribute and keeps its own cache.
        /// </summary>
        public bool IsRelatedToMarker([NotNull] Dialog dialog) {
            if (dialog == null) {
                throw new ArgumentNullException("dialog");
            }
            if (!isRelatedToMarker.HasValue) {
                FeatureClass parentFClass = dialog.Document.Connection.FeatureClasses.Get(_generalConstants.MarkerFClassName);
                isRelatedToMarker = CheckRelationToFeatureClass(dialog.FeatureClass, parentFClass, _generalConstants.AttrNameMarkerToFeatures);
            }
            return isRelatedToMarker.Value;
        }

        /// <summary>
        /// Returns true only if parentFClass has a child relation whose child class has
        /// childFClass's ID and whose child column equals attributeName, ignoring case under the
        /// current culture; for example "fid_parent" matches "FID_PARENT". If no relation matches,
        /// or there are no child relations at all, it returns false.
        /// </summary>
        public static bool CheckRelationToFeatureClass(
            [NotNull] FeatureClass parentFClass, [NotNull] FeatureClass childFClass, string attributeName) {
            if (parentFClass == null) {
                throw new ArgumentNullException("parentFClass");
            }
            if (childFClass == null) {
                throw new ArgumentNullException("childFClass");
            }
            foreach (Relation exitingRelation in parentFClass.ChildRelations) {
                if (exitingRelation.ChildFeatureClass == null || childFClass.ID != exitingRelation.ChildFeatureClass.ID) {
                    // We might have a relation with no child (old bug)
                    continue;
                }
                if (
                    string.Compare(
                        attributeName, exitingRelation.ChildColumnName, true,
                        System.Globalization.CultureInfo.CurrentCulture) == 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns without doing anything when the map is not connected. Otherwise it hands the
        /// work to CreateMarkerFunctionInteraction through the application's interaction mechanism.
        /// </summary>
        public void CreateMarkerFunction([NotNull] Dialog dialog, string moduleName, bool allFeaturesInFilter) {
            if (dialog == null) {
                throw new ArgumentNullException("dialog");
            }
            Document doc = dialog.Document;
            if (!doc.Map.IsConnected(true)) {
                return;
            }
            // The handler reads these back by position, so the order dialog, module name, filter
            // flag must match it.
            var args = new object[] {dialog, moduleName, allFeaturesInFilter};
            dialog.ApplicationObject.Interaction(CreateMarkerFunctionInteraction, args);
        }

        /// <summary>
        /// Warns and stops if the dialog has no current record. Otherwise it creates the missing
        /// markers and then opens every marker linked to the gathered FIDs, including markers that
        /// already existed.
        /// </summary>
        private void CreateMarkerFunctionInteraction([CanBeNull] object sender, [NotNull] InteractionEventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }
            var args = (object[]) e.Data;
            var dialog = (Dialog) args[0];
            var moduleName = (string) args[1];
            var allFeaturesInFilter = (bool) args[2];
            if (!dialog.Record.Available) {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }
            var fids = new List<long>();
            // With the flag set, every FID in the dialog's filter is handled; without it, only the
            // current record's FID is.
            if (allFeaturesInFilter) {
                fids.AddRange(dialog.Record.Fids);
            } else {
                fids.Add(dialog.Record.Fid());
            }
            // Get all Fids from selection without MarkerFIDs
            IList<long> fidsNotMarked = FunctionOnFeatureHelper.SortOutFidsWithRelatedFeature(dialog.Document, _generalConstants.MarkerFClassName, _generalConstants.AttrNameMarkerToFeatures, fids);
            //Create for each fid without markers a marker
            FeatureClass markerFClass = dialog.Connection.FeatureClasses.Get(_generalConstants.MarkerFClassName);
            // For a whole filter, markers are inserted without digitizing, one for each FID
            // lacking a marker, and each holds that FID in its link attribute.
            if (allFeaturesInFilter) {
                foreach (long fid in fidsNotMarked) {
                    Feature marker = markerFClass.CreateFeature();
                    marker.Attributes.Get(_generalConstants.AttrNameMarkerToFeatures).Value = fid;
                    markerFClass.InsertFeature(ref marker);
                }
            } else {
                //Just one new Marker wanted
                if (fidsNotMarked.Count != 0) {
                    var inserter = new FeatureInserter<long>();
                    inserter.Tag = dialog.Record.Fid();
                    inserter.FeatureInserting += Marker_FeatureInserting;
                    FeatureList newMarker = dialog.Document.Map.DigitizeFeatures(
                        markerFClass, FeatureClassType.Point,
                        Autodesk.Map.IM.Modules.Common.Properties.Resources.DigitizeAMarker, null, true, null,
                        inserter.FeatureInsert, null);
                    // If digitizing returns no features, a marker is still inserted, linked to the
                    // current FID but without a digitized point.
                    if (newMarker.Count == 0) {
                        Feature marker = markerFClass.CreateFeature();
                        marker.Attributes.Get(_generalConstants.AttrNameMarkerToFeatures).Value = dialog.Record.Fid();
                        markerFClass.InsertFeature(ref marker);
                    }
                }
            }
            // Now open the dialog
            var fidsToOpen = new List<long>();
            // Get all Fids from selection with MarkerFIDs
            var parameters =
                markerFClass.Connection.BuildMultipleInConditionsEnumerable(
                    _generalConstants.AttrNameMarkerToFeatures, fids, "fid",
                    markerFClass.Attributes.Get(_generalConstants.AttrNameMarkerToFeatures));

            // Each pair from BuildMultipleInConditionsEnumerable goes to GetFeatureIDs as
            // condition and value, and the IDs found are collected. The search covers all gathered
            // FIDs, not only the newly marked ones.
            foreach (var parameter in parameters) {
                fidsToOpen.AddRange(markerFClass.GetFeatureIDs(parameter.Key, parameter.Value));
            }
            FunctionOnFeatureHelper.OpenGenericDialog(dialog.Document, markerFClass, fidsToOpen.ToArray());
        }

        /// <summary>
        /// Runs for each feature that digitizing asks to insert. It writes the FID held in the
        /// inserter's Tag into the marker link attribute when the feature has one, then inserts the
        /// feature; a failed insert sets Cancel, so FeatureInsert reports false.
        /// </summary>
        private void Marker_FeatureInserting(
            [NotNull] FeatureInserter<long> sender, [NotNull] FeatureInserter<long>.FeatureInsertEventArgs e) {
            if (sender == null) {
                throw new ArgumentNullException("sender");
            }
            if (e == null) {
                throw new ArgumentNullException("e");
            }
            long fid = sender.Tag;

            //Do this manually because the insertFeatureDelegate does not fit and so it would be not possible to assign the current dialog fid to the insertingFeature in any function
            Autodesk.Map.IM.Data.Attribute markerToFunctionAttr = e.Feature.Attributes[_generalConstants.AttrNameMarkerToFeatures];
            if (markerToFunctionAttr != null) {
                markerToFunctionAttr.Value = fid;
            }
            if (!e.Feature.FeatureClass.InsertFeature(ref e.Feature, e.ReadGeometryAfterInsert)) {
                // Feature not inserted User may wanted to recreate the feature without any of the default values on the feature.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same flow as marker creation, but run directly with no connection check and no
        /// digitizing. One work order is inserted through CreateFeature for each gathered FID that
        /// has none, then all work orders linked to the gathered FIDs are opened.
        /// </summary>
        public void CreateMaintenanceFunction([NotNull] Dialog dialog, string moduleName, bool allFeaturesInFilter) {
            if (dialog == null) {
                throw new ArgumentNullException("dialog");
            }
            if (!dialog.Record.Available) {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }
            var fids = new List<long>();
            if (allFeaturesInFilter) {
                fids.AddRange(dialog.Record.Fids);
            } else {
                fids.Add(dialog.Record.Fid());
            }

            IList<long> fidsNotMaintained = FunctionOnFeatureHelper.SortOutFidsWithRelatedFeature(dialog.Document, _generalConstants.MaintenanceFClassName, _generalConstants.AttrNameMaintenanceToFeatures, fids);
            FeatureClass workOrdersFClass = dialog.Connection.FeatureClasses.Get(_generalConstants.MaintenanceFClassName);
            foreach (long fid in fidsNotMaintained) {
                Feature order = workOrdersFClass.CreateFeature();
                order.Attributes.Get(_generalConstants.AttrNameMaintenanceToFeatures).Value = fid;
                workOrdersFClass.InsertFeature(ref order);
            }
            var fidsToOpen = new List<long>();
            // Get all Fids from selection with WoFIDs
            var parameters =
                workOrdersFClass.Connection.BuildMultipleInConditionsEnumerable(
                    _generalConstants.AttrNameMaintenanceToFeatures, fids, "fid",
                    workOrdersFClass.Attributes.Get(_generalConstants.AttrNameMaintenanceToFeatures));
            foreach (var parameter in parameters) {
                fidsToOpen.AddRange(workOrdersFClass.GetFeatureIDs(parameter.Key, parameter.Value));
            }
            FunctionOnFeatureHelper.OpenGenericDialog(dialog.Document, workOrdersFClass, fidsToOpen.ToArray());
        }

        #region Nested type: FeatureInserter

        /// <summary>
        /// Turns an insert callback into an event so the handler can read a value stored in Tag;
        /// here T is long and Tag carries the target FID.
        /// </summary>
        private class FeatureInserter<T> {
            [UsedImplicitly]
            internal T Tag;

            internal event FeatureInsertHandler FeatureInserting;

            /// <summary>
            /// Passed to DigitizeFeatures as its insert callback. It raises FeatureInserting and
            /// returns true unless a handler set Cancel; with no handler attached it returns false.
            /// </summary>
            internal bool FeatureInsert([NotNull] ref Feature feature, bool readGeometryAfterInsert) {
                if (feature == null) {
                    throw new ArgumentNullException("feature");
                }
                if (FeatureInserting != null) {
                    var args = new FeatureInsertEventArgs(feature, readGeometryAfterInsert);
                    FeatureInserting(this, args);
                    return !args.Cancel;
                }
                return false;
            }

            #region Nested type: FeatureInsertEventArgs

            /// <summary>
            /// Feature is a plain field so the handler can pass it by ref to InsertFeature, and
            /// Cancel is how the handler reports a failed insert.
            /// </summary>
            internal class FeatureInsertEventArgs : EventArgs {
                internal bool Cancel;

                internal Feature Feature;

                [UsedImplicitly]
                internal readonly bool ReadGeometryAfterInsert;

                internal FeatureInsertEventArgs(
                    [NotNull] Feature Feature, bool ReadGeometryAfterInsert) {
                    if (Feature == null) {
                        throw new ArgumentNullException("Feature");
                    }
                    this.Feature = Feature;
                    this.ReadGeometryAfterInsert = ReadGeometryAfterInsert;
                }
            }

            #endregion

            #region Nested type: FeatureInsertHandler

            internal delegate void FeatureInsertHandler(
                FeatureInserter<T> sender, FeatureInsertEventArgs e);

            #endregion
        }

        #endregion
    }
}
