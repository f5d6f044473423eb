/*
 * Scales Windows Forms coordinates, sizes, images and layouts by the current DPI factors reported
 * by HiDpi. Points, sizes, rectangles and images use separate X and Y factors, while single values
 * use the overall scaling value. Each integer result is rounded and computed in a checked context,
 * so an out-of-range result throws OverflowException.
 */
using System;
using Autodesk.Gis.Map.HiPPI;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
namespace Autodesk.Map.IM.Forms;
public class ControlHiPPIHelper
{
    private static double FactorX => HiDpi.GetMonitorDpiXScale(IntPtr.Zero);

    private static double FactorY => HiDpi.GetMonitorDpiYScale(IntPtr.Zero);

    private static double Factor => HiDpi.GetDpiScalingValue();

    public static float StandardDPIX => (float)HiDpi.GetMonitorStandardDpiX();

    public static float StandardDPIY => (float)HiDpi.GetMonitorStandardDpiY();

    public static bool IsHiPPI => HiDpi.IsHiPPIMode();

    public static Point ReCalcPositionUnderHiPPI(Point position)
    {
        // Math.Round rounds halves to even: with a factor of 1.5, (10, 7) becomes (15, 10),
        // because 10.5 rounds to 10.
        position.X = checked((int)Math.Round((double)position.X * FactorX));
        position.Y = checked((int)Math.Round((double)position.Y * FactorY));
        return position;
    }

    public static Size ReCalcSizeUnderHiPPI(Size size)
    {
        size.Width = checked((int)Math.Round((double)size.Width * FactorX));
        size.Height = checked((int)Math.Round((double)size.Height * FactorY));
        return size;
    }

    public static Rectangle ReCalcRectangleUnderHiPPI(Rectangle rectangle)
    {
        rectangle.Location = ReCalcPositionUnderHiPPI(rectangle.Location);
        rectangle.Size = ReCalcSizeUnderHiPPI(rectangle.Size);
        return rectangle;
    }

    public static int ReCalcValueUnderHiPPI(int value)
    {
        return checked((int)Math.Round((double)value * Factor));
    }

    /// <summary>
    /// Inverse of ReCalcValueUnderHiPPI: at a factor of 1.5, 15 becomes 10.
    /// </summary>
    public static int RestoreValueToStandardDpi(int value)
    {
        return checked((int)Math.Round((double)value / Factor));
    }

    public static Image ReSizeImageUnderHiPPI(Image sourceImage)
    {
        Image image;
        if (sourceImage == null)
        {
            image = null;
        }
        else
        {
            image = HiDpi.StretchBitmap(sourceImage, FactorX, FactorY);
        }

        return image;
    }

    /// <summary>
    /// Only the container's children are scaled, not the container itself, and recursion descends
    /// only into GroupBox children.
    /// </summary>
    public static void ReLayoutUnderHiPPI(ref Control controlContainer)
    {
        foreach (object item in controlContainer.Controls)
        {
            Control control = (Control)item;
            control.Location = ReCalcPositionUnderHiPPI(control.Location);
            control.Size = ReCalcSizeUnderHiPPI(control.Size);
            if (control is GroupBox)
            {
                ReLayoutUnderHiPPI(ref control);
            }
        }
    }

    public static int ReCalcIconSizeUnderHiPPI(int value)
    {
        // The factor is floored first, so icons scale only in whole steps: at 1.5 a 16-pixel icon
        // stays 16, and at 2.25 it becomes 32.
        return checked((int)Math.Round((double)value * Math.Floor(Factor)));
    }

    public static bool LoadErrorIconDPIAware(ref System.Windows.Forms.ErrorProvider errorProvider)
    {
        return HiDpi.LoadErrorIconDPIAware(errorProvider);
    }
}
