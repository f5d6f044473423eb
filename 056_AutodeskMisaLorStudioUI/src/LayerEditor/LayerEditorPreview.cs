/*
 * A user control that pairs a layer preview with a scale-range panel and a background color
 * picker, and wires their events to keep them in step. When the preview's scale changes, the
 * ranges panel is updated. When a scale is picked in the panel, the preview zooms to it. When the
 * layer reloads, the ranges are refreshed. The splitter position is read from and saved to user
 * preferences. Setting LayerEditor passes the editor to the preview and its layer to the
 * scale-range panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.MapEditor;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    /// <summary>
    /// Preview panel of the layer editor with scale ranges and background color selection
    /// </summary>
    [ToolboxItem(false)]
    public partial class LayerEditorPreview : UserControl
    {
        private LayerEditor layerEditor;

        /// <summary>
        /// Gets/sets the layer editor being previewed
        /// </summary>
        [Browsable(false)]
        public LayerEditor LayerEditor
        {
            get { return layerEditor; }
            set
            {
                // The preview always receives the value, even null. The scale-range panel's source
                // is replaced only for a non-null editor, so clearing the editor leaves the old
                // layer in the panel.
                layerPreview1.LayerEditor = value;
                layerEditor = value;
                if (layerEditor != null)
                {
                    zoomScaleRanges1.Source = layerEditor.Layer;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        public LayerEditorPreview()
        {
            InitializeComponent();
            layerPreview1.MapScaleChanged += new MapScaleChangedEventHandler(layerPreview1_MapScaleChanged);
            layerPreview1.LayerReloaded += new LayerReloadedEventHandler(layerPreview1_LayerReloaded);
            zoomScaleRanges1.ZoomToScale += new ZoomToScaleEventHandler(zoomScaleRanges1_ZoomToScale);
            // Copying the preview's color into the picker means any ColorChanged raised here finds
            // the two colors equal and skips a reload.
            backgroundColorBox.Color = layerPreview1.BackgroundColor;
            // If the stored preference cannot be read, any exception falls back to a 225-pixel
            // split.
            try
            {
                splitter1.SplitPosition = Preference.LayerEditor.LayerEditorPreview.SplitPosition.Value;
            }
            catch (Exception)
            {
                splitter1.SplitPosition = 225;
            }
        }

        private void layerPreview1_MapScaleChanged(double mapScale)
        {
            zoomScaleRanges1.MapScale = mapScale;
        }

        private void zoomScaleRanges1_ZoomToScale(double mapScale)
        {
            // The panel sends -1 to ask for the whole layer to fit; any other value is applied
            // directly as the preview scale.
            if (mapScale != -1)
            {
                layerPreview1.MapScale = mapScale;
                return;
            }
            layerPreview1.ZoomToFit();
        }

        private void layerPreview1_LayerReloaded()
        {
            zoomScaleRanges1.UpdateScaleRanges();
        }

        private void backgroundColorBox_ColorChanged(object sender, EventArgs e)
        {
            // Checking for inequality avoids reloading the preview when the color is set to the
            // value it already has.
            if (layerPreview1 != null && layerPreview1.BackgroundColor != backgroundColorBox.Color)
            {
                layerPreview1.BackgroundColor = backgroundColorBox.Color;
                layerPreview1.ReloadPreview();
            }
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Preference.LayerEditor.LayerEditorPreview.SplitPosition.Value = splitter1.SplitPosition;
        }

        /// <summary>
        /// Gets the extents of the previewed layer in the given coordinate system
        /// </summary>
        public MdfBox2D GetExtents(string coordsys)
        {
            // An all-zero box is returned when there is no preview control.
            MdfBox2D extents = new MdfBox2D(0, 0, 0, 0);
            if (layerPreview1 != null)
            {
                extents = layerPreview1.GetExtents(coordsys);
            }
            return extents;
        }

        private void LayerEditorPreview_Paint(object sender, PaintEventArgs e)
        {
            // On each paint, draws a solid border around the whole client area in the same grey as
            // the splitter.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, Color.FromArgb(206, 208, 214), ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Marks the preview as closing
        /// </summary>
        public void Close()
        {
            layerPreview1.IsClosing = true;
        }
    }
}
