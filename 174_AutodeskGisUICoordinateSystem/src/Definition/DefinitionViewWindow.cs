/*
 * Builds a tabbed window for one library definition. The constructor tests the definition's
 * concrete type in a fixed order: coordinate system, datum, transformation, then path. It wraps
 * the definition in a new view model filled by InitValue and adds one tab per page through
 * AddPage, which gives each page that view model, this window and an edit type. For a
 * transformation, UpdateParamPage adds the formula tab, and it can be called again to swap that
 * tab. A null definition or one of another type leaves only the close button and an empty tab
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Definition.Pages;
using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using DefinitionBase = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition
{
    /// <summary>
    /// Shows a library definition, read only, on the definition pages of its type, one tab a page.
    /// </summary>
    public class DefinitionViewWindow : Window
    {
        /// <summary>
        /// Tabs appear in the order AddPage is called.
        /// </summary>
        private readonly TabControl pages = new TabControl();
        /// <summary>
        /// The formula tab currently shown, or null. UpdateParamPage removes it before deciding
        /// again, so repeated calls never leave two formula tabs.
        /// </summary>
        private TabItem paramPage;

        public DefinitionViewWindow(DefinitionBase definition)
            : this(definition, false, null)
        {
        }

        /// <summary>
        /// The window shows no overwrite check box; a transformation item gives the title.
        /// </summary>
        public DefinitionViewWindow(DefinitionBase definition, bool showOverwrite, CSTransformationItem transformationItem)
        {
            Width = 600;
            Height = 520;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            // The transformation item's name wins. Otherwise a null definition gets the resource
            // title, and Id "A" with description "B" gives "A (B)".
            Title = transformationItem != null ? transformationItem.TransformationName
                : definition == null ? Properties.Resources.WindowTitle : definition.Id + " (" + definition.Description + ")";

            var closeButton = new Button { Content = Properties.Resources.CloseButtonText, MinWidth = 75, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            closeButton.Click += (sender, e) => Close();
            var panel = new DockPanel { Margin = new Thickness(8) };
            // The close button is added before the tab control because a DockPanel's last child
            // fills the remaining space, and the button needs to stay at the bottom.
            DockPanel.SetDock(closeButton, Dock.Bottom);
            panel.Children.Add(closeButton);
            panel.Children.Add(pages);
            Content = panel;

            var system = definition as CoordinateReferenceSystemDefinition;
            var datum = definition as Infrastructure.SpatialReferenceMgd.DatumDefinition;
            var transformation = definition as GeodeticTransformationDefinition;
            var path = definition as Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition;
            if (system != null)
            {
                var data = CoordinateSystemDefinition.CreateCoordinateSystemDefinition();
                data.InitValue(system);
                AddPage(Properties.Resources.CoordinateSystem, new CSOverview(), data, CSEditType.EditCS);
                AddPage(Properties.Resources.CoordinateSystem, new CSCommonParam(), data, CSEditType.EditCS);
                // A coordinate system without a reference datum gets only the overview, common
                // parameter and WKT tabs.
                if (data.ReferenceDatum != null)
                {
                    AddPage(Properties.Resources.Datum, new CSDatum(), data, CSEditType.EditCS);
                    AddPage(Properties.Resources.Ellipsoid, new CSEllipsoid(), data, CSEditType.EditCS);
                }

                AddPage("WKT", new CSWKT(), data, CSEditType.EditCS);
            }
            else if (datum != null)
            {
                var data = ViewModel.DatumDefinition.CreateDatumDefinition();
                data.InitValue(datum);
                AddPage(Properties.Resources.Datum, new DatumOverview(), data, CSEditType.EditDatum);
            }
            else if (transformation != null)
            {
                var data = GeodeticTransformDefinition.CreateGeodeticTransformDefinition();
                data.InitValue(transformation);
                AddPage(Properties.Resources.Transformation, new GdtTransfmtOverview(), data, CSEditType.EditTrans);
                // Called after the overview tab is added, so the formula tab, when shown, comes
                // second.
                UpdateParamPage(data);
            }
            else if (path != null)
            {
                var data = ViewModel.GeodeticPathDefinition.CreateGeodeticPathDefinition();
                data.InitValue(path);
                AddPage(Properties.Resources.Path, new GdtTransfmtPathOverview(), data, CSEditType.EditPath);
            }
        }

        /// <summary>
        /// Shows the formula page of an analytical transformation, and no parameter page for the
        /// other kinds.
        /// </summary>
        internal void UpdateParamPage(GeodeticTransformDefinition data)
        {
            if (paramPage != null)
            {
                pages.Items.Remove(paramPage);
                paramPage = null;
            }

            // Any other transformation type ends with no parameter tab, since the previous one was
            // already removed above.
            if (data.TransformationType == TransformationDefinitionType.Analytical)
            {
                paramPage = AddPage(Properties.Resources.TransAnalitical, new GdtTransfmtAnalyticalFormula(), data, CSEditType.EditTrans);
            }
        }

        private TabItem AddPage(string header, BaseDefinitionPage page, object data, CSEditType ownerType)
        {
            page.DataContext = data;
            page.DefinitionWindow = this;
            page.OwnerType = ownerType;
            // Runs on each Loaded event, after DataContext, DefinitionWindow and OwnerType are set
            // above, so the page's edit-mode UI can read them.
            page.Loaded += (sender, e) => page.UpdateEditModeUI();
            var item = new TabItem { Header = header, Content = page };
            pages.Items.Add(item);
            // The tab is returned so UpdateParamPage can keep it and remove it on a later call.
            return item;
        }
    }
}
