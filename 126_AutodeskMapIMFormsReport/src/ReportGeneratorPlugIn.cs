/*
 * Abstract base for report output plug-ins, which ReportEngineBase creates from TBP definitions;
 * each names its format and text and prints the report set through the internal Report setter.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.Forms.Report
{
    public abstract class ReportGeneratorPlugIn
    {
        private Definition.Report mReport;

        public Definition.Report Report
        {
            get => mReport;
            internal set => mReport = value;
        }

        public abstract void Print();

        public abstract string FormatName { get; }

        public abstract string Text { get; }
    }
}
