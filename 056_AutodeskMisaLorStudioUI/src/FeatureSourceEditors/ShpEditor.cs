/*
 * Editor panel for SHP feature sources, made of a read-only data files list, a join section and a
 * coordinate system override section. The constructor builds the controls first, then binds the
 * data files list to the feature source's buffer and hands the feature source and help context to
 * the join and coordinate system controls. Resizing keeps the data files list within the maximum
 * field width and stretches the coordinate system control to match.
 */
using System;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.Utility;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public partial class ShpEditor : CustomEditorBase
    {

        public ShpEditor(FeatureSourceEditor featureSourceEditor) : base(featureSourceEditor)
        {
            InitializeComponent();
            dataFilesEditControl.SaveFileDialogFilter = LocalizedStrings.GetString("ShpEditor.ShpFilesFilter");
            dataFilesEditControl.DataFilesBuffer = this.FeatureSourceData.DataFiles;

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            joinControl.SetFeatureSource(FeatureSource);
            spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
        }

        public override bool CanCreateSessionCopy
        {
            get
            {
                return true;
            }
        }

        #region Additional properties related to the SpatialContextList

        public override bool SupportsSpatialContextControl
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Control handlers

        private void ShpEditor_Resize(object sender, EventArgs e)
        {
            // The allowance for the right edge is 38 pixels while a vertical scrollbar is shown
            // and 21 otherwise.
            int scrollbarWidth = this.VScroll ? 38 : 21;
            // Using AutoScrollMinSize as a floor keeps the fields sized for the scrolled area when
            // the visible width is smaller.
            int newWidth = Math.Max(Width, this.AutoScrollMinSize.Width);
            int newResourcesWidth = newWidth - dataFilesEditControl.Location.X - (MisaLorStudio.TextFieldRightMargin + scrollbarWidth);
            if (newResourcesWidth > MisaLorStudio.MaxTextFieldWidth)
                newResourcesWidth = MisaLorStudio.MaxTextFieldWidth;
            dataFilesEditControl.Width = newResourcesWidth;

            {
                // The following is a hack to make the coordinate system collapsible panel to occupy the same horizontal space
                // as the DataFiles collapsible panel.
                int dataFilesPanelNewWidth = dataFilesEditControl.Bounds.Right - labelDataFiles.Bounds.Left;
                // The control spans from the label's left edge to the list's right edge, plus 24;
                // for example a label at 10 and a list ending at 500 give 514.
                spatialContextCoordSysControl1.Width = dataFilesPanelNewWidth + 24;
            }
        }

        #endregion
    }
}
