using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Listens to the events of one XmlTemplateImporter and collects what the template management form
    /// reports after an import: skipped templates, domains imported only in part, templates whose access
    /// settings name an unknown feature class, and skipped or problematic reference rows.
    /// Dispose detaches it from the importer.
    /// </summary>
    public sealed class ImportLogListener : IDisposable
    {
        private readonly XmlTemplateImporter importer;
        private readonly List<string> partialDomainImports = new List<string>();
        private readonly List<string> skippedTemplates = new List<string>();
        private readonly List<string> invalidTemplateAccessSettings = new List<string>();
        private readonly List<string> skippedReferenceRows = new List<string>();
        private readonly List<string> referenceRowWarnings = new List<string>();

        public ImportLogListener(XmlTemplateImporter importer)
        {
            if (importer == null)
            {
                throw new ArgumentNullException("importer");
            }

            this.importer = importer;
            importer.TemplateHandled += this.HandleTemplateHandled;
            importer.DomainHandled += this.HandleDomainHandled;
            importer.ReferenceRowHandled += this.HandleReferenceRowHandled;
            importer.AccessSettingHandled += this.HandleAccessSettingHandled;
        }

        /// <summary>Domains of which existing entries were kept rather than imported.</summary>
        public ICollection<string> PartialDomainImports => this.partialDomainImports;

        /// <summary>Templates skipped because of a name conflict.</summary>
        public ICollection<string> SkippedTemplates => this.skippedTemplates;

        /// <summary>Templates with an access setting for a feature class the destination lacks.</summary>
        public ICollection<string> InvalidTemplateAccessSettings => this.invalidTemplateAccessSettings;

        /// <summary>Reference rows that were not imported (private rows).</summary>
        public ICollection<string> SkippedReferenceRows => this.skippedReferenceRows;

        /// <summary>Reference rows handled without a resulting row in the destination.</summary>
        public ICollection<string> ReferenceRowWarnings => this.referenceRowWarnings;

        public void Dispose()
        {
            this.importer.TemplateHandled -= this.HandleTemplateHandled;
            this.importer.DomainHandled -= this.HandleDomainHandled;
            this.importer.ReferenceRowHandled -= this.HandleReferenceRowHandled;
            this.importer.AccessSettingHandled -= this.HandleAccessSettingHandled;
        }

        private static void AddOnce(List<string> list, string value)
        {
            if (!list.Contains(value))
            {
                list.Add(value);
            }
        }

        private void HandleTemplateHandled(object sender, TemplateHandledEventArgs e)
        {
            if (e.UpdateResult == RecordUpdateResult.Skipped)
            {
                AddOnce(this.skippedTemplates, e.XmlTemplateName);
            }
        }

        private void HandleDomainHandled(object sender, DomainHandledEventArgs e)
        {
            if (e.UpdateResult == RecordUpdateResult.Skipped)
            {
                AddOnce(this.partialDomainImports, e.XmlDomainName);
            }
        }

        private void HandleReferenceRowHandled(object sender, ReferenceRowHandledEventArgs e)
        {
            string name = e.XmlReferenceRow.Name;
            if (e.UpdateResult == RecordUpdateResult.Skipped)
            {
                AddOnce(this.skippedReferenceRows, name);
            }
            else if (e.HandledReferenceRow == null)
            {
                AddOnce(this.referenceRowWarnings, name);
            }
        }

        private void HandleAccessSettingHandled(object sender, AccessSettingHandledEventArgs e)
        {
            if (e.UpdateResult == RecordUpdateResult.Unknown)
            {
                AddOnce(this.invalidTemplateAccessSettings, e.TemplateName);
            }
        }
    }
}
