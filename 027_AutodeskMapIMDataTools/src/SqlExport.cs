/*
 * Exports the rows of an SQL query read over a Map IM provider connection into a file in one of
 * five formats: a PostgreSQL script, an Oracle insert script, an Oracle SQL*Loader control file
 * with inline data, separator-delimited text, or an Excel workbook. Callers set the connection,
 * source table, target table and query through a constructor or the properties, may suppress
 * columns, pick SqlFlavour, then call Save or Append, which fill in missing parameters and
 * dispatch on the flavour. Each writer opens a RecordReader on the query, derives its column list
 * from the result, then walks the rows, counting ExportedLines and raising UpdateStatus. Each
 * writer resets Cancel to false on entry, so setting Cancel only stops an export already running,
 * for example from an UpdateStatus handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Text;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools.Excel;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Oracle.Spatial;

namespace Autodesk.Map.IM.Data.Tools
{
    /// <summary>
    /// Holds the export settings and the five format writers; one instance can run several exports
    /// in a row, and state such as suppressed columns and PostUpdates carries over between them.
    /// </summary>
    public class SqlExport
    {
        /// <summary>
        /// Used both to read the source rows and to build the RecordWriter objects that format
        /// insert statements.
        /// </summary>
        private Provider.Connection mSourceConnection;
        private string mTargetTablename;
        private string mSourceTablename;
        private string mSql;
        /// <summary>
        /// Entries are trimmed and upper-cased by SuppressColumn and compared with upper-cased
        /// result column names. The loader export also adds geometry columns here when
        /// SupportsGeometry is false, and they stay in the list for later exports on this instance.
        /// </summary>
        private ArrayList mSuppressedColumns = new ArrayList();
        /// <summary>
        /// When false, geometry columns are left out of the text, SQL and Excel exports and are
        /// turned into FILLER fields by the loader export.
        /// </summary>
        private bool mSupportsGeometry = true;
        /// <summary>
        /// Raised once per exported row with null event args; handlers can read ExportedLines or
        /// set Cancel.
        /// </summary>
        public event EventHandler UpdateStatus;
        /// <summary>
        /// Reset to zero at the start of each export.
        /// </summary>
        private long mExportedLines;
        private bool mCancel = false;
        /// <summary>
        /// Save and Append use the Oracle insert script format unless this is changed.
        /// </summary>
        private SqlExportFlavour mSqlFlavor = SqlExportFlavour.OracleSql;
        /// <summary>
        /// Holds update statements that turn escaped loader data back into its original characters;
        /// only Legalize adds to it.
        /// </summary>
        private ArrayList mPostUpdates = new ArrayList();
        /// <summary>
        /// Used only by the ASCII export to join field values.
        /// </summary>
        private string mSeparator = "\t";

        public SqlExport()
        {
        }

        /// <summary>
        /// Takes the query as given; the table names are used for the output statements and, by the
        /// loader export, for the geometry lookups.
        /// </summary>
        public SqlExport(Provider.Connection sourceConnection, string sourceTablename, string targetTablename, string sourceSql)
        {
            mSourceConnection = sourceConnection;
            mSourceTablename = sourceTablename;
            mTargetTablename = targetTablename;
            mSql = sourceSql;
        }

        /// <summary>
        /// Uses the source table as the target as well and exports all of its columns with a plain
        /// select.
        /// </summary>
        public SqlExport(Provider.Connection sourceConnection, string sourceTablename)
        {
            mSourceConnection = sourceConnection;
            mSourceTablename = sourceTablename;
            mTargetTablename = sourceTablename;
            mSql = "select * from " + sourceTablename;
        }

        /// <summary>
        /// Returns the live list, so callers read the statements collected by the last loader
        /// export directly from it.
        /// </summary>
        public ArrayList PostUpdates
        {
            get
            {
                return mPostUpdates;
            }
        }

        public string Separator
        {
            get
            {
                return mSeparator;
            }
            set
            {
                mSeparator = value;
            }
        }

        /// <summary>
        /// Checked once per row, and once per column while the loader export writes its control
        /// header.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return mCancel;
            }
            set
            {
                mCancel = value;
            }
        }

        /// <summary>
        /// Number of rows handled so far by the current or last export.
        /// </summary>
        public long ExportedLines
        {
            get
            {
                return mExportedLines;
            }
        }

        public Provider.Connection Connection
        {
            get
            {
                return mSourceConnection;
            }
            set
            {
                mSourceConnection = value;
            }
        }

        public string SourceTableName
        {
            get
            {
                return mSourceTablename;
            }
            set
            {
                mSourceTablename = value;
            }
        }

        public string SourceSql
        {
            get
            {
                return mSql;
            }
            set
            {
                mSql = value;
            }
        }

        public string TargetTableName
        {
            get
            {
                return mTargetTablename;
            }
            set
            {
                mTargetTablename = value;
            }
        }

        public SqlExportFlavour SqlFlavour
        {
            get
            {
                return mSqlFlavor;
            }
            set
            {
                mSqlFlavor = value;
            }
        }

        /// <summary>
        /// The name is trimmed and upper-cased before it is stored, so " fid " suppresses the
        /// column FID; a null name throws NullReferenceException.
        /// </summary>
        public void SuppressColumn(string columnName)
        {
            mSuppressedColumns.Add(columnName.Trim().ToUpper());
        }

        public bool SupportsGeometry
        {
            get
            {
                return mSupportsGeometry;
            }
            set
            {
                mSupportsGeometry = value;
            }
        }

        /// <summary>
        /// Fills in defaults so a caller can set just the source table: an empty target name
        /// becomes the source name, and an empty query becomes a select of all source columns. With
        /// SourceTableName "PIPES" and both others empty, the target becomes "PIPES" and the query
        /// "select * from PIPES".
        /// </summary>
        private void CheckParameter()
        {
            if (string.IsNullOrEmpty(TargetTableName))
                TargetTableName = SourceTableName;
            if (string.IsNullOrEmpty(SourceSql))
                SourceSql = "select * from " + SourceTableName;
        }

        /// <summary>
        /// Creates or overwrites the file in the selected format; a flavour value not handled in
        /// the switch writes nothing.
        /// </summary>
        public void Save(string filename)
        {
            CheckParameter();

            switch (SqlFlavour)
            {
                case SqlExportFlavour.OracleSqlLoader:
                    {
                        SaveOracleSqlLoader(filename);
                        break;
                    }
                case SqlExportFlavour.PostGreSql:
                    {
                        SavePostGreSql(filename, false);
                        break;
                    }
                case SqlExportFlavour.OracleSql:
                    {
                        SaveOracleSql(filename);
                        break;
                    }
                case SqlExportFlavour.AsciiFile:
                    {
                        SaveAscii(filename, false);
                        break;
                    }
                case SqlExportFlavour.Excel:
                    {
                        SaveExcel(filename);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only the PostgreSQL and ASCII writers open the file in append mode; the Oracle SQL,
        /// loader and Excel writers receive the same call as in Save.
        /// </summary>
        public void Append(string filename)
        {
            CheckParameter();

            switch (SqlFlavour)
            {
                case SqlExportFlavour.OracleSqlLoader:
                    {
                        SaveOracleSqlLoader(filename);
                        break;
                    }
                case SqlExportFlavour.PostGreSql:
                    {
                        SavePostGreSql(filename, true);
                        break;
                    }
                case SqlExportFlavour.OracleSql:
                    {
                        SaveOracleSql(filename);
                        break;
                    }
                case SqlExportFlavour.AsciiFile:
                    {
                        SaveAscii(filename, true);
                        break;
                    }
                case SqlExportFlavour.Excel:
                    {
                        SaveExcel(filename);
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes a CREATE TABLE statement derived from the result schema, an optional ALTER TABLE
        /// adding a geometry column, then one INSERT per row built by RecordWriter; geometry values
        /// are written as GeometryFromText calls with hand-built WKT.
        /// </summary>
        private void SavePostGreSql(string filename, bool append)
        {
            // The append flag decides whether an existing file is extended or replaced.
            StreamWriter myFile = new StreamWriter(filename, append, System.Text.Encoding.UTF8);

            using (RecordReader reader = new RecordReader(mSourceConnection))
            {
                // Leading blank line keeps the new script apart from earlier content when
                // appending.
                myFile.WriteLine("");

                string columnName;
                List<string> mFields = new List<string>();
                string errorRows = "";
                string geomColumn = "";
                string sridValue = "-1";

                mExportedLines = 0L;
                Cancel = false;

                reader.Open(mSql);
                mFields.Clear();

                // The schema table has one row per result column and supplies the ColumnSize,
                // NumericPrecision and NumericScale used for the column types.
                foreach (DataRow dataRow in reader.DataReader.GetSchemaTable().Rows)
                {
                    columnName = Convert.ToString(dataRow["ColumnName"]);
                    columnName = columnName.ToUpper();
                    // The type is looked up before the suppression check, so it runs for every
                    // column.
                    DataType dataType = reader.DataType(columnName);
                    if (!mSuppressedColumns.Contains(columnName))
                    {
                        mFields.Add(columnName);
                        switch (dataType)
                        {
                            case DataType.Blob:
                            case DataType.Varchar2:
                            case DataType.Integer64:
                            case DataType.Number:
                                {
                                    // Text, blob and integer types all become VarChar sized from
                                    // ColumnSize; a column NAME of size 40 adds ",NAME
                                    // VarChar(40)", with the leading comma stripped later.
                                    errorRows = errorRows + "," + columnName + " VarChar(" + dataRow["ColumnSize"] + ")";
                                    break;
                                }

                            case DataType.Boolean:
                                {
                                    errorRows = errorRows + "," + columnName + " VarChar(1)";
                                    break;
                                }

                            case DataType.Date:
                                {
                                    errorRows = errorRows + "," + columnName + " Date";
                                    break;
                                }

                            // Geometry gets no entry in the column list; it is added by a separate
                            // ALTER TABLE statement, and with several geometry columns only the
                            // last one's statement is kept because the string is overwritten.
                            case DataType.Geometry:
                                {
                                    if (SupportsGeometry)
                                    {
                                        geomColumn = "ALTER TABLE " + mTargetTablename.ToLower() + " ADD COLUMN " + columnName.ToLower() + " geometry;";
                                    }

                                    break;
                                }

                            case DataType.Long:
                            case DataType.Float:
                                {
                                    // Long and Float map to Numeric with the schema precision and
                                    // scale, for example ",LEN Numeric(10,2)".
                                    errorRows = errorRows + "," + columnName + " Numeric(" + dataRow["NumericPrecision"] + "," + dataRow["NumericScale"] + ")";
                                    break;
                                }

                            default:
                                {
                                    errorRows = errorRows + "," + columnName + " VarChar(1)";
                                    break;
                                }
                        }
                    }
                }

                // Strings.Mid from position 2 drops the leading comma: ",A VarChar(10),B Date"
                // becomes "A VarChar(10),B Date". With no columns the result is "Create Table t
                // ();".
                errorRows = Strings.Mid(errorRows, 2);
                errorRows = "Create Table " + mTargetTablename.ToLower() + " (" + errorRows + ");";

                // The lower-cased target name matches the lower-cased name used in the CREATE
                // TABLE statement. Only Clear, Write, WriteCustom and GetInsertSql are called on
                // this writer, and the insert text goes to the file.
                RecordWriter myWriter = new RecordWriter(mSourceConnection, mTargetTablename.ToLower());

                myFile.WriteLine(errorRows);
                if (!string.IsNullOrEmpty(geomColumn))
                {
                    myFile.WriteLine(geomColumn);
                }

                myFile.WriteLine("");

                // Each row yields exactly one INSERT line unless the loop is cancelled.
                while (reader.Read())
                {
                    // Cancel is checked before the row is counted, so a cancelled row is not
                    // included in ExportedLines.
                    if (mCancel)
                    {
                        break;
                    }

                    mExportedLines = mExportedLines + 1;
                    if (UpdateStatus != null)
                    {
                        UpdateStatus(this, null);
                    }

                    // Clearing removes the previous row's values before the new ones are written.
                    myWriter.Clear();
                    foreach (string columnName_loopVariable in mFields)
                    {
                        columnName = columnName_loopVariable;
                        int ordinal = reader.GetIndex(columnName);

                        // Null values get no Write call for the column.
                        if (!reader.IsDBNull(ordinal))
                        {
                            DataType dataType = reader.DataType(ordinal);
                            switch (dataType)
                            {
                                case DataType.Blob:
                                case DataType.Integer64:
                                case DataType.Number:
                                case DataType.Varchar2:
                                    {
                                        myWriter.Write(columnName, reader.StrValue(ordinal));
                                        break;
                                    }

                                case DataType.Boolean:
                                    {
                                        // Boolean columns are declared as VarChar(1) but always
                                        // receive an empty string.
                                        myWriter.Write(columnName, "");
                                        break;
                                    }

                                case DataType.Date:
                                    {
                                        myWriter.Write(columnName, reader.DateValue(ordinal));
                                        break;
                                    }

                                case DataType.Geometry:
                                    {
                                        if (SupportsGeometry)
                                        {
                                            string strGeometry = "null";

                                            // Geometry is only written when FID is among the
                                            // exported columns; otherwise the break leaves the
                                            // switch and the column gets no value.
                                            if (!mFields.Contains("FID"))
                                                break;

                                            long FID = reader.LngValue("Fid");
                                            if (!reader.IsDBNull(columnName))
                                            {
                                                Geometry geom = reader.GeometryValue(columnName);

                                                // The Oracle spatial SQL text computed first is
                                                // replaced in each handled branch; a geometry of a
                                                // type not matched below gets no WriteCustom call.
                                                if (!(geom == null))
                                                {
                                                    strGeometry = ((Data.DAL.Oracle.Spatial.OracleSpatialDatabaseValues)Data.DAL.Oracle.Spatial.OracleSpatialGeomFactory.Instance.CreateDatabaseValues(null, 2, geom)).ConvertToSqlString();
                                                    if (geom is Point)
                                                    {
                                                        Point geomPoint = (Point)geom;
                                                        // Replacing commas with dots keeps WKT valid under
                                                        // cultures with a decimal comma: X 1,5 and Y 2
                                                        // produce "GeometryFromText('POINT(1.5 2)',-1)",
                                                        // where -1 is the value of sridValue.
                                                        strGeometry = "GeometryFromText('POINT(" + geomPoint.X.ToString().Replace(",", ".") + " " + geomPoint.Y.ToString().Replace(",", ".") + ")'," + sridValue + ")";
                                                        // WriteCustom is used so the function call text is
                                                        // placed into the statement rather than a quoted
                                                        // string value.
                                                        myWriter.WriteCustom(columnName, strGeometry);
                                                    }
                                                    else if (geom is MultiLineString)
                                                    {
                                                        // The points of all parts are joined into a single
                                                        // ordinate list: parts (0 0,1 1) and (2 2,3 3)
                                                        // produce "MULTILINESTRING((0 0,1 1,2 2,3 3))".
                                                        StringBuilder ordinates = new StringBuilder();
                                                        MultiLineString geomLine = (MultiLineString)geom;
                                                        foreach (LineString part in geomLine)
                                                        {
                                                            foreach (Point LinePoint in part)
                                                            {
                                                                ordinates.Append(",");
                                                                ordinates.Append(LinePoint.X.ToString().Replace(",", "."));
                                                                ordinates.Append(" ");
                                                                ordinates.Append(LinePoint.Y.ToString().Replace(",", "."));
                                                            }
                                                        }

                                                        strGeometry = "GeometryFromText('MULTILINESTRING((" + Strings.Mid(ordinates.ToString(), 2) + "))'," + sridValue + ")";
                                                        myWriter.WriteCustom(columnName, strGeometry);
                                                    }
                                                    else if (geom is Polygon)
                                                    {
                                                        Polygon geomPoly = (Polygon)geom;
                                                        StringBuilder ordinates = new StringBuilder();
                                                        // The polygon's points are enumerated directly and
                                                        // emitted in the same single-part MULTILINESTRING
                                                        // form as the other line types.
                                                        foreach (Point LinePoint in geomPoly)
                                                        {
                                                            ordinates.Append(",");
                                                            ordinates.Append(LinePoint.X.ToString().Replace(",", "."));
                                                            ordinates.Append(" ");
                                                            ordinates.Append(LinePoint.Y.ToString().Replace(",", "."));
                                                        }

                                                        strGeometry = "GeometryFromText('MULTILINESTRING((" + Strings.Mid(ordinates.ToString(), 2) + "))'," + sridValue + ")";
                                                        myWriter.WriteCustom(columnName, strGeometry);
                                                    }
                                                    else if (geom is LineString)
                                                    {
                                                        // Tested after MultiLineString and Polygon, so
                                                        // geometries matching those take the earlier
                                                        // branches; a plain line becomes a one-part
                                                        // MULTILINESTRING.
                                                        LineString geomLine = (LineString)geom;
                                                        StringBuilder ordinates = new StringBuilder();
                                                        foreach (Point LinePoint in geomLine)
                                                        {
                                                            ordinates.Append(",");
                                                            ordinates.Append(LinePoint.X.ToString().Replace(",", "."));
                                                            ordinates.Append(" ");
                                                            ordinates.Append(LinePoint.Y.ToString().Replace(",", "."));
                                                        }

                                                        strGeometry = "GeometryFromText('MULTILINESTRING((" + Strings.Mid(ordinates.ToString(), 2) + "))'," + sridValue + ")";
                                                        myWriter.WriteCustom(columnName, strGeometry);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }

                                case DataType.Float:
                                case DataType.Long:
                                    {
                                        // Float and Long values are passed as doubles to the
                                        // writer.
                                        myWriter.Write(columnName, reader.DblValue(ordinal));
                                        break;
                                    }

                                default:
                                    {
                                        // Types not named above are written as empty strings.
                                        myWriter.Write(columnName, "");
                                        break;
                                    }
                            }
                        }
                    }

                    // Each INSERT is ended with a semicolon so the file runs as a script.
                    myFile.WriteLine(myWriter.GetInsertSql + ";");
                }
            }

            myFile.Close();
        }

        /// <summary>
        /// Always creates or overwrites the file and writes one INSERT per row; geometry columns
        /// are handed to RecordWriter together with the source connection's default coordinate
        /// system id.
        /// </summary>
        private void SaveOracleSql(string filename)
        {
            StreamWriter myFile = new StreamWriter(filename, false, Encoding.UTF8);

            using (RecordReader reader = new RecordReader(mSourceConnection))
            {
                string columnName;
                List<string> mFields = new List<string>();
                // Stays 0 unless the connection is a TBConnection with a default coordinate
                // system.
                long defaultSrid = 0L;

                mExportedLines = 0L;
                Cancel = false;

                reader.Open(mSql);

                // The loop bound is inclusive, covering ordinals 0 to FieldCount - 1.
                for (int iField = 0, loopTo = reader.FieldCount - 1; iField <= loopTo; iField++)
                {
                    columnName = reader.GetName(iField);
                    columnName = columnName.ToUpper();
                    if (!mSuppressedColumns.Contains(columnName))
                    {
                        DataType fieldType = reader.DataType(iField);
                        // Geometry columns are kept only when SupportsGeometry is true; all other
                        // unsuppressed columns are always kept.
                        if (fieldType == DataType.Geometry)
                        {
                            if (SupportsGeometry)
                            {
                                mFields.Add(columnName);
                                // The srid is recomputed for each geometry column, but it only
                                // depends on the connection, so every geometry column gets the
                                // same value.
                                defaultSrid = 0L;

                                if (mSourceConnection is TBConnection)
                                {
                                    TBConnection sourceTBConnection = (TBConnection)mSourceConnection;
                                    if (sourceTBConnection.DefaultCoordinateSystem != null)
                                        defaultSrid = sourceTBConnection.DefaultCoordinateSystem.Id;
                                }
                            }
                        }
                        else
                        {
                            mFields.Add(columnName);
                        }
                    }
                }

                // Unlike the PostgreSQL path, the target name is used exactly as given, without
                // lower-casing.
                RecordWriter myWriter = new RecordWriter(mSourceConnection, mTargetTablename);

                while (reader.Read())
                {
                    if (mCancel)
                        break;
                    mExportedLines = mExportedLines + 1L;
                    if (UpdateStatus != null)
                    {
                        UpdateStatus(this, null);
                    }

                    myWriter.Clear();
                    foreach (string columnName_loopVariable in mFields)
                    {
                        columnName = columnName_loopVariable;
                        // Null values get no Write call, and for the types handled in the first
                        // case no value is written even when present.
                        if (!reader.IsDBNull(columnName))
                        {
                            switch (reader.DataType(columnName))
                            {
                                // Raw, Boolean, Clob, Raster and Xml values are not exported.
                                case DataType.Raw:
                                case DataType.Boolean:
                                case DataType.Clob:
                                case DataType.Raster:
                                case DataType.Xml:
                                    {
                                        break;
                                    }
                                case DataType.Blob:
                                case DataType.Integer64:
                                case DataType.Number:
                                case DataType.Varchar2:
                                    {
                                        myWriter.Write(columnName, reader.StrValue(columnName));
                                        break;
                                    }

                                case DataType.Date:
                                    {
                                        myWriter.Write(columnName, reader.DateValue(columnName));
                                        break;
                                    }

                                case DataType.Geometry:
                                    {
                                        // The geometry object is passed with the default srid.
                                        myWriter.Write(columnName, defaultSrid, reader.GeometryValue(columnName));
                                        break;
                                    }

                                // Types not listed, such as Long and Float, are written as
                                // doubles.
                                default:
                                    {
                                        reader.DataType(columnName);
                                        myWriter.Write(columnName, reader.DblValue(columnName));
                                        break;
                                    }
                            }
                        }
                    }

                    // Rows for which GetInsertSql yields null or an empty string produce no line.
                    string mySql = myWriter.GetInsertSql;
                    if (!string.IsNullOrEmpty(mySql))
                    {
                        myFile.WriteLine(mySql + ";");
                    }
                }
            }

            myFile.Close();
        }

        /// <summary>
        /// Escapes characters that would break the '|'-separated, line-based loader data and
        /// registers an update statement that restores them in the loaded table. The tilde is
        /// escaped first so the escapes added afterwards are not escaped again: "a|b~c" becomes
        /// "a~pb~sc".
        /// </summary>
        private string Legalize(string columnName, string strValue)
        {
            // The restore statement reverses the escapes in the opposite order, with '~s' last. A
            // literal "~n" is stored as "~sn"; replacing '~n' finds nothing, then '~s' gives back
            // "~n", whereas undoing '~s' first would turn it into a line feed.
            string mPostupdate = "update " + TargetTableName + " set " + columnName + " = replace(replace(replace(replace(" + columnName + ",'~r',chr(13)),'~n',chr(10)),'~p','|'),'~s','~');";
            // Only one statement per column is kept, however many values need escaping.
            if (!PostUpdates.Contains(mPostupdate))
                PostUpdates.Add(mPostupdate);
            strValue = strValue.Replace("~", "~s");
            strValue = strValue.Replace("|", "~p");
            strValue = strValue.Replace("\n", "~n");
            strValue = strValue.Replace("\r", "~r");
            return strValue;
        }

        /// <summary>
        /// Writes a SQL*Loader control file whose data follows the begindata line in the same file:
        /// a header, one field definition per result column, then one '|'-terminated record per
        /// row. Geometry values are rebuilt by separate queries against the source table for the
        /// row's Fid, returning type, srid, point coordinates and the element info and ordinate
        /// collections.
        /// </summary>
        private void SaveOracleSqlLoader(string filename)
        {
            int columnCount;
            StreamWriter myFile = new StreamWriter(filename, false, Encoding.UTF8);

            // Cleared so PostUpdates holds only the restore statements for this export.
            mPostUpdates.Clear();

            mExportedLines = 0L;
            Cancel = false;

            // INFILE * tells SQL*Loader that the data is inline after begindata; TRAILING NULLCOLS
            // loads missing trailing fields as null.
            myFile.WriteLine("LOAD DATA INFILE *");
            myFile.WriteLine("APPEND");
            myFile.WriteLine("INTO TABLE " + mTargetTablename);
            myFile.WriteLine("FIELDS TERMINATED BY '|'");
            myFile.WriteLine("TRAILING NULLCOLS ");
            myFile.WriteLine("(");

            using (RecordReader reader = new RecordReader(mSourceConnection))
            {
                reader.Open(mSql);
                // Used only to decide whether a field definition is followed by a comma.
                int fieldCount = reader.DataReader.GetSchemaTable().Rows.Count;

                columnCount = 0;

                // Maps schema position to reader ordinal; the data loop uses it to look up each
                // column's type.
                List<int> ordinalToIndex = new List<int>();

                foreach (DataRow schemaRow in reader.DataReader.GetSchemaTable().Rows)
                {
                    string columnName = Convert.ToString(schemaRow["ColumnName"]);
                    columnName = columnName.ToUpper();
                    int ordinal = reader.GetIndex(columnName);

                    DataType dataType = reader.DataType(ordinal);

                    ordinalToIndex.Add(ordinal);

                    // With geometry unsupported, the geometry column is added to the suppressed
                    // list so it is declared as FILLER below.
                    if ((dataType == DataType.Geometry) && (!SupportsGeometry))
                        mSuppressedColumns.Add(columnName);

                    if (mSuppressedColumns.Contains(columnName))
                    {
                        // A FILLER field is read from each record but not loaded into the table.
                        myFile.Write(columnName + " FILLER CHAR");
                    }
                    else
                    {
                        switch (dataType)
                        {
                            case DataType.Blob:
                            case DataType.Varchar2:
                            case DataType.Integer64:
                            case DataType.Number:
                                {
                                    // Text, blob and integer types are loaded as CHAR fields sized
                                    // from the schema ColumnSize.
                                    myFile.Write(columnName + " CHAR(" + schemaRow["ColumnSize"] + ")");
                                    break;
                                }

                            case DataType.Date:
                                {
                                    // This mask matches the "dd.MM.yyyy HH:mm:ss" format used when
                                    // the data rows are written.
                                    myFile.Write(columnName + " DATE 'DD.MM.YYYY HH24:MI:SS'");
                                    break;
                                }

                            case DataType.Geometry:
                                {
                                    // A geom_exist filler field receives the marker NULL, POINT or
                                    // LINE written before each geometry: NULL makes the whole
                                    // object null, and POINT nulls the two VARRAYs, each of which
                                    // ends at the '|/' sequence.
                                    myFile.WriteLine("geom_exist FILLER CHAR,");
                                    myFile.WriteLine(columnName + " COLUMN OBJECT NULLIF geom_exist='NULL'");
                                    myFile.WriteLine(" ( sdo_gtype INTEGER EXTERNAL,");
                                    myFile.WriteLine("   sdo_srid INTEGER EXTERNAL,");
                                    myFile.WriteLine("   SDO_POINT COLUMN OBJECT");
                                    myFile.WriteLine("   (");
                                    myFile.WriteLine("       X FLOAT EXTERNAL, Y FLOAT EXTERNAL, Z FLOAT EXTERNAL");
                                    myFile.WriteLine("   ),");
                                    myFile.WriteLine("   SDO_ELEM_INFO VARRAY terminated by '|/' NULLIF geom_exist='POINT' (X FLOAT EXTERNAL),");
                                    myFile.WriteLine("   SDO_ORDINATES VARRAY terminated by '|/' NULLIF geom_exist='POINT' (Y FLOAT EXTERNAL)");
                                    myFile.Write(" )");
                                    break;
                                }

                            case DataType.Long:
                            case DataType.Float:
                                {
                                    // Long and Float columns are declared by name only, using
                                    // SQL*Loader's default field type.
                                    myFile.Write(columnName);
                                    break;
                                }
                        }
                    }

                    columnCount = columnCount + 1;
                    // Every definition except the last is followed by a comma: for three fields
                    // this writes ",", "," and then a bare line end.
                    if (columnCount != fieldCount)
                    {
                        myFile.WriteLine(",");
                    }
                    else
                    {
                        myFile.WriteLine("");
                    }

                    // Cancelling here stops the field list early; the closing parenthesis and
                    // begindata are still written.
                    if (mCancel)
                    {
                        break;
                    }
                }

                myFile.WriteLine(")");
                myFile.WriteLine("begindata");
                // Counts result fields from the reader, while fieldCount above counts schema rows.
                int columCount = reader.FieldCount;

                while (reader.Read())
                {
                    if (mCancel)
                        break;

                    // Suppression is not checked here; suppressed columns still get a value, which
                    // the FILLER definitions consume.
                    for (int i = 0, loopTo1 = columCount - 1; i <= loopTo1; i++)
                    {
                        string tmpStr = "";
                        int ordinal = ordinalToIndex[i];
                        // The type is looked up through ordinalToIndex, while values are read at
                        // position i.
                        DataType dataType = reader.DataType(ordinal);
                        switch (dataType)
                        {
                            case DataType.Blob:
                            case DataType.Integer64:
                            case DataType.Number:
                            case DataType.Varchar2:
                                {
                                    tmpStr = reader.StrValue(i);
                                    // The non-short-circuit | evaluates all four checks; if any of
                                    // the four characters occurs, Legalize escapes the value and
                                    // registers its restore statement.
                                    if (tmpStr.Contains("~") | tmpStr.Contains("|") | tmpStr.Contains("\r") | tmpStr.Contains("\n"))

                                        tmpStr = Legalize(reader.DataReader.GetName(i), tmpStr);
                                    myFile.Write(tmpStr + "|");
                                    break;
                                }

                            case DataType.Date:
                                {
                                    // An empty field loads as null because of the field terminator
                                    // and TRAILING NULLCOLS.
                                    if (reader.IsDBNull(i))
                                    {
                                        tmpStr = "";
                                    }
                                    else
                                    {
                                        // A value that DateTime.Parse cannot read is written as an
                                        // empty field.
                                        try
                                        {
                                            tmpStr = Strings.Format(DateTime.Parse(reader.DataReader.GetString(i)), "dd.MM.yyyy HH:mm:ss");
                                        }
                                        catch (System.Exception)
                                        {
                                        }
                                    }

                                    myFile.Write(tmpStr + "|");
                                    break;
                                }

                            case DataType.Geometry:
                                {
                                    // The geometry queries read the row's Fid and hard-code the
                                    // columns fid and geom of the source table, whatever the
                                    // exported geometry column is called.
                                    long FID = reader.LngValue("Fid");
                                    RecordReader reader2 = new RecordReader(mSourceConnection);
                                    // Returns gtype, srid and point x, y and z of the row's
                                    // geometry as five columns.
                                    reader2.Open("select i.geom.sdo_gtype,i.geom.sdo_srid, i.geom.sdo_point.x,i.geom.sdo_point.y,i.geom.sdo_point.z from " + mSourceTablename + " i where fid=" + FID);
                                    if (reader2.Read())
                                    {
                                        // The marker comes first: an empty gtype writes NULL, a
                                        // gtype of 2001 writes POINT, anything else writes LINE.
                                        if ((reader2.StrValue(0) == ""))
                                        {
                                            myFile.Write("NULL|");
                                        }
                                        else if (reader2.LngValue(0) == 2001L)
                                        {
                                            myFile.Write("POINT|");
                                        }
                                        else
                                        {
                                            myFile.Write("LINE|");
                                        }

                                        // Gtype, srid and the three point coordinates follow the
                                        // marker, with decimal commas turned into dots.
                                        myFile.Write(reader2.StrValue(0) + "|");
                                        myFile.Write(reader2.StrValue(1) + "|");
                                        myFile.Write(reader2.StrValue(2).Replace(",", ".") + "|");
                                        myFile.Write(reader2.StrValue(3).Replace(",", ".") + "|");
                                        myFile.Write(reader2.StrValue(4).Replace(",", ".") + "|");
                                    }

                                    reader2.Close();

                                    // SDO_ELEM_INFO
                                    int lineCount = 0;
                                    // Each element info value is written followed by '|'; the '/'
                                    // written afterwards completes the '|/' terminator, so values
                                    // 1, 2 and 1 give "1|2|1|/".
                                    reader2.Open("select i.column_value from " + mSourceTablename + " a, table(a.geom.SDO_ELEM_INFO) i where fid=" + FID);
                                    while (reader2.Read())
                                    {
                                        lineCount = lineCount + 1;
                                        myFile.Write(reader2.StrValue(0) + "|");
                                    }

                                    reader2.Close();
                                    // With no values a lone '|' is written so the collection still
                                    // ends with "|/".
                                    if (lineCount == 0)
                                    {
                                        myFile.Write("|");
                                    }

                                    myFile.Write("/");

                                    // SDO_ORDINATES
                                    lineCount = 0;
                                    // Ordinates are written like the element info, with decimal
                                    // commas replaced by dots.
                                    reader2.Open("select i.column_value from " + mSourceTablename + " a, table(a.geom.SDO_ORDINATES) i where fid=" + FID);
                                    while (reader2.Read())
                                    {
                                        lineCount = lineCount + 1;
                                        myFile.Write(reader2.StrValue(0).Replace(",", ".") + "|");
                                    }

                                    reader2.Close();
                                    if (lineCount == 0)
                                    {
                                        myFile.Write("|");
                                    }

                                    myFile.Write("/");
                                    break;
                                }

                            case DataType.Float:
                            case DataType.Long:
                                {
                                    // Numeric text gets a decimal dot, so "3,5" is written as
                                    // "3.5".
                                    myFile.Write(reader.StrValue(i).Replace(",", ".") + "|");
                                    break;
                                }
                        }
                    }

                    // The line break ends the record for this row.
                    myFile.WriteLine("");

                    // Unlike the other writers, the row is counted and reported after it has been
                    // written.
                    mExportedLines = mExportedLines + 1L;
                    if (UpdateStatus != null)
                    {
                        UpdateStatus(this, null);
                    }
                }
            }

            myFile.Close();
        }

        /// <summary>
        /// Writes one line per row with the values joined by Separator; a null value gives an empty
        /// field.
        /// </summary>
        private void SaveAscii(string filename, bool append)
        {
            StreamWriter myFile = new StreamWriter(filename, append, System.Text.Encoding.UTF8);

            using (RecordReader reader = new RecordReader(mSourceConnection))
            {
                string columnName;
                List<string> mFields = new List<string>();
                long defaultSrid;
                string tmpStr;

                mExportedLines = 0L;
                Cancel = false;

                reader.Open(mSql);

                for (int iField = 0, loopTo = reader.FieldCount - 1; iField <= loopTo; iField++)
                {
                    columnName = reader.GetName(iField);
                    columnName = columnName.ToUpper();
                    if (!mSuppressedColumns.Contains(columnName))
                    {
                        // Geometry columns are kept only when SupportsGeometry is true; all other
                        // unsuppressed columns are kept.
                        DataType fieldType = reader.DataType(iField);
                        if (fieldType == DataType.Geometry)
                        {
                            if (SupportsGeometry)
                            {
                                mFields.Add(columnName);
                                defaultSrid = 0L;

                                if (mSourceConnection is TBConnection && ((TBConnection)mSourceConnection).DefaultCoordinateSystem != null)
                                    defaultSrid = ((TBConnection)mSourceConnection).DefaultCoordinateSystem.Id;
                            }
                        }
                        else
                        {
                            mFields.Add(columnName);
                        }
                    }
                }

                while (reader.Read())
                {
                    if (mCancel)
                        break;
                    mExportedLines = mExportedLines + 1L;
                    if (UpdateStatus != null)
                    {
                        UpdateStatus(this, null);
                    }

                    // Every field is added with a separator in front, and the line is trimmed by
                    // one character before writing.
                    tmpStr = "";
                    foreach (string columnName_loopVariable in mFields)
                    {
                        columnName = columnName_loopVariable;
                        if (!reader.IsDBNull(columnName))
                        {
                            switch (reader.DataType(columnName))
                            {
                                case DataType.Boolean:
                                    {
                                        break;
                                    }
                                case DataType.Blob:
                                case DataType.Varchar2:
                                case DataType.Integer64:
                                    {
                                        // Tabs inside text are replaced with spaces, whatever
                                        // Separator is set to.
                                        tmpStr = tmpStr + Separator + reader.StrValue(columnName).Replace("\t", " ");
                                        break;
                                    }

                                // Dates are written in the text form StrValue gives, without
                                // reformatting.
                                case DataType.Date:
                                    {
                                        tmpStr = tmpStr + Separator + reader.StrValue(columnName);
                                        break;
                                    }

                                case DataType.Geometry:
                                    {
                                        Geometry geom = reader.GeometryValue(columnName);
                                        if (geom == null)
                                        {
                                            tmpStr += Separator;
                                        }
                                        else
                                        {
                                            // A point takes two fields, X then Y, using the
                                            // current culture's number format; other geometries
                                            // take one field holding their Oracle spatial SQL
                                            // text.
                                            if (geom is Point)
                                            {
                                                Point geomPoint = (Point)geom;
                                                tmpStr = tmpStr + Separator + geomPoint.X + Separator + geomPoint.Y;
                                            }
                                            else
                                            {
                                                OracleSpatialDatabaseValues dbLine = (OracleSpatialDatabaseValues)OracleSpatialGeomFactory.Instance.CreateDatabaseValues(null, 2, geom);
                                                tmpStr = tmpStr + Separator + dbLine.ConvertToSqlString();
                                            }
                                        }

                                        break;
                                    }

                                default:
                                    {
                                        // Types not named above, such as Number, Long and Float,
                                        // get a decimal dot, so "3,14" becomes "3.14".
                                        tmpStr = tmpStr + Separator + reader.StrValue(columnName).Replace(",", ".");
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // A null value still adds its separator so the following fields stay
                            // in place: with a tab separator, values "x", null and "y" build
                            // "\tx\t\ty", written as "x\t\ty".
                            tmpStr += Separator;
                        }
                    }

                    // Substring(1) removes exactly one character, which is the whole leading
                    // separator for the default tab; a row with no exported columns builds an
                    // empty string and writes no line, though it is still counted.
                    if (!string.IsNullOrEmpty(tmpStr))
                    {
                        myFile.WriteLine(tmpStr.Substring(1));
                    }
                }
            }

            myFile.Close();
        }

        /// <summary>
        /// Builds an Excel workbook in two passes over the query: the first counts rows so the
        /// writer can be sized, the second writes a header row of column names followed by one row
        /// per record.
        /// </summary>
        private void SaveExcel(string filename)
        {
            using (RecordReader reader = new RecordReader(mSourceConnection))
            {
                string sValue, columnName;
                DataType dataType;

                ArrayList mFields = new ArrayList();

                int iField, Rows = 0, Cells = 0, fieldCount, recordCount;



                mExportedLines = 0L;
                Cancel = false;

                recordCount = 0;

                reader.Open(mSql);

                for (int iField_loopVariable = 0, loopTo = reader.FieldCount - 1; iField_loopVariable <= loopTo; iField_loopVariable++)
                {
                    iField = iField_loopVariable;
                    columnName = reader.GetName(iField);
                    columnName = columnName.ToUpper();
                    dataType = reader.DataType(iField);
                    if (!mSuppressedColumns.Contains(columnName))
                    {
                        ColumnDescription myDescription = new ColumnDescription();
                        myDescription.ColumnName = columnName;
                        myDescription.DataType = dataType;

                        // Geometry columns are kept only when SupportsGeometry is true; the stored
                        // descriptions keep column order and type for both the header and the
                        // rows.
                        if (dataType == DataType.Geometry)
                        {
                            if (SupportsGeometry)
                            {
                                mFields.Add(myDescription);
                            }
                        }
                        else
                        {
                            mFields.Add(myDescription);
                        }
                    }
                }

                // The counting pass reads every row, so the query runs twice in total.
                while (reader.Read())
                {
                    recordCount = recordCount + 1;
                }

                reader.Close();

                // One row is added for the header: 10 records give a workbook of 11 rows.
                recordCount = recordCount + 1;
                reader.Open(mSql);

                fieldCount = mFields.Count;

                // The writer is sized for recordCount rows and one column per exported field.
                ExcelWriter myWriter = new ExcelWriter(filename, recordCount, fieldCount);
                Cells = 0;
                Rows = 1;

                // Cells and rows are numbered from 1; row 1 holds the column names.
                foreach (ColumnDescription myDescription in mFields)
                {
                    Cells = Cells + 1;
                    columnName = myDescription.ColumnName;
                    dataType = myDescription.DataType;

                    // Float and geometry columns get an empty format string, and all other columns
                    // get "@", Excel's text format, so values such as codes with leading zeros
                    // stay as typed.
                    if (dataType == DataType.Float)
                    {
                        myWriter.Format(Cells, "");
                    }
                    else if (dataType == DataType.Geometry)
                    {
                        myWriter.Format(Cells, "");
                    }
                    else
                    {
                        myWriter.Format(Cells, "@");
                    }

                    myWriter.Write(Rows, Cells, columnName);
                }

                while (reader.Read())
                {
                    if (mCancel)
                    {
                        break;
                    }

                    mExportedLines = mExportedLines + 1L;
                    Rows = Rows + 1;
                    // If the second run returns more rows than the first counted, the extra rows
                    // are dropped; with recordCount 11, data stops after row 11.
                    if (Rows > recordCount)
                    {
                        break;
                    }

                    if (UpdateStatus != null)
                    {
                        UpdateStatus(this, null);
                    }

                    Cells = 0;
                    foreach (ColumnDescription myDescription in mFields)
                    {
                        Cells = Cells + 1;
                        columnName = myDescription.ColumnName;
                        dataType = myDescription.DataType;
                        switch (dataType)
                        {
                            case DataType.Blob:
                            case DataType.Varchar2:
                            case DataType.Integer64:
                            case DataType.Number:
                                {
                                    sValue = reader.StrValue(columnName);
                                    // Windows line breaks become single line feeds inside the
                                    // cell.
                                    sValue = sValue.Replace("\r\n", "\n");
                                    // A value starting with an apostrophe gets a second one in
                                    // front, so 'abc is written as ''abc.
                                    if (!string.IsNullOrEmpty(sValue) && (Strings.Left(sValue, 1) == "'"))
                                        sValue = "'" + sValue;
                                    myWriter.Write(Rows, Cells, sValue);
                                    break;
                                }

                            case DataType.Date:
                                {
                                    // A null string from StrValue is written as an empty string.
                                    sValue = reader.StrValue(columnName) ?? "";
                                    myWriter.Write(Rows, Cells, sValue);
                                    break;
                                }

                            case DataType.Geometry:
                                {
                                    // Geometry cells always contain the text NULL; no geometry
                                    // value is read.
                                    sValue = "NULL";
                                    myWriter.Write(Rows, Cells, sValue);
                                    break;
                                }

                            case DataType.Float:
                                {
                                    // A null float leaves the cell empty.
                                    if (!reader.IsDBNull(columnName))
                                    {
                                        myWriter.Write(Rows, Cells, reader.DblValue(columnName));
                                    }

                                    break;
                                }

                            default:
                                {
                                    sValue = reader.StrValue(columnName);
                                    // The text "#Error#" coming back from StrValue is written as
                                    // an empty cell.
                                    if (sValue == "#Error#")
                                    {
                                        sValue = "";
                                    }

                                    myWriter.Write(Rows, Cells, sValue);
                                    break;
                                }
                        }
                    }
                }

                // The writer is closed after the loop, also when the export was cancelled.
                myWriter.Close();
            }
        }
    }
}
