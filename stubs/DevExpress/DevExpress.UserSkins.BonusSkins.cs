// Stands in for the DevExpress WinForms suite: DevExpress.UserSkins.BonusSkins, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.UserSkins
{
    /// <summary>The suite's extra skins; none are shipped here.</summary>
    public static partial class BonusSkins
    {
    }
}
