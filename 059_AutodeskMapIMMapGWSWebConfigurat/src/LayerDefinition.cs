/*
 * Wraps a layer definition XML document so its feature mapping can be read and extra
 * PropertyMapping elements can be added. The constructor parses the XML once and reads three
 * things: the first ResourceId, the first FeatureName (split into a document part and a feature
 * part), and the names of the existing property mappings. AddPropertyMapping then inserts new
 * mappings ahead of the first Geometry element, and GetDefinition serialises the edited document.
 * The parsed document is kept and changed in place, so GetDefinition reflects every earlier
 * AddPropertyMapping call.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Autodesk.Map.IM.Map.GWS.WebConfiguration
{
    internal sealed class LayerDefinition
    {
        private readonly XmlDocument layerDoc;

        public string FeatureName { get; private set; }
        public string FeatureSourceId { get; private set; }
        public string DocumentName { get; private set; }

        /// <summary>
        /// Mapping names read from the first child of each PropertyMapping present at construction;
        /// filled only in the constructor and used to skip keys that are already mapped.
        /// </summary>
        private readonly List<string> propertyMappings = new List<string>();

        public LayerDefinition(string layerDefinitionXml)
        {
            // An empty string throws ArgumentNullException as well as null; malformed XML makes
            // LoadXml throw.
            if(string.IsNullOrEmpty(layerDefinitionXml))
            {
                throw new ArgumentNullException("layerDefinitionXml");
            }

            layerDoc = new XmlDocument();
            layerDoc.LoadXml(layerDefinitionXml);

            var tempList = layerDoc.GetElementsByTagName("ResourceId");
            if(tempList.Count != 0)
            {
                FeatureSourceId = tempList[0].InnerText;
            }

            tempList = layerDoc.GetElementsByTagName("FeatureName");
            if(tempList.Count != 0)
            {
                var featureName = tempList[0].InnerText;
                if(!string.IsNullOrEmpty(featureName))
                {
                    // Splits at the first colon: "Doc:Feature" gives DocumentName "Doc" and
                    // FeatureName "Feature", while "A:B:C" gives "A" and "B:C". With no colon both
                    // stay null, and ChangeLayerDefinition then returns the layer unchanged.
                    var splitIndex = featureName.IndexOf(':');
                    if(splitIndex != -1)
                    {
                        DocumentName = featureName.Substring(0, splitIndex);
                        FeatureName = featureName.Substring(splitIndex + 1);
                    }
                }
            }

            tempList = layerDoc.GetElementsByTagName("PropertyMapping");
            // Find all the property mapping name in the layer
            foreach(XmlNode propMappingNode in tempList)
            {
                // Each PropertyMapping is expected to have a child element whose text is the
                // mapping name.
                propertyMappings.Add(propMappingNode.FirstChild.InnerText);
            }
        }

        /// <summary>
        /// Returns true only if at least one element was inserted; returns false for null input,
        /// for a document without a Geometry element, or when every key is already mapped.
        /// </summary>
        public bool AddPropertyMapping(IEnumerable<KeyValuePair<string, string>> properties)
        {
            if(properties == null)
            {
                return false;
            }

            var geometryList = layerDoc.GetElementsByTagName("Geometry");
            if(geometryList.Count == 0)
            {
                return false;
            }

            var geometryNode = geometryList[0];
            var hasBeenChanged = false;

            foreach(var kvp in properties)
            {
                // The new created PropertyMapping tag has not exited
                if(!propertyMappings.Contains(kvp.Key))
                {
                    // Each new mapping goes directly before Geometry, so several inserts keep
                    // their enumeration order: A then B gives A, B, Geometry.
                    geometryNode.ParentNode.InsertBefore(CreatePropertyMapping(kvp.Key, kvp.Value), geometryNode);
                    hasBeenChanged = true;
                }
            }

            return hasBeenChanged;
        }

        private XmlElement CreatePropertyMapping(string propertyName, string propertyValue)
        {
            var propertyMapping = layerDoc.CreateElement("PropertyMapping");
            var nameNode = layerDoc.CreateElement("Name");
            nameNode.InnerText = propertyName;
            var valueNode = layerDoc.CreateElement("Value");
            valueNode.InnerText = propertyValue;
            propertyMapping.AppendChild(nameNode);
            propertyMapping.AppendChild(valueNode);
            return propertyMapping;
        }

        public string GetDefinition()
        {
            return layerDoc.OuterXml;
        }
    }
}
