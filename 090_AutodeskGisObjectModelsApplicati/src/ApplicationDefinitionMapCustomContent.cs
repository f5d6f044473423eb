using System;
using System.Xml;
using System.Collections.Generic;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for the MapCustomContent object in the Fusion
    /// Application Definition schema. This is the value of the Extension 
    /// element of the Map elements corresponding to a Misalor map in the
    /// Fusion Application Definition schema
    /// (version 2.1)
    /// </summary>
    public class ApplicationDefinitionMapCustomContent : ApplicationDefinitionCustomContent
    {
        /// <summary>
        /// The name of the resource ID property
        /// </summary>
        public const string PROP_RESOURCEID = "ResourceId";

        /// <summary>
        /// The name of the selection as overlay property
        /// </summary>
        public const string PROP_SELECTIONASOVERLAY = "SelectionAsOverlay";

        /// <summary>
        /// Default value of the selection as overlay property
        /// </summary>
        public const bool PROP_SELECTIONASOVERLAY_DEFAULT = true;

        /// <summary>
        /// The name of the selection color property
        /// </summary>
        public const string PROP_SELECTIONCOLOR = "SelectionColor"; // NOXLATE
            
        /// <summary>
        /// The value of the default selection color property
        /// </summary>
        public const string PROP_SELECTIONCOLOR_DEFAULT = "0x0000FFA0"; // NOXLATE

        private string resourceId;
        private bool selectionAsOverlay;
        private string selectionColor;
        
        /// <summary>
        /// Creates a new MapCustomContent object with
        /// default parameter values
        /// </summary>
        public ApplicationDefinitionMapCustomContent()
        {
            // A fresh object starts with overlay on and the default colour, so an empty document
            // keeps them.
            selectionAsOverlay = PROP_SELECTIONASOVERLAY_DEFAULT;
            selectionColor = PROP_SELECTIONCOLOR_DEFAULT;
        }

        /// <summary>
        /// Gets or sets the ResourceId of the MisaLor map resource
        /// </summary>
        public string ResourceId
        {
            get { return resourceId; }
            set { SetProperty(ref resourceId, value, PROP_RESOURCEID);}
        }

        /// <summary>
        /// Gets or sets whether selected features
        /// are displayed as an overlay
        /// </summary>
        public bool SelectionAsOverlay
        {
            get { return selectionAsOverlay; }
            set { SetProperty(ref selectionAsOverlay, value, PROP_SELECTIONASOVERLAY); }
        }

        /// <summary>
        /// Gets or sets the string representing the
        /// selection color as a 32-bit number in hexadecimal
        /// </summary>
        public string SelectionColor
        {
            get { return selectionColor; }
            set { SetProperty(ref selectionColor, value, PROP_SELECTIONCOLOR); }
        }

        protected override void ProcessCustomXmlElements(XmlElement[] elements)
        {
            customElements.Clear();
            if (elements != null)
            {
                foreach (XmlElement elem in elements)
                {
                    if (PROP_RESOURCEID == elem.Name)
                        resourceId = elem.InnerText;
                    else if (PROP_SELECTIONASOVERLAY == elem.Name)
                    {
                        bool value;
                        // An unparsable value leaves the current setting instead of throwing.
                        if (bool.TryParse(elem.InnerText, out value))
                        {
                            selectionAsOverlay = value;
                        }
                    }
                    else if (PROP_SELECTIONCOLOR == elem.Name)
                        selectionColor = elem.InnerText;
                    else
                        customElements.Add(elem);
                }
            }
        }

        protected override List<XmlElement> GetAdditionalElements()
        {
            List<XmlElement> elements = new List<XmlElement>();
            XmlDocument doc = new XmlDocument();

            // All three elements are always written, even when ResourceId is null.
            elements.Add(CreateElement(doc, PROP_RESOURCEID, resourceId));
            elements.Add(CreateElement(doc, PROP_SELECTIONASOVERLAY, selectionAsOverlay));
            elements.Add(CreateElement(doc, PROP_SELECTIONCOLOR, selectionColor));

            return elements;
        }
    }
}
