namespace Autodesk.Map.IM.Forms;

public class SecurityLog
{

    private Autodesk.Map.IM.Forms.Application mApplication;
    private string mDocumentName;

    /// <summary>
    /// Creates an application-level security log
    /// </summary>
    /// <param name="application">The current FormsApplication object</param>
    public SecurityLog(Autodesk.Map.IM.Forms.Application application)
    {
        mApplication = application;
        mDocumentName = "";
    }

    /// <summary>
    /// Creates a document-level security log
    /// </summary>
    /// <param name="document">The current FormsDocument object</param>
    internal SecurityLog(Autodesk.Map.IM.Forms.Document document)
    {
        mApplication = document.ApplicationObject;
        mDocumentName = document.Name;
    }

    /// <summary>
    /// Inserts one row per call; ID comes from sequence TB_SECURITY_LOG_S. DOCUMENT stays unset for
    /// an application-level log. LOGTIME is this machine's local time.
    /// </summary>
    public void Add(string thema, string action, string commentary)
    {
        var securityLogWriter = new Autodesk.Map.IM.Data.Tools.RecordWriter((Autodesk.Map.IM.Data.Provider.Connection)mApplication.Connection, "TB_SECURITY_LOG");
        securityLogWriter.Clear();
        securityLogWriter.WriteNext("TB_SECURITY_LOG_S", "ID");
        securityLogWriter.Write("USERNAME", mApplication.Username);
        if (!string.IsNullOrEmpty(mDocumentName))
        {
            securityLogWriter.Write("DOCUMENT", mDocumentName);
        }
        securityLogWriter.Write("IP", mApplication.IpAddress);
        securityLogWriter.Write("IDENTITY", mApplication.ClientIdentity);
        securityLogWriter.Write("LOGTIME", System.DateTime.Now);
        securityLogWriter.Write("THEMA", thema);
        securityLogWriter.Write("ACTION", action);
        securityLogWriter.Write("COMMENTARY", commentary);
        try
        {
            securityLogWriter.Insert();
        }
        catch (Exception.DbException.IndexInUnusableStateException ex)
        {
            // Unusable index state may happen if the security log is the first log, when the document is opened
            var log = log4net.LogManager.GetLogger(GetType().Name);
            if (log != null)
                log.Warn(ex.Message);
        }
    }

    public void Clear()
    {
        // Removes every row of the table, for all users and documents, not only this document's.
        mApplication.ConnectionTools.Execute("DELETE FROM TB_SECURITY_LOG");
    }
}
