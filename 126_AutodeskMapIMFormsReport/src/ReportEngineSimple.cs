/*
 * Report engine built straight from a connection, which it wraps in a HostSimple; SimpleHost
 * returns that host.
 */
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Report
{

    public class ReportEngineSimple : ReportEngineBase
    {
        public ReportEngineSimple(Connection connection) : base(new HostSimple(connection))
        {
        }

        public HostSimple SimpleHost => (HostSimple)Host;
    }
}
