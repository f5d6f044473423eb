// Stands in for the DevExpress WinForms suite: DevExpress.Utils.Drawing.GraphicsInfo, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    /// <summary>A graphics to measure with: the one given, or one of the screen.</summary>
    public partial class GraphicsInfo
    {
        private Bitmap m_bitmap;
        private bool m_own;

        public Graphics Graphics { get; private set; }

        public void AddGraphics(Graphics graphics)
        {
            if (graphics != null)
            {
                Graphics = graphics;
                m_own = false;
                return;
            }
            m_bitmap = new Bitmap(1, 1);
            Graphics = Graphics.FromImage(m_bitmap);
            m_own = true;
        }

        public void ReleaseGraphics()
        {
            if (m_own)
            {
                Graphics.Dispose();
                m_bitmap.Dispose();
                m_bitmap = null;
            }
            Graphics = null;
        }
    }
}
