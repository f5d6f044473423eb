using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    public class XmlTemplateImporter
    {
        private TBConnection tbConnection;

        private XmlTemplateImportSettings importSettings = new XmlTemplateImportSettings();

        private IExportRootNode rootNode;

        private XmlTopobaseReader<IndustryModelTemplates> reader;

        private Autodesk.Map.IM.Collections.Generic.HashSet<string> templateNames;

        public XmlTemplateImporter(TBConnection tbConnection, XmlTemplateImportSettings importSettings)
        {
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            this.tbConnection = tbConnection;
            if (importSettings != null)
            {
                this.importSettings = importSettings;
            }

            TrackTemplateFeatures = false;
        }

        public XmlTemplateImporter(TBConnection tbConnection)
            : this(tbConnection, null)
        {
        }

        public IndustryModelTemplates Root
        {
            get
            {
                VerifyRootNodeExists();
                return (IndustryModelTemplates)rootNode;
            }
        }

        public bool IsTbsysVersionMatch
        {
            get
            {
                VerifyRootNodeExists();
                return reader.IsPrerequisiteMet(typeof(TbsysVersionMatchAttribute));
            }
        }

        public bool IsDocumentVersionMatch
        {
            get
            {
                VerifyRootNodeExists();
                return reader.IsPrerequisiteMet(typeof(DocumentVersionMatchAttribute));
            }
        }

        public ICollection<DMCodeNumber> MissingOrNotMatchingModuleCodes
        {
            get
            {
                VerifyRootNodeExists();
                var returnValue = new List<DMCodeNumber>();
                // When the module prerequisite is met an empty list is returned without comparing
                // codes against the connection.
                if (reader.IsPrerequisiteMet(typeof(ModuleCodesMatchAttribute)))
                {
                    return returnValue;
                }
                var missingOrWrongModuleCodes = XmlExportUtils.GetMissingOrNotMatchingModuleCodes(rootNode, tbConnection);
                return missingOrWrongModuleCodes.Keys;
            }
        }

        public XmlTemplateImportSettings ImportSettings
        {
            get => importSettings;
            set
            {
                // Null resets to default settings; an invalid object is refused so imports never
                // run with invalid settings.
                if (value == null)
                {
                    importSettings = new XmlTemplateImportSettings();
                }
                else if (value.Valid)
                {
                    importSettings = value;
                }
                else
                {
                    throw new ArgumentException("The ImportSettings object is not configured correctly");
                }
            }
        }

        /// <summary>
        /// Gets the Topobase connection to which this instance will import the template(s) that will be read in by calling <see cref="M:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ReadIn(System.IO.Stream)" />.
        /// </summary>
        /// <value>A <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.TargetTbConnection" /> object representing the Topobase connection to which this instance will import templates.</value>
        [NotNull]
        public TBConnection TargetTbConnection => tbConnection;

        [NotNull]
        public XmlTopobaseReader<IndustryModelTemplates> XmlTbReader
        {
            get
            {
                VerifyRootNodeExists();
                return reader;
            }
        }

        public bool TrackTemplateFeatures { get; set; }

        public void ReadIn(Stream inputStream)
        {
            ReadIn(inputStream, true);
        }

        /// <summary>
        /// The internal representation of ReadIn(Stream) that allows optional prerequisite verification to enable
        /// some minor performance optimization.
        /// </summary>
        /// <param name="inputStream">The XML template stream.</param>
        /// <param name="verifyPrerequisites">Indicates whether to verify the template stream prerequisites.</param>
        internal void ReadIn(Stream inputStream, bool verifyPrerequisites)
        {
            if (inputStream == null)
            {
                throw new ArgumentNullException("inputStream");
            }
            // An importer reads exactly one stream; the root node, reader and cached names are
            // never reset.
            if (rootNode != null)
            {
                throw new InvalidOperationException("ReadIn() must not be called twice on the same XmlTemplateImporter instance");
            }
            XmlReader xmlReader = XmlReader.Create(inputStream);
            XmlTopobaseReader<IndustryModelTemplates> xmlTbReader = new XmlTopobaseReader<IndustryModelTemplates>(tbConnection);
            IExportRootNode newRootNode = xmlTbReader.ReadIn(xmlReader, verifyPrerequisites);
            // The root node and reader are assigned before the checks below, so a file failing
            // them still counts as read and ReadIn cannot be retried on this instance.
            rootNode = newRootNode;
            reader = xmlTbReader;
            ReadTemplateNames();
            // These structural checks run on every read regardless of verifyPrerequisites, which
            // only affects the reader's own prerequisite checks.
            ReferenceRowHandler referenceRowHandler = reader.GetReferenceRowHandler();
            if (!referenceRowHandler.InformationAvailable)
            {
                throw new ReferenceRowsInformationMissingException();
            }
            TableHandler tableHandler = reader.GetTableHandler();
            if (!tableHandler.ContainsTable("TB_TEMPLATE_FEATURE"))
            {
                throw new TableNodeNotFoundException("TB_TEMPLATE_FEATURE");
            }
            if (!tableHandler.ContainsTable("TB_TEMPLATE_EXPLORER"))
            {
                throw new TableNodeNotFoundException("TB_TEMPLATE_EXPLORER");
            }
            DictionaryHandler dictionaryHandler = reader.GetDictionaryHandler();
            if (!dictionaryHandler.InformationAvailable)
            {
                throw new DictionaryNotFoundException();
            }
        }

        public bool ContainsTemplate(string templateName)
        {
            if (templateName == null)
            {
                throw new ArgumentNullException("templateName");
            }
            if (templateName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "templateName");
            }
            VerifyRootNodeExists();
            ReadTemplateNames();
            return templateNames.Contains(templateName);
        }

        /// <summary>
        /// Gets the number of templates available in the XML.
        /// </summary>
        /// <returns>The number of templates available in the XML, which is zero or greater than zero.</returns>
        /// <seealso cref="M:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.GetTemplateNames" />
        public int GetTemplateCount()
        {
            VerifyRootNodeExists();
            ReadTemplateNames();
            return templateNames.Count;
        }

        /// <summary>
        /// Gets all template names in no particular order.
        /// </summary>
        /// <returns>A collection containing all the template names, which is an empty collection or a collection containing at least one element.</returns>
        /// <seealso cref="M:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportTemplates" />
        public ICollection<string> GetTemplateNames()
        {
            VerifyRootNodeExists();
            ReadTemplateNames();
            return templateNames;
        }

        /// <summary>
        /// Generates recursively a new name until a non-existing template name is generated.
        /// </summary>
        /// <param name="baseTemplateName">The name of the template for which a new name is needed. Must not be null, must not be an empty string.</param>
        /// <returns>The unique name for the template.</returns>
        /// <exception cref="T:System.ArgumentNullException">Thrown in case <paramref name="baseTemplateName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">Thrown in case <paramref name="baseTemplateName" /> is an empty string.</exception>
        public string CreateNonExistingTemplateName(string baseTemplateName)
        {
            if (baseTemplateName == null)
            {
                throw new ArgumentNullException("baseTemplateName");
            }
            if (baseTemplateName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "baseTemplateName");
            }
            var number = 2;
            string name = baseTemplateName;
            // The first candidate is the base name itself, so an unused base name is returned
            // unchanged.
            while (tbConnection.Templates[name] != null)
            {
                // For "Pipe" with "Pipe" and "Pipe(2)" present, this yields "Pipe(3)"; each suffix
                // is built from the base name, never "Pipe(2)(3)". The loop ends only once a free
                // name is found.
                name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}({1})", baseTemplateName, number++);
            }
            return name;
        }

        /// <summary>
        /// Imports all templates from the previously loaded XML file to the associated template explorer list based on the initially or last set <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportSettings" />.
        /// </summary>
        /// <returns>A collection containing all the newly inserted templates, or an empty collection in case no template was imported.</returns>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.IncompatibleVersionException">Thrown in case one of the persistent metadata does not match (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsDocumentVersionMatch" /> or <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsTbsysVersionMatch" /> proerpty evaluates to false).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ModulesNotAvailableException">Thrown in case a required module (that is the module that the XML file has been exported with) is not available or the metadata doesn't match in the DMCode and VersionNumber of a module (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.MissingOrNotMatchingModuleCodes" /> property returns a non-empty collection).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ReferenceRowInformationMissingException">Thrown in case the Reference Row Information is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.DictionaryNotFoundException">Thrown in case the Feature Class Dictionary is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown in case TB_TEMPLATE_FEATURE or TB_TEMPLATE_EXPLORER cannot be found in the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.XmlTbReader" />. This can only be the case in case the XML file is partially corrupt.</exception>
        public ICollection<Template> ImportTemplates()
        {
            VerifyRootNodeExists();
            var templates = new List<Template>();
            foreach (string templateName in GetTemplateNames())
            {
                Template template = ImportTemplate(templateName);
                if (template != null)
                {
                    templates.Add(template);
                }
            }
            return templates;
        }

        /// <summary>
        /// Imports the template with the specified name from the previously loaded XML file into the template explorer list in accordance with the initially or last set <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportSettings" />.
        /// </summary>
        /// <param name="xmlTemplateName">The name of the template as specified in the file that has been loaded or imported. Must not be null, must not be an empty string, must be defined in the XML file.</param>
        /// <returns>In case the template has been successfully inserted, the value to the remote template object is returned. In case the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportSettings" /> is configured to skip existing templates and the name was already existing, this method returns null.</returns>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.IncompatibleVersionException">Thrown in case one of the persistent metadata does not match (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsDocumentVersionMatch" /> or <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsTbsysVersionMatch" /> property evaluates to false).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ModulesNotAvailableException">Thrown in case a required module (that is the module that the XML file has been exported with) is not available or the metadata doesn't match in the DMCode and VersionNumber of a module (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.MissingOrNotMatchingModuleCodes" /> property returns a non-empty collection).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ReferenceRowInformationMissingException">Thrown in case the Reference Row Information is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.DictionaryNotFoundException">Thrown in case the Feature Class Dictionary is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown in case TB_TEMPLATE_FEATURE or TB_TEMPLATE_EXPLORER cannot be found in the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.XmlTbReader" />. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:System.ArgumentNullException">Thrown in case <paramref name="xmlTemplateName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">Thrown in case <paramref name="xmlTemplateName" /> is an empty string.</exception>
        public Template ImportTemplate(string xmlTemplateName)
        {
            if (xmlTemplateName == null)
            {
                throw new ArgumentNullException("xmlTemplateName");
            }
            if (xmlTemplateName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlTemplateName");
            }
            // Names are checked against the XML before the import so unknown names fail with an
            // argument error rather than deeper in the import.
            if (!ContainsTemplate(xmlTemplateName))
            {
                throw new ArgumentException($"A template definition with the name '{xmlTemplateName}' couldn't be found in the XML definition");
            }
            return ImportTemplate(xmlTemplateName, importSettings);
        }

        /// <summary>
        /// Imports the specified template using <paramref name="importSettings" />. This method DOES NOT make any modifications to the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportSettings" /> object of this instance.
        /// </summary>
        /// <param name="xmlTemplateName">The name of the template as specified in the file that has been loaded or imported. Must not be null, must not be an empty string, must be defined in the XML file.</param>
        /// <param name="importSettings">The settings that determine how the the import should be handled. Must not be null, must be equal to a non-null reference to an <see cref="T:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImportSettings" /> instance that is <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImportSettings.Valid" />. No copy of the settings is made, and therefore modifying the object during the import yields unpredictable results.</param>
        /// <returns>In case the template has been successfully inserted, the value to the remote template object is returned. In case the <paramref name="importSettings" /> parameter is configured to skip existing templates and the name was already existing, this method returns null.</returns>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.IncompatibleVersionException">Thrown in case one of the persistent metadata does not match (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsDocumentVersionMatch" /> or <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsTbsysVersionMatch" /> property evaluates to false).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ModulesNotAvailableException">Thrown in case a required module (that is the module that the XML file has been exported with) is not available or the metadata doesn't match in the DMCode and VersionNumber of a module (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.MissingOrNotMatchingModuleCodes" /> property returns a non-empty collection).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ReferenceRowInformationMissingException">Thrown in case the Reference Row Information is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.DictionaryNotFoundException">Thrown in case the Feature Class Dictionary is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown in case TB_TEMPLATE_FEATURE or TB_TEMPLATE_EXPLORER cannot be found in the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.XmlTbReader" />. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:System.ArgumentNullException">Thrown in case <paramref name="xmlTemplateName" /> or <paramref name="importSettings" /> has a null value.</exception>
        /// <exception cref="T:System.ArgumentException">Thrown in case <paramref name="xmlTemplateName" /> or <paramref name="importSettings" /> has an invalid value.</exception>
        public Template ImportTemplate(string xmlTemplateName, XmlTemplateImportSettings importSettings)
        {
            if (xmlTemplateName == null)
            {
                throw new ArgumentNullException("xmlTemplateName");
            }
            if (xmlTemplateName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlTemplateName");
            }
            if (importSettings == null)
            {
                throw new ArgumentNullException("importSettings");
            }
            if (!importSettings.Valid)
            {
                throw new ArgumentException("The XmlTemplateImportSettings parameter is invalid", "importSettings");
            }
            if (!ContainsTemplate(xmlTemplateName))
            {
                throw new ArgumentException($"A template definition with the name '{xmlTemplateName}' couldn't be found in the XML definition");
            }
            return ImportTemplate(xmlTemplateName, null, importSettings);
        }

        /// <summary>
        /// Imports the specified template with a new name. Handling conflicts with existing templates is done the same way as if <see cref="F:Autodesk.Map.IM.ImportExport.ConflictHandling.CreateNew" /> would have been assigned to the <see cref="P:Autodesk.Map.IM.ImportExport.XmlImportSettings.TemplateHandling" /> property of a copy of the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportSettings" /> of this instance and that copy was used to call <see cref="M:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportTemplate(System.String,Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImportSettings)" />. This method DOES NOT make any modifications to the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.ImportSettings" /> object of this instance.
        /// </summary>
        /// <param name="xmlTemplateName">The name of the template as specified in the file that has been loaded or imported. Must not be null, must not be an empty string, must be defined in the XML file</param>
        /// <param name="newDatabaseName">The name that shall be assigned to the template after importing it into the template explorer list. Must not be equal to a reference to an empty string; a null reference is allowed though.</param>
        /// <returns>The value to the newly inserted or updated remote <see cref="T:Autodesk.Map.IM.Data.Doc.Templates.Template" /> object.</returns>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.IncompatibleVersionException">Thrown in case one of the persistent metadata does not match (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsDocumentVersionMatch" /> or <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.IsTbsysVersionMatch" /> property evaluates to false).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ModulesNotAvailableException">Thrown in case a required module (that is the module that the XML file has been exported with) is not available or the metadata doesn't match in the DMCode and VersionNumber of a module (this exception is thrown when the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.MissingOrNotMatchingModuleCodes" /> property returns a non-empty collection).</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.ReferenceRowInformationMissingException">Thrown in case the Reference Row Information is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.DictionaryNotFoundException">Thrown in case the Feature Class Dictionary is not available. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown in case TB_TEMPLATE_FEATURE or TB_TEMPLATE_EXPLORER cannot be found in the <see cref="P:Autodesk.Map.IM.Templates.ImportExport.XmlTemplateImporter.XmlTbReader" />. This can only be the case in case the XML file is partially corrupt.</exception>
        /// <exception cref="T:System.ArgumentNullException">Thrown in case <paramref name="xmlTemplateName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">Thrown in case <paramref name="xmlTemplateName" /> or <paramref name="newDatabaseName" /> is an invalid parameter.</exception>
        public Template ImportTemplate(string xmlTemplateName, string newDatabaseName)
        {
            if (xmlTemplateName == null)
            {
                throw new ArgumentNullException("xmlTemplateName");
            }
            if (xmlTemplateName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "xmlTemplateName");
            }
            if (newDatabaseName != null && newDatabaseName.Length == 0)
            {
                throw new ArgumentException("Parameter must either be null or a non-empty string", "newDatabaseName");
            }
            if (!ContainsTemplate(xmlTemplateName))
            {
                throw new ArgumentException($"A template with the name '{xmlTemplateName}' is not defined in the XML", "xmlTemplateName");
            }
            // A clone is changed so the instance settings keep their conflict handling; only the
            // template handling is forced to Create.
            var settings = (XmlTemplateImportSettings)importSettings.Clone();
            settings.TemplateHandling = ConflictHandling.CreateNew;
            return ImportTemplate(xmlTemplateName, newDatabaseName, settings);
        }

        /// <summary>
        /// Occurs when a template has been handled, that is either added or skipped because of a name conflict.
        /// </summary>
        public event TemplateHandledEventHandler TemplateHandled;

        /// <summary>
        /// Subscribers run synchronously during the import, so an exception they throw aborts the
        /// current template.
        /// </summary>
        protected virtual void OnTemplateHandled(TemplateHandledEventArgs eventArgs)
        {
            
            if (TemplateHandled != null)
            {
                TemplateHandled(this, eventArgs);
            }
        }

    
        public event DomainHandledEventHandler DomainHandled;

        protected virtual void OnDomainHandled(DomainHandledEventArgs eventArgs)
        {
            
            if (DomainHandled != null)
            {
                DomainHandled(this, eventArgs);
            }
        }

    
        public event ReferenceRowHandledEventHandler ReferenceRowHandled;

        protected virtual void OnReferenceRowHandled(ReferenceRowHandledEventArgs eventArgs)
        {
            
            if (ReferenceRowHandled != null)
            {
                ReferenceRowHandled(this, eventArgs);
            }
        }

    
        public event AccessSettingHandledEventHandler AccessSettingHandled;

        protected virtual void OnAccessSettingHandled(AccessSettingHandledEventArgs eventArgs)
        {
            
            if (AccessSettingHandled != null)
            {
                AccessSettingHandled(this, eventArgs);
            }
        }

        /// <summary>
        /// Builds the name set once and caches it; later calls return at once, so names never
        /// change after the first read.
        /// </summary>
        private void ReadTemplateNames()
        {
            // this method will only read the template names once, although it could be called on several places
            if (templateNames != null)
            {
                return;
            }
            TableHandler tableHandler = reader.GetTableHandler();
            if (!tableHandler.ContainsTable("TB_TEMPLATE"))
            {
                throw new TableNotFoundException("TB_TEMPLATE");
            }
            var newTemplateNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();
            foreach (RowNode templateRow in tableHandler.GetRows("TB_TEMPLATE"))
            {
                CellNode templateNameNode = tableHandler.GetRequiredRowAttribute(templateRow, "NAME_NUMBER", true);
                string templateName;
                try
                {
                    // An empty name is rejected because empty names cannot be passed to the public
                    // import methods.
                    templateName = Convert.ToString(templateNameNode.Value);
                    if (templateName.Length == 0)
                    {
                        throw new InvalidAttributeValueException("TB_TEMPLATE", "NAME_NUMBER");
                    }
                }
                catch (InvalidCastException)
                {
                    throw new InvalidAttributeValueException("TB_TEMPLATE", "NAME_NUMBER");
                }
                // Names must be unique in the file, since imports and conflict handling are keyed
                // by name.
                if (newTemplateNames.Contains(templateName))
                {
                    throw new DuplicateTemplateNameException(templateName);
                }
                newTemplateNames.Add(templateName);
            }
            templateNames = newTemplateNames;
        }

        private Template ImportTemplate(string xmlTemplateName, string newDatabaseName, XmlTemplateImportSettings importSettings)
        {
            VerifyRootNodeExists();

            var tableHandler = reader.GetTableHandler();

            // An explicit new name must be free; it is never renamed or merged, and conflict
            // handling is not consulted for it.
            if (!string.IsNullOrEmpty(newDatabaseName))
            {
                // a non-null and non-empty name has been specified, verify it doesn't exist
                if (tbConnection.Templates[newDatabaseName] != null)
                {
                    // the new name is invalid since it already exits
                    throw new TemplateNameExistsException(newDatabaseName);
                }
            }
            else if (tbConnection.Templates[xmlTemplateName] != null)
            {
                // in this elseif clause the newDatabaseName is null and we check for existing templates
                ConflictHandling handling = importSettings.TemplateHandling;
                if (ConflictHandling.Callback == handling)
                {
                    // ask the callback in case the handling is default
                    TemplateConflictHandler templateConflictHandler = importSettings.TemplateConflictHandler;
                    // The callback may set newDatabaseName; a non-empty name returned here
                    // bypasses the switch below, so the chosen handling is ignored and the
                    // template is created under that name.
                    handling = templateConflictHandler(xmlTemplateName, out newDatabaseName);
                    if (!string.IsNullOrEmpty(newDatabaseName) && tbConnection.Templates[newDatabaseName] != null)
                    {
                        throw new TemplateNameExistsException(newDatabaseName);
                    }
                    // A callback that answers Default again is treated as ExceptionOnConflict, so
                    // the conflict cannot fall through unresolved.
                    if (ConflictHandling.Callback == handling)
                    {
                        handling = ConflictHandling.Fail;
                    }
                }
                // The switch only runs when no replacement name is known, either because none was
                // passed or the callback returned null or empty.
                if (string.IsNullOrEmpty(newDatabaseName))
                {
                    switch (handling)
                    {
                        default:
                            {
                                string message = $"The conflict handling type of '{Enum.GetName(typeof(ConflictHandling), handling)}' is not supported";
                                throw new NotImplementedException(message);
                            }
                        case ConflictHandling.Fail:
                            throw new TemplateNameExistsException(xmlTemplateName);
                        case ConflictHandling.Skip:
                            OnTemplateHandled(new TemplateHandledEventArgs(xmlTemplateName, RecordUpdateResult.Skipped));
                            return null;
                        // CreateNonExistingTemplateName appends "(2)", "(3)" and so on until the
                        // connection has no template of that name.
                        case ConflictHandling.CreateNew:
                            newDatabaseName = CreateNonExistingTemplateName(xmlTemplateName);
                            break;
                        // Update removes the existing template before the new one is created, so
                        // if the creation below fails, the old template is already gone.
                        case ConflictHandling.Overwrite:
                        {
                            var obj = tbConnection.Templates[xmlTemplateName];
                            if (obj != null)
                            {
                                obj.Remove();
                            }

                            newDatabaseName = xmlTemplateName;
                            break;
                        }
                    }
                }
            }
            else
            {
                // this non-empty-non-null name for the new template doesn't exits yet, so just use it
                newDatabaseName = xmlTemplateName;
            }
            // Templates are always created at origin (0,0,0) with this fixed orientation; the
            // feature geometries read from the XML keep their own coordinates.
            MathOrientation templateOrientation = new MathOrientation(0, false);

            IEnumerable<RowNode> templateRowNodes = tableHandler.GetRows("TB_TEMPLATE", "NAME_NUMBER", xmlTemplateName);
            // Don't iterate twice because otherwise we might hit records twice in case duplicates have been added.
            foreach (RowNode nextTemplateRow in templateRowNodes)
            {
                ReadTemplateXmlAttributes(tableHandler, nextTemplateRow, out var templateId, out var enableFeatureTracking, out var userFlag);

                // Features are keyed by their XML ID so that CreateRelationInformation can resolve
                // parent and child IDs from TB_TEMPLATE_RELATION.
                IDictionary<long, TemplateFeatureInformation> featureInformations = CreateTemplateFeatureInfos(xmlTemplateName, templateId, importSettings);
                var relationInformations = CreateRelationInformation(xmlTemplateName, featureInformations);
                Template newTemplate = TemplateAdministration.CreateTemplate(tbConnection.Templates, new Point(0, 0, 0), templateOrientation, newDatabaseName, featureInformations.Values, relationInformations, enableFeatureTracking, userFlag);
                // Access settings need the database ID of the new template, so they can only be
                // written after CreateTemplate returns.
                PostProcessImport(nextTemplateRow, newTemplate);
                // Inserted is reported even when an Update conflict replaced an existing template.
                OnTemplateHandled(new TemplateHandledEventArgs(xmlTemplateName, RecordUpdateResult.Inserted));
                return newTemplate;
            }
            // Only reached when no TB_TEMPLATE row matches the name, which ReadTemplateNames and
            // ContainsTemplate rule out for names that passed the public overloads.
            throw new NotImplementedException("1");
        }

        private IDictionary<long, TemplateFeatureInformation> CreateTemplateFeatureInfos(string xmlTemplateName, long templateId, XmlTemplateImportSettings importSettings)
        {
            TableHandler tableHandler = reader.GetTableHandler();
            DictionaryHandler dictionaryHandler = reader.GetDictionaryHandler();
            DomainHandler domainHandler = reader.GetDomainHandler();
            var templateFeatureRows = tableHandler.GetRows("TB_TEMPLATE_FEATURE", "ID_TEMPLATE", templateId);
            var featureInformations = new Dictionary<long, TemplateFeatureInformation>();
            bool templateContainsNoFeatures = false;
            foreach (RowNode templateFeatureRow in templateFeatureRows)
            {
                // Despite its name, this flag becomes true once any feature row exists; the check
                // after the loop throws when it stayed false, so a template with zero features is
                // rejected.
                templateContainsNoFeatures = true;

                long templateFeatureId = tableHandler.GetCellAsKey(templateFeatureRow, "ID");
                CellNode featureClassIdNode = tableHandler.GetRequiredRowAttribute(templateFeatureRow, "F_CLASS_ID", true);
                var featureFeatureClass = dictionaryHandler.GetFeatureClass(featureClassIdNode);
                if (featureFeatureClass == null)
                {
                    string featureClassName = dictionaryHandler.GetFeatureClassName(featureClassIdNode);
                    if (featureClassName == null)
                    {
                        throw new UnresolvedInternalReferenceException("TB_DICTIONARY");
                    }
                    throw new TemplateFeatureFeatureClassMissingException(xmlTemplateName, featureClassName);
                }

                // extracting the geometry
                CellNode geomCell = tableHandler.GetRowAttribute(templateFeatureRow, "GEOM");
                // The -1 argument is passed to CreateFeature before any attribute values are set
                // on the feature.
                var newFeature = featureFeatureClass.CreateFeature(-1);
                // A missing or DBNull GEOM leaves the feature without geometry instead of failing;
                // a value that is not a Geometry also ends up as null through the "as" cast.
                if (geomCell != null && geomCell.Value != null && !(geomCell.Value is DBNull))
                {
                    newFeature.Geometry = geomCell.Value as Geometry;
                }

                // extracting the orientation
                var orientationAttribute = newFeature.Attributes[AttributeNames.ATTR_ORIENTATION]; // orientation
                // ORIENTATION is only required when the target feature class has an orientation
                // attribute; otherwise the cell is never read.
                if (orientationAttribute != null)
                {
                    CellNode orientationCell = tableHandler.GetRequiredRowAttribute(templateFeatureRow, "ORIENTATION", true);
                    double orientation;
                    try
                    {
                        object value = orientationCell.Value;
                        orientation = Convert.ToDouble(value);
                        // NaN and infinity convert without error, so they are rejected explicitly.
                        if (double.IsNaN(orientation) || double.IsInfinity(orientation))
                        {
                            throw new InvalidAttributeValueException("TB_TEMPLATE_FEATURE", "ORIENTATION");
                        }
                    }
                    catch (InvalidCastException)
                    {
                        throw new InvalidAttributeValueException("TB_TEMPLATE_FEATURE", "ORIENTATION");
                    }
                    orientationAttribute.Value = orientation;
                }

                // set the reference row
                Autodesk.Map.IM.Data.Reference.ReferenceRow newReferenceRow = null;
                CellNode referenceId = tableHandler.GetRequiredRowAttribute(templateFeatureRow, "ID_REFERENCE_RECORD", false);
                // Only a key-valued reference cell triggers a reference row import; a null cell
                // leaves the feature without a reference row.
                if (tableHandler.IsKeyValueCell(referenceId, out long xmlReferenceRecordId))
                {
                    newReferenceRow = ImportReferenceRow(xmlTemplateName, featureFeatureClass, xmlReferenceRecordId, importSettings);
                }

                IEnumerable<XmlRelation> domainRelations = domainHandler.GetDomainRelationsForTable(featureFeatureClass.Name);
                foreach (XmlRelation domainRelation in domainRelations)
                {
                    Autodesk.Map.IM.Data.Relation relation = domainRelation.GetMatchingRelation();
                    if (relation == null)
                    {
                        throw new DomainRelationDoesNotExistException(xmlTemplateName, domainRelation.ParentTableName, domainRelation.ChildTableName);
                    }

                    bool updateDomain;
                    // Only Update overwrites existing domain entries; every other setting,
                    // including Default and Create, keeps the entries already in the database.
                    switch (importSettings.DomainHandling)
                    {
                        case ConflictHandling.Overwrite:
                            updateDomain = true;
                            break;
                        case ConflictHandling.CreateNew:
                        case ConflictHandling.Callback:
                            updateDomain = false;
                            break;
                        case ConflictHandling.Skip:
                        default:
                            updateDomain = false;
                            break;
                    }

                    string parentTableName = domainRelation.ParentTableName;
                    // The domain of each related parent table is processed again for every feature
                    // of that class; the handler decides what is new on each call.
                    var domainEntries = domainHandler.UpdateExistingDomain(parentTableName, updateDomain);
                    foreach (var pair in domainEntries)
                    {
                        RecordUpdateResult result;
                        // A true value marks an entry inserted as new; false marks an existing
                        // one, reported as updated only when updating was requested.
                        if (pair.Value)
                        {
                                result = RecordUpdateResult.Inserted;
                        }
                        else if (updateDomain)
                        {
                            result = RecordUpdateResult.Updated;
                        }
                        else
                        {
                            result = RecordUpdateResult.Skipped;
                        }
                        OnDomainHandled(new DomainHandledEventArgs(parentTableName, pair.Key, result));
                    }
                }

                // extracting the key for the template feature information
                TemplateFeatureInformation templateFeatureInformation = new TemplateFeatureInformation(newFeature)
                {
                    ReferenceRow = newReferenceRow
                };
                string userFlagValue = tableHandler.GetRequiredRowAttribute(templateFeatureRow, "USER_FLAG", false, string.Empty);
                if (TrackTemplateFeatures)
                {
                    // With tracking on, the XML feature ID replaces any USER_FLAG from the file,
                    // so imported features can be traced back to their source row.
                    templateFeatureInformation.UserFlag = templateFeatureId.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (!string.IsNullOrEmpty(userFlagValue))
                {
                    templateFeatureInformation.UserFlag = userFlagValue;
                }

                // Dictionary.Add throws on a duplicate XML feature ID within one template.
                featureInformations.Add(templateFeatureId, templateFeatureInformation);
            }

            if (!templateContainsNoFeatures)
            {
                throw new NoTemplateFeatureFoundException(xmlTemplateName);
            }

            return featureInformations;
        }

        private ICollection<TemplateRelationInformation> CreateRelationInformation(string templateName, IDictionary<long, TemplateFeatureInformation> featureInformations)
        {
            TableHandler tableHandler = reader.GetTableHandler();
            RelationHandler relationHandler = reader.GetRelationHandler();

            // The index on the parent column makes the per-feature lookups below efficient instead
            // of scanning all relation rows each time.
            tableHandler.CreateIndex("TB_TEMPLATE_RELATION", "ID_TEMPLATE_FEATURE_PARENT");
            var returnValue = new List<TemplateRelationInformation>();
            foreach (var pair in featureInformations)
            {
                foreach (RowNode relationRow in tableHandler.GetRows("TB_TEMPLATE_RELATION", "ID_TEMPLATE_FEATURE_PARENT", pair.Key))
                {
                    long childId = tableHandler.GetCellAsKey(relationRow, "ID_TEMPLATE_FEATURE_CHILD");
                    TemplateFeatureInformation parentInfo = pair.Value;
                    // A relation whose child is not a feature of this template cannot be resolved
                    // and aborts the import.
                    if (!featureInformations.TryGetValue(childId, out var childInfo))
                    {
                        throw new UnresolvedInternalReferenceException("TB_TEMPLATE_FEATURE");
                    }
                    CellNode relationIdCell = tableHandler.GetRequiredRowAttribute(relationRow, "ID_RELATIONS", true);
                    // Relation IDs in the file are mapped to the relation of the target database;
                    // no match means the target model lacks that relation.
                    Autodesk.Map.IM.Data.Relation relation = relationHandler.GetMatchingRelation(relationIdCell);
                    if (relation == null)
                    {
                        throw new FeatureRelationNotFoundException(templateName);
                    }
                    var newTemplateRelationInformation = new TemplateRelationInformation(relation, parentInfo, childInfo);
                    returnValue.Add(newTemplateRelationInformation);
                }
            }

            return returnValue;
        }

        private void VerifyRootNodeExists()
        {
            if (rootNode == null)
            {
                throw new InvalidOperationException("Call ReadIn() first before calling any other method on this XmlTemplateImporter instance");
            }
        }

        private void PostProcessImport(RowNode xmlTemplateRow, Template importedTemplate)
        {
            // This step is postponed as much later than possible to respond to possible notifications which are triggered inside the template class
            // This way this operation is performed as late as possible so as few as possible errors occur to leave the system in an inconsistent state
            UpdateAccessSettings(xmlTemplateRow, importedTemplate);
        }

        /// <summary>
        /// Reads "ID", "ENABLE_FEATURE_TRACKING" and "USER_FLAG" attributes from the template node.
        /// </summary>
        /// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.InvalidAttributeValueException">Thrown if any of the three attribute's value cannot be converted to the expected target value.</exception>
        private void ReadTemplateXmlAttributes(TableHandler tableHandler, RowNode templateRowNode, out long templateId, out bool enableFeatureTracking, out string userFlag)
        {
            // read all 3 xml attributes from the input
            CellNode templateIdNode = tableHandler.GetRequiredRowAttribute(templateRowNode, "ID", true);
            CellNode enableFeatureTrackingNode = tableHandler.GetRequiredRowAttribute(templateRowNode, "ENABLE_FEATURE_TRACKING", false);
            CellNode userFlagNode = tableHandler.GetRequiredRowAttribute(templateRowNode, "USER_FLAG", false);
            // convert the values to supported types
            try
            {
                templateId = Convert.ToInt64(templateIdNode.Value);
                // A null ENABLE_FEATURE_TRACKING cell counts as false; a null USER_FLAG becomes
                // null, not an empty string.
                enableFeatureTracking = !tableHandler.IsNullValueCell(enableFeatureTrackingNode) && Convert.ToBoolean(enableFeatureTrackingNode.Value);
                userFlag = tableHandler.IsNullValueCell(userFlagNode) ? null : Convert.ToString(userFlagNode.Value);
            }
            catch (FormatException)
            {
                throw new InvalidAttributeValueException("TB_TEMPLATE");
            }
            catch (OverflowException)
            {
                throw new InvalidAttributeValueException("TB_TEMPLATE");
            }
            catch (InvalidCastException)
            {
                throw new InvalidAttributeValueException("TB_TEMPLATE");
            }
        }

        private Autodesk.Map.IM.Data.Reference.ReferenceRow ImportReferenceRow(string xmlTemplateName, Autodesk.Map.IM.Data.FeatureClass featureFeatureClass, long xmlReferenceRecordId, XmlTemplateImportSettings importSettings)
        {
            var rrHandler = reader.GetReferenceRowHandler();
            // A reference row already imported from the same XML ID is reused, so several features
            // sharing it produce one database row and one event.
            if (rrHandler.IsReferenceRowImported(xmlReferenceRecordId, out var remoteRefRows))
            {
                foreach (Autodesk.Map.IM.Data.Reference.ReferenceRow refRow in remoteRefRows)
                {
                    return refRow;
                }
            }

            string featureClassName = featureFeatureClass.Name;
            XmlReferenceRow xmlReferenceRow = rrHandler.GetReferenceRow(xmlReferenceRecordId);

            if (xmlReferenceRow == null)
            {
                throw new UnresolvedInternalReferenceException("TB_REF");
            }

            // Private reference rows are skipped unless allowed, and the feature is then left
            // without a reference row.
            if (!importSettings.ImportPrivateReferenceRows && !xmlReferenceRow.IsPublic)
            {
                // do not import the reference row but still attach no reference row to the template feature
                OnReferenceRowHandled(new ReferenceRowHandledEventArgs(xmlTemplateName, xmlReferenceRow, null, RecordUpdateResult.Skipped));
                return null;
            }

            // Conflicts are detected by name within the feature's class.
            Autodesk.Map.IM.Data.Reference.ReferenceRow existingReferenceRow = tbConnection.ReferenceRows.GetReferenceRow(featureFeatureClass, xmlReferenceRow.Name);
            if (existingReferenceRow == null)
            {
                var importedReferenceRow = rrHandler.ImportReferenceRow(featureClassName, xmlReferenceRow.Name);
                OnReferenceRowHandled(new ReferenceRowHandledEventArgs(xmlTemplateName, xmlReferenceRow, importedReferenceRow, RecordUpdateResult.Inserted));
                return importedReferenceRow;
            }

            ConflictHandling referenceRowHandling = importSettings.ReferenceRowHandling;
            switch (referenceRowHandling)
            {
                default:
                    {
                        string message = $"The conflict handling type of '{Enum.GetName(typeof(ConflictHandling), referenceRowHandling)}' is not supported";
                        throw new NotImplementedException(message);
                    }
                case ConflictHandling.Fail:
                // Default counts as ExceptionOnConflict here; no callback is asked for reference
                // rows.
                case ConflictHandling.Callback:
                    throw new ReferenceRowExistsException(xmlReferenceRow.Name, featureFeatureClass.Name);
                // Skip reuses the existing database row and raises no event.
                case ConflictHandling.Skip:
                    return existingReferenceRow;
                case ConflictHandling.Overwrite:
                    {
                        var result = rrHandler.UpdateReferenceRow(featureClassName, xmlReferenceRow.Name);
                        OnReferenceRowHandled(new ReferenceRowHandledEventArgs(xmlTemplateName, xmlReferenceRow, result, RecordUpdateResult.Updated));
                        return result;
                    }
                case ConflictHandling.CreateNew:
                    // Create imports under a separate row instead of overwriting the existing one
                    // of the same name.
                    var referenceRow = rrHandler.ImportReferenceRow(featureClassName, xmlReferenceRow.Name, null);
                    OnReferenceRowHandled(new ReferenceRowHandledEventArgs(xmlTemplateName, xmlReferenceRow, referenceRow, RecordUpdateResult.Inserted));
                    return referenceRow;
            }
        }

        private void UpdateAccessSettings(RowNode templateRow, Template importedTemplate)
        {
            var dictionaryHandler = reader.GetDictionaryHandler();

            TemplateExplorerList templateExplorerList = tbConnection.TemplateExplorers;
            var tableHandler = reader.GetTableHandler();
            long templateId = tableHandler.GetCellAsKey(templateRow, "ID");
            long newTemplateId = importedTemplate.ID.Value;
            foreach (RowNode templateExplorerRow in tableHandler.GetRows("TB_TEMPLATE_EXPLORER", "ID_TEMPLATE", templateId))
            {
                long xmlFClassId = tableHandler.GetCellAsKey(templateExplorerRow, "F_CLASS_ID");
                string featureClassName = dictionaryHandler.GetFeatureClassName(xmlFClassId);
                var fClass = dictionaryHandler.GetFeatureClass(xmlFClassId);
                // A feature class unknown in the target gets an Unknown result and is skipped, so
                // one missing class does not abort the remaining access settings.
                if (fClass == null)
                {
                    OnAccessSettingHandled(new AccessSettingHandledEventArgs(featureClassName, importedTemplate.Name, RecordUpdateResult.Unknown));
                    continue;
                }

                bool alreadyExists = false;
                // Existing explorers for the class are checked so a second run over the same
                // template does not add a duplicate entry.
                ICollection<TemplateExplorer> existingTemplateExplorers = templateExplorerList[fClass.ID];
                foreach (TemplateExplorer templateExplorer in existingTemplateExplorers)
                {
                    if (templateExplorer.TemplateId == newTemplateId)
                    {
                        alreadyExists = true;
                        break;
                    }
                }

                if (!alreadyExists)
                {
                    var newTemplateExplorer = new TemplateExplorer(fClass.ID, newTemplateId);
                    templateExplorerList.Add(newTemplateExplorer);
                }

                OnAccessSettingHandled(new AccessSettingHandledEventArgs(featureClassName, importedTemplate.Name, alreadyExists ? RecordUpdateResult.Skipped : RecordUpdateResult.Inserted));
            }
        }
    }
}
