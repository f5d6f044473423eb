using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
    //all functions work with the parameter fids
    internal class LabelEnumerable : IEnumerable<Feature>
    {
        Autodesk.Map.IM.Data.FeatureClass featureClass;
        Autodesk.Map.IM.Data.FeatureClass actualFeatureClass;
        long[] fids;
        ValidateLabelFeature labelFeatureCallback;

        /// <summary>
        /// Creates a label enumerable from the specified feature class filtering only the features
        /// for the label and returning the associated feature parent when available.
        /// </summary>
        /// <param name="featureClass">Feature class for which the labels should be generated.</param>
        /// <param name="featureClassCallback">Callback to be used to determine the real label for a particular feature.</param>
        /// <param name="fids">Feature ids to be used to obtain the label.</param>
        internal LabelEnumerable(FeatureClass featureClass, ValidateLabelFeature featureClassCallback, long[] fids)
        {
            this.featureClass = featureClass;
            this.fids = fids;
            // A null fids means every feature id of the class.
            if (this.fids == null)
            {
                this.fids = this.featureClass.GetFeatureIDs(null);
            }

            this.labelFeatureCallback = featureClassCallback;
            if (this.labelFeatureCallback == null)
            {
                this.actualFeatureClass = this.featureClass;
            }
            else
            {
                // The target class is taken from the first id that resolves to a feature. It is
                // the class of the callback's parent, or the label's own class when the callback
                // returns null. The other ids are not consulted here.
                Autodesk.Map.IM.Data.Feature labelFeature;
                Autodesk.Map.IM.Data.Feature feature = null;
                for (int i = 0; i < this.fids.Length; i++)
                {
                    labelFeature = featureClass.GetFeature(this.fids[i]);
                    if (labelFeature != null)
                    {
                        feature = this.labelFeatureCallback(labelFeature);
                        this.actualFeatureClass = (feature == null) ? labelFeature.FeatureClass : feature.FeatureClass;
                        break;
                    }
                }
                // No id resolved, so the ids are cleared. Enumeration then yields nothing and
                // ActualFeatureClass stays null.
                if (this.actualFeatureClass == null)
                {
                    this.fids = new long[0];
                }
            }
        }

        #region IEnumerable<Feature> Members

        /// <summary>
        /// Canonical way to implement GetEnumerator with an iterator returning an IEnumerator{Feature}.  
        /// </summary>
        /// <returns>Returns an enumerator over the contained features.</returns>
        public IEnumerator<Feature> GetEnumerator()
        {
            Feature featureParent, feature;
            bool doLabelFeatureValidation = labelFeatureCallback != null;

            for (int i = 0; i < fids.Length; i++)
            {
                // Features are fetched again on every enumeration. Ids whose feature no longer
                // resolves are skipped.
                feature = featureClass.GetFeature(fids[i]);
                if (feature != null)
                {
                    featureParent = doLabelFeatureValidation ? labelFeatureCallback(feature) : feature;

                    // A null from the callback falls back to the label feature itself.
                    if (featureParent == null)
                        featureParent = feature;

                    // Only features of the class fixed in the constructor are yielded. Example: if
                    // the first label's parent is in class P, labels whose parents are in another
                    // class are dropped.
                    if (featureParent.FeatureClass.Equals(this.actualFeatureClass))
                        yield return featureParent;
                }
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        internal FeatureClass ActualFeatureClass
        {
            get
            {
                return this.actualFeatureClass;
            }
        }

    }
}
