/*
 * Implements a Crystal Reports plug-in for the report dialog. Print stages the records to report
 * on in tb_crystal_reports under the current user id, then hands the report either to a web page
 * or to an external IMReport process. Add and Edit maintain the report's row in TB_GN_REPORT
 * through the Edit form. For desktop printing, Print checks the report file and enterprise mode
 * and builds a ReportInfo from the Oracle or SQL Server connection identifier, and
 * TransferConnectionInfo streams it as JSON over an anonymous pipe to IMReport.exe. The staging
 * rows are written before either hand-off, for the same user id that is passed on. Errors are
 * caught and shown as message boxes rather than rethrown.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.CIP.Waypoints;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using SystemStringComparison = System.StringComparison;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Text.Json;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Resources = Autodesk.Map.IM.Report.CrystalReports10.My.Resources.Resources;

namespace Autodesk.Map.IM.Report.CrystalReports10
{
    /// <summary>
    /// Report plug-in whose Print, Add and Edit overrides use the inherited Dialog for the
    /// connection, the current table definition and the application object.
    /// </summary>
    public class MyReport : ReportPlugIn
    {
        public MyReport() : base()
        {
        }

        // Return the Report PlugIn Name
        public override string Text()
        {
            return "Crystal Reports 2008"; // DO NOT TRANSLATE
        }

        // Print Report
        //
        // ID: The Primary Key of the record the report was called from
        // Filter: The Filter applied to the Dialog (Can be empty)
        public override void Print(long id, string filter)
        {
            // Every step below, including the SQL, the casts and the child process start, runs
            // inside this try, so failures end as a message box instead of escaping to the dialog.
            try
            {
                // Track this event in the MAP Product Usage Log
                GeneralWP.SetWaypoint("MAP.Report.Crystal.Print");

                // Parse Database SQL, Create Table, Run Report
                string filename = Dialog.ConnectionTools.StrValue("select fileName from TB_GN_REPORT where id=" + Conversions.ToString(id));

                // Insert Records into the TB_CRYSTAL_REPORTS Table
                // Delete This User's Old Records First
                Dialog.ConnectionTools.Execute("delete from tb_crystal_reports where user_id='" + Dialog.ApplicationObject.UserId.Replace("'", "''") + "'");

                // Get Primary Key Field
                string primarykey = Dialog.TableDefinition.Attributes.PrimaryKey.Name;
                string primarykeyName = primarykey;
                // Supplies the database-specific string concatenation used for the staging id.
                var builder = Factory.GetInstance(Dialog.Connection).CreateSqlBuilder(Dialog.Connection);

                // The statement is an INSERT ... SELECT, so one round trip copies every matching
                // row of the dialog's table into the staging table.
                StringBuilder sql = new StringBuilder();
                sql.Append("insert into tb_crystal_reports (id, user_id, ");
                // Character-like keys (ActiveX, Char, GUID, VarChar) go into charValue; every
                // other key type goes into fid.
                switch (Dialog.TableDefinition.Attributes.PrimaryKey.Type)
                {
                    case DataType.ActiveX:
                    case DataType.Char:
                    case DataType.GUID:
                    case DataType.VarChar:
                        sql.Append("charValue");
                        break;
                    default:
                        sql.Append("fid");
                        // CAST the PKEY to VARCHAR if it's an INT so the report will work with it's parameter.
                        if (string.Equals(Dialog.Connection.Identifier.DatabaseType, "SQL Server", SystemStringComparison.OrdinalIgnoreCase))
                            primarykeyName = "CAST(" + primarykeyName + " AS varchar(MAX))";
                        break;
                }
                // The select list is: the quoted user id joined by the builder's concatenation to
                // the key expression (id column), the user id literal (user_id column), then the
                // raw key. For user O'Brien, each quote is doubled to O''Brien so the literal
                // stays intact.
                sql.Append(") select '");
                sql.Append(Dialog.ApplicationObject.UserId.Replace("'", "''"));
                sql.Append(builder.BuildConcatExpression("'", primarykeyName));
                sql.Append(",'");
                sql.Append(Dialog.ApplicationObject.UserId.Replace("'", "''"));
                sql.Append("',");
                sql.Append(primarykey);
                sql.Append(" from ");
                sql.Append(Dialog.TableName);
                sql.Append(" a ");
                // An empty or whitespace filter adds no where clause, so every row of the table is
                // staged; otherwise the filter text is appended as is and may refer to the table
                // through alias a.
                if (!string.IsNullOrWhiteSpace(filter))
                {
                    sql.Append(" where ");
                    sql.Append(filter);
                }
                Dialog.ConnectionTools.Execute(sql.ToString());

                // The web product takes this branch and passes connection details through page
                // values to a separate page rather than launching IMReport.
                if (ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
                {
                    Autodesk.Map.IM.Forms.Web.Page page = Dialog.ApplicationObject.Web.Page;
                    page["UserId"] = Dialog.ApplicationObject.UserId;

                    // This cast succeeds only for an Oracle identifier; any other type throws, and
                    // the general catch below reports it.
                    var identifier = (ConnectionIdentifier.Oracle)Dialog.Connection.Identifier;

                    page["Username"] = identifier.UserName;
                    page["Password"] = identifier.Password;
                    // An empty ServiceName is replaced by "orcl"; otherwise the identifier's own
                    // service name is passed.
                    page["Service"] = Conversions.ToString(Interaction.IIf((Operators.CompareString((identifier).ServiceName, "", false) == 0), "orcl", (identifier).ServiceName));

                    // Path is joined by plain concatenation, not Path.Combine, so any separator
                    // has to come from ReportDirectory or the stored file name.
                    page["Filename"] = Dialog.ApplicationObject.ReportDirectory + filename;
                    Dialog.ApplicationObject.Web.AddJavaScriptCode("window.open('../CrystalWeb/CrystalReport.aspx');");
                }
                else
                {
                    // Get the Network Directory we are looking for
                    filename = Dialog.ApplicationObject.ReportDirectory + filename;
                    // On a missing file the method returns after the message, leaving the rows
                    // already inserted into tb_crystal_reports in place.
                    if (!File.Exists(filename))
                    {
                        // The same resource text is formatted twice: with the full path for the
                        // body and with just the file name for the title.
                        Interaction.MsgBox(string.Format(Resources.errorFileNotFound, filename), MsgBoxStyle.Exclamation, string.Format(Resources.errorFileNotFound, Path.GetFileName(filename)));
                        return;
                    }

                    var connection = Dialog.Connection;
                    // Desktop printing proceeds only for enterprise-mode connections.
                    if (!connection.Identifier.EnterpriseMode)
                    {
                        Interaction.MsgBox(Resources.msgOnlyEnterpriseSupported, MsgBoxStyle.Information, null);
                        return;
                    }

                    // Create the report info
                    if (string.Equals(connection.Identifier.DatabaseType, "Oracle", SystemStringComparison.OrdinalIgnoreCase))
                    {
                        var oracleIdentifier = (ConnectionIdentifier.Oracle)connection.Identifier;
                        // Oracle supplies service name, user and password; authentication mode,
                        // initial catalog and server name are sent as empty strings.
                        var info = new ReportInfo(filename, oracleIdentifier.EnterpriseMode, oracleIdentifier.DatabaseType,
                            oracleIdentifier.ServiceName, oracleIdentifier.UserName,
                            oracleIdentifier.Password, string.Empty, /* authentication mode */  
                            string.Empty, // initialcatalog
                            Dialog.ApplicationObject.UserId, // userId
                            string.Empty, // serverName
                            Dialog.Caption);
                        TransferConnectionInfo(info);
                    }
                    else if (string.Equals(connection.Identifier.DatabaseType, "SQL Server", SystemStringComparison.OrdinalIgnoreCase))
                    {
                        var sqlServerIdentifier = (ConnectionIdentifier.SqlServer)connection.Identifier;
                        // SQL Server supplies authentication mode, initial catalog and server
                        // name; the service name is sent empty.
                        var info = new ReportInfo(filename, sqlServerIdentifier.EnterpriseMode, sqlServerIdentifier.DatabaseType, 
                        string.Empty, // service name
                        sqlServerIdentifier.UserName,
                        sqlServerIdentifier.Password, sqlServerIdentifier.AuthenticationMode, 
                        sqlServerIdentifier.InitialCatalog, Dialog.ApplicationObject.UserId,
                        sqlServerIdentifier.ServerName,
                        Dialog.Caption);
                        TransferConnectionInfo(info);
                    }
                    else
                    {
                        // Any database type other than Oracle or SQL Server reaches here, after
                        // staging rows were already written.
                        Interaction.MsgBox(string.Format(Resources.msgDatabaseNotSupported, connection.Identifier.DatabaseType), MsgBoxStyle.Information, null);
                    }
                }
            }
            catch (TypeInitializationException e)
            {
                // SetProjectError and ClearProjectError bracket the handling the way Visual
                // Basic's Err object expects.
                ProjectData.SetProjectError(e);
                Dialog.ApplicationObject.MessageBox(Resources.errorSAPCrystalEngineNotInstalled);
                ProjectData.ClearProjectError();
            }
            catch (FileNotFoundException e)
            {
                // Being more specific than Exception, this catch has to stay above the general one
                // to keep the engine-not-installed message.
                ProjectData.SetProjectError(e);
                Dialog.ApplicationObject.MessageBox(Resources.errorSAPCrystalEngineNotInstalled);
                ProjectData.ClearProjectError();
            }
            catch (System.Exception e)
            {
                ProjectData.SetProjectError(e);
                Dialog.ApplicationObject.MessageBox(Resources.errorTopobaseReportCrystalReports10 + "\r\n\r\n" + e.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Starts IMReport.exe from an IMReport folder beside this assembly and sends it two lines
        /// over an anonymous pipe: SYNC, then the serialized ReportInfo. The method does not wait
        /// for the process to exit; disposing the Process object only releases the local handle.
        /// </summary>
        private void TransferConnectionInfo(ReportInfo connectionInfo)
        {
            // Code inspired from:
            //https://learn.microsoft.com/en-us/dotnet/standard/io/how-to-redirect-streams-with-anonymous-pipes
            using (var pipeProcess = new Process())
            {
                var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var imReportExePath = Path.Combine(assemblyLocation, "IMReport\\IMReport.exe");
    
                pipeProcess.StartInfo.FileName = imReportExePath;
                using (var pipeServer = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable))
                {
                    // The child receives the inheritable client end of the pipe as its only
                    // command-line argument and must open it to read.
                    pipeProcess.StartInfo.Arguments = pipeServer.GetClientHandleAsString();
                    // Handle inheritance requires UseShellExecute false; with shell execute the
                    // child could not use the handle.
                    pipeProcess.StartInfo.UseShellExecute = false;
                    pipeProcess.Start();
                    // Releasing the parent's copy of the client handle after Start leaves the
                    // child as the only reader, so a client that exits makes writes fail with
                    // IOException instead of blocking.
                    pipeServer.DisposeLocalCopyOfClientHandle();

                    try
                    {
                        // Disposing the writer after the JSON line also closes the pipe server
                        // stream, which signals end of data to the client.
                        using (var writer = new StreamWriter(pipeServer))
                        {
                            writer.AutoFlush = true;

                            // Send a 'sync message' and wait for client to receive it.
                            writer.WriteLine("SYNC");
                            // Blocks until IMReport has read the SYNC line, so the JSON is only
                            // sent to a client that is listening.
                            pipeServer.WaitForPipeDrain();

                            // Send a 'connection info' message and wait for client to receive it.
                            writer.WriteLine(JsonSerializer.Serialize<ReportInfo>(connectionInfo));
                        }
                    }
                    catch (IOException e)
                    {
                        // An IOException here, such as a broken pipe when the client has gone, is
                        // reported as the engine not being installed.
                        ProjectData.SetProjectError(e);
                        Dialog.ApplicationObject.MessageBox(Resources.errorSAPCrystalEngineNotInstalled);
                        ProjectData.ClearProjectError();
                    }
                    catch (System.Exception e)
                    {
                        ProjectData.SetProjectError(e);
                        Dialog.ApplicationObject.MessageBox(Resources.msgReportError);
                        ProjectData.ClearProjectError();
                    }
                }
            }
        }

        // Add Report
        public override void Add()
        {
            // Add and Edit share this waypoint name.
            GeneralWP.SetWaypoint("MAP.Report.Crystal.AddEdit");

            var form = new Edit();
            Dialog.ApplicationObject.LocateForm(form, false);

            // User has clicked to create a new report in the Reporting Dialog
            form.Init(Dialog);
            form.LabelRootDirectory.Text = Dialog.ApplicationObject.ReportDirectory;
            // The duplicate check and insert run only when the form is confirmed with OK.
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Check for a Report with the same Name
                if (Dialog.ConnectionTools.LngValue("select count(*) from TB_GN_REPORT where upper(name)='" + form.TextTitle.Text.ToUpper().Trim().Replace("'", "''") + "'") > 0L)
                {
                    Dialog.ApplicationObject.MessageBox(Resources.reportNameExists);
                }
                else
                {
                    // Insert the report into the Table
                    var writer = new Data.Tools.RecordWriter(Dialog.Connection, "TB_GN_REPORT");
                    writer.Clear();
                    // The new id comes from NextValue on TB_GN_REPORT.ID; reportType records this
                    // plug-in's name so the dialog can route the report back here.
                    writer.Write("id", Dialog.ConnectionTools.NextValue("TB_GN_REPORT", "ID"));
                    writer.Write("dialog_id", Dialog.Id);
                    writer.Write("name", form.TextTitle.Text.Trim());
                    writer.Write("filename", form.TextFileName.Text);
                    writer.Write("reportType", PlugIn.Name);
                    writer.Write("Web", form.chkWeb.Checked);
                    writer.Write("Desktop", form.chkDesktop.Checked);
                    writer.Insert();
                }
            }
        }

        // Edit Report
        public override void Edit(long id)
        {
            // Track this event in the MAP Product Usage Log
            GeneralWP.SetWaypoint("MAP.Report.Crystal.AddEdit");

            var form = new Edit();
            Dialog.ApplicationObject.LocateForm(form);

            var reader = new Data.Tools.RecordReader(Dialog.Connection);
            reader.Open("select * from TB_GN_REPORT where id=" + Conversions.ToString(id));
            // If no row has the given id, nothing is shown and the method ends.
            if (reader.Read())
            {
                // Fill the Edit Form
                form.TextTitle.Text = reader.StrValue("name");
                form.TextFileName.Text = reader.StrValue("filename");
                form.chkWeb.Checked = reader.BoolValue("Web");
                form.chkDesktop.Checked = reader.BoolValue("Desktop");

                // Initialize the form for location selection
                form.LabelRootDirectory.Text = Dialog.ApplicationObject.ReportDirectory;

                // The reader is closed before the modal dialog so the query is not held open while
                // the user edits.
                reader.Close();

                // User Edit and Save
                var res = form.ShowDialog();

                // Save the Results
                if (res == DialogResult.OK)
                {
                    // Unlike Add, the name is written as typed, without trimming or a duplicate
                    // check, and the row is matched by WriteKey on id.
                    var writer = new Data.Tools.RecordWriter(Dialog.Connection, "TB_GN_REPORT");
                    writer.Clear();
                    writer.WriteKey("id", id);
                    writer.Write("name", form.TextTitle.Text);
                    writer.Write("filename", form.TextFileName.Text);
                    writer.Write("reportType", PlugIn.Name);
                    writer.Write("Web", form.chkWeb.Checked);
                    writer.Write("Desktop", form.chkDesktop.Checked);
                    writer.Update();
                }
            }
        }
    }

    /// <summary>
    /// Carrier for everything IMReport needs to open a report; System.Text.Json serializes its
    /// public properties by name, so the client must read the same property names. Fields not used
    /// by a database type hold empty strings.
    /// </summary>
    public class ReportInfo
    {
        private string _FilePath;
        private bool _EnterpriseMode;
        private string _DatabaseType;
        private string _ServiceName;
        private string _UserName;
        private string _Password;
        private string _AuthenticationMode;
        private string _InitialCatalog;
        private string _UserId;
        private string _ServerName;
        private string _Caption;

        /// <summary>
        /// Arguments are positional and mostly strings, so callers must keep this order; both call
        /// sites mark their empty arguments inline.
        /// </summary>
        public ReportInfo(string filePath, bool enterpriseMode, string databaseType, 
            string serviceName, string userName, string password, string authenticationMode,
            string initialCatalog, string userId, string serverName, string caption)
        {
            this.FilePath = filePath;
            this.EnterpriseMode = enterpriseMode;
            this.DatabaseType = databaseType;
            this.ServiceName = serviceName;
            this.UserName = userName;
            this.Password = password;
            this.AuthenticationMode = authenticationMode;
            this.InitialCatalog = initialCatalog;
            this.UserId = userId;
            this.ServerName = serverName;
            this.Caption = caption;

        }
        public string FilePath
        {
            get => _FilePath;
            set => _FilePath = value;
        }
        public bool EnterpriseMode { 
            get => _EnterpriseMode;
            set => _EnterpriseMode = value;
        }
        public string DatabaseType { 
            get => _DatabaseType;
            set => _DatabaseType = value;
        }
        public string ServiceName { 
            get => _ServiceName;
            set => _ServiceName = value;
        }
        public string UserName { 
            get => _UserName;
            set => _UserName = value;
        }
        public string Password { 
            get => _Password;
            set => _Password = value;
        }
        public string AuthenticationMode { 
            get => _AuthenticationMode;
            set => _AuthenticationMode = value;
        }
        public string InitialCatalog { 
            get => _InitialCatalog;
            set => _InitialCatalog = value;
        }
        public string UserId { 
            get => _UserId;
            set => _UserId = value;
        }
        public string ServerName { 
            get => _ServerName;
            set => _ServerName = value;
        }
        public string Caption { 
            get => _Caption;
            set => _Caption = value;
        }
    }
}
