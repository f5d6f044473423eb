/*
 * Lays out a tool panel with a toolbar, a side view, a description text box and an observation
 * view, each under a PanelHeaderControl whose button collapses that section. The constructor wires
 * each section header's button to a toggle handler and loads resized toolbar icons. Each toggle
 * flips the section's visibility, and for the side view and description also enables or disables
 * the adjoining splitter. It then swaps the header icon between collapse and expand. The side view
 * sits inside panel1, whose minimum scroll size follows the view's size.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources;
using UserControl = System.Windows.Forms.UserControl;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    internal partial class PanelTools : UserControl
    {
        /// <summary>
        /// These flags record whether the side view and description are collapsed. Both start
        /// false, matching the collapse icons the headers show at startup.
        /// </summary>
        private bool sideviewCollapsed = false;
        private bool descriptionCollapsed = false;

        public PanelTools()
        {
            InitializeComponent();
            sideviewHeader.btnCollpase.Click += OnSideViewBtnCollpaseClick;
            descriptionHeader.btnCollpase.Click += OnDescriptionBtnCollapseClick;
            observationViewHeader.btnCollpase.Click += OnObservationViewBtnCollapseClick;
            header.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderCollapse);
            btnOpenReport.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.Print);
            btnAutoHighlight.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.HighlightFeature);
            btnAutoZoom.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ZoomInSelected);

            sideViewControl.Resize += sideViewControl_Resize;
        }

        /// <summary>
        /// Keeping panel1's AutoScrollMinSize equal to the side view's size makes panel1 show
        /// scroll bars once the view grows past the visible area.
        /// </summary>
        private void sideViewControl_Resize(object sender, EventArgs e)
        {
            panel1.AutoScrollMinSize = sideViewControl.Size;
        }

        private void OnDescriptionBtnCollapseClick(object sender, EventArgs e)
        {
            // The flag and the text box's visibility are flipped separately. They stay in step
            // because both start expanded and visible and are changed only here.
            descriptionCollapsed = !descriptionCollapsed;
            richTextBox.Visible = !richTextBox.Visible;
            // While the description is collapsed its splitter is disabled, so the hidden area
            // cannot be dragged open.
            observationViewsplitter.Enabled = !descriptionCollapsed;
            if (descriptionCollapsed)
            {
                descriptionHeader.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderExpand);
            }
            else
            {
                descriptionHeader.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderCollapse);
            }
        }

        private void OnObservationViewBtnCollapseClick(object sender, EventArgs e)
        {
            // No flag is kept for this section; the control's own Visible state decides which icon
            // to show.
            observationViewControl.Visible = !observationViewControl.Visible;
            if (observationViewControl.Visible)
            {
                observationViewHeader.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderCollapse);
            }
            else
            {
                observationViewHeader.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderExpand);
            }
        }

        private void OnSideViewBtnCollpaseClick(object sender, EventArgs e)
        {
            sideviewCollapsed = !sideviewCollapsed;
            sideViewControl.Visible = !sideViewControl.Visible;
            sideViewSplitter.Enabled = !sideviewCollapsed;
            if (sideviewCollapsed)
            {
                sideviewHeader.btnCollpase.Image =ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderExpand);
            }
            else
            {
                sideviewHeader.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderCollapse);
            }
        }
    }
}
