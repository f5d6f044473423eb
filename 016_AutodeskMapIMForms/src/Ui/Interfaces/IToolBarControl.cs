/*
 * A disposable toolbar control with a refresh call and a settable theme-support flag.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using System;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    interface IToolBarControl : IDisposable
    {
        void RefreshToolbar();

        bool ThemeSupportable { get; set; }
    }
}
