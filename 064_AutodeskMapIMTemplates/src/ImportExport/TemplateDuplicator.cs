using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Duplicates a template of a document within that document: the template is exported to XML in
    /// memory and imported back under the next free name ("Name(2)", "Name(3)", ...), so the copy gets
    /// its own features, relations and access settings.
    /// </summary>
    public class TemplateDuplicator
    {
        private readonly TBConnection tbConnection;

        public TemplateDuplicator(TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }

            this.tbConnection = tbConnection;
        }

        /// <summary>
        /// Creates a copy of <paramref name="template"/> and returns it.
        /// </summary>
        public Template DuplicateTemplate(Template template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            using (var stream = new MemoryStream())
            {
                var exporter = new XmlTemplateExporter(this.tbConnection);
                exporter.AddTemplate(template);
                // Source and destination are the same document: no prerequisites to write or verify.
                exporter.Export(stream, false);
                stream.Position = 0;

                var importer = new XmlTemplateImporter(this.tbConnection);
                importer.ReadIn(stream, false);
                return importer.ImportTemplate(template.Name, importer.CreateNonExistingTemplateName(template.Name));
            }
        }
    }
}
