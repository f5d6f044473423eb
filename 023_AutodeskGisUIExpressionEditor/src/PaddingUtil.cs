using System;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Reads XAML-style padding: "all", "horizontal,vertical" or "left,top,right,bottom".
    /// Anything else gives no padding.
    /// </summary>
    internal static class PaddingUtil
    {
        public static Padding PaddingFromString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return Padding.Empty;
            string[] parts = text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int[] values = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                double value;
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return Padding.Empty;
                values[i] = (int)value;
            }
            switch (values.Length)
            {
                case 1:
                    return new Padding(values[0]);
                case 2:
                    return new Padding(values[0], values[1], values[0], values[1]);
                case 4:
                    return new Padding(values[0], values[1], values[2], values[3]);
                default:
                    return Padding.Empty;
            }
        }
    }
}
