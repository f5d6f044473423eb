using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;
using System.Text;
using Autodesk.Map.IM.SqlSheet.DbDependent;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <gendoc>
    /// This class contains several functions, such as History management,
    /// user login, shell execute etc.
    /// </gendoc>
    public class Tools
    {
        private const string CrLf = "\r\n";
        [DllImport(@"shell32.dll", EntryPoint = "ShellExecute")]
        public static extern int ShellExecuteA(int hwnd, string lpOperation
            , string lpFile, string lpParameters, string lpDirectory
            , int nShowCmd);

        /// <summary>
        /// Parent SqlEngine.
        /// </summary>
        private SqlEngine _SqlEngine;

        /// <summary>
        /// Current disk information ( drive + volume ) .
        /// </summary>
        private Settings.Disk _diskSettings = new Settings.Disk();

        // The string value.
        private string _HistoryValue = "";
        // The lastest entry of history list.
        private string _HistoryLastValue = "";
        // The history list form
        private HistoryForm _HistoryForm;
        // Where are we in the history list?
        private int _HistoryIndex;
        // List to store history items
        private ArrayList _History = new ArrayList();
        /// <summary>
        /// Creates the tools for the given engine.
        /// </summary>
        public Tools( SqlEngine engine)
        {
            _SqlEngine = engine; 
        }
        /// <summary>
        /// The reset function, actually does nothing.
        /// </summary>
        public void Reset()
        {
        }
        /// <summary>
        /// Show the option form.
        /// </summary>
        public void ShowOptionDialog()
        {
            OptionForm form = new OptionForm();
            form.propertyGridMain.SelectedObject = _SqlEngine.Options;

            //Show Option form box
            if (form.ShowDialog() == DialogResult.OK)
            {
                SaveOptions();
            }
            else
            {
                // On cancel the options are reloaded from the file, discarding any edits the
                // property grid made to the live object.
                _SqlEngine.Options = Options.Load(_SqlEngine.DataDirectory + @"SqlSheet.opt");
            }
        }
        /// <summary>
        /// Save options.
        /// </summary>
        public void SaveOptions()
        {
            Options.Save(_SqlEngine.DataDirectory + @"SqlSheet.opt", _SqlEngine.Options);
            // Saving happens before the change notification, so listeners that read the file see
            // the new values.
            _SqlEngine.OnOptionsChanged();
        }

        /// <summary>
        /// Login the database with username.
        /// </summary>
        public void Login(ref Connection connection, ref Connection sysConnection, string username)
        {
            Connection localConnection = null;
            Connection sysLocalConnection = null;
            //Repeat until the login succeeds or is cancelled
            while (true)
            {
                LoginForm form = new LoginForm(username, _SqlEngine);
                DialogResult dialogResult = form.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
                    try
                    {
                        ConnectionIdentifier cId = null, sysCId = null;
                        form.GetConnectionIdentifiers(ref cId, ref sysCId);

                        // A missing main identifier reopens the dialog instead of leaving the
                        // loop.
                        if (cId == null) continue;

                        localConnection = new Connection(cId, false);
                        localConnection.Open();

                        try
                        {
                            if (sysCId != null)
                            {
                                sysLocalConnection = new Connection(sysCId, false);
                                sysLocalConnection.Open();

                                DbSpecific dbSpecific = _SqlEngine.DbTools.GetSpecific(sysLocalConnection);
                                // The system connection must pass the database-specific rights
                                // check; otherwise the user is told and the dialog is shown again.
                                if (!dbSpecific.IsSystemConnectionLegal(sysLocalConnection))
                                {
                                    MessageBox.Show(Properties.Resources.NeedDBAPrivilege);
                                    sysLocalConnection = null;
                                    continue;
                                }
                            }
                            // Reached only when the main connection opened and the system
                            // connection, if asked for, opened and passed the check.
                            break;
                        }
                        catch (System.Exception e)
                        {
                            // A failure on the system connection shows its own title, then falls
                            // through so both locals are cleared and the dialog repeats.
                            MessageBox.Show(e.Message, Properties.Resources.DialogTitleErrorLoginSys);
                        }
                    }
                    catch (System.Exception e)
                    {
                        MessageBox.Show(e.Message, Properties.Resources.DialogTitleErrorLogin);
                    }
                }
                else
                {
                    localConnection = null;
                    // Cancel leaves the loop with the main connection null, so the caller receives
                    // null for the main connection.
                    break;
                }

                // Any path that stays in the loop clears both locals so a half-finished attempt is
                // never returned.
                localConnection = null;
                sysLocalConnection = null;
            }

            connection = localConnection;
            sysConnection = sysLocalConnection;

            // The user list is saved on every exit, including cancel.
            _SqlEngine.LoginUsers.Save(_SqlEngine.DataDirectory + @"SqlSheet.users");
        }
        /// <summary>
        /// Shell any file.
        /// </summary>
        public void Shell(string filename, bool wait)
        {
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = filename;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                process.Start();

                // Without wait the process object is left to the runtime and the call returns at
                // once.
                if (wait)
                {
                    process.WaitForExit();
                    process.Close();
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.MessageError, e.Message));
            }
        }

        /// <summary>
        /// Property of the history list.
        /// </summary>
        public ArrayList History
        {
            get
            {
                return _History;
            }
        }

        /// <summary>
        /// Load history list from sqlsheet.history file.
        /// </summary>
        public void LoadHistory()
        {
            string historyFile = _SqlEngine.DataDirectory + @"SqlSheet.history";
            if (File.Exists(historyFile))
            {
                StreamReader reader = new StreamReader(historyFile, Encoding.Default);
                // Peek returns -1 at end of stream, so every line, including empty ones, becomes
                // one history entry.
                while (reader.Peek() != -1)
                {
                    History.Add(reader.ReadLine());
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Save history list to sqlsheet.history file.
        /// </summary>
        public void SaveHistory()
        {
            string historyFile = _SqlEngine.DataDirectory + @"SqlSheet.history";
            // The file is overwritten, not appended, and the order matches the list, newest first.
            StreamWriter writer = new StreamWriter(historyFile, false, Encoding.Default);
            foreach (object historyItem in History)
            {
                writer.WriteLine(historyItem.ToString());
            }
            writer.Close();
        }
        /// <summary>
        /// Show the history list form.
        /// </summary>
        public void ShowHistoryDialog()
        {
            if (_HistoryForm == null || _HistoryForm.IsDisposed)
            {
                _HistoryForm = new HistoryForm();
                _HistoryForm.Init(_SqlEngine);                
            }
            _HistoryForm.Show();
        }

        /// <summary>
        /// Add one item into the history list. 
        /// need thread safe invoke if Parent thread IsBusy.
        /// </summary>
        public void HistoryAdd(string value)
        {
            _HistoryValue = value;
            // A command equal to the previous one is not stored again, so immediate repeats create
            // one entry.
            if (_HistoryValue != _HistoryLastValue)
            {
                if (_HistoryForm != null && !_HistoryForm.IsDisposed)
                {
                    if (_HistoryForm.InvokeRequired)
                    {
                        // The form's list box may only be changed on its own UI thread, so a call
                        // from a worker thread is marshalled there.
                        _HistoryForm.Invoke(new MethodInvoker(HistoryRefreshThreadSafe));
                    }
                    else
                    {

                        HistoryRefreshThreadSafe();
                    }
                }

                // append sql into the global listbox
                _SqlEngine.SendToHistoryList(value);

                // append sql into the local array list
                History.Insert(0, _HistoryValue);
                // Keeps at most 500 entries by dropping the oldest, which is always at the end
                // since new items go in at index 0.
                if (History.Count > 500)
                {
                    int lastIndex = History.Count - 1;
                    History.RemoveAt(lastIndex);
                }
            }            
            _HistoryLastValue = _HistoryValue;            
            // Resets browsing so the next previous-command call clamps to index 0, the newest
            // entry.
            _HistoryIndex = -1;
        }

        private void HistoryRefreshThreadSafe()
        {
            _HistoryForm.listSqls.Items.Insert(0, _HistoryValue);
            // Applies the same 500-entry cap to the form list so it stays in step with the stored
            // history.
            if (_HistoryForm.listSqls.Items.Count > 500)
            {
                int lastIndex = _HistoryForm.listSqls.Items.Count - 1;
                _HistoryForm.listSqls.Items.RemoveAt(lastIndex);
            }
        }
        /// <summary>
        /// Moves to the next (more recent) entry of the history list.
        /// </summary>
        /// <returns>The history entry at the new position.</returns>
        public string GetNextCommand()
        {
            // Index 0 is the newest entry, so moving towards newer entries decreases the index.
            _HistoryIndex--;
            string value = GetCommand();
            return value;
        }


        /// <summary>
        /// Moves to the previous (older) entry of the history list.
        /// </summary>
        /// <returns>The history entry at the new position.</returns>
        public string GetPreviousCommand()
        {
            _HistoryIndex++;
            string value = GetCommand();
            return value;

        }
        /// <summary>
        /// Returns the history entry at the current position.
        /// </summary>
        /// <returns></returns>
        public string GetCommand()
        {
            // Clamps the index into range, so repeated presses stop at the first or last entry
            // instead of wrapping.
            if (_HistoryIndex < 0) { _HistoryIndex = 0; }
            if (_HistoryIndex > History.Count - 1) { _HistoryIndex = History.Count - 1; }
            // With an empty list the clamp leaves the index at -1, so this guard must come before
            // the lookup.
            if (History.Count == 0) return "";
            return (string)History[_HistoryIndex];

        }
        /// <summary>
        /// Splits the string at the first occurrence of the split character.
        /// </summary>
        private void StrSplit(ref string value1, ref string value2, string splitCharacter)
        {
            value2 = "";
            int pos = value1.IndexOf(splitCharacter, StringComparison.Ordinal);
            if (pos != -1)
            {
                // The separator itself is dropped; for "a=b=c" with "=", value1 becomes "a" and
                // value2 "b=c".
                value2 = value1.Substring(pos + splitCharacter.Length);
                value1 = value1.Substring(0, pos);
            }
        }
        /// <summary>
        /// show an object file by it's type.
        /// </summary>
        public void ShowFile(string filename)
        {
            string curDir = Environment.CurrentDirectory;
            string tmpDir = Environment.CurrentDirectory;
            // Cuts the current directory to its drive part, for example "C:\Work" becomes "C:"; a
            // path without a backslash makes Substring throw.
            tmpDir = tmpDir.Substring(0, tmpDir.IndexOf("\\", StringComparison.Ordinal));
            Environment.CurrentDirectory = tmpDir;
            ShellExecuteA(0, "OPEN", filename, "", "", 1);
            // The previous directory is restored, since the process-wide current directory affects
            // all relative paths.
            Environment.CurrentDirectory = curDir;
        }

        internal static void AppendTableName([NotNull] StringBuilder builder, [NotNull] Connection connection, string tableName)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var schemaInfo = connection.GetSchemaInfo();

            ITable table;
            // Known tables are written through the connection's SQL builder; unknown names are
            // appended exactly as given.
            if (schemaInfo.TryGetTable(tableName, out table))
            {
                var sqlBuilder = connection.CreateSqlBuilder();
                sqlBuilder.AppendTableName(builder, table);
            }
            else
            {
                builder.Append(tableName);
            }
        }
    }
}
