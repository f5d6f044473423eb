/*
 * Runs one SQL query at a time over a provider Connection and reads the result rows through typed
 * accessors, each of which turns a database null into a fixed default. Open builds a Command from
 * the SQL and any queued RecordParameters and executes it into a DataReader; Read advances the
 * rows, and Close or Dispose release the reader and command. Accessors that take a column name
 * resolve it through GetIndex and then call their index-based overloads. ReadProperties and
 * ReadCustomProperties fill an object's writable, attributed properties by reflection, walking up
 * its base types; ReadCustomProperties takes its values from one column holding pipe-delimited
 * key/value pairs, parsed by StringToProp. DataType builds a schema table from the current reader
 * on first use, and Close discards it.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Collections;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Data.Tools
{
    using Exception = System.Exception;
	public class RecordReader:IRecordReader, IDisposable
	{

		/// <summary>
		/// Created by Open and disposed by Close; null while no query is open.
		/// </summary>
		private Command mCommand;
		private DataReader mDataReader;
		private string mSql;
		 
		private Connection mConnection;

		/// <summary>
		/// Schema of the current result, built on first DataType call and cleared by Close so a new
		/// query gets a fresh one.
		/// </summary>
		private ITable mSchemaTable;
		
		/// <summary>
		/// Queued parameters, created on first access to Parameters; they are kept across Open and
		/// cleared by the public Close.
		/// </summary>
		private RecordParameters mParameters;

		/// <summary>
		/// Only stores the connection; no command or reader exists until Open is called.
		/// </summary>
		public RecordReader(Autodesk.Map.IM.Data.Provider.Connection connection)
		{
			mSql = "";
			mConnection = connection;
		}

		public Connection Connection
		{
			get
			{
				return mConnection;
			}
		}

		public string Sql
		{
			get
			{
				return mSql;
			}
		}

		public DataReader DataReader
		{
			get
			{
				return mDataReader;
			}
		}

		public string GetName(int index)
		{
			return mDataReader.GetName(index);
		}

		public int FieldCount
		{
			get
			{
				return mDataReader.FieldCount;
			}
		}

		public Command Command
		{
			get
			{
				return mCommand;
			}
		}
		
		public RecordParameters Parameters
		{
			get
			{
				if (mParameters == null)
				{ 
					mParameters = new RecordParameters();
				}
				return mParameters;
			}
			set
			{
				mParameters = value;
			}
		}

		public void Open(string sql)
		{
			// Passing false releases the previous reader and command but keeps the queued
			// parameters, so values added before this call reach the new command.
			this.Close(false);
			bool Error1 = false;
			try
			{
				mSql = sql;	//Save the mSql incase someone wants to see it.

				//Create a command and assign the SQL to it
				mCommand = mConnection.CreateCommand();
				mCommand.CommandText = sql;

				//Check to see if we have any parameters
				if ((mParameters != null))
				{
					// An empty parameter collection adds nothing to the command.
					if ((mParameters.Count > 0))
					{
						mCommand.Parameters.AddRange(mParameters.GetDataParameters());
					}
				}

				//Execute the command
				mDataReader = mCommand.ExecuteReader();
										
				return;
			}
			catch (Exception)
			{
				// Flags the failure so the finally block disposes whatever was half-created; mSql
				// still holds the failed SQL.
				Error1 = true;
				throw;
			}
			finally
			{
				if (Error1)
				{
					// Got a real error - close any open objects
					if ((mDataReader != null))
					{
						mDataReader.Dispose();
						mDataReader = null;
					}
					if ((mCommand != null))
					{
						mCommand.Dispose();
						mCommand = null;
					}
				}
			}
		}
		
		/// <summary>
		/// The values go to Parameters.Add first, and Open(sql) keeps them because it closes
		/// without clearing parameters.
		/// </summary>
		public void Open(string sql, params object[] dataParameterValues)
		{ 
			this.Parameters.Add(dataParameterValues);
				
			this.Open(sql);
		}


		/// <summary>
		/// Clears the parameters too, so the next Open starts without any unless they are added
		/// again.
		/// </summary>
		public void Close()
		{
			this.Close(true);
		}

		/// <summary>
		/// Only drops the reference to the connection; the connection object itself is not closed
		/// here.
		/// </summary>
		public void Dispose()
		{
			this.Close();
			if ((mConnection != null))
			{
				mConnection = null;
			}
		}

		private void Close(bool clearParameters)
		{
			if ((this.mParameters != null))
				if (clearParameters) 
					this.mParameters.Clear();

			// The reader is closed before it is disposed.
			if ((mDataReader != null)){
					mDataReader.Close();
					mDataReader.Dispose();
					mDataReader = null;

			}
			if ((mCommand != null))
			{
				mCommand.Dispose();
				mCommand = null;
			}
			if ((mSchemaTable != null))
			{
				mSchemaTable = null;
			}
		}

		public bool Read()
		{
			return mDataReader.Read();
		}

		/// <summary>
		/// Ordinals pass through unchanged; this overload exists alongside the name-based one.
		/// </summary>
		public int GetIndex(int index)
		{
			return index;
		}
		
		public bool Contains(string columnName)
		{
			return GetIndex(columnName) > -1;
		}

		/// <summary>
		/// Any lookup failure, including an unknown column, maps to -1; Contains relies on this,
		/// while the name-based accessors pass -1 straight on to the reader.
		/// </summary>
		public int GetIndex(string columnName)
		{
			int index;
			
			try
			{
				index = mDataReader.GetOrdinal(columnName);
			}
			catch (System.IndexOutOfRangeException E)
			{
				index = - 1;
			}
			catch (System.Exception E)
			{
				index = - 1;
			}
			return index;
		}

		public bool IsDBNull(string columnName)
		{
			return mDataReader.IsDBNull(GetIndex(columnName));
		}

		public bool IsDBNull(int index)
		{
			return mDataReader.IsDBNull(index);
		}

		public string StrValue(string columnName)
		{
			return StrValue(GetIndex(columnName));
		}

		public string StrValue(int index)
		{
			object Val;

			// Null gives an empty string; a double uses 15 significant digits; any other
			// non-string value is formatted with the invariant culture, so a decimal 1.5 becomes
			// "1.5" whatever the current culture.
			if (mDataReader.IsDBNull(index))
			{
				return "";
			}
			else
			{
				Val = mDataReader.GetValue(index);
				
                if (Val is string)
                {
                    return Conversions.ToString(Val);
                }
                else if (Val is double)
                {
                    return Conversions.ToDouble(Val).ToString("G15");
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}", Val);
                }
            }
        }
				
		public object Value(string columnName)
		{
			return Value(GetIndex(columnName));
		}

		public object Value(int index)
		{
			if (mDataReader.IsDBNull(index))
			{
				return null;
			}
			else
			{
				return mDataReader.GetValue(index);
			}
		}

		public long LngValue(string columnName)
		{
			return LngValue(GetIndex(columnName));
		}

		public long LngValue(int index)
		{
			object Value;

			// Null gives 0.
			if (mDataReader.IsDBNull(index))
			{
				return 0;
			}
			else
			{
				Value = mDataReader.GetValue(index);
				if (Value is long || Value is int || Value is short)
				{
					return Conversions.ToLong(Value);
				}
				else
				{
					// Non-integer values go through text and Val, then are rounded to even, so 2.5
					// gives 2 and 3.5 gives 4; a result beyond the long range throws
					// OverflowException because of checked.
					return checked((long) System.Math.Round(Conversion.Val(Operators.ConcatenateObject(Value, ""))));
				}
			}
		}

		public int IntValue(string columnName)
		{
			return IntValue(GetIndex(columnName));
		}

		public int IntValue(int index)
		{
			// Null gives 0; a value outside the int range throws OverflowException.
			return checked((int) LngValue(index));
		}

		public double DblValue(string columnName)
		{
			return DblValue(GetIndex(columnName));
		}

		public double DblValue(int index)
		{
			// Null gives 0.
			if (mDataReader.IsDBNull(index))
			{
				return 0;
			}
			else
			{
				return Conversions.ToDouble(mDataReader[index]);
			}
		}

		public bool BoolValue(string columnName)
		{
			return BoolValue(GetIndex(columnName));
		}

		public bool BoolValue(int index)
		{
			// Null gives false.
			if (mDataReader.IsDBNull(index))
			{
				return false;
			}
			else
			{
				return Conversions.ToBoolean(mDataReader[index]);
			}
		}

		public System.DateTime DateValue(string columnName)
		{
			return DateValue(GetIndex(columnName));
		}

		public System.DateTime DateValue(int index)
		{
			if (IsDBNull(index))
			{
				// Null gives midnight on 1 January 1900 instead of throwing.
				return new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			}
			else
			{
				return Conversions.ToDate(mDataReader[index]);
			}
		}

		public Graphic.Geometry GeometryValue(string columnName)
		{
			return GeometryValue(GetIndex(columnName));
		}

		public Graphic.Geometry GeometryValue(int index)
		{
			// Null gives a null geometry.
			if (mDataReader.IsDBNull(index))
			{
				return null;
			}
			else
			{
				return mDataReader.GetGeometry(index);
			}
		}

        /// <summary>
        /// Fills each writable property carrying DbSerializable from the current row; value must
        /// not be null. GetProperties already includes inherited public properties, so
        /// usedProperties stops a name found again at a base level from being loaded twice. If
        /// SwitchPropertyName is set, the property loads only when that other property reads as
        /// nonzero. The column is ColumnName when it is non-empty, otherwise the property name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void ReadProperties(object value)
		{
			// Find all the properties that need to be set
			// These will have a DbSerializable attribute, which 
			// defines the database column name...
			string colName;
			PropertyInfo pi;
			Type t;
			object[] attrs;
			int i, j;
			DbSerializable attr;
			bool found;			
			ArrayList usedProperties = new ArrayList();
			usedProperties.Clear();
			
			t = value.GetType();
			do
			{
				// Get the properties for this level of the type hierarchy				
				PropertyInfo[] pis = t.GetProperties();
				for (i = 0; i < pis.Length; i++)
				{
					pi = pis[i];
					if (pi.CanWrite)
					{
						// Check for "writeable" properties only...
						attrs = pi.GetCustomAttributes(typeof(DbSerializable), false);
						for (j = 0; j < attrs.Length; j++)
						{
							attr = (DbSerializable) attrs[j];
							if (!(usedProperties.Contains(pi.Name)))
							{
								// First check whether or not this property should be 
								// serialized and deserialized.  Use the SwitchPropertyName 
								// if specified.
								//
								// Start by assumning that the value should be loaded...
								if (Operators.CompareString(attr.SwitchPropertyName, "", false) == 0)
								{
									found = true;
								}
								else
								{
									found = Conversions.ToLong(Versioned.CallByName(value, attr.SwitchPropertyName, CallType.Get, null)) != 0;
								}
								if (found)
								{
									usedProperties.Add(pi.Name);
									
									if (Operators.CompareString(attr.ColumnName, "", false) > 0)
									{
										colName = attr.ColumnName;
									}
									else
									{
										colName = pi.Name;
									}
									
									// Load in values based on their type...
									switch (pi.PropertyType.FullName)
									{
										// Strings get StrValue, so a null column sets "".
										case "System.String" : 
											Versioned.CallByName(value, pi.Name, CallType.Let, StrValue(colName));
											break;
										// All integer widths are read as long; CallByName converts
										// the value to the property's own type.
										case "System.Long" : 
										case "System.Int32" : 
										case "System.Int16" : 
										case "System.Int64" : 
											Versioned.CallByName(value, pi.Name, CallType.Let, LngValue(colName));
											break;
										case "System.Double" : 
											Versioned.CallByName(value, pi.Name, CallType.Let, DblValue(colName));
											break;
										case "System.Boolean" : 
											Versioned.CallByName(value, pi.Name, CallType.Let, BoolValue(colName));
											break;
										default : 
											// Check to see if this is an enum...
											if ((pi.PropertyType.BaseType == null))
											{
												// Err().Raise throws, so a property of an
												// unsupported type stops the load partway, after
												// earlier properties have already been set.
												Information.Err().Raise(-2147221503, null, "Can not deserialize Type " + pi.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + pi.Name, null, null);
											}
											else if (Operators.CompareString(pi.PropertyType.BaseType.FullName, "System.Enum", false) == 0)
											{
												// Enums are loaded from their numeric column value.
												Versioned.CallByName(value, pi.Name, CallType.Let, LngValue (colName));
											}
											else
											{
												Information.Err().Raise(-2147221503, null, "Can not deserialize Type " + pi.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + pi.Name, null, null);
											}
											break;
									}
								}
							}
						}
					}
				}
				// Go on up to the parent...
				if ((t.BaseType == null))
				{
					break;
				}
				else
				{
					// Walking up to the base type ends after System.Object, whose BaseType is
					// null.
					t = t.BaseType;
				}
			}
			while (true);
		}

		public Hashtable HashtableValue(string columnName)
		{
			return HashtableValue(GetIndex(columnName));
		}

		/// <summary>
		/// A null column gives an empty string, so the result is an empty Hashtable.
		/// </summary>
		public Hashtable HashtableValue(int index)
		{
			Hashtable hash = new Hashtable();
			string propData = StrValue(index);
			
			StringToProp(propData, hash);
			return hash;
		}
		
		/// <summary>
		/// Splits on "|" into alternating key and value elements; an empty string adds nothing.
		/// </summary>
		private void StringToProp(string propData, Hashtable keyValue)
		{
			if (Operators.CompareString(propData, "", false) != 0)
			{
				string item;
				string key;
				string[] subs = Strings.Split(propData, "|", -1, CompareMethod.Binary);
				int i;
				// The bound is UBound minus 2, so the last pair is read only when another element
				// follows it: "A|1|B|2|" gives subs of length 5 and reads pairs at i=0 and i=2,
				// while "A|1|B|2" reads only A.
				for (i = 0; i <= Information.UBound(subs, 1) - 2; i += 2)
				{
					item = subs[i + 1];
					// Decodes the escapes "#0" to "|", "#1" to "#", "#2" to a line feed and "#3"
					// to a carriage return; each escape consumes two characters, and any other
					// digit after "#" adds nothing.
					if (Strings.InStr(item, "#", CompareMethod.Binary) > 0)
					{
						string temp = item;
						item = "";
						while (true)
						{
							if (Operators.CompareString(temp, "", false) == 0)
							{
								break;
							}
                            if (Operators.CompareString(Conversions.ToString(temp[0]), "#", false) == 0)
                            {
                                switch (temp[1])
                                {
                                    case '0': item += "|"; break;
                                    case '1': item += "#"; break;
                                    case '2': item += "\n"; break;
                                    case '3': item += "\r"; break;
                                }
                                temp = Strings.Mid(temp, 3);
                            }
                            else
                            {
                                item += Conversions.ToString(temp[0]);
                                temp = Strings.Mid(temp, 2);
                        }
					}
					}
					key = subs[i] ?? "";
					// Keys are upper-cased and trimmed, so " a " and "A" collide, and
					// Hashtable.Add throws ArgumentException on such a duplicate.
					key = key.ToUpper().Trim();
					keyValue.Add(key, item);
				}
			}
		}

		public void ReadCustomProperties(string columnName, object value)
		{
			ReadCustomProperties(GetIndex(columnName), value);
		}

        /// <summary>
        /// Reads the given column as a key/value string and sets each writable property marked
        /// DbCustomSerializable whose upper-cased name is a key; properties without a matching key
        /// keep their current values. Unlike ReadProperties, it has no switch property and no
        /// column renaming.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void ReadCustomProperties(int index, object value)
		{
			// Find all the properties that need to be set
			// These will have a DbCustomSerializable attribute and 
			// are looked up by their property name...
			//			
			Hashtable keyValue = new Hashtable();
			string propData = StrValue(index);
			StringToProp(propData, keyValue);

			PropertyInfo pi;
			Type t;
			object[] attrs;
			string colName;
			int i, j;
			ArrayList usedProperties = new ArrayList();
			usedProperties.Clear();
			t = value.GetType();
			do
			{
				// Get the properties for this level of the type hierarchy				
				PropertyInfo[] pis = t.GetProperties();
				for (i = 0; i < pis.Length; i++)
				{
					pi = pis[i];
					if (pi.CanWrite)
					{
						// Check for "writeable" properties only...
						attrs = pi.GetCustomAttributes(typeof(DbCustomSerializable), false);
						if (attrs.Length > 0)
						{
							if (!(usedProperties.Contains(pi.Name)))
							{
								usedProperties.Add(pi.Name);
								colName = pi.Name.ToUpper();
								if (keyValue.ContainsKey(colName))
								{
									// Load in values based on their type...
									switch (pi.PropertyType.FullName)
									{
										case "System.String" : 
											Versioned.CallByName(value, pi.Name, CallType.Let, keyValue[colName]);
											break;
										case "System.Long" : 
										case "System.Int32" : 
										case "System.Int16" : 
										case "System.Int64" : 
											// Val returns a double, which CallByName converts to
											// the property type; Val reads only a leading number,
											// so "12abc" gives 12.
											Versioned.CallByName(value, pi.Name, CallType.Let, Conversion.Val(keyValue[colName]));
											break;
										case "System.Double" : 
											Versioned.CallByName(value, pi.Name, CallType.Let, Conversion.Val(keyValue[colName]));
											break;
										case "System.Boolean" : 
											// A boolean is loaded from a number, so "1" sets true,
											// while the text "True" has no leading number, gives 0
											// and sets false.
											Versioned.CallByName(value, pi.Name, CallType.Let, Conversion.Val(keyValue[colName]));
											break;
										default : 
											// Check to see if this is an enum...
											if ((pi.PropertyType.BaseType == null))
											{
												Information.Err().Raise(-2147221503, null, "Can not deserialize Type " + pi.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + pi.Name, null, null);
											}
											else if (Operators.CompareString(pi.PropertyType.BaseType.FullName, "System.Enum", false) == 0)
											{
												Versioned.CallByName(value, pi.Name, CallType.Let, Conversion.Val(keyValue[colName]));
											}
											else
											{
												Information.Err().Raise(-2147221503, null, "Can not deserialize Type " + pi.PropertyType.FullName + " for " + value.GetType().FullName + " -> " + pi.Name, null, null);
											}
											break;
									}
								}								
							}
						}
					}
				}
				// Go on up to the parent...
				if ((t.BaseType == null))
				{
					break;
				}
				else
				{
					t = t.BaseType;
				}
			}
			while (true);
		}

		/// <summary>
		/// The buffer is cleared first and then gets every column in reader order, with the value
		/// as StrValue text, so nulls become "", plus its data type.
		/// </summary>
		public void BufferValue(RecordBuffer buffer)
		{
			buffer.Clear();

            // Load a record buffer from the results...
            int i;

            for (i = 0; i <= mDataReader.FieldCount - 1; i++)
            {
                buffer.Add(mDataReader.GetName(i), this.StrValue(i), this.DataType(i));
            }
        }
	
		public DataType DataType(string columnName)
		{
			return this.DataType(GetIndex(columnName));
		}

		/// <summary>
		/// Looks up the schema attribute at the same position as the reader column; the first call
		/// on each query builds the virtual table.
		/// </summary>
		public DataType DataType(int index)
		{
			if ((mSchemaTable == null))
			{
				mSchemaTable = mDataReader.CreateVirtualTable();
			}

			return mSchemaTable.Attributes[index].TopobaseDataType;
		}
	}
}
