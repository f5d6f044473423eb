using System;
using Autodesk.Map.IM.Data.DAL.Oracle.Spatial;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Tools
{
    /// <summary>
    /// Daten, welche in einer Datensatz-Zeile gespeichert sind
    /// </summary>
    internal class RecordItem
    {
        /// <summary>
        /// The writer supplies the connection and its conversion tools for date, string and
        /// geometry values.
        /// </summary>
        private readonly RecordWriter mRecordWriter;

        /// <summary>
        /// Zieldatentyp
        /// </summary>
        private RecordWriter.TargetDataType mTargetDataType;
        /// <summary>
        /// Attributname
        /// </summary>
        private string mColumnName = "";
        /// <summary>
        /// Attributwert
        /// </summary>
        private object mColumnValue = null;
        /// <summary>
        /// SRS Id
        /// </summary>
        private int mSrid = 0;

        /// <summary>
        /// Defaultkonstruktor
        /// </summary>
        /// <param name="columnName">Attributname</param>
        /// <param name="targetDataType">Zieldatentyp</param>
        /// <param name="columnValue">Attributwert</param>
        public RecordItem(RecordWriter recordWriter, string columnName, RecordWriter.TargetDataType targetDataType, object columnValue)
        {
            mRecordWriter = recordWriter;
            mColumnName = columnName;
            mTargetDataType = targetDataType;
            mColumnValue = columnValue;
            // Zero marks that no coordinate system is given; geometry output then leaves its
            // detection to the factory.
            mSrid = 0;
        }

        /// <summary>
        /// Defaultkonstruktor
        /// </summary>
        /// <param name="recordWriter">RecordWriter-Instanz</param>
        /// <param name="columnName">Attributname</param>
        /// <param name="targetDataType">Zieldatentyp</param>
        /// <param name="columnValue">Attributwert</param>
        /// <param name="srid">SRS Id</param>
        public RecordItem(RecordWriter recordWriter, string columnName, RecordWriter.TargetDataType targetDataType, object columnValue, int srid)
        {
            mRecordWriter = recordWriter;
            mColumnName = columnName;
            mTargetDataType = targetDataType;
            mColumnValue = columnValue;
            mSrid = srid;
        }

        /// <summary>
        /// Liefert oder setzt den Attributnamen
        /// </summary>
        public string ColumnName
        {
            get { return mColumnName; }
            set { mColumnName = value; }
        }

        /// <summary>
        /// Liefert oder setzt den Zieldatentyp
        /// </summary>
        public RecordWriter.TargetDataType TargetDataType
        {
            get { return mTargetDataType; }
            set { mTargetDataType = value; }
        }

        /// <summary>
        /// Liefert oder setzt den Attributwert
        /// </summary>
        public object ColumnValue
        {
            get { return mColumnValue; }
            set { mColumnValue = value; }
        }

        /// <summary>
        /// Liefert oder setzt den SRS-Identifikator
        /// </summary>
        public int Srid
        {
            get { return mSrid; }
            set { mSrid = value; }
        }

        /// <summary>
        /// Liefert den Attributwert als SQL-String
        /// </summary>
        public string GetStringValue()
        {
            string result;
            if (mColumnValue == null)
            {
                result = "NULL";
            }
            else if ((mColumnValue is string) && ((mColumnValue as string).ToUpper() == "NULL"))
            {
                result = "NULL";
            }
            else
            {
                switch (mTargetDataType)
                {
                    case RecordWriter.TargetDataType.Undefined:
                        // Undefined and the number types are written through ToString unchanged,
                        // so the caller must supply text that is already valid SQL for that
                        // column.
                        result = mColumnValue.ToString();
                        break;
                    case RecordWriter.TargetDataType.String:
                        // An empty string is written as NULL rather than as two quotes, so blank
                        // text and missing text end up the same in the table.
                        if (mColumnValue.ToString() == "")
                        {
                            result = "NULL";
                        }
                        else
                        {
                            // The value is escaped by the connection tools before the quotes are
                            // added; the quotes themselves are not part of the escaped text.
                            result = "'" + ToSQLValue(mColumnValue.ToString()) + "'";
                        }
                        break;
                    case RecordWriter.TargetDataType.Long:
                        result = mColumnValue.ToString();
                        break;
                    case RecordWriter.TargetDataType.Integer:
                        result = mColumnValue.ToString();
                        break;
                    case RecordWriter.TargetDataType.Date:
                        result = mRecordWriter.ConnectionTools().ToSqlDateValue(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(mColumnValue)).ToString();
                        break;
                    case RecordWriter.TargetDataType.Boolean:
                        // The text form goes through the Visual Basic conversion, which accepts
                        // "True"/"False" and numeric text, where any nonzero number is true; the
                        // result is written as 1 or 0, never as a keyword.
                        result = (Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(mColumnValue.ToString()) ? "1" : "0");
                        break;
                    case RecordWriter.TargetDataType.Double:
                        // Only the comma is swapped for a point, so a value printed in a culture
                        // with a decimal comma still reads as a SQL number, for example "3,5"
                        // becomes "3.5". A culture that also uses thousands separators is not
                        // handled by this step.
                        result = mColumnValue.ToString().Replace(",", ".");
                        break;
                    case RecordWriter.TargetDataType.Geometry:
                        {
                            // The cast throws when the value is not a Geometry; a null value never
                            // gets here because it was turned into NULL above.
                            var geom = (Geometry)mColumnValue;
                            var geomFactory = OracleSpatialGeomFactory.Instance;
                            OracleSpatialDatabaseValues geomValues;

                            // A zero SRID passes no coordinate system, so the factory works out
                            // the system itself from the table; any other value is looked up on
                            // the writer's connection first.
                            if (mSrid == 0)
                            {
                                // Tabellenmodus, eigener Connection wird für die Erkennung verwendet
                                geomValues = (OracleSpatialDatabaseValues)geomFactory.CreateDatabaseValues(null, 2, geom);
                            }
                            else
                            {
                                ICsDescription csDescription = DAL.Factory.GetInstance(mRecordWriter.Connection)
                                .CreateStructureSupport(mRecordWriter.Connection).GetCoordinateSystem(mSrid);
                                geomValues = (OracleSpatialDatabaseValues)geomFactory.CreateDatabaseValues(csDescription, 2, geom);
                            }

                            result = geomValues.ConvertToSqlString();
                            break;
                        }

                    // Any target type not handled above falls back to NULL instead of raising an
                    // error.
                    default:
                        result = "NULL";
                        break;
                }
            }
            return result;
        }

        private string ToSQLValue(string value)
        {
            return mRecordWriter.ConnectionTools().ToSqlStrValue(value);
        }
    }

    /// <summary>
    /// Beinhaltet eine Liste von Datenbankparametern
    /// </summary>
    public class RecordParameters : System.Collections.IEnumerable
    {
        private System.Collections.Generic.List<Autodesk.Map.IM.Data.Provider.DataParameter> mParameters;

        /// <summary>
        /// Defaultkonstruktor
        /// </summary>
        public RecordParameters()
        {
            mParameters = new System.Collections.Generic.List<Autodesk.Map.IM.Data.Provider.DataParameter>();
        }

        /// <summary>
        /// Fügt ein neuen Parameter hinzu
        /// </summary>
        /// <param name="dataParameter">Parameter</param>
        public void Add(Autodesk.Map.IM.Data.Provider.DataParameter dataParameter)
        {
            mParameters.Add(dataParameter);
        }

        /// <summary>
        /// Fügt ein neuen Text-Parameter hinzu
        /// </summary>
        /// <param name="value">Wert</param>
        public void Add(string value)
        {
            // Generated names count up from the current list size, e.g. with two entries present
            // the new one is "p3". Mixing named and unnamed adds can therefore repeat a name that
            // was given explicitly.
            Add("p" + (mParameters.Count + 1).ToString(), value);
        }

        /// <summary>
        /// Fügt ein neuen Text-Parameter hinzu
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Wert</param>
        public void Add(string name, string value)
        {
            mParameters.Add(new Autodesk.Map.IM.Data.Provider.DataParameter(name, Autodesk.Map.IM.Data.Provider.DbDataType.String, value, System.Data.ParameterDirection.Input));
        }

        /// <summary>
        /// Fügt ein neuen Integer-Parameter hinzu
        /// </summary>
        /// <param name="value">Wert</param>
        public void Add(int value)
        {
            Add("p" + (mParameters.Count + 1).ToString(), value);
        }

        /// <summary>
        /// Fügt ein neuen Integer-Parameter hinzu
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Wert</param>
        public void Add(string name, int value)
        {
            mParameters.Add(new Autodesk.Map.IM.Data.Provider.DataParameter(name, Autodesk.Map.IM.Data.Provider.DbDataType.Int32, value, System.Data.ParameterDirection.Input));
        }

        /// <summary>
        /// Fügt ein neuen Long-Parameter hinzu
        /// </summary>
        /// <param name="value">Wert</param>
        public void Add(long value)
        {
            Add("p" + (mParameters.Count + 1).ToString(), value);
        }

        /// <summary>
        /// Fügt ein neuen Long-Parameter hinzu
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Wert</param>
        public void Add(string name, long value)
        {
            mParameters.Add(new Autodesk.Map.IM.Data.Provider.DataParameter(name, Autodesk.Map.IM.Data.Provider.DbDataType.Int64, value, System.Data.ParameterDirection.Input));
        }

        /// <summary>
        /// Fügt ein neuen Double-Parameter hinzu
        /// </summary>
        /// <param name="value">Wert</param>
        public void Add(double value)
        {
            Add("p" + (mParameters.Count + 1).ToString(), value);
        }

        /// <summary>
        /// Fügt ein neuen Double-Parameter hinzu
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Wert</param>
        public void Add(string name, double value)
        {
            mParameters.Add(new Autodesk.Map.IM.Data.Provider.DataParameter(name, Autodesk.Map.IM.Data.Provider.DbDataType.Double, value, System.Data.ParameterDirection.Input));
        }

        /// <summary>
        /// Fügt ein neuen Boolean-Parameter hinzu
        /// </summary>
        /// <param name="value">Wert</param>
        public void Add(bool value)
        {
            Add("p" + (mParameters.Count + 1).ToString(), value);
        }

        /// <summary>
        /// Fügt ein neuen Boolean-Parameter hinzu
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Wert</param>
        public void Add(string name, bool value)
        {
            mParameters.Add(new Autodesk.Map.IM.Data.Provider.DataParameter(name, Autodesk.Map.IM.Data.Provider.DbDataType.Boolean, value, System.Data.ParameterDirection.Input));
        }

        /// <summary>
        /// Fügt ein neuen DateTime-Parameter hinzu
        /// </summary>
        /// <param name="value">Wert</param>
        public void Add(DateTime value)
        {
            Add("p" + (mParameters.Count + 1).ToString(), value);
        }

        /// <summary>
        /// Fügt ein neuen DateTime-Parameter hinzu
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Wert</param>
        public void Add(string name, DateTime value)
        {
            mParameters.Add(new Autodesk.Map.IM.Data.Provider.DataParameter(name, Autodesk.Map.IM.Data.Provider.DbDataType.DateTime, value, System.Data.ParameterDirection.Input));
        }

        /// <summary>
        /// Fügt ein neuen Object-Parameter hinzu
        /// </summary>
        /// <param name="value">Wert</param>
        public void Add(params object[] value)
        {
            // Each element becomes its own parameter with a generated name; the type tests pick
            // the matching typed overload, and any other type, including null, is added as a
            // string.
            foreach (var item in value)
            {
                var o = item;
                if (o is string)
                {
                    // The conversion to the exact type makes the call bind to the typed
                    // single-value overload instead of recursing into this params overload.
                    Add(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(o));
                }
                else if (o is int)
                {
                    Add(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(o));
                }
                else if (o is long)
                {
                    Add(Microsoft.VisualBasic.CompilerServices.Conversions.ToLong(o));
                }
                else if (o is double)
                {
                    Add(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(o));
                }
                else if (o is bool)
                {
                    Add(Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(o));
                }
                else if (o is DateTime)
                {
                    Add(Microsoft.VisualBasic.CompilerServices.Conversions.ToDate(o));
                }
                else if (o is Autodesk.Map.IM.Data.Provider.DataParameter)
                {
                    // A ready-made parameter keeps its own name and type and still raises the
                    // count used for later generated names.
                    Add((Autodesk.Map.IM.Data.Provider.DataParameter)o);
                }
                else
                {
                    Add(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(o));
                }
            }
        }

        /// <summary>
        /// Entfernt alle Einträge
        /// </summary>
        public void Clear()
        {
            mParameters.Clear();
        }

        /// <summary>
        /// Liefert die Anzahl der enthaltenen Einträge
        /// </summary>
        public int Count
        {
            get
            {
                return mParameters.Count;
            }
        }

        /// <summary>
        /// Liefert die Parameter
        /// </summary>
        public System.Collections.Generic.List<Autodesk.Map.IM.Data.Provider.DataParameter> GetDataParameters()
        {
            // This is the live list, not a copy, so changes made through it also change this
            // collection and its count.
            return mParameters;
        }

        /// <summary> 
        /// Liefert ein Enumerator Interface zur Aufzählung der enthaltenen Einträge
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return mParameters.GetEnumerator();
        }
    }
}
