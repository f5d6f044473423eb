/*
 * Reads a package manifest and returns the vcet configurations it lists for the current platform
 * and series. Load walks ApplicationPackage, then each Components element, then each
 * ComponentEntry. At each level it pushes that level's RuntimeRequirements node, which may be
 * null, onto a stack so that CheckRequirements sees inner levels first. An entry is loaded only if
 * no level returns Exclude, at least one returns Include, and its ModuleName ends in .vcet.config.
 * Any exception ends the walk and returns what was gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// Utility for reading available vcet configuration files from a Package.xml file
    /// </summary>
    internal class PackageXml
    {
        /// <summary>
        /// Include requires both SeriesMin and SeriesMax to equal this value, ignoring case; no
        /// range comparison is made.
        /// </summary>
        private static readonly String SERIES_VERSION = "V2027";
        private static readonly String PLATFORM = "Vault";

        /// <summary>
        /// Maybe means the requirements in scope decide nothing, so that level neither skips nor
        /// includes an entry on its own.
        /// </summary>
        private enum RequirementsCheck
        {
            Exclude = 0,
            Include = 1,
            Maybe = 2
        }

        /// <summary>
        /// Load the Package.xml file and return the list of vcet configuration files.
        /// </summary>
        /// <param name="path">path of the Package.xml file</param>
        /// <returns>a list of vcet configurations</returns>
        internal static List<VcetConfiguration> Load(String path)
        {
            List<VcetConfiguration> vcetList = new List<VcetConfiguration>();
            // Holds at most three nodes: the root, the current Components and the current
            // ComponentEntry requirements. Each push needs a matching pop so that a check sees
            // only its ancestors.
            Stack<XmlNode> nodeStack = new Stack<XmlNode>(3);
            try
            {
                if (false == File.Exists(path))
                    return vcetList;

                // A null resolver stops the loader from fetching external DTDs or entities that
                // the file references.
                XmlDocument package = new XmlDocument();
                package.XmlResolver = null;
                package.Load(path);
                XmlNode nodeApplicationPackage = package["ApplicationPackage"];
                if (null == nodeApplicationPackage)
                    return vcetList;

                bool bRuntimeIncluded = false;

                XmlNode nodeRuntimeRequirements = nodeApplicationPackage["RuntimeRequirements"];
                nodeStack.Push(nodeRuntimeRequirements);
                // Root verdict: Exclude drops the whole package, and Include lets every entry
                // qualify unless a deeper level excludes it.
                var check = CheckRequirements(nodeStack);
                {
                    if (check == RequirementsCheck.Exclude)
                    {
                        return vcetList;
                    }
                    else if (check == RequirementsCheck.Include)
                    {
                        bRuntimeIncluded = true;
                    }
                }

                // Unlike the indexer, GetChildNodes collects every matching child and compares
                // names case-insensitively.
                List<XmlNode> nodesComponents = GetChildNodes(nodeApplicationPackage, "Components");
                foreach (var nodeComponents in nodesComponents)
                {
                    bool bComponentsIncluded = false;

                    // This is null when the element is absent, but it is still pushed so that the
                    // later Pop removes the right node.
                    nodeRuntimeRequirements = nodeComponents["RuntimeRequirements"];
                    nodeStack.Push(nodeRuntimeRequirements);
                    check = CheckRequirements(nodeStack);
                    {
                        if (check == RequirementsCheck.Exclude)
                        {
                            // Pop before continue, because the Pop at the end of the loop is
                            // skipped.
                            nodeStack.Pop();
                            continue;
                        }
                        else if (check == RequirementsCheck.Include)
                        {
                            bComponentsIncluded = true;
                        }
                    }

                    var nodesComponentEntry = GetChildNodes(nodeComponents, "ComponentEntry");

                    foreach (var nodeComponentEntry in nodesComponentEntry)
                    {
                        bool bComponentEntryIncluded = false;

                        nodeRuntimeRequirements = nodeComponentEntry["RuntimeRequirements"];
                        nodeStack.Push(nodeRuntimeRequirements);
                        check = CheckRequirements(nodeStack);
                        // Popped at once, because the entry's requirements are needed only for
                        // this one check.
                        nodeStack.Pop();
                        {
                            if (check == RequirementsCheck.Exclude)
                            {
                                continue;
                            }
                            else if (check == RequirementsCheck.Include)
                            {
                                bComponentEntryIncluded = true;
                            }
                        }

                        // Example: root Maybe (no Platform), component Include and entry Maybe
                        // gives true; Maybe at all three levels gives false.
                        if (bRuntimeIncluded || bComponentsIncluded || bComponentEntryIncluded)
                        {
                            XmlAttribute attModuleName = nodeComponentEntry.Attributes["ModuleName"];
                            if (null != attModuleName &&
                                attModuleName.Value.EndsWith(".vcet.config", StringComparison.OrdinalIgnoreCase))
                            {
                                // ModuleName is resolved against the manifest's folder; a rooted
                                // ModuleName replaces that folder, as Path.Combine does.
                                String vcetFile = Path.Combine(Path.GetDirectoryName(path), attModuleName.Value);
                                vcetList.Add(VcetConfiguration.Load(vcetFile));
                            }
                        }
                    }
                    nodeStack.Pop();
                }
            }
            catch // just pass back whatever was found before the error.
            {
            }

            return vcetList;
        }

        private static List<XmlNode> GetChildNodes(XmlNode parentNode, String childElement)
        {
            List<XmlNode> childNodes = new List<XmlNode>();

            if (null == parentNode.ChildNodes)
                return childNodes;

            foreach (XmlNode childNode in parentNode.ChildNodes)
            {
                if (childNode.Name.Equals(childElement, StringComparison.OrdinalIgnoreCase))
                    childNodes.Add(childNode);
            }

            return childNodes;
        }

        private static RequirementsCheck CheckRequirements(Stack<XmlNode> nodeStack)
        {
            if (null == nodeStack)
                return RequirementsCheck.Maybe;

            XmlAttribute attSeriesMin = null;
            XmlAttribute attSeriesMax = null;
            XmlAttribute attPlatform = null;
            // The stack enumerates from the top, so each attribute comes from the innermost level
            // that defines it. Example: the root sets Platform and both bounds to SERIES_VERSION,
            // and a component sets only a different SeriesMax. The component check then pairs that
            // SeriesMax with the root's SeriesMin and returns Exclude.
            foreach (XmlNode nodeRuntimeRequirements in nodeStack)
            {
                if (null != nodeRuntimeRequirements)
                {
                    if (null == attSeriesMin)
                        attSeriesMin = nodeRuntimeRequirements.Attributes["SeriesMin"];

                    if (null == attSeriesMax)
                        attSeriesMax = nodeRuntimeRequirements.Attributes["SeriesMax"];

                    if (null == attPlatform)
                        attPlatform = nodeRuntimeRequirements.Attributes["Platform"];
                }
            }

            // When no level in scope has a Platform, the series bounds are never examined.
            if (null == attPlatform)
                return RequirementsCheck.Maybe;

            //we don't use a single check on attPlatform here because there could be a
            //list of platforms instead of a single platform
            if (!attPlatform.Value.Split('|').Any<String>(n => n.Trim().Equals(PLATFORM, StringComparison.OrdinalIgnoreCase)))
                return RequirementsCheck.Exclude;

            // A matching platform with only one bound present still gives Maybe.
            if (null == attSeriesMax || null == attSeriesMin)
                return RequirementsCheck.Maybe;

            if (attSeriesMin.Value.Equals(SERIES_VERSION, StringComparison.OrdinalIgnoreCase) &&
                attSeriesMax.Value.Equals(SERIES_VERSION, StringComparison.OrdinalIgnoreCase))
            {
                return RequirementsCheck.Include;
            }

            return RequirementsCheck.Exclude;
        }
    }
}
