/*
 * Holds one export root node and one target connection, and creates each specialised handler
 * lazily on first access, passing itself in so that the handlers can reach the root node, the
 * connection and one another through it. VerifyPrerequisites reads the root node's custom
 * attributes and then runs one check per prerequisite attribute kind in a fixed order. A check
 * that finds its attribute usually records a pass or fail flag under the attribute type, and
 * throws only when that attribute's Force is set. IsPrerequisiteMet later reads these flags, so it
 * gives meaningful answers only after VerifyPrerequisites has run.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.ImportExport.Exceptions;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Handler class for topobase exports. Contains all available all information from the export node,
    /// as well as for ffsdm handlers and handlers for specific topobase export information.
    /// </summary>
    internal class ExportRootNodeHandler
    {
        private readonly IExportRootNode rootNode;
        private readonly TBConnection tbConnection;
        /// <summary>
        /// Filled by VerifyPrerequisites; it stays null until then, and every private Verify method
        /// reads it, so they depend on being called from there.
        /// </summary>
        private IDictionary<Type, IList<object>> customAttributes;
        private TableHandler tableHandlerInstance;
        private DomainHandler domainHandlerInstance;
        private ReferenceRowHandler referenceRowHandler;
        private RelationHandler relationHandler;
        private DictionaryHandler dictionaryHandler;
        private FeatureClassHandler featureClassHandler;
        /// <summary>
        /// Maps a prerequisite attribute type to whether its check passed; a type is absent when
        /// the root node lacks that attribute or when its check stopped before recording.
        /// </summary>
        private readonly HashMap<Type, bool> prerequisitesAttributes = new HashMap<Type, bool>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rootNode">The export root node.</param>
        /// <param name="tbConnection">The target connection.</param>
        public ExportRootNodeHandler(IExportRootNode rootNode, TBConnection tbConnection)
        {
            this.rootNode = rootNode;
            this.tbConnection = tbConnection;
        }

        /// <summary>
        /// Gets the synthetic table handler.
        /// </summary>
        /// <value>The table handler.</value>
        public TableHandler TableHandler
        {
            get
            {
                // The handler is created once and reused, so state that a handler caches lives as
                // long as this root handler.
                if (tableHandlerInstance == null)
                {
                    tableHandlerInstance = new TableHandler(this);
                }
                return tableHandlerInstance;
            }
        }

        /// <summary>
        /// Gets the FFSdm feature class handler.
        /// </summary>
        /// <value>The feature class handler.</value>
        public FeatureClassHandler FeatureClassHandler
        {
            get
            {
                if (featureClassHandler == null)
                {
                    featureClassHandler = new FeatureClassHandler(this);
                }
                return featureClassHandler;
            }
        }

        /// <summary>
        /// Gets the domain handler.
        /// </summary>
        /// <value>The domain handler.</value>
        public DomainHandler DomainHandler
        {
            get
            {
                if (domainHandlerInstance == null)
                {
                    domainHandlerInstance = new DomainHandler(this);
                }
                return domainHandlerInstance;
            }
        }

        /// <summary>
        /// Gets the reference row handler.
        /// </summary>
        /// <value>The reference row handler.</value>
        public ReferenceRowHandler ReferenceRowHandler
        {
            get
            {
                if (referenceRowHandler == null)
                {
                    referenceRowHandler = new ReferenceRowHandler(this);
                }
                return referenceRowHandler;
            }
        }

        /// <summary>
        /// Gets the relation handler.
        /// </summary>
        /// <value>The relation handler.</value>
        public RelationHandler RelationHandler
        {
            get
            {
                if (relationHandler == null)
                {
                    relationHandler = new RelationHandler(this);
                }
                return relationHandler;
            }
        }

        /// <summary>
        /// Gets the dictionary handler.
        /// </summary>
        /// <value>The dictionary handler.</value>
        public DictionaryHandler DictionaryHandler
        {
            get
            {
                if (dictionaryHandler == null)
                {
                    dictionaryHandler = new DictionaryHandler(this);
                }
                return dictionaryHandler;
            }
        }

        /// <summary>
        /// Gets the target connection.
        /// </summary>
        /// <value>The connection.</value>
        public TBConnection TBConnection
        {
            get { return tbConnection; }
        }

        /// <summary>
        /// Gets the root XML node.
        /// </summary>
        /// <value>The export root node.</value>
        public IExportRootNode RootNode
        {
            get
            {
                return rootNode;
            }
        }

        /// <summary>
        /// Determines whether the prerequisite represented by the given attribute is met.
        /// </summary>
        /// <param name="attributeType">Type of the attribute.</param>
        /// <returns>
        /// 	<c>true</c> if the prerequisite is met; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPrerequisiteMet(Type attributeType)
        {
            bool result;
            // A type with no recorded result counts as met. For example, with no
            // CoordinateSystemMatchAttribute on the root node, TryGetValue fails and the method
            // returns true.
            return !prerequisitesAttributes.TryGetValue(attributeType, out result) || result;
        }

        /// <summary>
        /// Verifies the prerequisites defined by the export attributes are met.
        /// </summary>
        public void VerifyPrerequisites()
        {
            // The checks run in this order, and a forced mismatch throws out of the sequence, so
            // later checks then record nothing and their types read as met.
            customAttributes = XmlExportUtils.GetCustomAttributes(rootNode);
            VerifyTbsysVersionMatch();
            VerifyDocumentVersionMatch();
            VerifyUnitMatch();
            VerifyCoordinateSystemMatch();
            VerifyModuleCodesMatch();
            VerifyRequiredModuleCodes();
        }

        private void VerifyModuleCodesMatch()
        {
            ModuleCodesMatchAttribute attr;
            if (!XmlExportUtils.HasAttribute(customAttributes, out attr))
            {
                return;
            }

            bool force = attr.Force;
            IDictionary<DMCodeNumber, VersionNumber> missmatchingAndMissingCodes =
                XmlExportUtils.GetMissingOrNotMatchingModuleCodes(rootNode, tbConnection);
            // The result is recorded before anything is thrown, so IsPrerequisiteMet reports false
            // even when a forced mismatch raises an exception below.
            bool isMatch = missmatchingAndMissingCodes.Count == 0;
            prerequisitesAttributes.Add(typeof(ModuleCodesMatchAttribute), isMatch);
            if (!isMatch && force)
            {
                foreach (KeyValuePair<DMCodeNumber, VersionNumber> keyValuePair in missmatchingAndMissingCodes)
                {
                    DMCodeNumber dmCodeNumber = keyValuePair.Key;
                    VersionNumber vd = keyValuePair.Value;
                    // A pair whose target version is null is reported as a module code that cannot
                    // be found rather than as a version mismatch.
                    if (null == vd)
                    {
                        throw new ModuleCodeNotFoundException(dmCodeNumber.ToString());
                    }
                    
                    string dmCode = dmCodeNumber.ToString();
                    string versionString;
                    // When the document itself has no version for the code, 0.0.0 is reported as
                    // the document version in the exception.
                    if (!rootNode.ModuleCodes.TryGetValue(dmCode, out versionString))
                    {
                        versionString = new VersionNumber(0, 0, 0).ToString();
                    }
                    // This throws on the first pair, so at most one mismatch is ever reported,
                    // whatever the size of the map.
                    throw new ModuleCodeVersionMismatchException(dmCode, versionString, vd.ToString());
                }
            }
        }

        private void VerifyRequiredModuleCodes()
        {
            ICollection<RequiredModuleCodeAttribute> attr;
            if (!XmlExportUtils.HasAttributes(customAttributes, out attr))
            {
                return;
            }

            bool matched = true;
            bool validMetaInformation = true;
            Autodesk.Map.IM.Data.Versions dataModelVersions = tbConnection.Versions;
            try
            {
                foreach (RequiredModuleCodeAttribute rmc in attr)
                {
                    bool force = rmc.Force;
                    DMCodeNumber dmCodeNumber = rmc.DataModelCodeNumber;
                    string dmCode = dmCodeNumber.ToString();
                    string versionString;
                    // When the code is missing and not forced, versionString stays null, so the
                    // empty check below also clears matched and skips to the next attribute.
                    if (!rootNode.ModuleCodes.TryGetValue(dmCode, out versionString))
                    {
                        // there is none
                        matched = false;
                        if (rmc.Force)
                        {
                            throw new ModuleCodeNotFoundException(dmCode);
                        }
                    }

                    if (string.IsNullOrEmpty(versionString))
                    {
                        matched = false;
                        if (force)
                        {
                            throw new InvalidImportExportMetaInformationException();
                        }
                        continue;
                    }
                    // A malformed version string makes this constructor throw
                    // VersionNumberMalformedException, which becomes
                    // InvalidImportExportMetaInformationException below.
                    VersionNumber docVersion = new VersionNumber(versionString);

                    // This looks up the target data model's version for the same code; a null
                    // result means the connection does not have that module.
                    Autodesk.Map.IM.Data.Version targetVersion = dataModelVersions[dmCodeNumber];

                    if (null == targetVersion)
                    {
                        // there is none
                        matched = false;
                        if (force)
                        {
                            throw new ModuleCodeNotFoundException(dmCode);
                        }
                        continue;
                    }

                    // Versions must be exactly equal; for example, 2.1.0 in the document against
                    // 2.1.1 in the target fails.
                    if (!docVersion.Equals(targetVersion.VersionNumber))
                    {
                        matched = false;
                        if (force)
                        {
                            throw new ModuleCodeVersionMismatchException(dmCode, docVersion.ToString(),
                                targetVersion.ToString());
                        }
                    }
                }
            }
            catch (DataModelCodeMalformedException)
            {
                validMetaInformation = false;
                throw new InvalidImportExportMetaInformationException();
            }
            catch (VersionNumberMalformedException)
            {
                validMetaInformation = false;
                throw new InvalidImportExportMetaInformationException();
            }
            finally
            {
                // Runs on every exit, so forced ModuleCodeNotFoundException and
                // ModuleCodeVersionMismatchException still record false. A malformed code or
                // version records nothing, leaving the type reported as met.
                if (validMetaInformation)
                {
                    prerequisitesAttributes.Add(typeof(RequiredModuleCodeAttribute), matched);
                }
            }
        }

        private void VerifyCoordinateSystemMatch()
        {
            CoordinateSystemMatchAttribute attr;
            if (!XmlExportUtils.HasAttribute(customAttributes, out attr))
            {
                return;
            }

            bool matched = true;
            try
            {
                // A missing source SRID and a missing default coordinate system both become 0, so
                // two missing values compare as equal and pass.
                long sourceCs = rootNode.OracleSrid ?? 0L;
                Autodesk.Map.IM.Graphic.ICsDescription coordinateSystem = tbConnection.DefaultCoordinateSystem;
                long destinationCs = coordinateSystem == null ? 0L : coordinateSystem.Id;
                bool allowEmpty = attr.AllowNull;
                // With AllowNull set, a zero on either side passes; for example, source 0 against
                // destination 100 passes, while 100 against 200 fails.
                if (sourceCs == destinationCs)
                {
                    // Returning from inside try still runs the finally block, which records
                    // matched as true.
                    return;
                }
                else if (allowEmpty)
                {
                    if (sourceCs == 0L || destinationCs == 0L)
                    {
                        return;
                    }
                }

                matched = false;
                if (attr.Force)
                {
                    throw new SrsMismatchException(destinationCs.ToString(CultureInfo.InvariantCulture));
                }
            }
            finally
            {
                // Recorded in finally, so a false result is stored even when SrsMismatchException
                // is thrown.
                prerequisitesAttributes.Add(typeof(CoordinateSystemMatchAttribute), matched);
            }
        }

        private void VerifyUnitMatch()
        {
            ICollection<DocumentUnitMatchAttribute> attr;
            if (!XmlExportUtils.HasAttributes(customAttributes, out attr))
            {
                return;
            }

            Type attributeType = typeof(DocumentUnitMatchAttribute);
            foreach (DocumentUnitMatchAttribute a in attr)
            {
                Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType measuringType = a.MeasuringType;
                Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit expectedUnit;
                // The check fails when the document lacks a unit for this measuring type, or when
                // the connection's unit for that type differs from the document's unit.
                bool satisfied =
                    rootNode.Units.TryGetValue(measuringType, out expectedUnit) && tbConnection.GetUnit(measuringType) == expectedUnit;
                if (!satisfied)
                {
                    // Only the first failing attribute adds the false entry; later failures skip
                    // the Add, so the key is never added twice.
                    if (!prerequisitesAttributes.ContainsKey(attributeType))
                    {
                        prerequisitesAttributes.Add(attributeType, false);
                    }
                    if (a.Force)
                    {
                        throw new UnitMismatchException(measuringType);
                    }
                }
            }

            // The true entry is added only when no attribute failed, so a single unsatisfied unit
            // makes the whole type unmet.
            if (!prerequisitesAttributes.ContainsKey(attributeType))
            {
                prerequisitesAttributes.Add(attributeType, true);
            }
        }

        private void VerifyDocumentVersionMatch()
        {
            DocumentVersionMatchAttribute attr;
            if (!XmlExportUtils.HasAttribute(customAttributes, out attr))
            {
                return;
            }

            string currentVersion = tbConnection.CurrentDataModelVersion.ToString();
            string versionFromDocument = rootNode.DocumentVersion ?? string.Empty;
            // An empty or missing document version always fails. Otherwise the two strings must
            // match exactly under the default ordinal comparison of string.Equals.
            bool match = !string.IsNullOrEmpty(versionFromDocument) && !string.IsNullOrEmpty(currentVersion) &&
                currentVersion.Equals(versionFromDocument);
            prerequisitesAttributes.Add(typeof(DocumentVersionMatchAttribute), match);
            if (!match && attr.Force)
            {
                throw new DocumentVersionMismatchException(versionFromDocument, currentVersion);
            }
        }

        private void VerifyTbsysVersionMatch()
        {
            TbsysVersionMatchAttribute attr;
            if (!XmlExportUtils.HasAttribute(customAttributes, out attr))
            {
                return;
            }

            Autodesk.Map.IM.Data.Sys.SysConnection sys = tbConnection.TBSysConnection;
            // The comparison is against the sys connection's latest data model version, not the
            // connection's current data model version that VerifyDocumentVersionMatch uses.
            string currentVersion = sys.LatestDataModelVersion.ToString();
            string version = rootNode.TbsysVersion;
            // A null or empty TbsysVersion in the document always yields false, and the exception
            // then receives that null or empty value.
            bool match = !string.IsNullOrEmpty(version) && !string.IsNullOrEmpty(currentVersion) &&
                version.Equals(currentVersion);
            prerequisitesAttributes.Add(typeof(TbsysVersionMatchAttribute), match);
            if (!match && attr.Force)
            {
                throw new TbsysVersionMismatchException(version, currentVersion);
            }
        }
    }
}
