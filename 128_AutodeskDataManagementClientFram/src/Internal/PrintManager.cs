/*
 * Keeps one shared DevExpress printing system and printable link whose page setup mirrors
 * PrintSettings in both directions. Before the printing system or link is handed out, or a preview
 * is shown, SynchronizePrintSettings pushes the stored values onto both. When page settings
 * change, the PageSettingsChanged handler copies the new values onto the link and back into
 * PrintSettings. The m_synchronizing flag keeps the handler from echoing values while a sync is
 * writing them. PrintPreview attaches a component, rebuilds the document and then either refreshes
 * an open preview form or shows it modally.
 */
using System;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using SWF = System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    // Singleton class to hold print & print preview functionalities.
    internal class PrintManager
    {
        /// <summary>
        /// Created on first read of Instance, without locking.
        /// </summary>
        private static PrintManager m_instance;
        private PrintSettings m_printSettings;
        private GridPrintingSystem m_ps;
        private PrintableComponentLink m_pcl;
        /// <summary>
        /// True only while SynchronizePrintSettings runs, so changes it makes to page settings are
        /// ignored by the handler.
        /// </summary>
        private bool m_synchronizing;

        /// <summary>
        /// The link must exist before the first sync, because the sync writes the same values to
        /// it; the first document is built with no component attached.
        /// </summary>
        private PrintManager()
        {
            m_printSettings = PrintSettings.Instance;

            m_ps = new GridPrintingSystem();
            m_ps.PageSettingsChanged += new EventHandler(m_ps_PageSettingsChanged);

            m_pcl = new PrintableComponentLink(m_ps);

            SynchronizePrintSettings();

            m_pcl.CreateDocument(m_ps);
        }

        public static PrintManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new PrintManager();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Every read resyncs, so callers see values changed through PrintSettings since the last
        /// access.
        /// </summary>
        public GridPrintingSystem PrintingSystem
        {
            get
            {
                SynchronizePrintSettings();
                return m_ps;
            }
        }

        public PrintableComponentLink Link
        {
            get
            {
                SynchronizePrintSettings();
                return m_pcl;
            }
        }

        /// <summary>
        /// Copies all six page values, orientation, paper kind and four margins, onto the link and
        /// into PrintSettings, whose setters write each one to preferences.
        /// </summary>
        private void m_ps_PageSettingsChanged(object sender, EventArgs e)
        {
            if (m_synchronizing)
            {
                return;
            }

            m_pcl.Landscape = m_ps.PageSettings.Landscape;
            m_pcl.PaperKind = m_ps.PageSettings.PaperKind;
            m_pcl.Margins.Left = m_ps.PageSettings.LeftMargin;
            m_pcl.Margins.Right = m_ps.PageSettings.RightMargin;
            m_pcl.Margins.Top = m_ps.PageSettings.TopMargin;
            m_pcl.Margins.Bottom = m_ps.PageSettings.BottomMargin;

            m_printSettings.Landscape = m_ps.PageSettings.Landscape;
            m_printSettings.PaperKind = m_ps.PageSettings.PaperKind;
            m_printSettings.MarginLeft = m_ps.PageSettings.LeftMargin;
            m_printSettings.MarginRight = m_ps.PageSettings.RightMargin;
            m_printSettings.MarginTop = m_ps.PageSettings.TopMargin;
            m_printSettings.MarginBottom = m_ps.PageSettings.BottomMargin;
        }

        /// <summary>
        /// Syncing comes first so the rebuilt document uses the stored page setup; the component is
        /// replaced and the document recreated on every call.
        /// </summary>
        public void PrintPreview(IPrintable printableComponent, bool allowCustomization, SWF.IWin32Window owner)
        {
            SynchronizePrintSettings();

            m_pcl.Component = printableComponent;
            m_pcl.CreateDocument(m_ps);

            m_ps.PreviewFormEx.PrintBarManager.AllowCustomization = allowCustomization;
            // When the preview is already open, it is refreshed instead of a second modal dialog
            // being opened.
            if (m_ps.PreviewFormEx.Visible)
            {
                m_ps.PreviewFormEx.Update();
            }
            else
            {
                // disable 'show parameters' button when first displaying the form
                m_ps.SetCommandVisibility(PrintingSystemCommand.Parameters, CommandVisibility.None);
                // ShowDialog blocks until the preview closes; it is parented to owner only when
                // one is given.
                if (owner == null)
                {
                    m_ps.PreviewFormEx.ShowDialog();
                }
                else
                {
                    m_ps.PreviewFormEx.ShowDialog(owner);
                }
            }
        }

        /// <summary>
        /// Shows the preview with no owner window.
        /// </summary>
        public void PrintPreview(IPrintable printableComponent, bool allowCustomization)
        {
            PrintPreview(printableComponent, allowCustomization, null);
        }

        /// <summary>
        /// Shows the preview with customization allowed and no owner window.
        /// </summary>
        public void PrintPreview(IPrintable printableComponent)
        {
            PrintPreview(printableComponent, true, null);
        }

        /// <summary>
        /// Each value is compared before writing, so only settings that differ are assigned.
        /// </summary>
        internal void SynchronizePrintSettings()
        {
            m_synchronizing = true;

            if (m_ps.PageSettings.Landscape != m_printSettings.Landscape)
            {
                m_ps.PageSettings.Landscape = m_printSettings.Landscape;
            }

            if (m_ps.PageSettings.PaperKind != m_printSettings.PaperKind)
            {
                m_ps.PageSettings.PaperKind = m_printSettings.PaperKind;
            }

            if (m_ps.PageSettings.LeftMargin != m_printSettings.MarginLeft)
            {
                m_ps.PageSettings.LeftMargin = m_printSettings.MarginLeft;
            }

            if (m_ps.PageSettings.RightMargin != m_printSettings.MarginRight)
            {
                m_ps.PageSettings.RightMargin = m_printSettings.MarginRight;
            }

            if (m_ps.PageSettings.TopMargin != m_printSettings.MarginTop)
            {
                m_ps.PageSettings.TopMargin = m_printSettings.MarginTop;
            }

            if (m_ps.PageSettings.BottomMargin != m_printSettings.MarginBottom)
            {
                m_ps.PageSettings.BottomMargin = m_printSettings.MarginBottom;
            }

            // The link gets the same stored values as the printing system, so both agree after a
            // sync.
            if (m_pcl.Landscape != m_printSettings.Landscape)
            {
                m_pcl.Landscape = m_printSettings.Landscape;
            }

            if (m_pcl.PaperKind != m_printSettings.PaperKind)
            {
                m_pcl.PaperKind = m_printSettings.PaperKind;
            }

            if (m_pcl.Margins.Left != m_printSettings.MarginLeft)
            {
                m_pcl.Margins.Left = m_printSettings.MarginLeft;
            }

            if (m_pcl.Margins.Right != m_printSettings.MarginRight)
            {
                m_pcl.Margins.Right = m_printSettings.MarginRight;
            }

            if (m_pcl.Margins.Top != m_printSettings.MarginTop)
            {
                m_pcl.Margins.Top = m_printSettings.MarginTop;
            }

            if (m_pcl.Margins.Bottom != m_printSettings.MarginBottom)
            {
                m_pcl.Margins.Bottom = m_printSettings.MarginBottom;
            }

            // Cleared only after all twelve writes, so none of them reaches the handler.
            m_synchronizing = false;
        }
    }
}
