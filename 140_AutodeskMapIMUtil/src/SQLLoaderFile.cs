using System;
using System.Text;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using System.Globalization;

namespace Autodesk.Map.IM.Util
{
    /// <summary>
    /// The file that containes information about the files used by sql loader.
    /// </summary>
    [Obsolete("This class will no longe be available in Topobase 2011." +
        "Please use either Autodesk.Map.IM.Data.DAL.BulkInserter (recommended) or Autodesk.Map.IM.Data.DAL.Oracle.SQLLoaderFiles.", true)]            
    public class SQLLoaderFile
    {
        /// <summary>
        /// sql loader file delimiter
        /// </summary>
        public static string FieldTerminator = "|";
        /// <summary>
        /// sql loader file enclosing character.
        /// </summary>
        public static string StringBound = "\"";

        /// <summary>
        /// File names are the feature class name, an optional "_" plus sequence, and one of these
        /// extensions. Class PIPE with sequence 3 gives PIPE_3.ctl and PIPE_3.dat; without a
        /// sequence it gives PIPE.ctl and PIPE.dat.
        /// </summary>
        private const string ControlFileExtension = "ctl";
        private const string DiscardFileExtension = "dsc";
        private const string BadFileExtension = "bad";
        private const string LogFileExtension = "log";
        private const string DataFileExtension = "dat";

        private string _path;
        private FeatureClass _featureClass;
        private FeatureList _features;
        /// <summary>
        /// Null gives unnumbered names. Any value, including 0, adds the suffix.
        /// </summary>
        private int? _sequence;
        private bool _append;

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLLoaderFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="features">The features.</param>
        /// <param name="appendData">if set to <c>true</c> [append data].</param>
        public SQLLoaderFile(string path, FeatureClass featureClass, FeatureList features, bool appendData)
            : this(path, featureClass, null, features, appendData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLLoaderFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="sequence">The sequence.</param>
        /// <param name="features">The features.</param>
        /// <param name="appendData">if set to <c>true</c> [append data].</param>
        public SQLLoaderFile(string path, FeatureClass featureClass, int? sequence, FeatureList features, bool appendData)
        {
            this._path = path;
            this._featureClass = featureClass;
            this._sequence = sequence;
            this._features = features;
            this._append = appendData;
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            // The header is rebuilt on every read from the feature class's current attributes.
            // Reading it can throw, see the dimension check.
            get
            {
                // This is the platform line break. Its length is used at the end to find the last
                // comma.
                String newLine = new StringWriter().NewLine;
                StringBuilder builder = new StringBuilder();
                builder.Append("LOAD DATA");
                builder.Append(newLine);
                builder.Append("INFILE ");
                builder.Append(this.DataFileName);
                builder.Append(newLine);
                builder.Append("BADFILE ");
                builder.Append(this.BadFileName);
                builder.Append(newLine);
                builder.Append("DISCARDFILE ");
                builder.Append(this.DiscardFileName);
                builder.Append(newLine);
                builder.Append("APPEND INTO TABLE ");
                builder.Append(this._featureClass.Name);
                builder.Append(newLine);
                // FieldTerminator and StringBound are static and read on each call, so changing
                // them affects the next header of every instance.
                builder.AppendFormat("FIELDS TERMINATED BY '{0}' OPTIONALLY ENCLOSED BY '{1}'{2}", SQLLoaderFile.FieldTerminator, StringBound, newLine);
                builder.Append("TRAILING NULLCOLS");
                builder.Append(newLine);
                builder.Append("(");
                // Field order is the primary key, then geometry columns, then the other attributes
                // in collection order. Data files must write fields in this order.
                builder.Append(this._featureClass.Attributes.PrimaryKey.Name);
                builder.Append(",");
                builder.Append(newLine);
                foreach (Autodesk.Map.IM.Data.Attribute attribute in this._featureClass.Attributes.GetAttributes(DataType.Geometry))
                {
                    // Each geometry column is preceded by a flag field that is not loaded, and a
                    // flag of 'n' loads the column as NULL. For attribute GEOM this reads
                    // "IS_GEOM_NULL FILLER CHAR, GEOM COLUMN OBJECT NULLIF IS_GEOM_NULL='n'".
                    builder.AppendFormat("IS_{0}_NULL FILLER CHAR, {0} COLUMN OBJECT NULLIF IS_{0}_NULL='n'{1}", attribute.Name, newLine);

                    builder.Append(" (SDO_GTYPE INTEGER EXTERNAL,");
                    builder.Append(newLine);
                    builder.Append("  SDO_SRID INTEGER EXTERNAL,");
                    builder.Append(newLine);
                    builder.Append("  SDO_POINT COLUMN OBJECT (X FLOAT EXTERNAL, Y FLOAT EXTERNAL");
                    string nullif = null;

                    // Only 2 and 3 dimensions are handled, and any other count throws from this
                    // getter. For point types 2001 and 3001 the element-info and ordinate arrays
                    // load as NULL, so the coordinates come from SDO_POINT.
                    if (this._featureClass.Dimensions == 2)
                    {
                        nullif = String.Format("nullif {0}.SDO_GTYPE='2001'", attribute.Name);
                    }
                    else if (this._featureClass.Dimensions == 3)
                    {
                        nullif = String.Format("nullif {0}.SDO_GTYPE='3001'", attribute.Name);
                        // A 3D class adds Z to SDO_POINT, so point rows carry three coordinates.
                        builder.Append(", Z FLOAT EXTERNAL");
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }

                    // This closes SDO_POINT. The varray line below closes the column object with
                    // "))".
                    builder.Append("), ");
                    builder.Append(newLine);
                    // Each varray ends at the two-character marker '|/'.
                    builder.AppendFormat("  SDO_ELEM_INFO VARRAY TERMINATED BY '|/' {0} (ELEMENTS FLOAT EXTERNAL),{1}  SDO_ORDINATES VARRAY TERMINATED BY '|/' {0} (ORDINATES FLOAT EXTERNAL)),{1}",
                        nullif, newLine);
                }

                foreach (Autodesk.Map.IM.Data.Attribute attribute in this._featureClass.Attributes)
                {
                    if (attribute != this._featureClass.Attributes.PrimaryKey
                        && attribute.Type != DataType.Geometry
                        && String.Compare(attribute.Name, "ROWID", StringComparison.Ordinal) != 0)
                    {
                        builder.Append(attribute.Name);
                        if (attribute.Type == DataType.DateTime)
                        {
                            // DateTime values in the data file must follow this day-first, 24-hour
                            // mask.
                            builder.Append(" DATE 'DD.MM.YYYY HH24:MI:SS'");
                        }
                        builder.Append(",");
                        builder.Append(newLine);
                    }
                }

                // Every field line ends with "," plus newLine, and this turns the last comma into
                // ')'. With "\r\n", the tail "NAME,\r\n" becomes "NAME)\r\n". The key line
                // guarantees at least one comma.
                builder[builder.Length - 1 - newLine.Length] = ')';

                return builder.ToString();
            }
        }

        /// <summary>
        /// Gets the name of the bad file.
        /// </summary>
        /// <value>The name of the bad file.</value>
        public string BadFileName
        {
            get
            {
                if (this._sequence.HasValue)
                {
                    return String.Format(CultureInfo.InvariantCulture, "{0}_{1}.{2}", this._featureClass.Name, this._sequence.Value, BadFileExtension);
                }
                
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", this._featureClass.Name, BadFileExtension);
                }
        }

        /// <summary>
        /// Gets the name of the discard file.
        /// </summary>
        /// <value>The name of the discard file.</value>
        public string DiscardFileName
        {
            get
            {
                if (this._sequence.HasValue)
                {
                    return String.Format(CultureInfo.InvariantCulture, "{0}_{1}.{2}", this._featureClass.Name, this._sequence.Value, DiscardFileExtension);
                }
                
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", this._featureClass.Name, DiscardFileExtension);
                }
        }

        /// <summary>
        /// Gets the name of the control file.
        /// </summary>
        /// <value>The name of the control file.</value>
        public string ControlFileName
        {
            get
            {
                if (this._sequence.HasValue)
                {
                    return String.Format(CultureInfo.InvariantCulture, "{0}_{1}.{2}", this._featureClass.Name, this._sequence.Value, ControlFileExtension);
                }
                
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", this._featureClass.Name, ControlFileExtension);
                }
        }

        /// <summary>
        /// Gets the control file path.
        /// </summary>
        /// <value>The control file path.</value>
        public string ControlFilePath
        {
            get
            {
                // Only the control, log and data files get full paths. The header refers to the
                // data, bad and discard files by bare name.
                return Path.Combine(this._path, this.ControlFileName);
            }
        }

        /// <summary>
        /// Gets the name of the log file.
        /// </summary>
        /// <value>The name of the log file.</value>
        public string LogFileName
        {
            get
            {
                if (this._sequence.HasValue)
                {
                    return String.Format(CultureInfo.InvariantCulture, "{0}_{1}.{2}", this._featureClass.Name, this._sequence.Value, LogFileExtension);
                }
                
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", this._featureClass.Name, LogFileExtension);
                }
        }

        /// <summary>
        /// Gets the log file path.
        /// </summary>
        /// <value>The log file path.</value>
        public string LogFilePath
        {
            get
            {
                return Path.Combine(this._path, this.LogFileName);
            }
        }

        /// <summary>
        /// Gets the name of the data file.
        /// </summary>
        /// <value>The name of the data file.</value>
        public string DataFileName
        {
            get
            {
                if (this._sequence.HasValue)
                {
                    return String.Format(CultureInfo.InvariantCulture, "{0}_{1}.{2}", this._featureClass.Name, this._sequence.Value, DataFileExtension);
                }
                
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", this._featureClass.Name, DataFileExtension);
                }
        }

        /// <summary>
        /// Gets the data file path.
        /// </summary>
        /// <value>The data file path.</value>
        public string DataFilePath
        {
            get
            {
                return Path.Combine(this._path, this.DataFileName);
            }
        }

        /// <summary>
        /// Gets the class of the feature.
        /// </summary>
        /// <value>The class of the feature.</value>
        public FeatureClass FeatureClass
        {
            get
            {
                return this._featureClass;
            }
        }

        /// <summary>
        /// On .NET 8, Encoding.Default is UTF-8.
        /// </summary>
        private System.Text.Encoding _encoding = System.Text.Encoding.Default;

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        /// <value>The encoding.</value>
        public System.Text.Encoding Encoding
        {
            get
            {
                return this._encoding;
            }
            set
            {
                this._encoding = value;
            }
        }

        /// <summary>
        /// Writes to disk.
        /// </summary>
        /// <returns></returns>
        public bool WriteToDisk()
        {
            // Obsolete
            return false;    
        }

        // header file
        private void WriteHeaderFile()
        {
            // false overwrites an existing control file. Header is built after the file is opened,
            // so an exception from it leaves the file empty.
            StreamWriter writer = new StreamWriter(this.ControlFilePath, false, this._encoding);
            writer.Write(this.Header);
            writer.Close();
        }
    }
}
