/*
 * Event data that carries a writable feature collection, which handlers may change, together with
 * the IDs of features they should skip.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Templates
{
    public class FeaturesForTemplateEventArgs : EventArgs
    {
        private ICollection<Feature> features;
        private ICollection<long> fidsToIgnore;

        internal FeaturesForTemplateEventArgs(ICollection<Feature> features, ICollection<long> fidsToIgnore)
        {
            if (features == null)
            {
                throw new ArgumentNullException("features");
            }
            // A read-only collection is rejected. The writable one is kept by reference, so
            // changes made by handlers show up in the caller's own collection.
            if (features.IsReadOnly)
            {
                throw new ArgumentException();
            }
            this.features = features;

            if (fidsToIgnore == null)
            {
                //pre-configure with an empty collection
                this.fidsToIgnore = new long[] { };
            }
            else
            {
                //wrap in a ReadOnlyCollection
                this.fidsToIgnore = new ReadOnlyCollection<long, ICollection<long>>(fidsToIgnore);
            }
        }

        public ICollection<Feature> Features
        {
            get { return features; }
        }

        /// <summary>
        /// Never null: it is empty when the constructor got null, and otherwise a read-only wrapper
        /// over the caller's IDs.
        /// </summary>
        public ICollection<long> FidsToIgnore
        {
            get { return fidsToIgnore; }
        }
    }
}
