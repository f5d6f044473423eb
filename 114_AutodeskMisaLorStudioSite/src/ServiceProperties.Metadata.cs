namespace Autodesk.MisaLor.Studio.Site
{
    public partial class ServiceProperties
    {
        /// <summary>
        /// Whether the resource is published through the map or feature web service.
        /// </summary>
        public bool IsPublished
        {
            get { return this.Get("IsPublished") == "1"; }
            set { this.properties["IsPublished"] = value ? "1" : "0"; }
        }

        public string Title
        {
            get { return this.Get("Title"); }
            set { this.properties["Title"] = value; }
        }

        public string Abstract
        {
            get { return this.Get("Abstract"); }
            set { this.properties["Abstract"] = value; }
        }

        public string ExtendedMetadata
        {
            get { return this.Get("ExtendedMetadata"); }
            set { this.properties["ExtendedMetadata"] = value; }
        }

        public string Keywords
        {
            get { return this.Get("Keywords"); }
            set { this.properties["Keywords"] = value; }
        }

        public string Bounds
        {
            get { return this.Get("Bounds"); }
            set { this.properties["Bounds"] = value; }
        }

        public string PrimarySrs
        {
            get { return this.Get("PrimarySrs"); }
            set { this.properties["PrimarySrs"] = value; }
        }

        public string OtherSrs
        {
            get { return this.Get("OtherSrs"); }
            set { this.properties["OtherSrs"] = value; }
        }

        public string Opaque
        {
            get { return this.Get("Opaque"); }
            set { this.properties["Opaque"] = value; }
        }

        public string Queryable
        {
            get { return this.Get("Queryable"); }
            set { this.properties["Queryable"] = value; }
        }

        /// <summary>
        /// The namespace prefix the feature web service gives the resource's feature types.
        /// </summary>
        public string Prefix
        {
            get { return this.Get("Prefix"); }
            set { this.properties["Prefix"] = value; }
        }

        /// <summary>
        /// The namespace URL that goes with Prefix.
        /// </summary>
        public string Url
        {
            get { return this.Get("Url"); }
            set { this.properties["Url"] = value; }
        }

        /// <summary>
        /// The stored text of a property; empty when the header holds none.
        /// </summary>
        private string Get(string name)
        {
            string value;
            return this.properties.TryGetValue(name, out value) && value != null ? value : string.Empty;
        }
    }
}
