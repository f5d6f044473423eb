/*
 * Presents a feature record as a plot scale definition, reading the scale numerator, the
 * denominator and the identifier from named attributes on each access rather than caching them.
 * Equality requires both the same FID and an equal feature class. The hash uses only the FID.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class PlotScaleDef : IPlotScaleDef, IEquatable<IPlotScaleDef>
    {
        private Feature feature;

        internal PlotScaleDef(Feature feature)
        {
            // A null feature is rejected here, so the attribute reads, the hash and Equals can
            // dereference it without checks.
            if (null == feature) throw new ArgumentNullException("feature");
            this.feature = feature;
        }

        #region IPlotScaleDef Members

        public Scale Scale
        {
            get
            {
                double scaleNum = this.feature.Attributes["SCALE_NUMERATOR"].ValueDouble;
                double scaleDenom = feature.Attributes["SCALE_DENOMINATOR"].ValueDouble;
                // If the Scale constructor throws ArgumentException for the stored pair, the
                // getter returns default(Scale) instead of propagating the error.
                try
                {
                    return new Scale(scaleNum, scaleDenom);
                }
                catch (ArgumentException)
                {
                    return default(Scale);
                }
            }
        }

        public string Identifier
        {
            get { return this.feature.Attributes["IDENTIFIER"].ValueString; }
        }

        public Feature Feature
        {
            get { return this.feature; }
        }

        public override string ToString()
        {
            return this.Identifier;
        }

        #endregion

        #region object member overrides

        public override int GetHashCode()
        {
            // The hash uses the feature ID, which Equals also compares, so equal definitions
            // always share a hash code.
            return this.feature.FID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IPlotScaleDef);
        }

        #endregion

        #region IEquatable Members

        /// <summary>
        /// Accepts any IPlotScaleDef implementation and compares through its Feature property.
        /// Features with the same FID in different feature classes are therefore not equal.
        /// </summary>
        public bool Equals(IPlotScaleDef other)
        {
            if (other != null)
            {
                Feature f1 = this.Feature;
                Feature f2 = other.Feature;

                FeatureClass fc1 = f1.FeatureClass;
                FeatureClass fc2 = f2.FeatureClass;
                return f1.FID == f2.FID && fc1.Equals(fc2);
            }
            return false;
        }

        #endregion
    }
}
