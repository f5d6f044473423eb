using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.ImportExport.Exceptions;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Define handler for Topobase domains
    /// </summary>
    public class DomainHandler : AbstractHandler
    {
        private IDictionary<string, DomainTableNode> domainTableNodes;
        /// <summary>
        /// Cache of parsed entries per domain table, keyed case-insensitively, so "roads_tbd" and
        /// "ROADS_TBD" share one entry.
        /// </summary>
        private IDictionary<string, IDictionary<long, DomainEntryNode>> domainEntryNodesByDomain =
            new HashMap<string, IDictionary<long, DomainEntryNode>>(StringComparer.InvariantCultureIgnoreCase);

        internal DomainHandler(ExportRootNodeHandler rootHandler) :
            base(rootHandler)
        {
        }

        /// <summary>
        /// Scans the XML for entries in the XML domain actually missing in Topobase
        /// </summary>
        /// <param name="tbDomain">The domain.</param>
        /// <returns>the missing entries</returns>
        /// <exception cref="ArgumentNullException">
        /// tbDomain
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The XML document does not contain a related definition for the domain; The destination connection does not contain a matching domain
        /// </exception>
        public IEnumerable<DomainEntryNode> GetMissingDomainValues(Domain tbDomain)
        {
            if (tbDomain == null)
            {
                throw new ArgumentNullException("tbDomain");
            }

            // ContainsDomain appends "_TBD" when missing, so the domain name may be given with or
            // without the suffix.
            if (!ContainsDomain(tbDomain.Name))
            {
                throw new ArgumentException(
                    String.Format("The XML content doesn't contain a definition for the domain '{0}'", tbDomain.Name),
                    "tbDomain");
            }
            VerifyDomainExists(tbDomain);

            // ContainsDomain has already loaded the table information, so this call and the second
            // check below change nothing.
            ReadDomainTableInformation(false);
            if (!ContainsDomain(tbDomain.Name))
            {
                throw new ArgumentException(
                    String.Format("The XML file doesn't contain a domain table section for '{0}'", tbDomain.Name),
                    "tbDomain");
            }

            IDictionary<long, DomainEntryNode> xmlDomainNodes = GetDomainEntryNodes(tbDomain.Name);

            foreach (KeyValuePair<long, DomainEntryNode> e in xmlDomainNodes)
            {
                // Only entries whose id is absent from the target domain are returned; entries
                // that differ only in value are not.
                if (!tbDomain.Entries.Contains(e.Key))
                {
                    // This is an iterator, so none of the checks above run until the caller starts
                    // enumerating.
                    yield return e.Value;
                }
            }
        }

        /// <summary>
        /// Checks if the XML contains a given domain table
        /// </summary>
        /// <param name="domainTableName">The name of the domain.</param>
        /// <returns>
        /// true, if the table defines domain entries for the given domain table
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Parameter domainTableName was null
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Parameter was an empty string.
        /// </exception>
        public bool ContainsDomain(string domainTableName)
        {
            if (domainTableName == null)
            {
                throw new ArgumentNullException("domainTableName");
            }
            if (domainTableName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "domainTableName");
            }

            ReadDomainTableInformation(false);
            domainTableName = AsDomainTableName(domainTableName);
            // The lookup ignores case because the dictionary was built with a case-insensitive
            // comparer.
            return domainTableNodes.ContainsKey(domainTableName);
        }

        /// <summary>
        /// Updates existing only (which will determine add-able domains as described in the exports) and returns whether it has been added.
        /// </summary>
        /// <param name="domainName">The domain name.</param>
        /// <param name="overwriteExisting">if set to <c>true</c> it will overwrite existing entries.</param>
        /// <returns>a HashMap collection with key as domain entry id and a boolean which is true, if the entry has been added</returns>
        /// <exception cref="ArgumentNullException">
        /// domainName
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Parameter was an empty string.
        /// </exception>
        /// <exception cref="DomainNotFoundException">the domain of the specified name could not be found in the Topobase data model</exception>
        public IDictionary<long, bool> UpdateExistingDomain(string domainName, bool overwriteExisting)
        {
            if (domainName == null)
            {
                throw new ArgumentNullException("domainName");
            }
            if (domainName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "domainName");
            }

            TBConnection tbConnection = TBConnection;
            // A null result from the domain list is reported as DomainNotFoundException rather
            // than ArgumentException.
            Domain domain = tbConnection.Domains[domainName];
            if (domain == null)
            {
                throw new Exceptions.DomainNotFoundException(domainName);
            }

            return UpdateExistingDomain(domain, overwriteExisting);
        }

        /// <summary>
        /// Updates existing only (which will determine add-able domains as described in the exports) and returns whether it has been added.
        /// </summary>
        /// <param name="tbDomain">The TopoBase domain to be updated.</param>
        /// <param name="overwriteExisting">if set to <c>true</c> it will overwrite existing entries.</param>
        /// <returns>a HashMap collection with key as domain entry id and a boolean which is true, if the entry has been added</returns>
        /// <exception cref="ArgumentNullException">
        /// tbDomain
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The destination connection does not contain the domain.
        /// </exception>
        public IDictionary<long, bool> UpdateExistingDomain(Domain tbDomain, bool overwriteExisting)
        {
            if (tbDomain == null)
            {
                throw new ArgumentNullException("tbDomain");
            }

            VerifyDomainExists(tbDomain);

            HashMap<long, bool> updatedEntries = new HashMap<long, bool>();

            DomainEntries entries = tbDomain.Entries;
            // Throws ArgumentException when the document has no domain table for this domain, even
            // though the domain exists in the target.
            foreach (KeyValuePair<long, DomainEntryNode> e in GetDomainEntryNodes(tbDomain.Name) )
            {
                DomainEntryNode xmlDomainEntry = e.Value;
                DomainEntry tbe = entries[e.Key];
                // A missing value node and a node without text both become a null entry value.
                string xmlDomainEntryValue = xmlDomainEntry.Value == null || xmlDomainEntry.Value.Text == null ? null : xmlDomainEntry.Value.Text;
                string xmlDomainEntryCommentary = xmlDomainEntry.Commentary == null || xmlDomainEntry.Commentary.Text == null ? null : xmlDomainEntry.Commentary.Text;

                bool newEntry = tbe == null;
                if (newEntry)
                {
                    tbe = new DomainEntry(tbDomain, e.Key, xmlDomainEntryValue, xmlDomainEntryCommentary, xmlDomainEntry.Active);
                }
                else if (overwriteExisting)
                {
                    tbe.Value = xmlDomainEntryValue;
                    tbe.Commentary = xmlDomainEntryCommentary;
                    tbe.Active = xmlDomainEntry.Active;
                }
                else
                {
                    // Existing entries are left untouched when overwriting is off and reported
                    // with false.
                    updatedEntries.Add(xmlDomainEntry.Id, false);
                    continue;
                }

                tbe.ShortValue = xmlDomainEntry.ShortValue;
                // A missing priority is stored as -1 and a missing creation date as
                // DateTime.MinValue.
                tbe.Priority = xmlDomainEntry.Priority == null ? -1L : xmlDomainEntry.Priority.Value;
                tbe.Designer = xmlDomainEntry.Designer;
                tbe.DateOfCreation = xmlDomainEntry.DateOfCreation == null ? DateTime.MinValue : xmlDomainEntry.DateOfCreation.Value;

                if (newEntry)
                {
                    // New entries are added to the collection and reported with true; existing
                    // ones are saved through Update and reported with false.
                    entries.Add(tbe);
                    // Duplicate ids in the XML cannot reach this point, because
                    // GetDomainEntryNodes rejects them, so Add does not hit a duplicate key.
                    updatedEntries.Add(tbe.ID, true);
                }
                else
                {
                    tbe.Update();
                    updatedEntries.Add(tbe.ID, false);
                }
            }
            return updatedEntries;
        }

        /// <summary>
        /// Gets all relations in the xml file referencing domains
        /// </summary>
        /// <param name="xmlTableName">Name of the XML table.</param>
        /// <returns>the relations</returns>
        /// <exception cref="ArgumentNullException">
        /// xmlTableName
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Parameter was an empty string.
        /// </exception>
        public IEnumerable<XmlRelation> GetDomainRelationsForTable(string xmlTableName)
        {
            if (xmlTableName == null)
            {
                throw new ArgumentNullException("xmlTableName");
            }
            if (xmlTableName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlTableName");
            }

            ReadDomainTableInformation(false);
            RelationHandler relationHandler = RootHandler.RelationHandler;
            if (relationHandler.InformationAvailable)
            {
                IEnumerable<XmlRelation> relations = relationHandler.GetParentRelations(xmlTableName);
                foreach (XmlRelation r in relations)
                {
                    // Only relations whose parent table is a domain table of the document are
                    // returned, so relations to ordinary tables are dropped.
                    if (domainTableNodes.ContainsKey(r.ParentTableName))
                    {
                        yield return r;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all domains referenced in a XML document
        /// </summary>
        /// <returns>
        /// all domains
        /// </returns>
        public IEnumerable<string> GetDomainNames()
        {
            ReadDomainTableInformation(false);
            return domainTableNodes.Keys;
        }

        /// <summary>
        /// <see cref="IExtendedDocumentHandler.InformationAvailable"/>
        /// </summary>
        public override bool InformationAvailable
        {
            get
            {
                // Always true; domain questions are answered from the document structure even when
                // it holds no domain tables.
                return true;
            }
        }

        /// <summary>
        /// Reads the domain table information into this instance.
        /// </summary>
        /// <param name="forceReread">if set to <c>true</c> it will read data again, even it was already read later.</param>
        private void ReadDomainTableInformation(bool forceReread)
        {
            // The table list is built once from the root node's structure, unless forceReread is
            // set.
            if (forceReread || domainTableNodes == null)
            {
                IDictionary<string, DomainTableNode> xmlTableNodes =
                    new HashMap<string, DomainTableNode>(StringComparer.InvariantCultureIgnoreCase);
                foreach (StructureNode structureNode in RootHandler.RootNode.Structure)
                {
                    DomainTableNode domainTableNode = structureNode as DomainTableNode;
                    if (domainTableNode != null)
                    {
                        // Add throws when two domain tables have names that differ only in case,
                        // because keys compare without case.
                        xmlTableNodes.Add(domainTableNode.Name, domainTableNode);
                    }
                }

                domainTableNodes = xmlTableNodes;
            }
        }

        private string AsDomainTableName(string domainName)
        {
            // The suffix test is ordinal and case-sensitive, so "ROADS_tbd" becomes
            // "ROADS_tbd_TBD".
            if (!domainName.EndsWith("_TBD", StringComparison.Ordinal))
            {
                return domainName + "_TBD";
            }
            return domainName;
        }

        private void VerifyDomainExists(Domain tbDomain)
        {
            // Checks that this exact domain object belongs to the target connection's domain list,
            // not merely that a domain of that name exists.
            if (!((MetaDataList<Domain>)TBConnection.Domains).Contains(tbDomain))
            {
                throw new ArgumentException(String.Format(
                    "The destination Topobase document does not contain a domain table '{0}'", tbDomain.Name),
                    "tbDomain");
            }
        }

        private IDictionary<long, DomainEntryNode> GetDomainEntryNodes(string xmlDomainName)
        {
            xmlDomainName = AsDomainTableName(xmlDomainName);

            IDictionary<long, DomainEntryNode> nodesByKeyMap;
            // Entries are read only once per domain; later changes to the XML nodes are not picked
            // up.
            if (domainEntryNodesByDomain.TryGetValue(xmlDomainName, out nodesByKeyMap))
            {
                return nodesByKeyMap;
            }

            ReadDomainTableInformation(false);
            DomainTableNode xmlDomainNode;
            if (!domainTableNodes.TryGetValue(xmlDomainName, out xmlDomainNode))
            {
                throw new ArgumentException(String.Format("The XML doesn't contain a DomainTableNode element for '{0}'", xmlDomainName),
                                "xmlDomainName");
            }

            nodesByKeyMap = new HashMap<long, DomainEntryNode>();

            ObservableCollection<DomainEntryNode> domainEntryNodes = xmlDomainNode.DomainEntries;
            // A domain table without entries is cached as an empty map, so callers see no entries
            // rather than an error.
            if (domainEntryNodes != null && domainEntryNodes.Count != 0)
            {
                foreach (DomainEntryNode domainEntryNode in domainEntryNodes)
                {
                    long domainEntryNodeId = domainEntryNode.Id;
                    if (nodesByKeyMap.ContainsKey(domainEntryNodeId))
                    {
                        // Two entries with the same id in one XML domain are rejected, since only
                        // one of them could be added.
                        throw new DuplicateRowException(xmlDomainName);
                    }
                    nodesByKeyMap.Add(domainEntryNodeId, domainEntryNode);
                }
            }

            domainEntryNodesByDomain.Add(xmlDomainName, nodesByKeyMap);
            return nodesByKeyMap;
        }
    }
}
