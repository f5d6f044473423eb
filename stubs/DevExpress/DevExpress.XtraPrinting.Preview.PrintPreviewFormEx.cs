// Stands in for the DevExpress WinForms suite: DevExpress.XtraPrinting.Preview.PrintPreviewFormEx, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Preview
{
    /// <summary>The bar manager of the preview window.</summary>
    public partial class PrintBarManager : DevExpress.XtraBars.BarManager
    {
    }

    /// <summary>A preview window: a WinForms print preview of the printing system's document.</summary>
    public partial class PrintPreviewFormEx : DevExpress.XtraEditors.XtraForm
    {
        private readonly DevExpress.XtraPrinting.PrintingSystem m_printingSystem;
        private readonly PrintPreviewControl m_preview;

        public PrintPreviewFormEx(DevExpress.XtraPrinting.PrintingSystem printingSystem)
        {
            m_printingSystem = printingSystem;
            PrintBarManager = new PrintBarManager { Form = this };
            m_preview = new PrintPreviewControl { Dock = DockStyle.Fill };
            Controls.Add(m_preview);
        }

        public PrintBarManager PrintBarManager { get; private set; }

        /// <summary>Shows the printing system's current document.</summary>
        public new void Update()
        {
            m_preview.Document = m_printingSystem.Document;
            m_preview.InvalidatePreview();
            base.Update();
        }

        protected override void OnLoad(EventArgs e)
        {
            m_preview.Document = m_printingSystem.Document;
            base.OnLoad(e);
        }
    }
}
