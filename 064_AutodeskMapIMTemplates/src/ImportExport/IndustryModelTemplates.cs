using Autodesk.Map.IM.ImportExport;

namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// Root node of the template export XML file (XmlTemplateExporter writes it, XmlTemplateImporter reads it).
    /// The version and module checks are not forced: the importer reports them through IsTbsysVersionMatch,
    /// IsDocumentVersionMatch and MissingOrNotMatchingModuleCodes, and its caller decides.
    /// </summary>
    [ExportMetaInformation(MetaInformation = MetaInformationType.Default | MetaInformationType.ModuleCodes)]
    [TbsysVersionMatch(Force = false)]
    [DocumentVersionMatch(Force = false)]
    [ModuleCodesMatch(Force = false)]
    public class IndustryModelTemplates : XmlBaseRootNode
    {
    }
}
