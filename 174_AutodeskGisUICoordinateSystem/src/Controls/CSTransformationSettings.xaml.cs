/*
 * Fills the settings window's view model with transformation configuration entries once the window
 * has loaded, and hands row double-clicks to the view model's edit action. Entries come from the
 * view model's GetCSTransformation delegate, called once for the GeoConvert source and once for
 * the GeoMap source. An entry is kept only if its source code, target code and transformation name
 * are all present. Each kept entry is tagged with the source it came from. The view model must
 * already be the DataContext when Loaded fires, or nothing is loaded.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    /// <summary>
    /// Interaction logic for CSTransformationSettings.xaml
    /// </summary>
    public partial class CSTransformationSettings : Window
    {
        public CSTransformationSettings()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Both sources are fetched before either is read. GeoConvert entries are appended before
        /// GeoMap entries, so the list shows them in that order. The collection is appended to and
        /// never cleared here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CSTransformationSettingsViewModel tsvm = this.DataContext as CSTransformationSettingsViewModel;
            // If the DataContext is not the expected view model, or its delegate is unset, the
            // method returns and the list stays as it was.
            if(tsvm == null || tsvm.GetCSTransformation == null)
                return;

            AcMapTransformationConfigItemCollection mapTransformationConfigList = tsvm.GetCSTransformation(AcMapTransformationConfigTargetType.GeoConvert);
            AcMapTransformationConfigItemCollection mapTransformationConfigListAcMap = tsvm.GetCSTransformation(AcMapTransformationConfigTargetType.GeoMap);
            // Each source may return null on its own; a null list is skipped without affecting the
            // other.
            if (mapTransformationConfigList != null)
            {
                int count = mapTransformationConfigList.GetCount();
                for (int i = 0; i < count; i++)
                {
                    AcMapTransformationConfigItem mtci = mapTransformationConfigList.GetItem(i);
                    // Rejects null entries and whitespace-only values, so an entry whose source
                    // code is "  " is dropped.
                    if (mtci != null && !string.IsNullOrWhiteSpace(mtci.SourceCode) && !string.IsNullOrWhiteSpace(mtci.TargetCode) && !string.IsNullOrWhiteSpace(mtci.TransformationName))
                    {
                        CSTransformationConfigItem configItem = new CSTransformationConfigItem
                        {
                            TransformationName = mtci.TransformationName,
                            TransformationSourceType = mtci.TransformationSourceType
                        };
                        configItem.SourceCode = mtci.SourceCode;
                        configItem.TargetCode = mtci.TargetCode;
                        // Notes are held HTML-encoded and decoded for display, so "&amp;" shows as
                        // "&". A null note becomes an empty string.
                        configItem.Note = (mtci.Note==null)?String.Empty:WebUtility.HtmlDecode(mtci.Note);
                        // Records that this entry came from the GeoConvert configuration, so later
                        // edits can tell the two sources apart.
                        configItem.TransformationConfigTargetType = AcMapTransformationConfigTargetType.GeoConvert;
                        tsvm.CSTransformationConfigItems.Add(configItem);
                    }
                }
            }
            if (mapTransformationConfigListAcMap != null)
            {
                int count = mapTransformationConfigListAcMap.GetCount();
                for (int i = 0; i < count; i++)
                {
                    AcMapTransformationConfigItem mtci = mapTransformationConfigListAcMap.GetItem(i);
                    if (mtci != null && !string.IsNullOrWhiteSpace(mtci.SourceCode) && !string.IsNullOrWhiteSpace(mtci.TargetCode) && !string.IsNullOrWhiteSpace(mtci.TransformationName))
                    {
                        CSTransformationConfigItem configItem = new CSTransformationConfigItem
                        {
                            TransformationName = mtci.TransformationName,
                            TransformationSourceType = mtci.TransformationSourceType
                        };
                        configItem.SourceCode = mtci.SourceCode;
                        configItem.TargetCode = mtci.TargetCode;
                        configItem.Note = (mtci.Note == null) ? String.Empty : WebUtility.HtmlDecode(mtci.Note);
                        // Same as the GeoConvert loop above, except entries are tagged as GeoMap.
                        configItem.TransformationConfigTargetType = AcMapTransformationConfigTargetType.GeoMap;
                        tsvm.CSTransformationConfigItems.Add(configItem);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the DataContext is not the settings view model. Otherwise the view
        /// model decides which item is edited.
        /// </summary>
        private void RowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CSTransformationSettingsViewModel tsvm = this.DataContext as CSTransformationSettingsViewModel;
            if(tsvm != null)
                tsvm.EditConfigItem();
        }
    }
}
