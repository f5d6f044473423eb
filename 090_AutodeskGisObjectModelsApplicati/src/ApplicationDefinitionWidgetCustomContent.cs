/*
 * Holds a widget's extension parameters, split by the type that its widget info declares:
 * parameters typed xml are kept as lists of XmlElement, all others as plain strings. The
 * constructor indexes declared types by lowercased parameter name. SetParameter routes each value
 * by that index and fires a property change when the stored value changes.
 * ProcessCustomXmlElements reads the same parameters in from XML elements, keeping undeclared
 * elements in customElements, and GetAdditionalElements writes the parameters back out as
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionWidgetCustomContent : ApplicationDefinitionCustomContent
    {
        private ApplicationDefinitionWidgetInfoType widgetInfo;
        /// <summary>
        /// Maps a lowercased parameter name to its lowercased declared type; SetParameter uses it
        /// to choose string or XML storage.
        /// </summary>
        private Dictionary<string, string> ParamTypes = new Dictionary<string, string>();
        /// <summary>
        /// Values of parameters not typed xml, keyed by the name as passed in or as read from the
        /// element, so the case of the key is kept.
        /// </summary>
        private Dictionary<string, string> customParametersNormal = new Dictionary<string, string>();
        /// <summary>
        /// Elements of xml-typed parameters; one parameter can hold several elements.
        /// </summary>
        private Dictionary<string, List<XmlElement>> customParametersXml = new Dictionary<string, List<XmlElement>>();

        /// <summary>
        /// This object tracks widget extension parameters defined in the .xml file describing the widget and 
        /// places them into the Custom Content element of the WebLayout.
        /// </summary>
        /// <param name="widgetInfo">The xml data defining the widget.</param>
        public ApplicationDefinitionWidgetCustomContent(ApplicationDefinitionWidgetInfoType widgetInfo)
        {
            // If the widget info declares one name twice, in any case, the later declaration's
            // type overwrites the earlier one.
            this.widgetInfo = widgetInfo;

            // Pre-load some internal data structures to aid extension processing
            if (this.widgetInfo != null && this.widgetInfo.Parameter != null)
                foreach (ApplicationDefinitionWidgetParameterType parameter in this.widgetInfo.Parameter)
                    ParamTypes[parameter.Name.ToLower()] = parameter.Type.ToLower();
        }

        /// <summary>
        /// Generates the default value entries for all parameters based on WidgeInfo.
        /// </summary>
        public void SetDefaultValues()
        {
            // Each declared parameter goes through SetParameter, so xml-typed defaults are parsed
            // as XML and each change fires an event.
            if (this.widgetInfo != null && this.widgetInfo.Parameter != null)
            {
                foreach (ApplicationDefinitionWidgetParameterType parameter in this.widgetInfo.Parameter)
                    SetParameter(parameter.Name,
                        parameter.DefaultValue //SetParameter takes value string so type is unimportant
                        );
            }
        }

        /// <summary>
        /// The underlying Widget Database type.  Used for validation of Custom Content
        /// and the automatic creation of default values.
        /// </summary>
        public ApplicationDefinitionWidgetInfoType WidgetInfo
        {
            get { return this.widgetInfo; }
        }

        public void SetParameter(string paramName, string value)
        {
            // Throws KeyNotFoundException for a name not declared in the widget info, because the
            // type lookup uses the dictionary indexer. The lookup ignores case, but the value is
            // stored under paramName exactly as given.
            string type = ParamTypes[paramName.ToLower()];
            if ("xml" == type)
            {
                SetXmlParameter(paramName, value);
                return;
            }

            // An event fires only for a new name or a different value. For example, setting
            // Direction to Previous twice fires once, with an empty old value.
            if (!customParametersNormal.ContainsKey(paramName) || customParametersNormal[paramName] != value)
            {
                // Get the old property value
                string oldValue = "";
                if (customParametersNormal.ContainsKey(paramName))
                    oldValue = customParametersNormal[paramName];

                // Set the new value in the custom parameters dictionary
                customParametersNormal[paramName] = value;

                this.FirePropertyChangeEvent(paramName, oldValue, value);
            }
        }

        private void SetXmlParameter(string paramName, string value)
        {
            // Create a list of XmlElements
            List<XmlElement> listElement = new List<XmlElement>();
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // Wrap the value with the Extension root element incase more than one element is defined..
                string xmlText = "<Extension>" + value + "</Extension>";
                // The wrapper lets a value made of several sibling elements parse as one document.
                // GetElementsByTagName then collects every element named paramName at any depth,
                // so the value <Item>a</Item><Item>b</Item> for Item gives two elements.
                xmlDoc.LoadXml(xmlText);
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName(paramName);
                foreach (XmlNode node in nodeList)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        XmlElement xmlElement = node as XmlElement;
                        listElement.Add(xmlElement);
                    }
                }
            }
            catch (Exception)
            {
                // If the value is not well-formed XML, the parameter is stored as one empty
                // element, named after the trimmed paramName and built by CreateElement.
                listElement.Add(CreateElement(xmlDoc, paramName.Trim(), ""));
            }

            if (customParametersXml.ContainsKey(paramName))
            {
                string oldValue = null;
                // The old value is rebuilt by joining the stored elements' OuterXml and is
                // compared as text with the new value. Only when they differ is the list replaced
                // and an event fired.
                foreach (XmlElement element in customParametersXml[paramName])
                {
                    oldValue += element.OuterXml;
                }
                if (oldValue != value)
                {
                    customParametersXml[paramName].Clear();
                    customParametersXml[paramName].AddRange(listElement);
                    this.FirePropertyChangeEvent(paramName, oldValue, value);
                }
            }
            else
            {
                // The first assignment of a name always stores the list and fires an event with an
                // empty old value.
                customParametersXml[paramName] = new List<XmlElement>();
                customParametersXml[paramName].AddRange(listElement);
                this.FirePropertyChangeEvent(paramName, "", value);
            }
        }

        public string GetParameter(string paramName)
        {
            // Plain parameters are checked first. An xml parameter returns its elements' OuterXml
            // joined together, and a name found in neither returns null.
            string key = null;
            if (customParametersNormal.ContainsKey(paramName))
                key = customParametersNormal[paramName];
            else if (customParametersXml.ContainsKey(paramName))
                foreach (XmlElement element in customParametersXml[paramName])
                {
                    key += element.OuterXml;
                }
            return key;
        }

        protected override void ProcessCustomXmlElements(XmlElement[] elements)
        {
            // Without declared parameters, all elements are left to the base class.
            if (this.widgetInfo == null || this.widgetInfo.Parameter == null)
            {
                base.ProcessCustomXmlElements(elements);
                return;
            }

            // Each incoming element is matched to a declared parameter by exact, case-sensitive
            // name. Matches typed xml are appended to that parameter's element list, other matches
            // store the element's inner text, and unmatched elements go to customElements.
            this.customElements.Clear();
            if (elements != null)
            {
                foreach (XmlElement element in elements)
                {
                    bool match = false;
                    foreach (ApplicationDefinitionWidgetParameterType parameter in this.widgetInfo.Parameter)
                    {
                        if (parameter.Name == element.Name)
                        {
                            if ("xml" == parameter.Type.ToLower())
                            {
                                if (!customParametersXml.ContainsKey(parameter.Name))
                                    customParametersXml[element.Name] = new List<XmlElement>();
                                customParametersXml[element.Name].Add(element);
                            }
                            else
                                customParametersNormal[element.Name] = element.InnerText;
                            match = true;
                            break;
                        }
                    }
                    if (!match)
                        this.customElements.Add(element);
                }
            }
        }

        protected override List<XmlElement> GetAdditionalElements()
        {
            // Plain parameters are written first, as new elements built from their names and
            // values, followed by the stored elements of the xml parameters.
            List<XmlElement> listElement = new List<XmlElement>();
            XmlDocument xmlDoc = new XmlDocument();
            foreach (string name in customParametersNormal.Keys)
            {
                listElement.Add(CreateElement(xmlDoc, name.Trim(), customParametersNormal[name]));
            }

            foreach (string name in customParametersXml.Keys)
            {
                listElement.AddRange(customParametersXml[name]);
            }
            return listElement;
        }

    }
}
