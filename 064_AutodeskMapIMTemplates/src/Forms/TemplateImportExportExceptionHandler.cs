/*
 * Template exceptions get an error message chosen by their concrete type and are marked handled,
 * while every other exception goes to the base handler unchanged. The name or feature class each
 * exception carries is put into a localized resource text, formatted for the current culture.
 */
namespace Autodesk.Map.IM.Templates.Forms
{
    using System.Globalization;
    using System.Windows.Forms;
    using Autodesk.Map.IM.ImportExport.Exceptions;
    using Autodesk.Map.IM.Templates.ImportExport;
    using Autodesk.Map.IM.Templates.Properties;

    /// <summary>
    /// The exception handler of the template management form's import, export and duplication:
    /// turns the template exceptions of the XML import into messages and leaves all other
    /// import/export exceptions to ImportExportExceptionHandler.
    /// </summary>
    public class TemplateImportExportExceptionHandler : ImportExportExceptionHandler
    {
        public TemplateImportExportExceptionHandler(IWin32Window ownerWindow)
            : base(ownerWindow, false)
        {
            this.UseTaskDialogStyle = true;
        }

        protected override bool HandleDerived(System.Exception sysEx)
        {
            var templateException = sysEx as TemplateImportExportException;
            if (templateException == null)
            {
                // Anything that is not a template exception is left to the base handler, and its
                // result decides whether the caller treats it as handled.
                return base.HandleDerived(sysEx);
            }

            // The order of these type checks matters only if one of these exception types derives
            // from another, because the first match picks the message.
            if (templateException is DuplicateTemplateNameException duplicate)
            {
                this.ShowError(string.Format(CultureInfo.CurrentCulture, Resources.ErrorDuplicateTemplateNameInXml, duplicate.TemplateName));
            }
            else if (templateException is TemplateNameExistsException nameExists)
            {
                this.ShowError(string.Format(CultureInfo.CurrentCulture, Resources.ErrorImportTemplateNameExists, nameExists.TemplateName));
            }
            else if (templateException is NoTemplateFeatureFoundException)
            {
                this.ShowError(Resources.ErrorNoTemplateFeaturesInXml);
            }
            else if (templateException is TemplateFeatureFeatureClassMissingException classMissing)
            {
                this.ShowError(string.Format(CultureInfo.CurrentCulture, Resources.ErrorFeatureClassNotInDestDocument, classMissing.FeatureClassName));
            }
            else
            {
                // DomainRelationDoesNotExistException, FeatureRelationNotFoundException: their own message names the missing relation
                this.ShowError(templateException.Message);
            }

            // Every template exception ends here, so it counts as handled even when only its own
            // message was shown.
            return true;
        }
    }
}
