/*
 * Snapshot of report definitions from TB_RPT_REPORT, optionally limited to one module and ordered
 * by name, loaded by Refresh when constructed. Lookups go by id, position or case-insensitive
 * trimmed name. Adding and removing go through XmlExchange on the engine's system connection, and
 * removing by id reloads the snapshot afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.Forms.Report
{

    public class Reports : IEnumerable
    {
        private ArrayList mItems = new ArrayList();
        private ReportEngineBase mReportEngine;
        private string mModulName = "";

        internal Reports(ReportEngineBase reportEngine, string modulName)
        {
            mReportEngine = reportEngine;
            mModulName = modulName;
            Refresh();
        }

        internal ReportEngineBase ReportEngine => mReportEngine;

        internal void Refresh()
        {
            string sqlString;
            if (string.IsNullOrEmpty(mModulName))
            {
                sqlString = "select * from TB_RPT_REPORT order by name";
            }
            else
            {
                // Single quotes are doubled so the name stays one SQL literal: a'b becomes 'a''b'.
                sqlString = "select * from TB_RPT_REPORT where modulname='" + mModulName.Replace("'", "''") + "' order by name";
            }
            mItems.Clear();
            var rr = new RecordReader(mReportEngine.Connection);
            rr.Open(sqlString);
            while (rr.Read())
            {
                mItems.Add(new Report(mReportEngine, rr));
            }
            rr.Close();
        }

        /// <summary>
        /// Linear search; returns null when no report has this id.
        /// </summary>
        public Report Item(long reportId)
        {
            foreach (Report report in mItems)
            {
                if (report.Id == reportId)
                {
                    return report;
                }
            }
            return null;
        }

        public Report Item(int index )
        {
            // The ArrayList indexer throws ArgumentOutOfRangeException for an index outside 0 to
            // Count - 1.
            return (Report) mItems[index];
        }

        public Report Item(string reportName)
        {
            // Both sides are trimmed, upper-cased and compared with a binary comparison, so "
            // Sales " matches "SALES". The first match wins, and the result is null when there is
            // none.
            reportName = reportName.Trim().ToUpper();
            foreach (Report report in mItems)
            {
                if (Operators.CompareString(report.Name.ToUpper().Trim(), reportName, false) == 0)
                {
                    return report;
                }
            }
            return null;
        }

        public bool Contains(string reportName)
        {
            return Item(reportName) is not null;
        }

        public int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        public Definition.Report Add()
        {
            // The new definition has id 0 and one page and is not placed in this collection.
            var report = new Definition.Report(mReportEngine, 0L, false) { IsApiMode = true };
            report.Pages.Add();
            return report;
        }

        public void Add(string filename)
        {
            var exchange = new XmlExchange(ReportEngine.Connection);
            exchange.Load(filename);
        }

        public void Remove(string reportName)
        {
            var reportId =
                ReportEngine.ConnectionTools.LngValue("select id from TB_RPT_REPORT where upper(name)=:p1", 0L, reportName.Trim().ToUpper());
            // Only an id above 0 is passed on to removal, so a lookup that returns the 0 default
            // removes nothing.
            if (reportId > 0L)
            {
                Remove(reportId);
            }
        }

        public void Remove(long reportId)
        {
            var xmlExchange = new XmlExchange(mReportEngine.Connection);
            xmlExchange.Remove(reportId);
            Refresh();
        }

        public void Check(Data.Util.IStatusDisplay display, List<string> result)
        {
            display.Status = My.Resources.Resources.CheckingReports;
            display.Minimum = 1;
            // The maximum counts a new, unfiltered Reports list, while the loop below walks this
            // instance.
            display.Maximum = mReportEngine.Reports().Count;
            var i = 0;
            foreach (Report report in this)
            {
                i = checked(i + 1);
                report.Check(display, result);
                display.Value = i;
                // Cancellation is checked after each report's check finishes, so the current
                // report is always completed.
                if (display.CancelRequested)
                {
                    break;
                }
            }
        }
    }
}
