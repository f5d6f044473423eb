// Stands in for the DevExpress WinForms suite: DevExpress.XtraPrinting.IPrintable, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    /// <summary>A control a printable link can print.</summary>
    public partial interface IPrintable
    {
    }

    public enum PrintingSystemCommand
    {
        Parameters,
        Print,
        PageSetup
    }

    public enum CommandVisibility
    {
        None,
        All
    }

    /// <summary>Page settings of a printing system; each change raises the system's PageSettingsChanged.</summary>
    public partial class XtraPageSettings
    {
        private readonly PrintingSystem m_owner;
        private bool m_landscape;
        private DevExpress.Drawing.Printing.DXPaperKind m_paperKind = DevExpress.Drawing.Printing.DXPaperKind.Letter;
        private int m_leftMargin = 100;
        private int m_rightMargin = 100;
        private int m_topMargin = 100;
        private int m_bottomMargin = 100;

        public XtraPageSettings(PrintingSystem owner)
        {
            m_owner = owner;
        }

        public bool Landscape { get { return m_landscape; } set { m_landscape = value; m_owner.OnPageSettingsChanged(); } }
        public DevExpress.Drawing.Printing.DXPaperKind PaperKind { get { return m_paperKind; } set { m_paperKind = value; m_owner.OnPageSettingsChanged(); } }
        public int LeftMargin { get { return m_leftMargin; } set { m_leftMargin = value; m_owner.OnPageSettingsChanged(); } }
        public int RightMargin { get { return m_rightMargin; } set { m_rightMargin = value; m_owner.OnPageSettingsChanged(); } }
        public int TopMargin { get { return m_topMargin; } set { m_topMargin = value; m_owner.OnPageSettingsChanged(); } }
        public int BottomMargin { get { return m_bottomMargin; } set { m_bottomMargin = value; m_owner.OnPageSettingsChanged(); } }
    }

    /// <summary>
    /// Holds the page settings and the document to preview. The document is a WinForms print
    /// document with the settings' paper, orientation and margins; its pages are left blank (no
    /// rendering engine).
    /// </summary>
    public partial class PrintingSystem : Component
    {
        private readonly Dictionary<PrintingSystemCommand, CommandVisibility> m_commandVisibility = new Dictionary<PrintingSystemCommand, CommandVisibility>();
        private DevExpress.XtraPrinting.Preview.PrintPreviewFormEx m_previewForm;

        public PrintingSystem()
        {
            PageSettings = new XtraPageSettings(this);
        }

        public event EventHandler PageSettingsChanged;

        public XtraPageSettings PageSettings { get; private set; }

        public System.Drawing.Printing.PrintDocument Document { get; internal set; }

        public DevExpress.XtraPrinting.Preview.PrintPreviewFormEx PreviewFormEx
        {
            get
            {
                if (m_previewForm == null || m_previewForm.IsDisposed)
                {
                    m_previewForm = new DevExpress.XtraPrinting.Preview.PrintPreviewFormEx(this);
                }
                return m_previewForm;
            }
        }

        public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility)
        {
            m_commandVisibility[command] = visibility;
        }

        internal void OnPageSettingsChanged()
        {
            EventHandler handler = PageSettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The printing system of grids.</summary>
    public partial class GridPrintingSystem : PrintingSystem
    {
    }

    /// <summary>Links a printable control to a printing system and makes its document.</summary>
    public partial class PrintableComponentLink
    {
        public PrintableComponentLink(PrintingSystem printingSystem)
        {
            PrintingSystem = printingSystem;
            Margins = new System.Drawing.Printing.Margins(100, 100, 100, 100);
            PaperKind = DevExpress.Drawing.Printing.DXPaperKind.Letter;
        }

        public PrintingSystem PrintingSystem { get; private set; }
        public IPrintable Component { get; set; }
        public bool Landscape { get; set; }
        public DevExpress.Drawing.Printing.DXPaperKind PaperKind { get; set; }
        public System.Drawing.Printing.Margins Margins { get; private set; }

        /// <summary>Makes the printing system's document with this link's page setup.</summary>
        public void CreateDocument(PrintingSystem printingSystem)
        {
            var document = new System.Drawing.Printing.PrintDocument();
            document.DefaultPageSettings.Landscape = Landscape;
            document.DefaultPageSettings.Margins = (System.Drawing.Printing.Margins)Margins.Clone();
            document.PrintPage += (s, e) => e.HasMorePages = false;
            printingSystem.Document = document;
        }
    }
}
