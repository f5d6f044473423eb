// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.TextBoxMaskBox, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>The inner text box of a masked editor.</summary>
    public partial class TextBoxMaskBox : TextBox
    {
    }
}
