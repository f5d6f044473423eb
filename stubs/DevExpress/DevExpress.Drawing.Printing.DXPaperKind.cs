// Stands in for the DevExpress WinForms suite: DevExpress.Drawing.Printing.DXPaperKind, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Drawing.Printing
{
    /// <summary>Standard paper sizes (the values of System.Drawing.Printing.PaperKind).</summary>
    public enum DXPaperKind
    {
        Custom = 0,
        Letter = 1,
        Legal = 5,
        A3 = 8,
        A4 = 9,
        A5 = 11
    }
}
