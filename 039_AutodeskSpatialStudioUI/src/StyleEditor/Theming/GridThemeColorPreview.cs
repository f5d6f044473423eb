/*
 * A label that shows a rendered preview of a grid colour stylization for a given grid. SetContents
 * puts the stylization into the colour style of the one scale range in a private layer definition
 * and subscribes to the stylization's ModelChanged event. A model change only sets flags, and the
 * registered idle handler repaints once on its next call. OnPaint serialises the layer to XML and
 * asks StylePreview for a bitmap inset by 2 pixels on each side.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Spatial.Studio.StylePreview;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis;


namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    public class GridThemeColorPreview : Label, IdleInterface
    {
        /// <summary>
        /// A layer with one scale range, built in the constructor; range 0 holds fts and is
        /// serialised on every paint.
        /// </summary>
        private GridLayerDefinition layer;
        private GridColorStylization fts;
        /// <summary>
        /// Set by model changes and cleared after the idle repaint, so several changes between idle
        /// calls cause only one repaint.
        /// </summary>
        private bool needsRefresh;
        private MgdGisGrid gisGrid;

        #region IdleInterface members
        private bool m_bIdleRequested;
        private int m_iPriority;

        bool IdleInterface.IdleRequested
        {
            get
            {
                return m_bIdleRequested;
            }
            set
            {
                m_bIdleRequested = value;
            }
        }

        int IdleInterface.Priority
        {
            get
            {
                return m_iPriority;
            }
            set
            {
                m_iPriority = value;
            }
        }
        #endregion

        public GridThemeColorPreview()
        {
            // Registered with priority 0; Dispose removes the registration and unsubscribes from
            // the current style.
            IdleManager.Instance().AddIdle(this, 0);
            layer = new GridLayerDefinition();
            layer.GridScaleRanges.Add(new GridScaleRange());
        }

        public void SetContents(GridColorStylization newStyle, MgdGisGrid gisGrid)
        {
            //Make sure we unhook from the old style model
            if (fts != null)
            {
                // A new delegate for the same method and target compares equal to the subscribed
                // one, so the unsubscribe works.
                fts.ModelChanged -= new EventHandler(OnStyleChanged);
            }

            fts = newStyle;

            //If we have a new style, ensure we hook up the fts model
            if (fts != null)
            {
                fts.ModelChanged += new EventHandler(OnStyleChanged);
            }

            this.gisGrid = gisGrid;
            // This is assigned even when newStyle is null, and in that case OnPaint draws only the
            // background.
            layer.GridScaleRanges[0].ColorStyle = fts;
        }

        private void OnStyleChanged(object source, EventArgs e)
        {
            needsRefresh = true;
            // Only flags are set here; the repaint itself waits for Application_Idle.
            m_bIdleRequested = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);
                if (fts != null)
                {
                    fts.ModelChanged -= new EventHandler(OnStyleChanged);
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            SolidBrush backBrush;
            if (Enabled)
            {
                backBrush = new SolidBrush(Color.White);
            }
            else
            {
                // When disabled, the control takes its parent's background and draws no preview,
                // so Parent must be set by then.
                backBrush = new SolidBrush(this.Parent.BackColor);
            }

            e.Graphics.FillRectangle(backBrush, ClientRectangle);
            backBrush.Dispose();

            // A preview is drawn only when the control is enabled, the style has at least one rule
            // and a grid has been given.
            if (fts != null && fts.ColorRules.Count > 0 && Enabled && gisGrid != null)
            {
                Bitmap stylePreview = null;
                if (!this.DesignMode)
                {
                    // The bitmap is 4 pixels smaller in each direction than the client area and is
                    // drawn at (2, 2). For example, a 100×40 label gets a 96×36 image framed by a
                    // 2-pixel border. Nothing is rendered in design mode.
                    stylePreview = StylePreview.StylePreview.CreateGridRangeStylePreview(layer.ToXml(), 0, false, ClientRectangle.Width - 4, ClientRectangle.Height - 4, gisGrid);
                }

                if (stylePreview != null)
                {
                    e.Graphics.DrawImage(stylePreview, 2, 2);
                    stylePreview.Dispose();
                }
            }
        }

        void IdleInterface.Application_Idle(Object sender, EventArgs e)
        {
            if (needsRefresh)
            {
                // Refresh paints at once, and the flag is cleared afterwards.
                Refresh();
                needsRefresh = false;
            }
        }
    }
}
