/*
 * Schema update for version 1.0.7 that imports the Water Network Statistics report from an XML
 * template stored relative to the assembly, when that template file exists.
 */
using System;
using System.Linq;
using System.IO;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Forms.Report;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10007 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 7); }
        }

        public override string Commentary
        {
            get { return Resources.Version10007Description; }
        }

        public override void UpdateStructure()
        {
            // add new report
            string reportXmlFile = Path.Combine(AssemblyDirectory.FullName, @"..\Template\Modules\Water\Water Network Statistics.xml");
            if (File.Exists(reportXmlFile))
            {
                XmlExchange reportsXmlExchange = new XmlExchange(this.TBConnection);
                // The load is skipped when a report with this name is already stored, so running
                // the step again does not import it twice. The info message below is sent in both
                // cases.
                if (!reportsXmlExchange.Contains("Water Network Statistics"))
                    reportsXmlExchange.Load(reportXmlFile);
                SendUpdateInfoMessage(Resources.msgReportImported);
            }
        }
    }
}
