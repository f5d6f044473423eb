/*
 * Central report engine built around a Host. The constructor wraps the host's system connection in
 * ConnectionTools and loads report generator plug-ins from the TBP files. Every Reports() call
 * reads the report list from the database again, and the preview and designer entry points look
 * reports up through such a list. DataTables registered with AddDataSource are kept in a hashtable
 * keyed by their normalised table name. A SqlAssistent over the system connection is created on
 * first request and then reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Exception;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.TbpReader;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{


    public class ReportEngineBase
    {
        Host mHost;
        ConnectionTools mConnectionTools;
        /// <summary>
        /// Keys are trimmed, upper-cased table names, as written by AddDataSource.
        /// </summary>
        Hashtable mDataSources = new Hashtable();
        private object lockObject = new object();

        /// <summary>
        /// ReadPlugIns runs here, so any exception raised while loading or constructing a plug-in
        /// propagates out of the constructor.
        /// </summary>
        public ReportEngineBase(Host host)
        {
            mHost = host;
            mConnectionTools = new ConnectionTools(mHost.SystemConnection);
            ReadPlugIns();
        }

        internal Host Host => mHost;


        /// <summary>
        /// Each call builds a new Reports object, which queries TB_RPT_REPORT again, so a caller
        /// that needs the list twice runs the query twice.
        /// </summary>
        public Reports Reports()
        {
            return new Reports(this, "");
        }

        public Reports Reports(string modulName)
        {
            return new Reports(this, modulName);
        }

        public void PreView(string reportName)
        {
            PreView(reportName, "", "");
        }

        /// <summary>
        /// An empty or null key yields an empty parameter table, so the report is previewed with no
        /// parameters set.
        /// </summary>
        public void PreView(string reportName, string parameterKey, string parameterValue)
        {
            var parameters = new Hashtable();
            if (!string.IsNullOrEmpty(parameterKey))
            {
                parameters.Add(parameterKey, parameterValue);
            }

            PreView(reportName, parameters);
        }

        public void PreView(string reportName, Hashtable parameters)
        {
            // When no report has this name, the method returns without a preview or an error.
            var report = Reports().Item(reportName);
            if (report != null)
            {
                foreach (DictionaryEntry de in parameters)
                {
                    if (de.Key.ToString() != "")
                    {
                        report.SetParameter(de.Key.ToString(), de.Value.ToString());
                    }
                }

                report.PreView();
            }
        }

        internal Connection Connection => mHost.SystemConnection;

        internal ConnectionTools ConnectionTools => mConnectionTools;


        internal Connection DataConnection => mHost.DataConnection;

        public void ShowDesigner(string reportName)
        {
            var wait = new WaitForm();
            wait.ButtonCancel.Enabled = false;
            wait.Label1.Text = My.Resources.Resources.Loading;
            wait.Show();
            // DoEvents lets the wait form paint before designer initialisation occupies the UI
            // thread.
            System.Windows.Forms.Application.DoEvents();
            using (var designer = new DesignerForm(this))
            {
                try
                {
                    designer.InitDesigner();
                    designer.Text = My.Resources.Resources.ApplicationTitle;
                    var formLocator = new Desktop.FormLocatorDisk(designer);
                    // The designer opens without a report when the name is null, empty or not a
                    // known report.
                    if (reportName is not null and not "" && Reports().Contains(reportName))
                    {
                        designer.OpenReport(Reports().Item(reportName).Id);
                    }

                    // The wait form is closed before the modal dialog, because ShowDialog blocks
                    // until the designer is closed.
                    wait.Close();
                    _ = designer.ShowDialog();
                    formLocator.Dispose();
                }
                catch (DesignerInitializationException ex)
                {
                    // Only a DesignerInitializationException is caught, and the user is told the
                    // printer settings cannot be accessed.
                    ProjectData.SetProjectError(ex);
                    wait.Close();
                    _ = MessageBox.Show(My.Resources.Resources.unableToAccessPrinterSettings, string.Format(My.Resources.Resources.MessageBoxTitle, My.Resources.Resources.MessageBoxTitleActionNoPrinterInstalled), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ProjectData.ClearProjectError();
                }
            }
        }

        public void ShowDesigner()
        {
            ShowDesigner("");
        }

        public void AddDataSource(DataTable value)
        {
            // A null TableName becomes the empty key. " orders" and "ORDERS" both map to "ORDERS",
            // so the later table replaces the earlier one.
            var name = (value.TableName ?? "").Trim().ToUpper();
            if (DataSources.ContainsKey(name))
            {
                DataSources.Remove(name);
            }

            DataSources.Add(name, value);
        }

        internal Hashtable DataSources => mDataSources;

        private SqlAssistent mSqlAssistent;


        internal SqlAssistent GetSqlAssitent()
        {
            if (mSqlAssistent == null)
            {
                mSqlAssistent = new SqlAssistent(Connection);
            }

            return mSqlAssistent;
        }

        private ICollection<string> allReportErrors = null;

        private List<ReportGeneratorPlugIn> mPlugIns = new List<ReportGeneratorPlugIn>();

        public List<ReportGeneratorPlugIn> PlugIns => mPlugIns;

        private void ReadPlugIns()
        {
            mPlugIns.Clear();
            // Only definitions of type ReportPlugIn are instantiated, by resolving
            // Namespace.ClassName in the plug-in's assembly and invoking its parameterless
            // constructor.
            foreach (TbpFile tbp in TbpFile.GetTbpFiles())
            {
                foreach (PlugInDefinition plugIn in tbp.GetPlugInDefinitions())
                {
                    if (plugIn.PlugInType == PlugInType.ReportPlugIn)
                    {
                        var assembly = plugIn.GetOrLoadAssembly();
                        var typeFullName = plugIn.Namespace + "." + plugIn.ClassName;
                        var constructor = assembly.GetType(typeFullName).GetConstructor(Type.EmptyTypes);
                        var instance = (ReportGeneratorPlugIn)constructor.Invoke(null);
                        mPlugIns.Add(instance);
                    }
                }
            }
        }
    }
}
