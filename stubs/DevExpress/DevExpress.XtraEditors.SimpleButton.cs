// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.SimpleButton, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A push button with an image placed by <see cref="ImageLocation"/>.</summary>
    public partial class SimpleButton : Button, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();
        private ImageLocation m_imageLocation;
        private DevExpress.XtraEditors.Controls.BorderStyles m_buttonStyle;

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }

        public DevExpress.XtraEditors.Controls.BorderStyles ButtonStyle
        {
            get { return m_buttonStyle; }
            set
            {
                m_buttonStyle = value;
                // This stub only switches the WinForms FlatStyle, flat for Flat and UltraFlat,
                // whereas the suite's button paints each border style itself.
                FlatStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat || value == DevExpress.XtraEditors.Controls.BorderStyles.Flat
                    ? FlatStyle.Flat
                    : FlatStyle.Standard;
            }
        }

        public ImageLocation ImageLocation
        {
            get { return m_imageLocation; }
            set
            {
                m_imageLocation = value;
                // The suite has more image locations than these five; here three place the image
                // beside or above the text, and the rest lay it over the text, centered.
                switch (value)
                {
                    case ImageLocation.MiddleLeft:
                        ImageAlign = ContentAlignment.MiddleLeft;
                        TextImageRelation = TextImageRelation.ImageBeforeText;
                        break;
                    case ImageLocation.MiddleRight:
                        ImageAlign = ContentAlignment.MiddleRight;
                        TextImageRelation = TextImageRelation.TextBeforeImage;
                        break;
                    case ImageLocation.TopCenter:
                        ImageAlign = ContentAlignment.TopCenter;
                        TextImageRelation = TextImageRelation.ImageAboveText;
                        break;
                    default:
                        ImageAlign = ContentAlignment.MiddleCenter;
                        TextImageRelation = TextImageRelation.Overlay;
                        break;
                }
            }
        }

        /// <summary>The size that fits the text and image.</summary>
        public Size CalcBestSize()
        {
            return GetPreferredSize(Size.Empty);
        }
    }

    public enum ImageLocation
    {
        Default,
        TopCenter,
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }
}
