/*
 * The constructor builds and docks the three controls, wires their events and restores the saved
 * splitter width. Scale changes flow from the preview into the scale list, and picks in the list
 * flow back as a new scale or a fit. A reload rebuilds the list before MapReloaded is passed on.
 * Setting MapEditor points both the preview and the list at that editor and its map.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    /// <summary>
    /// Preview panel of the map editor: the map preview beside the list of the map's zoom scales,
    /// kept in step both ways, in the shape of the layer editor's LayerEditorPreview.
    /// </summary>
    [ToolboxItem(false)]
    public class MapEditorPreview : UserControl
    {
        private MapPreview mapPreview1;
        private Splitter splitter1;
        private ZoomScaleRanges zoomScaleRanges1;
        private MapEditor mapEditor;

        /// <summary>Raised after the previewed map is reloaded.</summary>
        public event MapReloadedEventHandler MapReloaded;

        public MapEditorPreview()
        {
            zoomScaleRanges1 = new ZoomScaleRanges();
            zoomScaleRanges1.BackColor = Color.White;
            zoomScaleRanges1.Dock = DockStyle.Left;
            zoomScaleRanges1.Name = "zoomScaleRanges1";
            splitter1 = new Splitter();
            splitter1.BackColor = Color.FromArgb(206, 208, 214);
            splitter1.Dock = DockStyle.Left;
            splitter1.Name = "splitter1";
            splitter1.TabStop = false;
            mapPreview1 = new MapPreview();
            mapPreview1.BackColor = Color.White;
            mapPreview1.Dock = DockStyle.Fill;
            mapPreview1.Name = "mapPreview1";
            // Added in reverse of docking order: the scale list takes the left edge first, the
            // splitter sits to its right, and the preview fills the rest.
            Controls.Add(mapPreview1);
            Controls.Add(splitter1);
            Controls.Add(zoomScaleRanges1);

            mapPreview1.MapScaleChanged += new MapScaleChangedEventHandler(mapPreview1_MapScaleChanged);
            mapPreview1.MapReloaded += new MapReloadedEventHandler(mapPreview1_MapReloaded);
            zoomScaleRanges1.ZoomToScale += new ZoomToScaleEventHandler(zoomScaleRanges1_ZoomToScale);
            splitter1.SplitterMoved += new SplitterEventHandler(splitter1_SplitterMoved);
            // Any exception while reading or applying the saved position gives a default of 225
            // pixels.
            try
            {
                splitter1.SplitPosition = Preference.MapEditor.MapEditorPreview.SplitPosition.Value;
            }
            catch (Exception)
            {
                splitter1.SplitPosition = 225;
            }
        }

        /// <summary>Gets/sets the map editor being previewed.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public MapEditor MapEditor
        {
            get { return mapEditor; }
            set
            {
                mapEditor = value;
                // Setting null only clears the field; the preview and the scale list keep their
                // earlier source.
                if (mapEditor != null)
                {
                    mapPreview1.MapEditor = mapEditor;
                    zoomScaleRanges1.Source = mapEditor.Map;
                }
            }
        }

        /// <summary>The preview's scale; -1 while it has none.</summary>
        [Browsable(false)]
        public double MapScale
        {
            get { return mapPreview1.MapScale; }
            set { mapPreview1.MapScale = value; }
        }

        /// <summary>The extents shown, in the given coordinate system.</summary>
        public MdfBox2D GetExtents(string coordsys)
        {
            return mapPreview1.GetExtents(coordsys);
        }

        /// <summary>Marks the preview as closing.</summary>
        public void Close()
        {
            // Sets the preview's IsClosing flag; nothing is disposed here.
            mapPreview1.IsClosing = true;
        }

        private void mapPreview1_MapScaleChanged(double mapScale)
        {
            // Keeps the scale list's shown scale in step with the preview.
            zoomScaleRanges1.MapScale = mapScale;
        }

        private void mapPreview1_MapReloaded()
        {
            // The list is rebuilt from the reloaded map before MapReloaded is passed on, so
            // listeners see current scale ranges.
            zoomScaleRanges1.UpdateScaleRanges();
            if (MapReloaded != null)
                MapReloaded();
        }

        /// <summary>
        /// Any value other than -1, e.g. 5000, is set as the preview's scale directly.
        /// </summary>
        private void zoomScaleRanges1_ZoomToScale(double mapScale)
        {
            // -1 from the scale list means fit the whole map.
            if (mapScale != -1)
                mapPreview1.MapScale = mapScale;
            else
                mapPreview1.ZoomToFit();
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Saved on every move, so the next MapEditorPreview starts at this position.
            Preference.MapEditor.MapEditorPreview.SplitPosition.Value = splitter1.SplitPosition;
        }
    }
}
