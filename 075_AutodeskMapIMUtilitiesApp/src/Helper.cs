/*
 * Opens the document's generic attribute dialogs for features. One overload opens a dialog over a
 * set of FIDs of one feature class. One groups many utility features by the class that will show
 * them and calls the first overload once per class. One shows a single utility feature in its
 * class's dialog. A utility feature is shown through its attribute feature when it has one, and
 * through its geometry feature otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Utilities.App
{
    internal static class Helper
    {
        #region Static methods

        /// <summary>
        /// Null arguments throw. An empty FID collection returns without opening anything.
        /// </summary>
        internal static void OpenGenericDialog(Document aDocument, FeatureClass fc, ICollection fids)
        {
            if (aDocument == null)
            {
                throw new ArgumentNullException("aDocument");
            }

            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            if (fids == null)
            {
                throw new ArgumentNullException("fids");
            }

            if (fids.Count == 0)
            {
                return;
            }


            List<FcFidPair> featureTuples = new List<FcFidPair>();
            // Each element is unboxed as long, so the collection must hold boxed long values; any
            // other element type throws InvalidCastException here.
            foreach (long fid in fids)
            {
                featureTuples.Add(new FcFidPair(fc, fid));
            }

            // All pairs go to a single OpenDialog call, so the FIDs appear together rather than in
            // separate dialogs.
            aDocument.OpenDialog((IList<FcFidPair>)featureTuples);
        }

        internal static void OpenGenericDialog(Document aDocument, ICollection<UtilityFeature> utilityFeatures)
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

            // Maps feature class ID to an ArrayList of FIDs so that each class gets one dialog.
            // For example, three features of class 7 and one of class 9 give two entries and two
            // dialogs.
            Hashtable hashtable = new Hashtable();

            foreach (UtilityFeature utilityFeature in utilityFeatures)
            {
                // The attribute feature takes precedence over the geometry feature; a utility
                // feature with neither is skipped.
                if (utilityFeature.AttrFeature != null)
                {
                    long key = utilityFeature.UtilityFeatureClass.AttrFeatureClass.ID;
                    ArrayList fids = hashtable[key] as ArrayList;
                    if (fids == null)
                    {
                        fids = new ArrayList();
                        hashtable.Add(key, fids);
                    }

                    fids.Add(utilityFeature.AttrFeature.FID);
                }
                else if (utilityFeature.GeomFeature != null)
                {
                    long key = utilityFeature.UtilityFeatureClass.GeomFeatureClass.ID;
                    ArrayList fids = hashtable[key] as ArrayList;
                    if (fids == null)
                    {
                        fids = new ArrayList();
                        hashtable.Add(key, fids);
                    }

                    fids.Add(utilityFeature.GeomFeature.FID);
                }
            }

            // Hashtable enumeration order is unspecified, so the order in which the per-class
            // dialogs open is not fixed.
            foreach (DictionaryEntry entry in hashtable)
            {
                OpenGenericDialog(aDocument, aDocument.Connection.FeatureClasses[(long)entry.Key], entry.Value as ArrayList);
            }
        }

        internal static void OpenGenericDialog(Document aDocument, UtilityFeature utilityFeature)
        {
            if (aDocument == null)
            {
                throw new ArgumentNullException("aDocument");
            }

            // A null utility feature does nothing instead of throwing.
            if (utilityFeature != null)
            {
                if (utilityFeature.AttrFeature != null)
                {
                    Autodesk.Map.IM.Forms.Dialog attrDialog = aDocument.Dialogs.Item(utilityFeature.UtilityFeatureClass.AttrFeatureClass);
                    attrDialog.Show(new[] { utilityFeature.AttrFeature.FID });
                }
                else if (utilityFeature.GeomFeature != null)
                {
                    Dialog geomDialog = aDocument.Dialogs.Item(utilityFeature.UtilityFeatureClass.GeomFeatureClass);
                    geomDialog.Show(new[] { utilityFeature.GeomFeature.FID });
                }
            }
        }

        #endregion
    }
}
