/*
 * Adds Excel, ASCII, XML, SQL and Word export items, plus Excel import, update and filter items,
 * to a host dialog's context menu, and runs the matching tool against the dialog's current
 * records. The constructor hooks three dialog events. InitContextMenu attaches click handlers and
 * inserts the items under the host's existing Import, Export and Filters submenus. ModeChanged
 * enables or disables them by dialog mode, and Unload detaches the click handlers. Every export
 * handler must first pass ValidateDialog, which needs at least one record and View mode; import,
 * update and filter accept View or NoRecord mode instead. Several tools are kept in fields so a
 * second click does not build a new one while the earlier form is still alive.
 */
using System;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Basis;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools.Excel;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Excel
{
    /// <summary>
    /// Plug-in bound to one dialog. Dialog, Document and the three hooked events are inherited from
    /// DialogPlugIn, since none is declared here.
    /// </summary>
    public class MyDialog : DialogPlugIn
    {
        /// <summary>
        /// Menu items are created once per plug-in instance and inserted into the host menus by
        /// MyDialog_InitContextMenu. MyDialog_ModeChanged then drives their Enabled state.
        /// </summary>
        public Autodesk.Map.IM.Forms.MenuItem mnuExcelExport = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuExcelExportDirect = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuExcelImportDirect = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuExcelFilter = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuExcelUpdate = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuAsciiFileExport = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuAsciiFileExportDirect = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuSqlExport = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuWordSerialLetter = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuXmlExport = new Autodesk.Map.IM.Forms.MenuItem();

        public Autodesk.Map.IM.Forms.MenuItem mnuSeparator = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuSeparator2 = new Autodesk.Map.IM.Forms.MenuItem();

        /// <summary>
        /// These three start as fresh items but are overwritten with the host's own submenus,
        /// looked up by key. A lookup that finds nothing leaves the field null, which is why
        /// ModeChanged checks them before use.
        /// </summary>
        public Autodesk.Map.IM.Forms.MenuItem mnuExport = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuImport = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem mnuFilter = new Autodesk.Map.IM.Forms.MenuItem();

        /// <summary>
        /// Cached tool instances. A handler rebuilds one only when it is null, has no form, or its
        /// form is disposed, so closing a tool's window lets the next click start over.
        /// </summary>
        private ExcelGenericExport mExcelGenericExport;
        private ExcelDirectExport mExcelDirectExport;
        private AsciiExport mAsciiExport;
        private AsciiExportDirect mAsciiExportDirect;
        private SqlExportForm mSqlExportForm;

        public MyDialog() : base()
        {
            ModeChanged += new System.EventHandler(this.MyDialog_ModeChanged);
            InitContextMenu += MyDialog_InitContextMenu;
            Unload += MyDialog_Unload;
        }

        /// <summary>
        /// Detaches the click handlers attached in InitContextMenu, so the menu items stop calling
        /// into this plug-in once the dialog unloads. This includes items that InitContextMenu may
        /// have skipped for the Web product or a non-Oracle connection.
        /// </summary>
        private void MyDialog_Unload(object sender, System.EventArgs e)
        {
            mnuExcelExport.Click -= mnuExcelExport_Click;
            mnuExcelExportDirect.Click -= mnuExcelExportDirect_Click;
            mnuExcelImportDirect.Click -= mnuExcelImportDirect_Click;
            mnuExcelFilter.Click -= mnuExcelFilter_Click;
            mnuExcelUpdate.Click -= mnuExcelUpdate_Click;
            mnuAsciiFileExport.Click -= mnuAsciiFileExport_Click;
            mnuAsciiFileExportDirect.Click -= mnuAsciiFileExportDirect_Click;
            mnuSqlExport.Click -= mnuSqlExport_Click;
            mnuWordSerialLetter.Click -= mnuWordSerialLetter_Click;
            mnuXmlExport.Click -= mnuXmlExport_Click;
        }

        /// <summary>
        /// Each block looks up a host submenu by key and skips its items when the key is not found.
        /// The Update, Word serial letter and Excel filter items are added only outside the Web
        /// product. The SQL item is added only when the connection's database type equals Oracle,
        /// compared without regard to case, so "ORACLE" also matches.
        /// </summary>
        private void MyDialog_InitContextMenu(object sender, Autodesk.Map.IM.Forms.Events.MenuEventArgs e)
        {
            mnuImport = e.Menu.MenuItems.GetItemByKey(BasisDialog.MenuItem_ImportKey);
            if (mnuImport != null)
            {
                // Import
                mnuExcelImportDirect.Click += mnuExcelImportDirect_Click;
                mnuImport.MenuItems.Add(mnuExcelImportDirect, Autodesk.Map.IM.Excel.Properties.Resources.ExcelImportDirect);

                // Update
                if (Config.ProductInfo.CurrentlyRunning != Config.Product.Web)
                {
                    mnuExcelUpdate.Click += mnuExcelUpdate_Click;
                    mnuImport.MenuItems.Add(mnuExcelUpdate, Autodesk.Map.IM.Excel.Properties.Resources.ExcelUpdateDirect);
                }
            }

            mnuExport = e.Menu.MenuItems.GetItemByKey(BasisDialog.MenuItem_ExportKey);
            if (mnuExport != null)
            {
                // Export
                mnuExcelExport.Click += mnuExcelExport_Click;
                mnuExcelExportDirect.Click += mnuExcelExportDirect_Click;
                mnuAsciiFileExport.Click += mnuAsciiFileExport_Click;
                mnuAsciiFileExportDirect.Click += mnuAsciiFileExportDirect_Click;
                mnuXmlExport.Click += mnuXmlExport_Click;
                mnuExport.MenuItems.Add(mnuExcelExportDirect, Autodesk.Map.IM.Excel.Properties.Resources.ExcelDirect);
                mnuExport.MenuItems.Add(mnuExcelExport, Autodesk.Map.IM.Excel.Properties.Resources.ExcelFormData);
                mnuExport.MenuItems.Add(mnuAsciiFileExportDirect, Autodesk.Map.IM.Excel.Properties.Resources.AsciiFileDirect);
                mnuExport.MenuItems.Add(mnuAsciiFileExport, Autodesk.Map.IM.Excel.Properties.Resources.AsciiFileFormData);
                mnuExport.MenuItems.Add(mnuXmlExport, Autodesk.Map.IM.Excel.Properties.Resources.Xml);

                if (string.Equals(((Connection)Document.Connection).Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
                {
                    // Create (direct) Sql format (sqlldr)
                    mnuSqlExport.Click += mnuSqlExport_Click;
                    mnuExport.MenuItems.Add(mnuSqlExport, Autodesk.Map.IM.Excel.Properties.Resources.Sql);
                }

                if (Config.ProductInfo.CurrentlyRunning != Config.Product.Web)
                {
                    mnuWordSerialLetter.Click += mnuWordSerialLetter_Click;
                    mnuExport.MenuItems.Add(mnuWordSerialLetter, Autodesk.Map.IM.Excel.Properties.Resources.WordSerialLetter);
                }
            }

            // The Filters lookup runs only outside Web. On Web, mnuFilter keeps its initial
            // unattached item, which ModeChanged still toggles.
            if (Config.ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                mnuFilter = e.Menu.MenuItems.GetItemByKey(BasisDialog.MenuItem_FiltersKey);
                if (mnuFilter != null)
                {
                    mnuExcelFilter.Click += mnuExcelFilter_Click;
                    mnuFilter.MenuItems.Add(mnuExcelFilter, Autodesk.Map.IM.Excel.Properties.Resources.Excel);
                }
            }
        }

        /// <summary>
        /// On first use, or once the earlier form is gone, this builds a new ExcelDirectExport and
        /// runs it on the dialog. Otherwise it only shows the existing form again, so no second
        /// export starts.
        /// </summary>
        private void mnuExcelExportDirect_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            if (!ValidateDialog()) return;

            // Create on first run or use existing
            if (mExcelDirectExport == null || mExcelDirectExport.Form == null || mExcelDirectExport.Form.IsDisposed)
            {
                mExcelDirectExport = new ExcelDirectExport();
                mExcelDirectExport.DirectExport(Dialog);
            }
            else
            {
                mExcelDirectExport.Form.Show();
            }
        }

        /// <summary>
        /// Unlike the exports, import also runs in NoRecord mode, so it works on an empty dialog.
        /// It checks that the Excel API is available before building the import form, and stops
        /// with a message if it is not.
        /// </summary>
        private void mnuExcelImportDirect_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            switch (Dialog.Mode)
            {
                case DialogMode.View:
                case DialogMode.NoRecord:
                    // No Excel Installed, no need to go further
                    if (!ExcelApiInfo.IsApiAvailable())
                    {
                        Application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.msgExcelNotInstalled);
                        return;
                    }
                    var objForm = new ExcelImport();
                    objForm.Run(Dialog);
                    break;

                default:
                    Application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.ChangeToViewModeToExecuteFunction);
                    break;
            }
        }

        /// <summary>
        /// Starts a new AsciiExport only when no live form from an earlier run exists.
        /// </summary>
        private void mnuAsciiFileExport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            if (!ValidateDialog()) return;

            if (mAsciiExport == null || mAsciiExport.Form == null || mAsciiExport.Form.IsDisposed)
            {
                mAsciiExport = new AsciiExport();
                mAsciiExport.Run(Dialog);
            }
        }

        /// <summary>
        /// Same reuse rule as the form-data ASCII export, applied to the direct variant.
        /// </summary>
        private void mnuAsciiFileExportDirect_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            if (!ValidateDialog()) return;

            if (mAsciiExportDirect == null || mAsciiExportDirect.Form == null || mAsciiExportDirect.Form.IsDisposed)
            {
                mAsciiExportDirect = new AsciiExportDirect();
                mAsciiExportDirect.Run(Dialog);
            }
        }

        /// <summary>
        /// Same create-or-show logic as the direct Excel export, but runs
        /// ExcelGenericExport.Export.
        /// </summary>
        private void mnuExcelExport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            if (!ValidateDialog()) return;

            // Create on first run or use existing
            if (mExcelGenericExport == null || mExcelGenericExport.Form == null || mExcelGenericExport.Form.IsDisposed)
            {
                mExcelGenericExport = new ExcelGenericExport();
                mExcelGenericExport.Export(Dialog);
            }
            else
            {
                mExcelGenericExport.Form.Show();
            }
        }

        /// <summary>
        /// Runs in View or NoRecord mode, like import, so it needs no selected record.
        /// </summary>
        private void mnuExcelFilter_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            switch (Dialog.Mode)
            {
                case DialogMode.View:
                case DialogMode.NoRecord:
                    var objForm = new ExcelFilter();
                    objForm.Run(Dialog);
                    break;

                default:
                    Application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.ChangeToViewModeToExecuteFunction);
                    break;
            }
        }

        /// <summary>
        /// Enables the items only in View or NoRecord mode; any other mode disables them, and also
        /// disables the whole Export and Filters submenus when they were found. Export items
        /// therefore stay clickable in NoRecord mode, where ValidateDialog then stops them with a
        /// NothingSelected message.
        /// </summary>
        private void MyDialog_ModeChanged(object sender, EventArgs e)
        {
            bool blnEnabled = false;

            switch (Dialog.Mode)
            {
                case DialogMode.View:
                case DialogMode.NoRecord:
                    blnEnabled = true;
                    break;

                default:
                    blnEnabled = false;
                    break;
            }

            mnuExcelExport.Enabled = blnEnabled;
            mnuExcelExportDirect.Enabled = blnEnabled;
            mnuExcelImportDirect.Enabled = blnEnabled;
            mnuExcelFilter.Enabled = blnEnabled;
            mnuAsciiFileExport.Enabled = blnEnabled;
            if (mnuExport != null) mnuExport.Enabled = blnEnabled;
            if (mnuFilter != null) mnuFilter.Enabled = blnEnabled;
        }

        /// <summary>
        /// Uses the same mode gate as import and filter. A new ExcelUpdate form is built on every
        /// click.
        /// </summary>
        private void mnuExcelUpdate_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            switch (Dialog.Mode)
            {
                case DialogMode.View:
                case DialogMode.NoRecord:
                    var objForm = new ExcelUpdate();
                    objForm.Run(Dialog);
                    break;

                default:
                    Application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.ChangeToViewModeToExecuteFunction);
                    break;
            }
        }

        /// <summary>
        /// SqlExportForm is itself a form, so the instance is cached directly. A new one, bound to
        /// the current Dialog, is made only when none exists or the previous one was disposed;
        /// otherwise the existing one is shown again.
        /// </summary>
        private void mnuSqlExport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            if (!ValidateDialog()) return;

            // setup on first run or reuse if still open
            if (mSqlExportForm == null || mSqlExportForm.IsDisposed) mSqlExportForm = new SqlExportForm(this.Dialog);
            mSqlExportForm.Show();
        }

        /// <summary>
        /// Builds a new exporter on every click; nothing is cached between runs.
        /// </summary>
        private void mnuWordSerialLetter_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            if (!ValidateDialog()) return;

            var objForm = new WordSerialLetterExport();
            objForm.Export(Dialog);
        }

        /// <summary>
        /// Builds a new XML exporter on every click, like the Word serial letter export.
        /// </summary>
        private void mnuXmlExport_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            if (!ValidateDialog()) return;

            var objForm = new XMLExport();
            objForm.Export(Dialog);
        }

        /// <summary>
        /// Validates the dialog content and function
        /// </summary>
        /// <returns></returns>
        private bool ValidateDialog()
        {
            // The record count is checked before the mode. An empty dialog therefore reports
            // NothingSelected even outside View mode. NoRecord mode never passes here, because it
            // has no records and also fails the View test.
            if (this.Dialog.Record.Count <= 0)
            {
                Application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.NothingSelected);
                return false;
            }

            if (this.Dialog.Mode != DialogMode.View)
            {
                Application.MessageBox(Autodesk.Map.IM.Excel.Properties.Resources.ChangeToViewMode);
                return false;
            }

            return true;
        }
    }
}
