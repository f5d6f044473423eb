using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// Reads a package manifest and returns the .vcet.config files whose Platform and Series
    /// requirements fit this product.
    /// </summary>
    internal class PackageXml
    {
        private enum RequirementsCheck { Exclude, Include, Maybe };
        private static readonly string SERIES_VERSION = "V2026";
        private static readonly string PLATFORM = "Vault";

        /// <summary>
        /// Loads up relevant VCET config files found in the passed-in Package.xml.
        /// </summary>
        /// <param name="path">The path to the Package.xml</param>
        /// <returns>A list of VCET configs deemed to be relevant</returns>
        internal static List<VcetConfiguration> Load(string path)
        {
            var configs = new List<VcetConfiguration>();
            // Holds the RuntimeRequirements of the root, current Component and current
            // ComponentEntry, at most three deep; the innermost entry wins when attributes are
            // looked up.
            var requirementsNodeStack = new Stack<XmlNode>(3);  

            // Any failure, including a malformed manifest or an unloadable config, is swallowed
            // and whatever was collected so far is returned.
            try
            {
                if (!System.IO.File.Exists(path))
                    return configs;
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNode rootNode = doc["ApplicationPackage"];
                if (rootNode == null)
                    return configs;

                var includeAllConfigs = false;
                var requirementsNode = rootNode["RuntimeRequirements"];
                // A null node is pushed when the element is absent, so the push/pop pairing stays
                // balanced; CheckRequirements skips nulls.
                requirementsNodeStack.Push(requirementsNode);   // Push the root requirements node onto the stack
                // Maybe at the root defers the decision to Components and entries below.
                var requirementsCheck = CheckRequirements(requirementsNodeStack);
                if (requirementsCheck == RequirementsCheck.Exclude)
                    return configs;
                else if (requirementsCheck == RequirementsCheck.Include)
                    includeAllConfigs = true;

                // Parse through all Components
                foreach (var component in GetChildNodes(rootNode, "Components"))
                {
                    bool includeConfigsForComponent = false;

                    // Check if we need to identify applicable configs from this component
                    requirementsNode = component["RuntimeRequirements"];
                    requirementsNodeStack.Push(requirementsNode);   // Push the component requirements node onto the stack
                    requirementsCheck = CheckRequirements(requirementsNodeStack);
                    if (requirementsCheck == RequirementsCheck.Exclude)
                    {
                        // Popped here because the pop at the end of the loop is skipped by
                        // continue.
                        requirementsNodeStack.Pop();                // Pop the component node off since we won't be looking at its ComponentEntries
                        continue;
                    }
                    else if (requirementsCheck == RequirementsCheck.Include)
                        includeConfigsForComponent = true;

                    // Parse through all ComponentEntries within the component
                    List<XmlNode> components = GetChildNodes(component, "ComponentEntry");
                    foreach (var componentEntry in components)
                    {
                        bool includeThisConfig = false;

                        requirementsNode = componentEntry["RuntimeRequirements"];
                        requirementsNodeStack.Push(requirementsNode);   // Push the ComponentEntry requirements node onto the stack
                        requirementsCheck = CheckRequirements(requirementsNodeStack);
                        // Popped right away since the entry's requirements only matter for this
                        // entry.
                        requirementsNodeStack.Pop();                    // Pop the ComponentEntry node off
                        if (requirementsCheck == RequirementsCheck.Exclude)
                            continue;
                        else if (requirementsCheck == RequirementsCheck.Include)
                            includeThisConfig = true;

                        // Find all VCET configs
                        var attribute = componentEntry.Attributes["ModuleName"];
                        // An Include at any enclosing level is enough; an Exclude at this entry's
                        // level was already skipped above. If every level is Maybe, the entry is
                        // not added.
                        if (includeAllConfigs || includeConfigsForComponent || includeThisConfig)
                        {
                            // Only add .vcet.config files (xml). Don't add .exe.configs
                            if (attribute != null && attribute.Value.EndsWith(".vcet.config", StringComparison.OrdinalIgnoreCase))
                            {
                                // Singular match
                                var fullPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), attribute.Value);
                                // The module path is resolved relative to the folder holding the
                                // manifest.
                                configs.Add(VcetConfiguration.Load(fullPath));
                            }
                        }
                    }

                    // Pop the current node's requirements node off the stack now before going up another level
                    requirementsNodeStack.Pop();
                }  
            }
            catch { }

            return configs;
        }

        /// <summary>
        /// Returns all children nodes that match the passed-in element name.
        /// Don't use SelectNodes because if there is relevant stuff at the
        /// Package.xml outer level, it gets subpackaged and the node structure
        /// gets deeper.
        /// </summary>
        /// <param name="childElement">Name of element to search for</param>
        /// <returns>The nodes found that match the child element name.</returns>
        private static List<XmlNode> GetChildNodes(XmlNode parentNode, string childElement)
        {
            // Only direct children are examined, matched by name ignoring case.
            List<XmlNode> childNodes = new List<XmlNode>();
            if (parentNode.ChildNodes == null)
                return childNodes;
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node.Name.Equals(childElement, StringComparison.OrdinalIgnoreCase))
                    childNodes.Add(node);
            }

            return childNodes;
        }

        /// <summary>
        /// Checks runtime requirements stack against current Vault version.
        /// </summary>
        /// <param name="nodeStack">Runtime requirements to check for the Vault version</param>
        private static RequirementsCheck CheckRequirements(Stack<XmlNode> nodeStack)
        {
            if (nodeStack == null)
                return RequirementsCheck.Maybe;

            XmlAttribute seriesMinAttribute = null;
            XmlAttribute seriesMaxAttribute = null;
            XmlAttribute platformAttribute = null;
            // A Stack enumerates from the most recently pushed node, so each attribute is taken
            // from the innermost level that defines it and outer levels only fill gaps.
            foreach (var node in nodeStack)
            {
                if (node != null)
                {
                    if (seriesMinAttribute == null)
                        seriesMinAttribute = node.Attributes["SeriesMin"];
                    if (seriesMaxAttribute == null)
                        seriesMaxAttribute = node.Attributes["SeriesMax"];
                    if (platformAttribute == null)
                        platformAttribute = node.Attributes["Platform"];
                }
            }

            // If Platform attr isn't defined somewhere on the stack, get out
            if (platformAttribute == null)
                return RequirementsCheck.Maybe;

            // Check Platform first
            if (!platformAttribute.Value.Split('|').Any(n => n.Trim().Equals(PLATFORM, StringComparison.OrdinalIgnoreCase)))
                return RequirementsCheck.Exclude;

            // If series runtime requirements not defined somewhere on the stack, get out
            if (seriesMaxAttribute == null || seriesMinAttribute == null)
                return RequirementsCheck.Maybe;

            // Ensure Series Runtime Requirements contains Series Version
            if (seriesMinAttribute.Value.Equals(SERIES_VERSION, StringComparison.OrdinalIgnoreCase) && seriesMaxAttribute.Value.Equals(SERIES_VERSION, StringComparison.OrdinalIgnoreCase))
                return RequirementsCheck.Include;

            // Wasn't this Vault series version
            return RequirementsCheck.Exclude;
        }
    }
}
