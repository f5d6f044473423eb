using System;
using System.Xml;
using System.Collections.Generic;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for the MainCustomContent object in the Fusion
    /// Application Definition schema. This is the value of the Extension
    /// element of the MapGroup elements under the MapDefinition element
    /// in the Fusion Application Definition schema
    /// (version 2.1)
    /// </summary>
    public class ApplicationDefinitionMainCustomContent : ApplicationDefinitionCustomContent
    {
        /// <summary>
        /// The name of the Google script element
        /// </summary>
        public const string PROP_GOOGLESCRIPT = "GoogleScript";

        /// <summary>
        /// The name of the Yahoo script element
        /// </summary>
        public const string PROP_YAHOOSCRIPT = "YahooScript";

        /// <summary>
        /// The name of the Virtual Earth script element
        /// </summary>
        public const string PROP_VIRTUALEARTHSCRIPT = "VirtualEarthScript";

        /// <summary>
        /// The name of the Open Street Map script element
        /// </summary>
        public const string PROP_OPENSTREETMAPSCRIPT = "OpenStreetMapScript";

        /// <summary>
        /// The name of the map stamen script element
        /// </summary>
        public const string PROP_STAMENMAPSCRIPT = "StamenScript";

        private string googleScript;
        private string yahooScript;
        private string virtualEarthScript;
        private string openStreetMapScript;
        private string stamenMapScript;

        /// <summary>
        /// Get or set Google script for a Google map
        /// </summary>
        public string GoogleScript
        {
            get { return googleScript; }
            set { SetProperty(ref googleScript, value, PROP_GOOGLESCRIPT); }
        }

        /// <summary>
        /// Get or set Yahoo script for a Yahoo map
        /// </summary>
        public string YahooScript
        {
            get { return yahooScript; }
            set { SetProperty(ref yahooScript, value, PROP_YAHOOSCRIPT); }
        }

        /// <summary>
        /// Get or set Virtual Earth script for a Virtual Earth map
        /// </summary>
        public string VirtualEarthScript
        {
            get { return virtualEarthScript; }
            set { SetProperty(ref virtualEarthScript, value, PROP_VIRTUALEARTHSCRIPT); }
        }

        /// <summary>
        /// Get or set OpenStreetMap script for an OpenStreetMap map
        /// </summary>
        public string OpenStreetMapScript
        {
            get { return openStreetMapScript; }
            set { SetProperty(ref openStreetMapScript, value, PROP_OPENSTREETMAPSCRIPT); }
        }

        /// <summary>
        /// Get or set Stamen script for a Stamen map
        /// </summary>
        public string StamenMapScript
        {
            get { return stamenMapScript; }
            set { SetProperty(ref stamenMapScript, value, PROP_STAMENMAPSCRIPT); }
        }

        protected override void ProcessCustomXmlElements(XmlElement[] elements)
        {
            // Unlike the other content types, unknown elements are not put back into
            // customElements here, so they are lost on read.
            customElements.Clear();
            if (elements != null)
            {
                foreach (XmlElement elem in elements)
                {
                    // These are separate ifs rather than else-ifs; each element still matches at
                    // most one name, so the result is the same.
                    if (PROP_GOOGLESCRIPT == elem.Name)
                        googleScript = elem.InnerXml.Replace("&amp;", "&");
                    if (PROP_YAHOOSCRIPT == elem.Name)
                        yahooScript = elem.InnerXml.Replace("&amp;", "&");
                    if (PROP_VIRTUALEARTHSCRIPT == elem.Name)
                        virtualEarthScript = elem.InnerXml.Replace("&amp;", "&");
                    if (PROP_OPENSTREETMAPSCRIPT == elem.Name)
                        openStreetMapScript = elem.InnerText.Replace("&amp;", "&");
                    if (PROP_STAMENMAPSCRIPT == elem.Name)
                        stamenMapScript = elem.InnerText.Replace("&amp;", "&");
                }
            }
        }

        protected override List<XmlElement> GetAdditionalElements()
        {
            List<XmlElement> elements = new List<XmlElement>();
            XmlDocument doc = new XmlDocument();

            // Empty or null scripts are left out of the output entirely rather than written as
            // empty elements.
            if (!string.IsNullOrEmpty(googleScript))
            {
                // The script element contains <script type="text/javascript" src="...">,
                // so any &amp; entities in the text are turned back into plain
                // ampersands before the element is created.
                if (googleScript.Contains("&amp;"))
                {
                    // This also rewrites the stored field, so reading the property after a save
                    // shows the unescaped text.
                    googleScript = googleScript.Replace("&amp;", "&");
                }
                elements.Add(CreateElement(doc, PROP_GOOGLESCRIPT, googleScript));
            }
            if (!string.IsNullOrEmpty(yahooScript))
            {
                // The same as for Google Script above but with Yahoo Script
                if (yahooScript.Contains("&amp;"))
                {
                    yahooScript = yahooScript.Replace("&amp;", "&");
                }
                elements.Add(CreateElement(doc, PROP_YAHOOSCRIPT, yahooScript));
            }
            // Virtual Earth, OpenStreetMap and Stamen scripts are written as they are, with no
            // &amp; rewriting.
            if (!string.IsNullOrEmpty(virtualEarthScript))
                elements.Add(CreateElement(doc, PROP_VIRTUALEARTHSCRIPT, virtualEarthScript));
            if (!string.IsNullOrEmpty(openStreetMapScript))
                elements.Add(CreateElement(doc, PROP_OPENSTREETMAPSCRIPT, openStreetMapScript));
            if (!string.IsNullOrEmpty(stamenMapScript))
                elements.Add(CreateElement(doc, PROP_STAMENMAPSCRIPT, stamenMapScript));

            return elements;
        }
    }
}
