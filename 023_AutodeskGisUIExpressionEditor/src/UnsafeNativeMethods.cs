using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CHARFORMAT2
    {
        public uint cbSize;
        public uint dwMask;
        public uint dwEffects;
        public int yHeight;
        public int yOffset;
        public int crTextColor;
        public byte bCharSet;
        public byte bPitchAndFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szFaceName;
        public ushort wWeight;
        public short sSpacing;
        public int crBackColor;
        public int lcid;
        public int dwReserved;
        public short sStyle;
        public short wKerning;
        public byte bUnderlineType;
        public byte bAnimation;
        public byte bRevAuthor;
        public byte bReserved1;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct LOGFONT
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct NONCLIENTMETRICS
    {
        public int cbSize;
        public int iBorderWidth;
        public int iScrollWidth;
        public int iScrollHeight;
        public int iCaptionWidth;
        public int iCaptionHeight;
        public LOGFONT lfCaptionFont;
        public int iSmCaptionWidth;
        public int iSmCaptionHeight;
        public LOGFONT lfSmCaptionFont;
        public int iMenuWidth;
        public int iMenuHeight;
        public LOGFONT lfMenuFont;
        public LOGFONT lfStatusFont;
        public LOGFONT lfMessageFont;
    }

    /// <summary>
    /// The Windows calls the editor's controls make. Where the system has no user32 (Mono on
    /// other systems) the calls do nothing and return zero.
    /// </summary>
    internal static class UnsafeNativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessageNative(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessageNative(HandleRef hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessageNative(HandleRef hWnd, int msg, int wParam, ref Point lParam);

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDCNative(HandleRef hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDCNative(HandleRef hWnd, IntPtr hDC);

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Unicode)]
        private static extern bool SystemParametersInfoNative(int action, int param, ref NONCLIENTMETRICS metrics, int winIni);

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            try { return SendMessageNative(hWnd, msg, wParam, lParam); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return IntPtr.Zero; }
        }

        public static IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam)
        {
            try { return SendMessageNative(hWnd, msg, wParam, lParam); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return IntPtr.Zero; }
        }

        public static IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref Point lParam)
        {
            try { return SendMessageNative(hWnd, msg, wParam, ref lParam); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return IntPtr.Zero; }
        }

        public static IntPtr GetDC(HandleRef hWnd)
        {
            try { return GetDCNative(hWnd); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return IntPtr.Zero; }
        }

        public static int ReleaseDC(HandleRef hWnd, IntPtr hDC)
        {
            try { return ReleaseDCNative(hWnd, hDC); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return 0; }
        }

        /// <summary>
        /// The system's non-client metrics (SPI_GETNONCLIENTMETRICS); all zero where unknown.
        /// </summary>
        public static NONCLIENTMETRICS GetNonClientMetrics()
        {
            NONCLIENTMETRICS metrics = new NONCLIENTMETRICS();
            metrics.cbSize = Marshal.SizeOf(typeof(NONCLIENTMETRICS));
            try
            {
                if (!SystemParametersInfoNative(0x29, metrics.cbSize, ref metrics, 0))
                    metrics = new NONCLIENTMETRICS();
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                metrics = new NONCLIENTMETRICS();
            }
            return metrics;
        }
    }
}
