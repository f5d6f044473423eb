/*
 * Builds the import wizard's navigation panel: a text block bound to Import.Name of the data
 * context, then ten links in a fixed order. AddLink names each link, points it at a XAML page of
 * this assembly when a page name is given, and marks it with the two attached flags that
 * WasteWaterImportBasePage.InitUI reads from the current link. The public properties give access
 * to each link.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Map.IM.Forms.WpfControls.Navigation;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard
{
    using Pages;

    /// <summary>
    /// The waste-water import wizard's navigation panel: one link per import step, in the order of
    /// the import steps, and the line that shows the name of the selected import.
    /// </summary>
    public class WasteWaterImportNavigationPanel : NavigationPanel
    {
        public WasteWaterImportNavigationPanel()
        {
            ImportNameTextBlock = new TextBlock();
            // The binding path is resolved against the panel's data context, and the text block is
            // the first child, ahead of every link.
            ImportNameTextBlock.SetBinding(TextBlock.TextProperty, new Binding("Import.Name"));
            Children.Add(ImportNameTextBlock);

            // The pages of the last steps are in no file of this version: their links stay without a target.
            LnkSelectImportPage = AddLink("SelectImportPage", "Select import", false, false);
            LnkImportDataSpecifyImportFilePage = AddLink("ImportDataSpecifyImportFilePage", "Specify import files", false, false);
            // The two flags are, in order, whether the page edits the import document and whether
            // it edits the main document; Match features sets both, Select import neither.
            LnkImportDataImportFilesPage = AddLink("ImportDataImportFilesPage", "Import files", true, false);
            LnkMatchFeaturesPage = AddLink("MatchFeaturesPage", "Match features", true, true);
            LnkMatchAttributesPage = AddLink("MatchAttributesPage", "Match attributes", true, true);
            LnkValidateDataPage = AddLink("ValidateDataPage", "Validate data", true, false);
            LnkCreateGeometryPage = AddLink(null, "Create geometry", true, false);
            LnkCommitImportPage = AddLink(null, "Commit import", true, true);
            LnkCommitImportCopyMediaFilesPage = AddLink(null, "Copy media files", true, true);
            LnkCommitImportUpdateFinalDocumentPage = AddLink(null, "Update final document", true, true);
        }

        public TextBlock ImportNameTextBlock { get; private set; }

        public NavigationLink LnkSelectImportPage { get; private set; }

        public NavigationLink LnkImportDataSpecifyImportFilePage { get; private set; }

        public NavigationLink LnkImportDataImportFilesPage { get; private set; }

        public NavigationLink LnkMatchFeaturesPage { get; private set; }

        public NavigationLink LnkMatchAttributesPage { get; private set; }

        public NavigationLink LnkValidateDataPage { get; private set; }

        public NavigationLink LnkCreateGeometryPage { get; private set; }

        public NavigationLink LnkCommitImportPage { get; private set; }

        public NavigationLink LnkCommitImportCopyMediaFilesPage { get; private set; }

        public NavigationLink LnkCommitImportUpdateFinalDocumentPage { get; private set; }

        private NavigationLink AddLink(string page, string displayText, bool editsImportDocument, bool editsMainDocument)
        {
            // With a page, "SelectImportPage" gives the name "LnkSelectImportPage"; without one
            // the spaces are removed from the display text, so "Create geometry" gives
            // "LnkCreategeometry".
            var link = new NavigationLink { Name = "Lnk" + (page ?? displayText.Replace(" ", string.Empty)), DisplayText = displayText };
            if (page != null)
            {
                // A relative component Uri, for example
                // /Autodesk.Map.IM.Modules.WasteWater;component/src/Exchange/Wizard/Pages/SelectImportPage.xaml.
                link.TargetUri = new Uri("/Autodesk.Map.IM.Modules.WasteWater;component/src/Exchange/Wizard/Pages/" + page + ".xaml", UriKind.Relative);
            }
            // The flags are stored on the link itself, so the page reads them only while this link
            // is the current one.
            WasteWaterImportBasePage.SetIsEditingImportDocument(link, editsImportDocument);
            WasteWaterImportBasePage.SetIsEditingMainDocument(link, editsMainDocument);
            // Links are appended in call order, so the constructor's order is their order among
            // the panel's children.
            Children.Add(link);
            return link;
        }
    }
}
