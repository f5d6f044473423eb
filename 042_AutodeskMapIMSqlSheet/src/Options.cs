/*
 * Holds the user settings as public read/write properties, each backed by a private field with a
 * default value. Load and Save move the whole object to and from an XML file through
 * XmlSerializer, so a file written by Save can be read back by Load. Load falls back to a fresh
 * instance with the field defaults when the file does not exist. Two string properties carry an
 * Editor attribute that routes their editing in a property grid through PropertyEditorTextBox.
 */
using System.IO;
using System.Xml.Serialization;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.SqlSheet {

  /// <summary>
  /// Options.
  /// </summary>
  public class Options
  {

    /// <summary>
    /// Each property carries a description key and a display-name key, both paired with the Options
    /// type. New properties follow the same pattern so they are described alongside the rest.
    /// </summary>
    [LRDescriptionAttribute("OptionSupressLineFeedDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionSupressLineFeedDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public bool SupressLineFeed
    {
      get {return _SupressLineFeed;}
      set {_SupressLineFeed = value;}
    }

    [LRDescriptionAttribute("OptionOracleAutoCommitDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionOracleAutoCommitDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public bool AutoCommitOracle {
      get { return _OracleAutoCommit; }
      set { _OracleAutoCommit = value; }
    }


    [LRDescriptionAttribute("OptionSQLiteAutoCommitDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionSQLiteAutoCommitDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public bool AutoCommitSQLite {
      get { return _SQLiteAutoCommit; }
      set { _SQLiteAutoCommit = value; }
    }

    [LRDescriptionAttribute("OptionSqlServerAutoCommitDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionSqlServerAutoCommitDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public bool AutoCommitSqlServer {
      get { return _SqlServerAutoCommit; }
      set { _SqlServerAutoCommit = value; }
    }
   
    [LRDescriptionAttribute("OptionDefaultTablespaceDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionDefaultTablespaceDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public string DefaultTablespace {
      get { return _DefaultTablespace; }
      set { _DefaultTablespace = value; }
    }

    [LRDescriptionAttribute("OptionTemporaryTablespaceDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionTemporaryTablespaceDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public string TemporaryTablespace {
      get { return _TemporaryTablespace; }
      set { _TemporaryTablespace = value; }
    }

    [LRDescriptionAttribute("OptionIndexTablespaceDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionIndexTablespaceDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public string IndexTablespace {
      get { return _IndexTablespace; }
      set { _IndexTablespace = value; }
    }

    /// <summary>
    /// The editor attribute makes a property grid open PropertyEditorTextBox, a modal dialog with a
    /// multi-line rich text box, so the multi-line template below can be edited as a whole.
    /// </summary>
    [System.ComponentModel.Editor(typeof(PropertyEditorTextBox), typeof(System.Drawing.Design.UITypeEditor))]
    [LRDescriptionAttribute("OptionCommandLineDumpImportDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionCommandLineDumpImportDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public string CommandLineDumpImport {
      get { return _CommandLineDumpImport; }
      set { _CommandLineDumpImport = value; }
    }

    [System.ComponentModel.Editor(typeof(PropertyEditorTextBox), typeof(System.Drawing.Design.UITypeEditor))]
    [LRDescriptionAttribute("OptionCommandLineDumpExportDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionCommandLineDumpExportDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public string CommandLineDumpExport {
      get { return _CommandLineDumpExport; }
      set { _CommandLineDumpExport = value; }
    }

    [LRDescriptionAttribute("OptionEnableF4Description", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionEnableF4DisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public bool EnableF4
    {
      get { return _EnableF4; }
      set { _EnableF4 = value; }
    }

    [LRDescriptionAttribute("OptionShowRecordAmountDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionShowRecordAmountDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public bool ShowRecordAmount
    {
      get { return _ShowRecordAmount; }
      set { _ShowRecordAmount = value; }
    }
    

    [LRDescriptionAttribute("OptionDefaultPasswordDescription", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    [LRDisplayNameAttribute("OptionDefaultPasswordDisplayName", typeof(Autodesk.Map.IM.SqlSheet.Options))]
    public string DefaultPassword
    {
      get { return _DefaultPassword; }
      set { _DefaultPassword = value; }
    }


    /// <summary>
    /// These initializers are the defaults. XmlSerializer builds the object through the
    /// parameterless constructor before it applies the elements found in the file, so any setting
    /// missing from an older file keeps its value here. Line-feed suppression, SQLite and SQL
    /// Server auto-commit and F4 start on, while Oracle auto-commit and the record amount start
    /// off.
    /// </summary>
    private bool _SupressLineFeed = true;
    private bool _SQLiteAutoCommit = true;
    private bool _SqlServerAutoCommit = true;
    private bool _EnableF4 = true;
    private bool _OracleAutoCommit = false;
    private bool _ShowRecordAmount = false;
    /// <summary>
    /// Empty tablespace names are the default and are stored as empty strings, not null.
    /// </summary>
    private string _DefaultTablespace = "";
    private string _TemporaryTablespace = "";
    private string _IndexTablespace = "";
    /// <summary>
    /// The command templates contain brace-wrapped tokens such as {LogFile} and {DataFile}, and
    /// their lines are separated by \n.
    /// </summary>
    private string _CommandLineDumpImport = "IMP {SysLogin} FROMUSER={FromUser} TOUSER={ToUser} LOG={LogFile} FILE={DataFile}\nPAUSE";
    private string _CommandLineDumpExport = "SET NLS_NUMERIC_CHARACTERS=.,\nEXP {SysLogin} OWNER={Owner} LOG={LogFile} FILE={DataFile} GRANTS=N COMPRESS=N DIRECT=N\nPAUSE";

    private string _DefaultPassword = "avs";

    /// <summary>
    /// Returns a new instance each call. When the file is absent no exception is thrown, and the
    /// caller gets defaults.
    /// </summary>
    public static Options Load(string filename)
    {
      Options options;
      // The existence check is the only guard here: a file that exists but holds malformed XML
      // makes Deserialize throw, and that exception reaches the caller.
      if (File.Exists(filename))
      {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof (Options));
        FileStream fileStream = new FileStream(filename, FileMode.Open);
        options = (Options) xmlSerializer.Deserialize(fileStream);
        fileStream.Close();
      }
      else
      {
        options = new Options();
      }
      
      return options;
    }

    /// <summary>
    /// StreamWriter creates the file or overwrites an existing one, so each save replaces the whole
    /// previous content. Every public property is written, including the string ones.
    /// </summary>
    public static void Save(string filename, Options value)
    {
      var xmlSerializer = new XmlSerializer(typeof(Options));
      var streamWriter = new StreamWriter(filename);
      xmlSerializer.Serialize(streamWriter, value);
      streamWriter.Close();
    }
    
  }
}
