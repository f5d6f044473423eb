// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.Controls.BorderStyles, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// In these stubs these styles are only stored; unlike the suite, which paints each style,
    /// nothing draws by them.
    /// </summary>
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat,
        HotFlat,
        UltraFlat,
        Style3D,
        Office2003
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public enum PopupBorderStyles
    {
        Default,
        NoBorder,
        Simple,
        Flat,
        Style3D
    }

    public enum ResizeMode
    {
        Default,
        FrameResize,
        LiveResize
    }

    public enum PopupCloseMode
    {
        Normal,
        Cancel,
        Immediate,
        ButtonClick
    }

    public partial class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode)
        {
            CloseMode = closeMode;
        }

        public PopupCloseMode CloseMode { get; private set; }
    }

    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
}
