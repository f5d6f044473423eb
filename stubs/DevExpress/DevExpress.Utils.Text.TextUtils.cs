// Stands in for the DevExpress WinForms suite: DevExpress.Utils.Text.TextUtils, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Text
{
    public static partial class TextUtils
    {
        public static Size GetStringSize(Graphics graphics, string text, Font font)
        {
            return TextRenderer.MeasureText(graphics, text ?? string.Empty, font);
        }
    }
}
