using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImportExport;


namespace Autodesk.Map.IM.Templates.ImportExport
{
    using Autodesk.Map.IM.Collections.Generic;

    /// <summary>
    /// Collects template records and their dependent records into one XmlTopobaseWriter and writes
    /// them in a single Export call. Every template must come from the connection given to the
    /// constructor.
    /// </summary>
    public class XmlTemplateExporter
    {
        public const string FileExtension = "tbtx";
        private TBConnection tbConnection;
        private XmlTopobaseWriter<IndustryModelTemplates> xmlTbWriter;
        /// <summary>
        /// Template names already queued, so a template reached twice by name adds its records only
        /// once.
        /// </summary>
        private HashSet<string> exportedTemplateNames = new HashSet<string>();

        
        public XmlTemplateExporter(TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new System.ArgumentNullException("tbConnection");
            }

            this.tbConnection = tbConnection;
            // xmlTbWriter hangs onto all the references, so we don't need to retain him.
            this.xmlTbWriter = new XmlTopobaseWriter<IndustryModelTemplates>(tbConnection);
        }


        /// <summary>
        /// The same as adding templates all at once, one at a time.
        /// </summary>
        public void AddTemplate(TemplateList allTemplates)
        {
            if (allTemplates == null)
            {
                throw new System.ArgumentNullException("allTemplates");
            }

            // Records are read through this instance's connection, so a list from another
            // connection would export rows that don't match its ids.
            if (allTemplates.Connection.Equals(this.tbConnection) == false)
            {
                throw new System.ArgumentException(
                    "The TBConnection instance of the template list does not equal that passed to this object's ctor",
                    "allTemplates");
            }
            
            foreach (Template memTemplate in allTemplates)
            {
                AddTemplate(memTemplate);
            }
        }

        /// <summary>
        /// Queues one template and its dependent records. Order matters: dictionary entries before
        /// labels, labels before features, domains before their relation tables.
        /// </summary>
        public void AddTemplate(Template template)
        {
            if (template == null)
            {
                throw new System.ArgumentNullException("template");
            }

            // A template without a database ID has no rows to export, so it is rejected before any
            // state changes.
            long? templateId = template.ID;
            if (templateId == null)
            {
                throw new System.ArgumentException("Only database persistent templates can be exported", "template");
            }

            string templateName = template.Name;
            // Keyed by name, not ID, so two distinct templates sharing a name export only the
            // first.
            if (exportedTemplateNames.Contains(templateName))
            {
                // Duplicates are bad.
                return;
            }

            // Recorded before the records are queued, so if a later step throws, the name stays
            // marked and a retry with the same template is skipped.
            exportedTemplateNames.Add(templateName);

            // Template Table
            ExportTemplateTable(templateId.Value);
            // Features in table
            HashSet<long> featureClassIds;
            HashSet<long> referenceRecordIds;
            IDictionary<long, List<Relation>> featureClassDomains;
            ExportTemplateFeatures(template, out featureClassIds, out referenceRecordIds, out featureClassDomains);

            // Dictionaries must come before label records. (Any we'll need are included by the relations. We don't
            // need to export them separately.)
            XmlDictionaryExport xmlDictionary = new XmlDictionaryExport(tbConnection, featureClassIds);
            xmlTbWriter.AddDictionaryEntry(xmlDictionary);

            // Label Records before features, though their own order doesn't matter.
            XmlLabelExport xmlLabelRecords = new XmlLabelExport(tbConnection, featureClassIds);
            xmlTbWriter.AddTables(xmlLabelRecords);
            
            // ReferenceRecords
            XmlReferenceRecordExport xmlReferenceRecord = new XmlReferenceRecordExport(tbConnection,
                                                                                       referenceRecordIds);
            xmlTbWriter.AddReferenceRecords(xmlReferenceRecord);
            
            // Export domains before their relation tables
            // filter the domains by relation when exporting them
            foreach (KeyValuePair<long, List<Relation>> fcIdDomainKvp in featureClassDomains)
            {
                // A feature class key with a null list is skipped, so neither its domains nor its
                // relation table are added.
                List<Relation> parentRelations = fcIdDomainKvp.Value;
                if (parentRelations == null)
                {
                    continue;
                }

                foreach (Relation parentRelation in parentRelations)
                {
                    Domain domain = parentRelation.ParentDomain;
                    XmlDomainExport xmlDomainTable = new XmlDomainExport(tbConnection, domain);
                    xmlTbWriter.AddDomain(xmlDomainTable);
                }

                // And the relations for those domains by extension
                XmlRelationExport xmlRelation = new XmlRelationExport(tbConnection, parentRelations);
                xmlTbWriter.AddTable(xmlRelation);
            }

            // Template relations and access settings come after domains and parent relations,
            // which they may refer to.
            ExportTemplateInternalRelations(template);

            ExportAccessSettings(template);

        }

        /// <summary>
        /// One-time use only - further use is likely to cause insertion errors on the import.
        /// </summary>
        /// <param name="outputStream"></param>
        public void Export(Stream outputStream)
        {
            // Prerequisites are always written on the public path; only the internal overload can
            // leave them out.
            Export(outputStream, true);
        }

        /// <summary>
        /// Separated out for unit testing.
        /// </summary>
        internal void Export(Stream outputStream, bool writePrerequisites)
        {
            if (outputStream == null)
            {
                throw new System.ArgumentNullException("outputStream");
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            // The caller owns the stream, so disposing the writer leaves it open.
            settings.CloseOutput = false;
            settings.Indent = true;
            settings.Encoding = Encoding.UTF8;
            // The writer is neither flushed nor disposed here, so any buffered output depends on
            // what xmlTbWriter.Export does with it.
            XmlWriter writer = XmlWriter.Create(outputStream, settings);

            xmlTbWriter.Export(writer, writePrerequisites);
        }


        /// <summary>
        /// Gathers the feature class ids, reference record ids and domain-bearing parent relations
        /// from the template features, then queues the TB_TEMPLATE_FEATURE rows for this template.
        /// </summary>
        private void ExportTemplateFeatures(Template template, out HashSet<long> featureClassIds, out HashSet<long> referenceRecordIds, out IDictionary<long, List<Relation>> featureClassDomains)
        {
            TemplateFeatureList templateFeatures = template.Features;
            // We already have the ids, so don't waste our time.
            templateFeatures.LoadLazyValues();

            // Key = Feature Class Id
            // Value = All Parent Domains of Feature Class
            featureClassDomains = new Dictionary<long, List<Relation>>();

            featureClassIds = new HashSet<long>();
            referenceRecordIds = new HashSet<long>();

            HashSet<long> templateFeatureIds = new HashSet<long>();
            foreach (TemplateFeature templateFeature in templateFeatures)
            {
                // The template feature records need to be exported too, but filtered to the
                // ids in this template...
                templateFeatureIds.Put(templateFeature.ID);

                // Put is used instead of Add so that repeated ids across features are simply
                // absorbed.
                featureClassIds.Put(templateFeature.FeatureClassID);
                // add nullable aren't OK because they return a boolean indicating if the item existed previously
                long? refRecordId = templateFeature.ReferenceRecordID;
                // Reference records are optional per feature; only non-null ids are exported.
                if (refRecordId != null)
                {
                    referenceRecordIds.Put(refRecordId.Value);
                }

                // Also collect the domains that belong to this feature
                long featureClassId = templateFeature.FeatureClassID;
                // The indexer is assumed to resolve every FeatureClassID the template stores.
                FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];

                // Use the Relations target the feature class to get the domains
                // (Not bothering to refactor from XmlDictionaryExport. This might work better w/ named relations...)
                List<Relation> parentRelations = featureClass.ParentRelations;
                // A feature class shared by two template features adds its parent relations twice
                // to the same list, so the same domain can be queued more than once.
                foreach (Relation parentRelation in parentRelations)
                {
                    Domain parentDomain = parentRelation.ParentDomain;
                    if (parentDomain == null)
                    {
                        // We don't care about domainless relations
                        continue;
                    }

                    List<Relation> featureClassRelations;
                    // A feature class gets a dictionary entry only if it has at least one relation
                    // with a parent domain.
                    if (featureClassDomains.TryGetValue(featureClassId, out featureClassRelations) == false)
                    {
                        featureClassRelations = new List<Relation>();
                        featureClassDomains.Add(featureClassId, featureClassRelations);
                    }

                    featureClassRelations.Add(parentRelation);
                }
            }

            // Template Features
            DBTable templateFeatureTable = new DBTable(tbConnection, "TB_TEMPLATE_FEATURE");
            XmlTableExport xmlTemplateFeatures = new XmlTableExport(tbConnection, templateFeatureTable,
                                                                    templateFeatureIds);
            this.xmlTbWriter.AddTable(xmlTemplateFeatures);
        }

        private void ExportTemplateTable(long templateId)
        {
            // The template table records
            DBTable templateTable = new DBTable(tbConnection, "TB_TEMPLATE");
            // Filters TB_TEMPLATE to the single row with this template's id.
            XmlTableExport xmlTemplate = new XmlTableExport(tbConnection, templateTable, templateId);
            this.xmlTbWriter.AddTable(xmlTemplate);
        }

        /// <summary>
        /// Exports the TB_TEMPLATE_RELATION rows owned by the template, then the relation records
        /// they point to.
        /// </summary>
        private void ExportTemplateInternalRelations(Template template)
        {
            // The relations and template relations for this template
            HashSet<long> templateRelationRelationIds = new HashSet<long>();
            HashSet<long> templateRelationIds = new HashSet<long>();
            // Sets absorb duplicates, so two template relations pointing at one relation export it
            // once.
            foreach (TemplateRelation memberRelation in template.Relations)
            {
                templateRelationIds.Put(memberRelation.ID);
                templateRelationRelationIds.Put(memberRelation.RelationID);
            }

            // First, the template relations for our filtered id list
            DBTable templateRelationTable = new DBTable(tbConnection, "TB_TEMPLATE_RELATION");
            XmlTableExport xmlTemplateRelation = new XmlTableExport(tbConnection, templateRelationTable,
                                                                    templateRelationIds);
            this.xmlTbWriter.AddTable(xmlTemplateRelation);

            XmlRelationExport xmlRelation = new XmlRelationExport(tbConnection, templateRelationRelationIds);
            this.xmlTbWriter.AddTable(xmlRelation);
        }

        private void ExportAccessSettings(Template template)
        {
            TemplateExplorerList explorers = this.tbConnection.TemplateExplorers;
            // Loads entries only when not yet loaded, so an already loaded list is reused without
            // a refresh.
            if (explorers.AreEntriesLoaded == false)
            {
                explorers.LoadLazyValues();
            }

            // filter explorers on template
            long templateId = template.ID.Value;
            List<long> filteredIds = new List<long>();

            List<TemplateExplorer> loadedExplorers = explorers.GetLoadedEntries();
            foreach (TemplateExplorer memExplorer in loadedExplorers)
            {
                if (memExplorer.TemplateId == templateId)
                {
                    filteredIds.Add(memExplorer.ID);
                }
            }

            // An empty filteredIds list is still passed on as a TB_TEMPLATE_EXPLORER table export.
            DBTable accessSettingsTable = new DBTable(this.tbConnection, "TB_TEMPLATE_EXPLORER");
            XmlTableExport explorerTableExport = new XmlTableExport(this.tbConnection, accessSettingsTable, filteredIds);
            this.xmlTbWriter.AddTable(explorerTableExport);
        }
    }
}
