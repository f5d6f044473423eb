/*
 * Wraps a raster load procedure for editing: it exposes the subsample factor, overlap treatment
 * and feature source name, and keeps one GeoReferenceOverrideProxy per geo-reference override,
 * keyed by source file. Edits made on a proxy are copied into the matching model override by
 * OverridesPropertyChanged. Adding or removing an override updates both the model list and the
 * proxy table, then raises OverridesChanged. The scalar setters write straight through to the load
 * procedure and notify only on a real change.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using OSGeo.FDO.Schema;

using Autodesk.MisaLor.Studio.Load;


namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
    /// <summary>Summary description for RasterLoadProcedureProxy.</summary>
    public class RasterLoadProcedureProxy : LoadProcedureProxy
    {
        /// <summary>
        /// Property names passed to OnPropertyChanged by the three setters below, so listeners can
        /// tell which value changed.
        /// </summary>
        internal const string PROP_SUBSAMPLE_FACTOR     = "SubsampleFactor";
        internal const string PROP_OVERLAP_TREATMENT    = "OverlapTreatment";
        internal const string PROP_FEATURESOURCENAME    = "FeatureSourceName";

        private RasterLoadProcedure loadProcedure;
        /// <summary>
        /// Maps source file name to its proxy; the keys equal the SourceFile of the model
        /// overrides, which is how OverridesPropertyChanged finds the model entry.
        /// </summary>
        private Hashtable proxies;

        /// <summary>
        /// Raised for collection changes, with this proxy as sender and a
        /// CollectionChangedEventArgs. It is also raised for forwarded edits to one override, with
        /// that override's proxy as sender.
        /// </summary>
        public EventHandler OverridesChanged;

        public RasterLoadProcedureProxy(RasterLoadProcedure loadProcedure)
        {
            this.loadProcedure = loadProcedure;
            this.proxies = new Hashtable();
            foreach (GeoReferenceOverride gro in this.loadProcedure.GeoReferenceOverrides)
            {
                GeoReferenceOverrideProxy p = new GeoReferenceOverrideProxy(gro.SourceFile, gro.LocationX, gro.LocationY, gro.ScaleX, gro.ScaleY);
				p.PropertyChanged += new EventHandler(OverridesPropertyChanged);
                this.proxies.Add(p.SourceFile, p);
            }
        }

        protected override LoadProcedure LoadProcedure
        {
            get { return this.loadProcedure; }
        }

        public GeoReferenceOverrideProxy GeoReferenceOverrideGet(string fileName)
        {
            return (this.proxies[fileName] as GeoReferenceOverrideProxy);
        }

        /// <summary>
        /// The model override is a new object built from the proxy's current values; later edits
        /// reach it through OverridesPropertyChanged. fileName must not already be present, since
        /// Hashtable.Add throws on a duplicate key.
        /// </summary>
        public void GeoReferenceOverrideAdd(string fileName, GeoReferenceOverrideProxy proxy)
        {
            GeoReferenceOverride o = new GeoReferenceOverride(fileName, proxy.LocationX, proxy.LocationY, proxy.ScaleX, proxy.ScaleY);
            this.loadProcedure.GeoReferenceOverrides.Add(o);
			proxy.PropertyChanged += new EventHandler(this.OverridesPropertyChanged);
            this.proxies.Add(fileName, proxy);

            // Read after the add, so this is the new entry's position in the model list.
            int index = this.loadProcedure.GeoReferenceOverrides.IndexOf(fileName);
            this.OnOverridesChanged(CollectionChange.Added, fileName, index);
        }

        public void GeoReferenceOverrideRemove(string fileName)
        {
            // Read before removal, so this reports the position the entry held. fileName must have
            // a proxy; otherwise p is null and the unsubscribe throws.
            int index = this.loadProcedure.GeoReferenceOverrides.IndexOf(fileName);
            GeoReferenceOverrideProxy p = (this.proxies[fileName] as GeoReferenceOverrideProxy);
			p.PropertyChanged -= new EventHandler(OverridesPropertyChanged);
			this.loadProcedure.GeoReferenceOverrides.Remove(fileName);
            this.proxies.Remove(fileName);

            this.OnOverridesChanged(CollectionChange.Removed, fileName, index);
        }

		/// <summary>
		/// Copies only the field named in the change event from the proxy to the model override
		/// with the same source file; other names are ignored. The event is forwarded to
		/// OverridesChanged in every case, even when args is not a PropertyChangeEventArgs.
		/// </summary>
		public void OverridesPropertyChanged(object source, EventArgs args)
		{
			PropertyChangeEventArgs propertyChangeEvent = args as PropertyChangeEventArgs;
			if(propertyChangeEvent != null)
			{
				GeoReferenceOverrideProxy proxy = source as GeoReferenceOverrideProxy;
				GeoReferenceOverride over = this.loadProcedure.GeoReferenceOverrides[proxy.SourceFile];
				switch (propertyChangeEvent.Name)
				{
					case "LocationX":
						over.LocationX = proxy.LocationX;
						break;
					case "LocationY":
						over.LocationY = proxy.LocationY;
						break;
					case "ScaleX":
						over.ScaleX = proxy.ScaleX;
						break;
					case "ScaleY":
						over.ScaleY = proxy.ScaleY;
						break;
				}
			}

			if (this.OverridesChanged != null)
			{
				this.OverridesChanged(source, args);
			}
		}

        // Properties
        public double SubsampleFactor
        {
            get
            {
                return this.loadProcedure.SubsampleFactor;
            }

            set
            {
                // Assigning the current value again raises no change notification.
                if (this.loadProcedure.SubsampleFactor != value)
                {
                    this.loadProcedure.SubsampleFactor = value;
                    this.OnPropertyChanged(PROP_SUBSAMPLE_FACTOR, value);
                }
            }
        }

        public OverlapTreatment OverlapTreatment
        {
            get
            {
                return this.loadProcedure.OverlapTreatment;
            }

            set
            {
                if (this.loadProcedure.OverlapTreatment != value)
                {
                    this.loadProcedure.OverlapTreatment = value;
                    this.OnPropertyChanged(PROP_OVERLAP_TREATMENT, value);
                }
            }
        }

        public string FeatureSourceName
        {
            get
            {
                return this.loadProcedure.FeatureSourceName;
            }

            set
            {
                if (this.loadProcedure.FeatureSourceName != value)
                {
                    this.loadProcedure.FeatureSourceName = value;
                    this.OnPropertyChanged(PROP_FEATURESOURCENAME, value);
                }
            }
        }

        protected void OnOverridesChanged(CollectionChange change, string fileName, int index)
        {
            CollectionChangedEventArgs args = new CollectionChangedEventArgs(this, change, fileName, index);

            if (this.OverridesChanged != null)
            {
                this.OverridesChanged(this, args);
            }
        }
    }
}
