using System.Xml;
using System.Collections.Generic;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for the InvokeUrlCustomContent object in the Fusion
    /// Application Definition schema. This is the value of the Extension 
    /// element of the ToolbarItem elements corresponding to the
    /// advanced InvokeUrlCommand in the Fusion Application Definition
    /// schema (version 2.1)
    /// </summary>
    public class ApplicationDefinitionInvokeUrlCustomContent : ApplicationDefinitionCustomContent
    {
        /// <summary>
        /// The name of the url property
        /// </summary>
        public const string PROP_URL = "Url";

        /// <summary>
        /// The name of the target property
        /// </summary>
        public const string PROP_TARGET = "Target";

        /// <summary>
        /// The name of the disable if selection empty property
        /// </summary>
        public const string PROP_DISABLEIFSELECTIONEMPTY = "DisableIfSelectionEmpty";

        /// <summary>
        /// The name of the layer set element
        /// </summary>
        public const string ELEM_LAYER_SET = "LayerSet";

        /// <summary>
        /// The name of the layer element
        /// </summary>
        public const string ELEM_LAYER = "Layer";

        /// <summary>
        /// The name of the Additional Parameter element
        /// </summary>
        public const string ELEM_ADDITIONALPARAMETER = "AdditionalParameter";

        /// <summary>
        /// The name of the Key element
        /// </summary>
        public const string ELEM_KEY = "Key";

        /// <summary>
        /// The name of the Value element
        /// </summary>
        public const string ELEM_VALUE = "Value";

        /// <summary>
        /// Set only through the properties so SetProperty can report the change; the XML reader
        /// assigns the fields directly and so raises no change.
        /// </summary>
        private string url;
        private string target;
        private bool disableIfSelectionEmpty;
        private ApplicationDefinitionLayerCollection layers;
        private ApplicationDefinitionParameterPairCollection additionalParams;

        /// <summary>
        /// Creates a new InvokeUrlCustomContent object
        /// </summary>
        public ApplicationDefinitionInvokeUrlCustomContent()
        {
            // True until a DisableIfSelectionEmpty element says otherwise, so a document without
            // that element keeps the command disabled on an empty selection.
            disableIfSelectionEmpty = true;  // By default this flag is set to true
            layers = new ApplicationDefinitionLayerCollection();
            additionalParams = new ApplicationDefinitionParameterPairCollection();
            // Registering both collections makes them children of this object, so changes inside
            // them belong to this content.
            RegisterChild(layers);
            RegisterChild(additionalParams);
        }

        /// <summary>
        /// The URL to invoke
        /// </summary>
        public string Url
        {
            get { return url; }
            set { SetProperty(ref url, value, PROP_URL); }
        }

        /// <summary>
        /// The name of the window or frame in which to display the URL
        /// </summary>
        public string Target
        {
            get { return target; }
            set { SetProperty(ref target, value, PROP_TARGET); }
        }

        /// <summary>
        /// Whether the Invoke URL command should be disabled when the current
        /// selection is empty
        /// </summary>
        public bool DisableIfSelectionEmpty
        {
            get { return disableIfSelectionEmpty; }
            set { SetProperty(ref disableIfSelectionEmpty, value, PROP_DISABLEIFSELECTIONEMPTY); }
        }

        /// <summary>
        /// Gets the collection of layer names
        /// </summary>
        public ApplicationDefinitionLayerCollection Layers
        {
            get { return layers; }
        }

        /// <summary>
        /// Gets the collection of additional parameter key/value pairs
        /// </summary>
        public ApplicationDefinitionParameterPairCollection AdditionalParams
        {
            get
            {
                return additionalParams;
            }
        }

        protected override void ProcessCustomXmlElements(XmlElement[] elements)
        {
            // Any element not recognised below is kept in customElements; clearing first stops a
            // second read from piling up entries from an earlier document.
            customElements.Clear();
            layers.Clear();
            additionalParams.Clear();
            if (elements != null)
            {
                foreach (XmlElement elem in elements)
                {
                    if (PROP_URL == elem.Name)
                        url = elem.InnerText;
                    else if (PROP_TARGET == elem.Name)
                        target = elem.InnerText;
                    else if (PROP_DISABLEIFSELECTIONEMPTY == elem.Name)
                        disableIfSelectionEmpty = (elem.InnerText.Trim().ToLower() == true.ToString().ToLower());
                    else if (ELEM_LAYER_SET == elem.Name)
                    {
                        if (elem.ChildNodes != null)
                        {
                            foreach (XmlNode node in elem.ChildNodes)
                            {
                                if (ELEM_LAYER == node.Name)
                                {
                                    // Layer names are trimmed and added in document order;
                                    // duplicates and empty names are kept as they come.
                                    layers.AddLayer(node.InnerText.Trim());
                                }
                            }
                        }
                    }
                    else if (ELEM_ADDITIONALPARAMETER == elem.Name)
                    {
                        if (elem.ChildNodes != null)
                        {
                           // If Key appears more than once the last one wins, and a missing Value
                           // gives an empty string rather than null.
                           string key = null;
                           string value = "";
                    
                           foreach (XmlNode node in elem.ChildNodes)
                           {
                                if (ELEM_KEY == node.Name)
                                {
                                    key = node.InnerText.Trim();
                                }
                                else if (ELEM_VALUE == node.Name)
                                {
                                    value = node.InnerText.Trim();
                                }
                            }

                            // A parameter with no key or an all-blank key is dropped silently, so
                            // it will not be written back out.
                            if ((key != null) && (key.Length > 0))
                            {
                                additionalParams.Add(new ApplicationDefinitionParameterPair(key, value));
                            }
                        }
                    }
                    else
                        customElements.Add(elem);
                }
            }
        }

        protected override List<XmlElement> GetAdditionalElements()
        {
            List<XmlElement> elements = new List<XmlElement>();
            XmlDocument doc = new XmlDocument();

            // Url, DisableIfSelectionEmpty and Target are always written, in that order, even when
            // null, so a saved document always carries all three.
            elements.Add(CreateElement(doc, PROP_URL, url));
            elements.Add(CreateElement(doc, PROP_DISABLEIFSELECTIONEMPTY, disableIfSelectionEmpty));
            elements.Add(CreateElement(doc, PROP_TARGET, target));

            // Only create the layer set section if there are layers set up
            if (layers.Count > 0)
            {
                XmlElement layerSetElem = doc.CreateElement(ELEM_LAYER_SET);
                foreach (string layer in layers)
                {
                    System.Xml.XmlElement layer_elem = CreateElement(doc, ELEM_LAYER, layer);
                    layerSetElem.AppendChild(layer_elem);
                }
                elements.Add(layerSetElem);
            }

            // Only create the additional params if there are additional  params
            if (additionalParams.Count > 0)
            {
                // Each pair becomes its own AdditionalParameter element holding Key then Value,
                // the same shape the reader expects.
                foreach (ApplicationDefinitionParameterPair pair in additionalParams)
                {
                    XmlElement additionalParamElem = doc.CreateElement(ELEM_ADDITIONALPARAMETER);
                    XmlElement keyElem = CreateElement(doc, ELEM_KEY, pair.Key);
                    XmlElement valElem = CreateElement(doc, ELEM_VALUE, pair.Value);
                    additionalParamElem.AppendChild(keyElem);
                    additionalParamElem.AppendChild(valElem);
                    elements.Add(additionalParamElem);
                }
            }

            return elements;
        }
    }
}
