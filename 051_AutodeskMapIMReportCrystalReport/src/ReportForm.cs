/*
 * Loads a Crystal Reports definition file and repoints the report, its tables and its subreports
 * at the database that the host dialog is connected to. It then shows the report in an embedded
 * viewer, filtered to the current user's rows. The constructor builds the viewer through
 * InitializeComponent, and Init must be called afterwards: it does the loading and connection
 * setup and shows the form itself. Only enterprise-mode connections are handled, with separate
 * settings for Oracle and SQL Server. Failures inside Init are reported in message boxes rather
 * than thrown to the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Report.CrystalReports10
{
    public class ReportForm : Form
    {

        //フォームは、コンポーネント一覧に後処理を実行するために dispose をオーバーライドします。
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so without this null check Dispose
            // would throw.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Windows フォーム デザイナで必要です。
        private IContainer components;

        /// <summary>
        /// Backing field for CrystalReportViewer1; InitializeComponent fills it through the
        /// property setter.
        /// </summary>
        private CrystalReportViewer _CrystalReportViewer1;

        /// <summary>
        /// Created anew on each Init call. After a successful Init it stays referenced as the
        /// viewer's ReportSource.
        /// </summary>
        private ReportDocument mReportDocument;
        public ReportForm()
        {
            //Windows フォーム デザイナでこの呼び出しが必要です。
            InitializeComponent();
        }

        internal virtual CrystalReportViewer CrystalReportViewer1
        {
            get
            {
                return _CrystalReportViewer1;
            }

            // Synchronized on an instance accessor locks on this form instance while the field is
            // assigned.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _CrystalReportViewer1 = value;
            }
        }

        //メモ : 以下のプロシージャは Windows フォーム デザイナで必要です。
        //Windows フォーム デザイナを使って変更できます。  
        //コード エディタでは変更しないでください。  
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ReportForm));

            CrystalReportViewer1 = new CrystalReportViewer();
            SuspendLayout();

            CrystalReportViewer1.ActiveViewIndex = -1;
            CrystalReportViewer1.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(CrystalReportViewer1, "CrystalReportViewer1");
            CrystalReportViewer1.Name = "CrystalReportViewer1";

            resources.ApplyResources(this, "$this");
            Controls.Add(CrystalReportViewer1);
            Name = "ReportForm";
            ResumeLayout(false);
        }

        /// <summary>
        /// Expects a non-null dialog whose Connection and ApplicationObject are set, and the path
        /// of a report file. Any exception, including a failed cast or load, is caught below and
        /// shown as a message box, so callers get no exception.
        /// </summary>
        public void Init(Dialog dialog, string filename)
        {
            try
            {
                //フォームオブジェクトをtopにする。
                dialog.ApplicationObject.LocateForm(this);
                // Only the enterprise branch uses the loaded document. On any other path it is
                // loaded but never shown.
                mReportDocument = new ReportDocument();
                
                //データベース接続情報を取得
                Connection con = dialog.Connection;
                // Becomes true only for SQL Server with Windows authentication. Later it chooses
                // integrated security over user and password for every data source and subreport.
                bool enterprise = false;
                
                //レポート定義をロード
                mReportDocument.Load(filename);

                // Non-enterprise connections skip all setup, show the unsupported message and
                // leave the form hidden.
                if (con.Identifier.EnterpriseMode)
                {
                    //Crystal Reports 用の接続情報
                    ConnectionInfo connection = new ConnectionInfo();
                    //TableLogOnInfo オブジェクトとレポート テーブルの関連付け
                    TableLogOnInfo tableLogInfo;
                    //レポート オブジェクトの定義
                    ReportObject rptObject;
                    ReportDocument subReport;

                    //Oracle 接続情報
                    if (con.Identifier.DatabaseType.Equals("Oracle", StringComparison.OrdinalIgnoreCase))
                    {
                        // Relies on DatabaseType matching the identifier's concrete type. If they
                        // differ, the cast throws and the general catch shows the error.
                        Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle orcl_conid = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)con.Identifier;

                        // The same attribute set is stored as QE_LogonProperties and also becomes
                        // the connection's LogonProperties collection.
                        DbConnectionAttributes info = new DbConnectionAttributes();
                        info.Collection.Set("Server", "OracleServiceName");
                        info.Collection.Set("Trusted_Connection", false);

                        //connection 初期設定
                        connection.LogonProperties.Clear();
                        connection.Attributes.Collection.Clear();
                        // Oracle is addressed by service name alone, so the database name stays
                        // empty in every SetConnection and SetDatabaseLogon call below.
                        connection.DatabaseName = "";
                        connection.ServerName = orcl_conid.ServiceName;

                        //サービス名が空の場合は Oracle 既定のサービス名
                        if (string.IsNullOrEmpty(connection.ServerName) )
                        {
                            // With no service name, the fallback "orcl" is used as the server.
                            connection.ServerName = "orcl";
                        }
                        connection.UserID = orcl_conid.UserName;
                        connection.Password = orcl_conid.Password;
                        connection.Attributes.Collection.Set("Database DLL", "crdb_oracle.dll");
                        connection.Attributes.Collection.Set("QE_DatabaseName", "");
                        connection.Attributes.Collection.Set("QE_DatabaseType", "Oracle Server");
                        connection.Attributes.Collection.Set("QE_LogonProperties", info);
                        connection.Attributes.Collection.Set("QE_ServerDescription", orcl_conid.ServiceName);
                        connection.Attributes.Collection.Set("QE_SQLDB", true);
                        connection.Attributes.Collection.Set("SSO Enabled", false);
                        // Replaces the logon properties cleared above with the two Oracle entries
                        // held in info.
                        connection.LogonProperties = info.Collection;

                        //サブレポートのデータベース接続を変更する
                        foreach (IConnectionInfo x in mReportDocument.DataSourceConnections)
                        {
                            // Repoints each data source connection of the main report to the
                            // Oracle service with user and password.
                            x.SetConnection(connection.ServerName, connection.DatabaseName, connection.UserID, connection.Password);
                        }

                        //メインのレポートのデータベース接続を変更する
                        mReportDocument.SetDatabaseLogon(connection.UserID, connection.Password, connection.ServerName, connection.DatabaseName);
                    }
                    //SQL Server 接続情報
                    else if(con.Identifier.DatabaseType.Equals("SQL Server", StringComparison.OrdinalIgnoreCase))
                    {
                        Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.SqlServer mssql_conid = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.SqlServer)con.Identifier;
                        // The comparison ignores case, so "windowsauthentication" also turns on
                        // integrated security.
                        enterprise = string.Equals(mssql_conid.AuthenticationMode, "WindowsAuthentication", StringComparison.OrdinalIgnoreCase);

                        string serverName = mssql_conid.ServerName;
                        //サーバ名が空の場合はローカルを使う
                        if (string.IsNullOrEmpty(serverName))
                        {
                            // An empty server name falls back to "(local)". The same value feeds
                            // the Data Source property and connection.ServerName.
                            serverName = "(local)";
                        }

                        DbConnectionAttributes info = new DbConnectionAttributes();
                        info.Collection.Set("Auto Translate", "-1");
                        info.Collection.Set("Connect Timeout", "15");
                        info.Collection.Set("Data Source", serverName);
                        info.Collection.Set("General Timeout", "0");
                        info.Collection.Set("Initial Catalog", mssql_conid.InitialCatalog);
                        // Integrated Security mirrors the enterprise flag, so the OLE DB
                        // properties agree with the choice made just below.
                        info.Collection.Set("Integrated Security", enterprise);
                        info.Collection.Set("Locale Identifier", "5129");
                        info.Collection.Set("OLE DB Services", "-5");
                        info.Collection.Set("Provider", "SQLOLEDB");
                        info.Collection.Set("Tag with column collation when possible", "0");
                        info.Collection.Set("Use DSN Default Properties", false);
                        info.Collection.Set("Use Encryption for Data", "0");

                        //connection 初期設定
                        connection.LogonProperties.Clear();
                        connection.Attributes.Collection.Clear();
                        connection.DatabaseName = mssql_conid.InitialCatalog;
                        connection.ServerName = serverName;
                        
                        //Integrated Security
                        if (enterprise) {
                            // With integrated security, UserID and Password are never set, so they
                            // stay at whatever ConnectionInfo defaults to.
                            connection.IntegratedSecurity = true;
                        }
                        else {
                            connection.UserID = mssql_conid.UserName;
                            connection.Password = mssql_conid.Password;
                        }

                        // These attributes select the ADO/OLE DB driver and describe the server
                        // and catalog chosen above.
                        connection.Attributes.Collection.Set("Database DLL", "crdb_ado.dll");
                        connection.Attributes.Collection.Set("QE_DatabaseName", connection.DatabaseName);
                        connection.Attributes.Collection.Set("QE_DatabaseType", "OLE DB (ADO)");
                        connection.Attributes.Collection.Set("QE_LogonProperties", info);
                        connection.Attributes.Collection.Set("QE_ServerDescription", connection.ServerName);
                        connection.Attributes.Collection.Set("QE_SQLDB", true);
                        connection.Attributes.Collection.Set("SSO Enabled", false);
                        connection.LogonProperties = info.Collection;

                        //サブレポートのデータベース接続を変更する
                        foreach (IConnectionInfo x in mReportDocument.DataSourceConnections)
                        {
                            // Each main-report data source gets either a Windows-authenticated
                            // connection or a SQL login, following the same flag as the connection
                            // object.
                            if (enterprise)
                            {
                                x.IntegratedSecurity = true;
                                x.SetConnection(connection.ServerName, connection.DatabaseName, true);
                            }
                            else
                            {
                                x.SetConnection(connection.ServerName, connection.DatabaseName, connection.UserID, connection.Password);
                            }
                        }
                    }
                    //現在は Oracle と SQL Server のみ対応
                    else 
                    {
                        // The resource text is formatted with the unsupported type name.
                        Interaction.MsgBox(string.Format(Report.CrystalReports10.My.Resources.Resources.msgDatabaseNotSupported, con.Identifier.DatabaseType), MsgBoxStyle.Information, null);
                    }

                    //全てのテーブルの接続先を変更する
                    foreach (Table t in mReportDocument.Database.Tables)
                    {
                        // The table's logon info is cloned, and the copy gets the shared
                        // connection and the table's own name. ApplyLogOnInfo then writes it back,
                        // so every table points at the configured database.
                        tableLogInfo = (TableLogOnInfo)t.LogOnInfo.Clone();
                        tableLogInfo.ConnectionInfo = connection;
                        tableLogInfo.TableName = t.Name;
                        t.ApplyLogOnInfo(tableLogInfo);
                    }

                    //全てのサブレポートのテーブルの接続先を変更する
                    foreach (object objTmp in mReportDocument.ReportDefinition.ReportObjects)
                    {
                        // Only SubreportObject entries matter. Each one is opened by name to get
                        // its own ReportDocument, whose data sources and tables need the same
                        // repointing.
                        rptObject = (ReportObject)objTmp;
                        if (rptObject is SubreportObject)
                        {
                            SubreportObject so = (SubreportObject)rptObject;
                            subReport = so.OpenSubreport(so.SubreportName);

                            // The subreport follows the main report's rule. Integrated security
                            // goes on each data source, otherwise SetDatabaseLogon passes user,
                            // password, server and database; Oracle always takes the second path.
                            if (enterprise)
                            {
                                foreach (IConnectionInfo x in subReport.DataSourceConnections)
                                {
                                    x.IntegratedSecurity = true;
                                    x.SetConnection(connection.ServerName, connection.DatabaseName, true);
                                }
                            }
                            else
                            {
                                subReport.SetDatabaseLogon(connection.UserID, connection.Password, connection.ServerName, connection.DatabaseName);
                            }

                            //接続先を変更する
                            foreach (Table t in subReport.Database.Tables)
                            {
                                // The same clone-and-apply step as for the main tables, run on
                                // each table of this subreport.
                                tableLogInfo = (TableLogOnInfo)t.LogOnInfo.Clone();
                                tableLogInfo.ConnectionInfo = connection;
                                tableLogInfo.TableName = t.Name;
                                t.ApplyLogOnInfo(tableLogInfo);
                            }
                        }
                    }

                    // The window title comes from a resource format string filled with the
                    // dialog's caption.
                    this.Text = string.Format(Report.CrystalReports10.My.Resources.Resources.ReportTitle, dialog.Caption);

                    // Crystal Report のデータベース接続情報を最新に更新する
                    mReportDocument.Refresh();
                    mReportDocument.VerifyDatabase();

                    // The document is bound before the selection formula is set. A non-empty
                    // report formula is wrapped in parentheses and ANDed with the user filter. For
                    // example, "{T.A} > 5" with user it's becomes "({T.A} > 5) and
                    // {TB_CRYSTAL_REPORTS.USER_ID}='it''s'".
                    CrystalReportViewer1.ReportSource = mReportDocument;

                    //現在のログインユーザーIDで絞込み
                    if (Operators.CompareString(mReportDocument.RecordSelectionFormula, "", false) > 0)
                    {
                        //レポート側の抽出条件定義を反映
                        CrystalReportViewer1.SelectionFormula = "(" + mReportDocument.RecordSelectionFormula + ") and {TB_CRYSTAL_REPORTS.USER_ID}='" + QuoteFormulaString(dialog.ApplicationObject.UserId) + "'";
                    }
                    else
                    {
                        // CompareString treats an empty formula as equal to "", so the selection
                        // becomes the user-ID filter alone.
                        CrystalReportViewer1.SelectionFormula = "{TB_CRYSTAL_REPORTS.USER_ID}='" + QuoteFormulaString(dialog.ApplicationObject.UserId) + "'";
                    }

                    // The form is shown modelessly and only after all setup succeeded; on error it
                    // stays hidden.
                    this.Show();
                }
                else
                {
                    // Connections outside enterprise mode get only this notice.
                    Interaction.MsgBox(Report.CrystalReports10.My.Resources.Resources.msgOnlyEnterpriseSupported, MsgBoxStyle.Information, null);
                }
            }
            catch (LogOnException exLogOn)
            {
                // Logon failures show the Crystal exception message. Set/ClearProjectError keep
                // the VB Err object in step with the caught exception.
                ProjectData.SetProjectError(exLogOn);
                Interaction.MsgBox(exLogOn.Message, MsgBoxStyle.Critical, null);
                ProjectData.ClearProjectError();
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Err().Description reads the message of the exception registered by
                // SetProjectError just above.
                Interaction.MsgBox(Information.Err().Description, MsgBoxStyle.Critical, null);
                ProjectData.ClearProjectError();
            }
        }

        //選択式の文字列リテラル用に単一引用符をエスケープする
        private static string QuoteFormulaString(object value)
        {
            // A null user ID becomes an empty string, giving the filter USER_ID=''.
            string text = value == null ? string.Empty : value.ToString();
            // Doubles each single quote so the value cannot end the quoted formula literal early:
            // it's becomes it''s.
            return text.Replace("'", "''");
        }

    }
}
