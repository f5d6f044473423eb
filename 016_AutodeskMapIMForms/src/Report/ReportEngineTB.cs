using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Report
{
    /// <summary>
    /// The report engine of a document (Document.ReportEngine): the reports are read and run over
    /// the document's connection.
    /// </summary>
    public class ReportEngineTB : ReportEngineBase
    {
        public ReportEngineTB(Document document) : base(new HostTB(document))
        {
        }
    }

    /// <summary>
    /// Report host over a document: its data connection is the document's connection, the stored
    /// reports come through that connection's system connection, and messages go through the
    /// document's application.
    /// </summary>
    public class HostTB : Host
    {
        private readonly Document mDocument;

        public HostTB(Document document)
        {
            mDocument = document;
        }

        public override Connection DataConnection
        {
            get { return mDocument.Connection; }
        }

        public override Connection SystemConnection
        {
            get { return mDocument.Connection.TBSysConnection; }
        }

        public override string TempDirectory
        {
            get { return InstallationInfo.TempDirectory; }
        }

        public override void ShowMessage(string message, string title)
        {
            mDocument.ApplicationObject.MessageBox(message, title);
        }
    }
}
