/*
 * Prepares and runs a SQL*Loader bulk load of one table's rows into Oracle. A batch script, a
 * control file and a data file share a base name built from the table name and an optional
 * sequence number, and live in one directory (the temp directory by default). The load log, bad
 * and discard files use the same base name. Callers call Create (or Open), write rows with
 * WriteToDataFile, Close, then run ExecuteSqlLoader, which reports commit counts read from the
 * loader's output; Delete removes all six files. ControlFileText and DataFileText must list
 * columns in the same order: the primary key unless it is a BFile, then geometry columns, then the
 * remaining non-BFile columns. Only one loader process runs per instance at a time; it is held in
 * a field that KillSqlLoader can take from another thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Oracle.Spatial;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Data.DAL.Oracle
  {
  public class SQLLoaderFiles : IDisposable
    {
    /// <summary>
    /// Ends every field of a data line, and each element inside a varray field; the control file
    /// declares it as the field terminator.
    /// </summary>
    private const char FieldTerminator = '|';
    /// <summary>
    /// Encloses string values; AppendAttribute doubles any quote inside the value.
    /// </summary>
    private const char StringDelimeter = '"';
    /// <summary>
    /// Closes a varray field (SDO_ELEM_INFO, SDO_ORDINATES); the control file names it as the
    /// varray terminator.
    /// </summary>
    private const string ArrayTerminator = "|/";

    private const string ControlFileExtension = "ctl";
    private const string DataFileExtension = "dat";
    private const string LogFileExtension = "log";
    private const string BadFileExtension = "bad";
    private const string DiscardFileExtension = "dsc";
    private const string BatchFileExtension = "bat";

    /// <summary>
    /// Used for any writer opened without an explicit encoding, which includes the data file;
    /// big-endian UTF-16 matches the CHARACTERSET UTF16 line of the control file.
    /// </summary>
    private static readonly Encoding Encoding = Encoding.BigEndianUnicode;

    private readonly DirectoryInfo directory;
    private readonly Table table;
    /// <summary>
    /// When set, it is appended to the base name so several file sets for the same table can share
    /// one directory.
    /// </summary>
    private readonly int? sequenceNumber;

    /// <summary>
    /// Non-null only between Create/Open and Close/Delete/Dispose; the write methods throw
    /// InvalidOperationException outside that window.
    /// </summary>
    private TextWriter dataWriter;
    /// <summary>
    /// The running loader process, set and cleared only through Interlocked calls in
    /// ExecuteSqlLoader and KillSqlLoader.
    /// </summary>
    private Process sqlLoaderProcess;
    private FileInfo controlFile;
    private FileInfo dataFile;
    private FileInfo logFile;
    private FileInfo badFile;
    private FileInfo discardFile;
    private FileInfo batchFile;

    /// <summary>
    /// Cached after first use, so a random name chosen for a non-ASCII table stays the same for all
    /// six files.
    /// </summary>
    private string baseName;

    /// <summary>
    /// Constructors without a directory use the system temp path, and those without a sequence
    /// number pass null.
    /// </summary>
    [DelegationMethod]
    public SQLLoaderFiles (Table table)
      : this (new DirectoryInfo (Path.GetTempPath()), table, null)
      {
      }

    [DelegationMethod]
    public SQLLoaderFiles (Table table, int? sequenceNumber)
      : this (new DirectoryInfo (Path.GetTempPath()), table, sequenceNumber)
      {
      }

    [DelegationMethod]
    public SQLLoaderFiles (DirectoryInfo directory, Table table)
      : this (directory, table, null)
      {
      }

    /// <summary>
    /// Touches nothing on disk; file paths are computed lazily by the file properties.
    /// </summary>
    public SQLLoaderFiles (DirectoryInfo directory, Table table, int? sequenceNumber)
      {
      if (directory == null)
        throw new ArgumentNullException ("directory");

      if (table == null)
        throw new ArgumentNullException ("table");

      this.directory = directory;
      this.table = table;
      this.sequenceNumber = sequenceNumber;
      }

    public DirectoryInfo Directory
      {
      get { return directory; }
      }

    public Table Table
      {
      get { return table; }
      }

    public int? SequenceNumber
      {
      get { return sequenceNumber; }
      }

    /// <summary>
    /// Lazily builds and caches "&lt;base&gt;.ctl" inside Directory; for table ROADS with sequence
    /// number 3 this gives ROADS_3.ctl. The other five file properties follow the same pattern.
    /// </summary>
    public FileInfo ControlFile
      {
      get
        {
        if (controlFile == null)
          {
          var fileName = BaseName();
          fileName.Append ('.');
          fileName.Append (ControlFileExtension);
          controlFile = new FileInfo (Path.Combine (Directory.FullName, fileName.ToString()));
          }

        return controlFile;
        }
      }

    public FileInfo DataFile
      {
      get
        {
        if (dataFile == null)
          {
          var fileName = BaseName();
          fileName.Append ('.');
          fileName.Append (DataFileExtension);
          dataFile = new FileInfo (Path.Combine (Directory.FullName, fileName.ToString()));
          }

        return dataFile;
        }
      }

    public FileInfo LogFile
      {
      get
        {
        if (logFile == null)
          {
          var fileName = BaseName();
          fileName.Append ('.');
          fileName.Append (LogFileExtension);
          logFile = new FileInfo (Path.Combine (Directory.FullName, fileName.ToString()));
          }

        return logFile;
        }
      }

    public FileInfo BadFile
      {
      get
        {
        if (badFile == null)
          {
          var fileName = BaseName();
          fileName.Append ('.');
          fileName.Append (BadFileExtension);
          badFile = new FileInfo (Path.Combine (Directory.FullName, fileName.ToString()));
          }

        return badFile;
        }
      }

    public FileInfo DiscardFile
      {
      get
        {
        if (discardFile == null)
          {
          var fileName = BaseName();
          fileName.Append ('.');
          fileName.Append (DiscardFileExtension);
          discardFile = new FileInfo (Path.Combine (Directory.FullName, fileName.ToString()));
          }

        return discardFile;
        }
      }

    public FileInfo BatchFile
      {
      get
        {
        if (batchFile == null)
          {
          var fileName = BaseName();
          fileName.Append ('.');
          fileName.Append (BatchFileExtension);
          batchFile = new FileInfo (Path.Combine (Directory.FullName, fileName.ToString()));
          }

        return batchFile;
        }
      }

    [BlameCallerForException (typeof (IOException))]
    [DelegationMethod]
    public void Create()
      {
      if (dataWriter != null)
        throw new InvalidOperationException();

      // The batch script uses the ANSI code page (Encoding.Default) and the control file uses
      // UTF-8 without a byte order mark. Only the data file gets UTF-16.
      OverwriteFile (BatchFile, BatchFileText().ToString(), Encoding.Default);
      OverwriteFile (ControlFile, ControlFileText().ToString(), new UTF8Encoding (false));

      // append is false, so any earlier data file is truncated.
      dataWriter = OpenFile (DataFile, false, null);

      // Removes output from an earlier run so it cannot be mistaken for the result of this one.
      DeleteFile (LogFile);
      DeleteFile (BadFile);
      DeleteFile (DiscardFile);
      }

    [BlameCallerForException (typeof (IOException))]
    public void Open()
      {
      if (dataWriter != null)
        throw new InvalidOperationException();

      dataWriter = OpenFile (DataFile, false, null);
      }

    [DelegationMethod]
    public void WriteToDataFile (IEnumerable<Row> rows)
      {
      if (rows == null)
        throw new ArgumentNullException ("rows");

      if (dataWriter == null)
        throw new InvalidOperationException();

      foreach (var row in rows)
        WriteToDataFile (row);
      }

    [DelegationMethod]
    public void WriteToDataFile (IEnumerable<IDictionary<string, object>> rows)
      {
      if (rows == null)
        throw new ArgumentNullException ("rows");

      if (dataWriter == null)
        throw new InvalidOperationException();

      foreach (var values in rows)
        WriteToDataFile (values);
      }

    [BlameCallerForException (typeof (IOException))]
    public void WriteToDataFile (Row row)
      {
      if (dataWriter == null)
        throw new InvalidOperationException();

      // One data line per row, laid out by DataFileText.
      dataWriter.WriteLine (DataFileText (row));
      }

    [DelegationMethod]
    public void WriteToDataFile (IDictionary<string, object> row)
      {
      if (dataWriter == null)
        throw new InvalidOperationException();

      object primaryKey;

      if (!row.TryGetValue (table.Attributes.PrimaryKey.Name, out primaryKey))
        primaryKey = null;

      var r = new Row (table, primaryKey);

      foreach (var pair in row)
        {
        var attribute = r.Attributes[pair.Key];

        if (attribute == null)
          throw new ArgumentException (string.Format (Properties.Resources.UnexpectedAttributenameInRow, pair.Key), "row");

        attribute.Value = pair.Value;

        // Without GeometryRead, DataFileText writes every geometry of the row as null.
        if (attribute.Type == DataType.Geometry)
          r.GeometryRead = true;
        }

      WriteToDataFile (r);
      }

    [BlameCallerForException (typeof (IOException))]
    public void Close()
      {
      if (dataWriter == null)
        throw new InvalidOperationException();

      dataWriter.Close();
      dataWriter.Dispose();
      dataWriter = null;
      }

    [DelegationMethod]
    public void ExecuteSqlLoader()
      {
      ExecuteSqlLoader (null);
      }

    /// <summary>
    /// Runs the batch file in the directory, reading stdout line by line until the stream ends. For
    /// a line starting with "commit" in any case, it parses the last space-separated token and
    /// passes it to rowsInserted. For example, "Commit point reached - logical record count 10000"
    /// yields 10000; a non-numeric last token is ignored.
    /// </summary>
    public void ExecuteSqlLoader (GenericDelegate<int> rowsInserted)
      {
      // Set when an exception is already propagating, so that a failure during cleanup in finally
      // does not replace it.
      var setExited = false;
      Process process = null;

      try
        {
        process = new Process();
        // Claims the process slot atomically; if another run still holds it, the new process is
        // disposed and InvalidOperationException is thrown.
        Process oldProcess = Interlocked.CompareExchange (ref sqlLoaderProcess, process, null);

        if (oldProcess != null)
          {
          process.Dispose();
          throw new InvalidOperationException();
          }

        process.EnableRaisingEvents = false;
        // Shell execution must be off for the standard streams to be redirected.
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.WorkingDirectory = directory.FullName;
        process.StartInfo.FileName = BatchFile.FullName;
        process.StartInfo.Arguments = string.Empty;
        process.StartInfo.RedirectStandardInput = true;
        process.StartInfo.RedirectStandardError = true;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.CreateNoWindow = true;

        process.Start();

        for (;;)
          {
          // ReadLine returns null once the process closes its output, which ends the loop.
          string line = process.StandardOutput.ReadLine();

          if (line == null)
            break;

          if (rowsInserted != null)
            {
            if (line.ToLower().StartsWith ("commit", StringComparison.Ordinal))
              {
              var countStr = line.Substring (line.LastIndexOf (' ') + 1);
              int count;

              if (int.TryParse (countStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
                rowsInserted.Invoke (count);
              }
            }
          }

        // Waits at most 10 seconds after output ends; finally kills the process if it is still
        // running.
        process.WaitForExit (10 * 1000);
        }
      catch (System.Exception)
        {
        setExited = true;
        throw;
        }
      finally
        {
        try
          {
          // Frees the slot only if it still holds this process. If KillSqlLoader took it, or the
          // slot belonged to another run, process becomes null here, so it is neither killed nor
          // disposed a second time.
          process = Interlocked.CompareExchange (ref sqlLoaderProcess, null, process) == process ? process : null;

          if (process != null)
            {
            try
              {
              if (!process.HasExited)
                process.Kill();
              }
            finally
              {
              process.Dispose();
              }
            }
          }
        catch (System.Exception)
          {
          // Cleanup errors are swallowed only when the original exception is already on its way
          // out.
          if (!setExited)
            throw;
          }
        }
      }

    /// <summary>
    /// Takes the process out of the slot atomically, so ExecuteSqlLoader's finally block will not
    /// dispose it again. It kills the process if it is still running and does nothing when no load
    /// is active.
    /// </summary>
    public void KillSqlLoader()
      {
      Process process = Interlocked.Exchange (ref sqlLoaderProcess, null);

      if (process != null)
        {
        if (!process.HasExited)
          process.Kill();

        process.Dispose();
        }
      }

    [BlameCallerForException (typeof (IOException))]
    public void Delete()
      {
      if (dataWriter != null)
        {
        dataWriter.Dispose();
        dataWriter = null;
        }

      DeleteFile (BatchFile);
      DeleteFile (ControlFile);
      DeleteFile (DataFile);
      DeleteFile (LogFile);
      DeleteFile (BadFile);
      DeleteFile (DiscardFile);
      }

    /// <summary>
    /// Returns a new StringBuilder holding the base name, so callers can append an extension
    /// without touching the cache. An ASCII round trip replaces non-ASCII characters with '?', so a
    /// mismatch detects them and the name becomes "NonAscii_" plus a random file name. A sequence
    /// number is added after an underscore, for example ROADS and 3 give ROADS_3.
    /// </summary>
    private StringBuilder BaseName()
      {
      var sb = new StringBuilder();
      if (baseName == null)
        {
        var name = table.Name;
        var asciiEncoding = new ASCIIEncoding();
        var byteArray = asciiEncoding.GetBytes (name);
        var asciiName = asciiEncoding.GetString (byteArray);
        if (!name.Equals (asciiName))
          name = string.Format ("NonAscii_{0}", Path.GetRandomFileName());

        sb.Append (name);

        if (sequenceNumber.HasValue)
          {
          sb.Append ('_');
          sb.Append (sequenceNumber.Value.ToString (CultureInfo.InvariantCulture));
          }

        baseName = sb.ToString();
        }
      else
        sb.Append (baseName);

      return sb;
      }

    /// <summary>
    /// File names are written without a directory because the loader runs with Directory as its
    /// working directory. Rows are appended to the table, and TRAILING NULLCOLS treats missing
    /// trailing fields as null.
    /// </summary>
    private StringBuilder ControlFileText()
      {
      var sb = new StringBuilder();

      sb.AppendLine ("LOAD DATA");

      sb.AppendLine ("CHARACTERSET UTF16");

      sb.Append ("INFILE ");
      sb.AppendLine (DataFile.Name);

      sb.Append ("BADFILE ");
      sb.AppendLine (BadFile.Name);

      sb.Append ("DISCARDFILE ");
      sb.AppendLine (DiscardFile.Name);

      sb.Append ("APPEND INTO TABLE ");
      sb.AppendLine (table.Name);

      sb.Append ("FIELDS TERMINATED BY '");
      sb.Append (FieldTerminator);
      sb.Append ("' OPTIONALLY ENCLOSED BY '");
      sb.Append (StringDelimeter);
      sb.AppendLine ("'");

      sb.AppendLine ("TRAILING NULLCOLS");

      sb.Append ('(');

      // A BFile primary key is left out here and also in DataFileText.
      if (table.Attributes.PrimaryKey.Type != DataType.BFile)
        {
        sb.Append (table.Attributes.PrimaryKey.Name);
        sb.AppendLine (",");
        }

      // Each geometry column starts with a filler flag field. When the data holds '1' there, the
      // whole column object is null. Otherwise the fields are SDO_GTYPE, SDO_SRID, the point's X
      // and Y, and two varrays, each ended by "|/".
      foreach (var attribute in table.Attributes.GetAttributes (DataType.Geometry))
        {
        sb.Append ("IS_");
        sb.Append (attribute.Name);
        sb.Append ("_NULL FILLER CHAR, "); // important: need to read value although the value is not needed afterwards, FILLER is used to discard the value
        sb.Append (attribute.Name);
        sb.Append (" COLUMN OBJECT NULLIF IS_");
        sb.Append (attribute.Name);
        sb.AppendLine ("_NULL='1'");
        sb.AppendLine (" (SDO_GTYPE INTEGER EXTERNAL,");
        sb.AppendLine ("  SDO_SRID INTEGER EXTERNAL,");
        sb.AppendLine ("  SDO_POINT COLUMN OBJECT (X FLOAT EXTERNAL, Y FLOAT EXTERNAL), ");

        // Both varrays are nulled for point geometries of the table's dimension. For example, with
        // Dimensions 2 and a column named GEOM, the clause is "NULLIF GEOM.SDO_GTYPE='2001'".
        var clause =
          string.Format (
            CultureInfo.InvariantCulture, "NULLIF {0}.SDO_GTYPE='{1}001'", attribute.Name, table.Dimensions);

        sb.Append ("  SDO_ELEM_INFO VARRAY TERMINATED BY '");
        sb.Append (ArrayTerminator);
        sb.Append ("' ");
        sb.Append (clause);
        sb.AppendLine (" (ELEMENTS FLOAT EXTERNAL),");

        sb.Append ("  SDO_ORDINATES VARRAY TERMINATED BY '");
        sb.Append (ArrayTerminator);
        sb.Append ("' ");
        sb.Append (clause);
        sb.AppendLine (" (ORDINATES FLOAT EXTERNAL)),");
        }

      foreach (var attribute in table.Attributes)
        {
        if (attribute.IsPrimaryKey || attribute.Type == DataType.Geometry || attribute.Type == DataType.BFile)
          continue;

        sb.Append (attribute.Name);

        // This mask matches the format AppendAttribute writes for date values.
        if (attribute.Type == DataType.DateTime)
          sb.Append (" DATE 'YYYY-MM-DD HH24:MI:SS'");

        sb.AppendLine (",");
        }

      // replace last comma with a closing parentheses
      for (int i = sb.Length - 1; i >= 0; --i)
        {
        // Scanning backwards finds the comma after the last column entry, because AppendLine puts
        // only the newline after it.
        if (sb[i] == ',')
          {
          sb[i] = ')';
          break;
          }
        }

      return sb;
      }

    /// <summary>
    /// Builds one data line in the column order of ControlFileText, with every field ending in '|'.
    /// For a non-null geometry, the coordinate system and dimension count are found in order of
    /// preference: from the column's own schema attribute, then from another attribute of the table
    /// that has a dimension count, then from the document settings, and finally 2 dimensions with
    /// no coordinate system.
    /// </summary>
    private StringBuilder DataFileText (Row row)
      {
      var sb = new StringBuilder();

      if (table.Attributes.PrimaryKey.Type != DataType.BFile)
        {
        var pkName = table.Attributes.PrimaryKey.Name;
        var attribute = row.Attributes[pkName];
        AppendAttribute (sb, attribute);
        }

      // The schema table is looked up at most once per row, and only when a non-null geometry is
      // present.
      ITable schemaTable = null;

      IAttribute schemaGeometryAttribute = null;

      foreach (var dataTableAttribute in table.Attributes.GetAttributes (DataType.Geometry))
        {
        var attribute = row.Attributes[dataTableAttribute.Name];

        // A geometry not read from the row, or a null one, is written with the null flag.
        if (row.GeometryRead && !attribute.IsDBNull)
          {
          if (schemaTable == null)
            table.Connection.GetSchemaInfo().TryGetTable (table.Name, out schemaTable);

          ICsDescription coordinateSystem;
          int? numberOfDimensions;

          if (schemaTable.TryGetAttribute (attribute.Name, out schemaGeometryAttribute))
            {
            coordinateSystem = schemaGeometryAttribute.CoordinateSystem;
            numberOfDimensions = schemaGeometryAttribute.NumberOfDimensions;
            }
          else
            {
            coordinateSystem = null;
            numberOfDimensions = null;
            }

          // find related attributes in the same table which contain geometries and have either C/S or dimension specified,
          // lookup again schema information such as dimension and C/S as they might have become specified after the first lookup
          // if no specific settings found, find the settings in the document.

          if (!numberOfDimensions.HasValue && schemaGeometryAttribute != null)
            {
            foreach (var s in schemaTable.Attributes)
              {
              if (string.Equals (s.Name, schemaGeometryAttribute.Name, StringComparison.Ordinal))
                continue;

              if (s.NumberOfDimensions.HasValue)
                {
                coordinateSystem = s.CoordinateSystem;
                numberOfDimensions = s.NumberOfDimensions;
                break;
                }
              }
            }

          // look for default settings in the document in case nothing was found in the table
          if (!numberOfDimensions.HasValue)
            {
            OracleDocumentSettings documentSettings = table.Connection.ReadDocumentSettings();

            if (documentSettings.OracleSpatialSettings.NoSpatialSettingsFound)
              {
              // With no spatial settings in the document, 2 dimensions are used and the coordinate
              // system stays as already found (null unless set above).
              numberOfDimensions = 2;
              }
            else
              {
              numberOfDimensions = documentSettings.SpatialSettings.Dimension;
              coordinateSystem = documentSettings.SpatialSettings.CoordinateSystem;
              }
            }

          // we cannot skip the following part. Every feature needs one delimiter for every attribute

          sb.Append (FieldTerminator);

          // A value that is not a Geometry is passed as null to the factory.
          var values =
            (OracleSpatialDatabaseValues) OracleSpatialGeomFactory.Instance.CreateDatabaseValues (
              coordinateSystem, numberOfDimensions.Value, attribute.Value as Geometry);

          AppendGeometry (sb, values);
          }
        else
          {
          sb.Append ('1'); // flag if DBNull

          // With the flag, a null geometry is written as "1||||||/|/": the flag and its
          // terminator, four empty fields, then two empty varrays.
          sb.Append (FieldTerminator);
          AppendGeometry (sb, null);
          }
        }

      // These are the same columns, in the same order, as the control file's second column loop.
      foreach (var tableAttribute in table.Attributes)
        {
        if (tableAttribute.IsPrimaryKey || tableAttribute.Type == DataType.Geometry || tableAttribute.Type == DataType.BFile)
          continue;

        var attribute = row.Attributes[tableAttribute.Name];
        AppendAttribute (sb, attribute);
        }

      return sb;
      }

    private void AppendAttribute (StringBuilder sb, Attribute attr)
      {
      // Each case writes at most the value and then the terminator below. A null value leaves the
      // field empty.
      switch (attr.Type)
        {
        case DataType.DateTime:
        case DataType.Date:
          if (!attr.IsDBNull)
            {
            sb.Append (attr.ValueDateTime.ToString ("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            }

          break;

        case DataType.Number:
          if (!attr.IsDBNull)
            {
            // A NaN double or float is also written as an empty field.
            if (!(attr.Value is double) || !double.IsNaN ((double) attr.Value))
              {
              if (!(attr.Value is float) || !float.IsNaN ((float) attr.Value))
                {
                // The "g" format with the invariant culture always uses '.' as the decimal
                // separator, matching nls_numeric_characters in the batch script.
                sb.AppendFormat (CultureInfo.InvariantCulture, "{0:g}", attr.Value);
                }
              }
            }

          break;

        case DataType.Char:
        case DataType.Clob:
        case DataType.Long:
        case DataType.NChar:
        case DataType.Varchar2:
        case DataType.NVarchar2:
        case DataType.NClob:
          // An empty Guid is written like a null. Other values are enclosed in quotes with inner
          // quotes doubled, so ab"c becomes "ab""c".
          if (!attr.IsDBNull && !Guid.Empty.Equals (attr.Value))
            {
            sb.Append (StringDelimeter);

            string value = attr.ValueString;
            for (int i = 0; i < value.Length; ++i)
              {
              char c = value[i];

              if (c == StringDelimeter) // double quote a quote
                {
                sb.Append (StringDelimeter);
                sb.Append (StringDelimeter);
                }
              else
                sb.Append (c);
              }

            sb.Append (StringDelimeter);
            }

          break;

        case DataType.Blob:
        case DataType.Raw:
          // Bytes are written as lowercase hex, two digits per byte; a null array leaves the field
          // empty.
          byte[] bytes = attr.ValueByteArray;

          if (bytes != null)
            {
            // Lookup table of hex digits indexed by a nibble; byte 0xA7 gives 'a' then '7'.
            const string Blanks = "0123456789abcdef";

            for (int i = 0; i < bytes.Length; ++i)
              {
              byte b = bytes[i];

              int hex = (b >> 4) & 0xF; // left
              sb.Append (Blanks[hex]);

              hex = b & 0xF; // right
              sb.Append (Blanks[hex]);
              }
            }

          break;

        case DataType.Geometry:
          // Geometry fields have their own layout and are written by AppendGeometry.
          throw new ArgumentOutOfRangeException ("attr");

        default:
          // newly added data type?
          throw new NotImplementedException();
        }

      sb.Append (FieldTerminator);
      }

    /// <summary>
    /// Writes gtype, srid and one point field per dimension, each followed by '|'. It then writes
    /// the elemInfo values, each followed by '|', and then "|/", and finally the ordinates
    /// separated by '|' and ended by "|/". A null geometry is written as empty fields and empty
    /// arrays.
    /// </summary>
    private void AppendGeometry (StringBuilder sb, OracleSpatialDatabaseValues values)
      {
      if (values == null || values.IsNullGeometry)
        {
        sb.Append (FieldTerminator); // gtype
        sb.Append (FieldTerminator); // srid
        sb.Append (FieldTerminator); // point
        sb.Append (FieldTerminator); // elemInfo
        sb.Append (ArrayTerminator);
        sb.Append (ArrayTerminator);

        return;
        }

      // geometry type

      sb.Append (values.GType.ToString (CultureInfo.InvariantCulture));
      sb.Append (FieldTerminator);

      // Need to supply SRID explicitly to avoid ORA-13261: [sdref.CCV] Invalid CV_SRID value: <n1> while reading <table name>[GEOMETRY_FROM_ITEM1][<column name>]

      // spatial reference identifier

      if (values.SRID.HasValue)
        sb.Append (values.SRID.Value.ToString (CultureInfo.InvariantCulture)); // srid 

      sb.Append (FieldTerminator);

      // point

      int dim = values.GType / 1000;

      if (values.Point == null)
        {
        for (int j = 0; j < dim; ++j)
          sb.Append (FieldTerminator);
        }
      else
        {
        for (int j = 0; j < dim; ++j)
          {
          // Missing or NaN point coordinates leave their field empty.
          double pointValue = j < values.Point.Length ? values.Point[j] : Double.NaN;

          if (!Double.IsNaN (pointValue))
            sb.Append (pointValue.ToString (CultureInfo.InvariantCulture)); // x

          sb.Append (FieldTerminator);
          }
        }

      // elemInfo

      if (values.ElemInfo == null)
        sb.Append (ArrayTerminator);
      else
        {
        foreach (int elemInfo in values.ElemInfo)
          {
          sb.Append (elemInfo.ToString (CultureInfo.InvariantCulture));
          sb.Append (FieldTerminator);
          }

        sb.Append (ArrayTerminator);
        }

      if (values.Ordinates == null)
        sb.Append (ArrayTerminator);
      else
        {
        foreach (double ordinate in values.Ordinates)
          {
          if (!Double.IsNaN (ordinate))
            sb.Append (ordinate.ToString (CultureInfo.InvariantCulture));

          sb.Append (FieldTerminator);
          }

        // blank out last vertical bar
        sb.Length--;
        sb.Append (ArrayTerminator);
        }
      }

    /// <summary>
    /// Only Oracle connection identifiers are accepted; any other kind throws. The script sets '.'
    /// as decimal and ',' as group separator, which matches the invariant-culture numbers in the
    /// data file. It sets NLS_LANG when the database reports both language and territory, then runs
    /// sqlldr with the full connection string and the relative control and log file names. BINDSIZE
    /// and READSIZE are 10485760 bytes, which is 10 × 1024 × 1024.
    /// </summary>
    private StringBuilder BatchFileText()
      {
      var identifier = table.Connection.Identifier as Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;
      if (identifier == null)
        throw new InvalidOperationException (Properties.Resources.ExceptionTextInvalidConnectionIdentifier);

      var sb = new StringBuilder();

      sb.AppendLine ("set nls_numeric_characters=.,");

      var nlspart = GetNationalLanguageSupportString();
      if (nlspart != null)
        {
        sb.Append ("set NLS_LANG=");
        sb.AppendLine (nlspart);
        }

      sb.Append ("sqlldr USERID=");

      // use the connection string which is updated on connection refreshes
      sb.Append (identifier.FullConnectionString);

      sb.Append (",CONTROL=");
      sb.Append (ControlFile.Name);
      sb.Append (",LOG=");
      sb.Append (LogFile.Name);

      sb.AppendLine (",SKIP_UNUSABLE_INDEXES=TRUE,BINDSIZE=10485760,READSIZE=10485760,ROWS=10000");

      return sb;
      }

    /// <summary>
    /// Runs two scalar queries on the table's connection. A null result becomes an empty string
    /// through Convert.ToString, which makes the method return null. AMERICAN and AMERICA would
    /// give "AMERICAN_AMERICA.UTF8".
    /// </summary>
    private string GetNationalLanguageSupportString()
      {
      string nlsLanguage;
      using (var language = new Command (String.Format ("SELECT VALUE FROM NLS_DATABASE_PARAMETERS WHERE PARAMETER = '{0}'", "NLS_LANGUAGE"), Table.Connection))
        {
        var result = language.ExecuteScalar();
        nlsLanguage = Convert.ToString (result).ToUpperInvariant();
        }

      string nlsTerritory;
      using (var territory = new Command (String.Format ("SELECT VALUE FROM NLS_DATABASE_PARAMETERS WHERE PARAMETER = '{0}'", "NLS_TERRITORY"), Table.Connection))
        {
        var result = territory.ExecuteScalar();
        nlsTerritory = Convert.ToString (result).ToUpperInvariant();
        }

      if (string.IsNullOrEmpty (nlsLanguage) || string.IsNullOrEmpty (nlsTerritory))
        return null;

      return string.Format (CultureInfo.CurrentCulture, "{0}_{1}.UTF8", nlsLanguage, nlsTerritory);
      }

    /// <summary>
    /// Creates or truncates the file, writes the whole content, and closes it.
    /// </summary>
    private static void OverwriteFile ([NotNull] FileInfo file, [NotNull] string content, [CanBeNull] Encoding encoding = null)
      {
      using (var writer = OpenFile (file, append: false, encoding: encoding))
        writer.Write (content);
      }

    [NotNull]
    private static TextWriter OpenFile ([NotNull] FileInfo file, bool append, [CanBeNull] Encoding encoding = null)
      {
      FileStream fileStream = null;
      TextWriter writer = null;

      try
        {
        if (append)
          {
          fileStream = new FileStream (file.FullName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.Read);
          fileStream.Seek (0, SeekOrigin.End);
          }
        else
          fileStream = new FileStream (file.FullName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);

        writer = new StreamWriter (fileStream, encoding ?? Encoding);
        return writer;
        }
      catch (System.Exception)
        {
        if (writer != null)
          writer.Dispose();
        else if (fileStream != null)
          fileStream.Dispose();

        throw;
        }
      }

    private void DeleteFile (FileInfo file)
      {
      // FileInfo caches its state, and these instances are cached in fields and reused, so Exists
      // must be refreshed first.
      file.Refresh();

      if (file.Exists)
        file.Delete();
      }

    #region IDisposable implementation


    /// <summary>
    /// Releases only the data writer; files stay on disk and a running loader is not killed.
    /// </summary>
    public void Dispose()
      {
      Dispose (true);
      }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources 
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> if to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources
    /// </param>
    protected virtual void Dispose (bool disposing)
      {
      var d = dataWriter;
      if (d != null)
        {
        // The field is cleared before disposing, so a repeated Dispose does nothing.
        dataWriter = null;
        d.Dispose();
        }
      }

    #endregion
    }
  }
