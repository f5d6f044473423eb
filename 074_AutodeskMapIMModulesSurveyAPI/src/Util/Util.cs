/*
 * Converts values between survey objects and database attributes, and wraps one database row or
 * feature as an in-memory array of values indexed by a column enum T. Each converter maps DBNull
 * to a sentinel (MinValue, false or null) on reading and maps that sentinel back to DBNull on
 * writing. DataColumnAttribute gives an enum field its column name and converter type, and
 * DataTableAttribute gives the enum its table name and feature-class flags. LightDataRowWrapper<T>
 * gets its layout from a descriptor that Reflection.TableCache returns for T: the constructor
 * binds the column definitions against an open connection, CreateStructure loads a row through the
 * converters, and Insert, Update, Delete, Reset and Feature write or rebuild rows according to the
 * wrapper's State.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Reflection = Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.Reflection;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
	/// <summary>
	/// Thrown when a field point XML file cannot be used; the resource message is fixed and the
	/// cause is kept as the inner exception.
	/// </summary>
	public class InvalidFieldPointXmlException : SurveyDataException
	{
		public InvalidFieldPointXmlException(System.Exception innerException)
			: base(Resources.ExceptionMsgInvalidFieldPointXmlFile, innerException)
		{
		}
	}

	/// <summary>
	/// Uses the same resource message as InvalidFieldPointXmlException but is a separate type, so a
	/// catch clause can handle the imported-file case on its own.
	/// </summary>
	public class InvalidImportedFieldPointXmlException : SurveyDataException
	{
		public InvalidImportedFieldPointXmlException(System.Exception innerException)
			: base(Resources.ExceptionMsgInvalidFieldPointXmlFile, innerException)
		{
		}
	}

	public class BoolSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(bool).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			// DBNull reads as false, so a stored null and a stored false look the same here;
			// ConvertToDB passes the value through, so the result is always written as a bool and
			// never as DBNull.
			if (attribute.IsDBNull)
				return false;
			else
				return attribute.ValueBool;
		}

		public object ConvertToDB(object value)
		{
			return value;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	public class DateTimeSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(DateTime).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			// DateTime.MinValue stands for a database null in both directions: DBNull reads as
			// MinValue, and ConvertToDB turns MinValue back into DBNull.
			if (attribute.IsDBNull)
				return DateTime.MinValue;
			else
				return attribute.ValueDateTime;
		}

		public object ConvertToDB(object value)
		{
			// Unboxing needs a boxed DateTime; a null value throws NullReferenceException and any
			// other type throws InvalidCastException.
			DateTime dt = (DateTime)value;
			if (dt == DateTime.MinValue)
				return DBNull.Value;
			else
				return dt;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	/// <summary>
	/// Works like DoubleSurveyDBConverter, and also stores infinity as the number 999999.
	/// </summary>
	public class DoubleIncInfSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(double).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			if (attribute.IsDBNull)
				return double.MinValue;

			double val = attribute.ValueDouble;
			// Example: a stored 999999 reads as +Infinity, and writing either +Infinity or
			// -Infinity stores 999999, so both come back as +Infinity.
			if (val == 999999d)
				return double.PositiveInfinity;
			else
				return val;
		}

		public object ConvertToDB(object value)
		{
			double val = (double)value;
			// double.MinValue is finite, so the null check and the infinity check never match the
			// same value.
			if (val == double.MinValue)
				return DBNull.Value;
			else if (double.IsInfinity(val))
				return 999999d;
			else
				return val;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	public class DoubleSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(double).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			// double.MinValue is the null sentinel, so a real stored double.MinValue is written
			// back as DBNull.
			if (attribute.IsDBNull)
				return double.MinValue;
			else
				return attribute.ValueDouble;
		}

		public object ConvertToDB(object value)
		{
			double val = (double)value;
			if (val == double.MinValue)
				return DBNull.Value;
			else
				return val;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	public class GuidSurveyDBConverter : ISurveyDBConverter
	{
		/// <summary>
		/// The handle is for Guid? because null, not a sentinel Guid, is the empty value here.
		/// </summary>
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(Guid?).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			if (attribute.IsDBNull)
				return null;
			else
				return attribute.ValueGuid;
		}

		public object ConvertToDB(object value)
		{
			// Both a boxed Guid and null cast to Guid?; null then becomes DBNull.
			Guid? val = (Guid?)value;
			if (!val.HasValue)
				return DBNull.Value;
			else
				return val.Value;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	public class IntSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(int).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			// int.MinValue is the null sentinel; a column that really holds int.MinValue would be
			// written back as DBNull.
			if (attribute.IsDBNull)
				return int.MinValue;
			else
				return attribute.ValueInt;
		}

		public object ConvertToDB(object value)
		{
			int val = (int)value;
			if (val == int.MinValue)
				return DBNull.Value;
			else
				return val;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	public class LongSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(long).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			// long.MinValue is the null sentinel, which GetFeature also rejects as a missing FID.
			if (attribute.IsDBNull)
				return long.MinValue;
			else
				return attribute.ValueLong;
		}

		public object ConvertToDB(object value)
		{
			long val = (long)value;
			if (val == long.MinValue)
				return DBNull.Value;
			else
				return val;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	public class ObjectSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(Object).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			// Passes values through unchanged and maps only null to and from DBNull.
			if (attribute.IsDBNull)
				return null;
			else
				return attribute.Value;
		}

		public object ConvertToDB(object value)
		{
			if (value == null)
				return DBNull.Value;
			else
				return value;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	public class StringSurveyDBConverter : ISurveyDBConverter
	{
		private static RuntimeTypeHandle? runtimeTypeHandle = typeof(string).TypeHandle;

		public object ConvertToSurvey(Autodesk.Map.IM.Data.Attribute attribute)
		{
			if (attribute.IsDBNull)
				return null;
			else
				return attribute.ValueString;
		}

		public object ConvertToDB(object value)
		{
			// The "as" cast gives null for a value that is not a string, so non-strings, null and
			// "" are all written as DBNull.
			string val = value as string;
			if (String.IsNullOrEmpty(val))
				return DBNull.Value;
			else
				return val;
		}

		public RuntimeTypeHandle? RuntimeTypeHandle { get { return runtimeTypeHandle; } }
	}

	/// <summary>
	/// Marks a field, which must have a non-empty column name and a non-null converter type; the
	/// constructor enforces both.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public class DataColumnAttribute : System.Attribute
	{
		private String columnName;
		private Type converterType;

		public DataColumnAttribute(string columnName, Type converterType)
		{
			if (String.IsNullOrEmpty(columnName))
				throw new ArgumentNullException("columnName");
			if (converterType == null)
				throw new ArgumentNullException("converterType");

			this.columnName = columnName;
			this.converterType = converterType;
		}

		public string ColumnName { get { return columnName; } }
		public Type ConverterType { get { return converterType; } }
	}

	/// <summary>
	/// Marks the column enum with its table name; a geometry may be requested only for a feature
	/// class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
	public class DataTableAttribute : System.Attribute
	{
		private string tableName;
		private bool useGeometry;
		private bool isFeatureClass;

		public DataTableAttribute(string tableName, bool isFeatureClass, bool useGeometry = false)
		{
			this.tableName = tableName;
			this.useGeometry = useGeometry;
			this.isFeatureClass = isFeatureClass;

			if (string.IsNullOrEmpty(tableName))
				throw new ArgumentNullException("tableName");

			// Only isFeatureClass=false together with useGeometry=true throws; the other three
			// combinations are accepted.
			if (!isFeatureClass & useGeometry)
				throw new ArgumentException(Properties.ResourcesBaseLayers.ExceptionMsgOnlyForAFeatureClassAGeometryIsAllowed);
		}

		public string TableName { get { return tableName; } }
		public bool UseGeometry { get { return useGeometry; } }
		public bool IsFeatureClass { get { return isFeatureClass; } }
	}

	/// <summary>
	/// T is the column enum. Its numeric values index both the descriptor and values, and the
	/// descriptor supplies extra slot indexes for the primary key and the geometry.
	/// </summary>
	public abstract class LightDataRowWrapper<T> : Layers.ExposeConnectionBase where T : struct
	{
		/// <summary>
		/// Stays null until CreateStructure runs, so GetValue, SetValue and KeyValue fail before a
		/// row has been loaded.
		/// </summary>
		private object[] values;

		[BlameCallerForException(typeof(ArgumentNullException))]
		protected LightDataRowWrapper(TBConnection connection)
			: base(connection)
		{
			// The connection must be non-null and open, and T's column definitions are bound
			// before any row is loaded.
			if ((connection == null) || (((Autodesk.Map.IM.Data.Provider.Connection)connection).State != System.Data.ConnectionState.Open))
				throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);

			SetDataColumnDefinitionPerType(connection);
		}

		/// <summary>
		/// Loads the row first and sets the state afterwards, so the state always describes a
		/// values array that is already filled.
		/// </summary>
		protected void CreateStructure(Autodesk.Map.IM.Data.Row row, State initialState)
		{
			CreateStructure(row);
			SetInitialState(initialState);
		}

		protected void CreateStructure(Autodesk.Map.IM.Data.Row row)
		{
			Reflection.TableDescriptor td = TableDescriptor;

			if (row == null)
				throw new ArgumentNullException("row");

			// Table names are compared case-insensitively; a row from any other table is rejected
			// together with the name of T.
			if (String.Compare(row.Table.Name, td.TableName, StringComparison.InvariantCultureIgnoreCase) != 0)
				throw new RowWrapperException(Properties.ResourcesBaseLayers.ExceptionMsgDifferentTableNameThanOnDefinitionEnum, row.Table.Name, td.TableName, typeof(T).ToString());

			Autodesk.Map.IM.Data.Feature feature = null;
			// A feature class needs a Feature instance, because the FID and the geometry are read
			// from it further down.
			if (td.IsFeatureClass)
			{
				feature = row as Autodesk.Map.IM.Data.Feature;

				if (feature == null)
					throw new RowWrapperException(Properties.ResourcesBaseLayers.ExceptionMsgRowMustBeOfTypeFeatureIfItIsDefinedAsFeatureClassOnEnum, typeof(T).ToString());
			}

			values = new object[td.ColumnCount];

			Autodesk.Map.IM.Data.Attributes atts = row.Attributes;

			// If the enum has no primary key column, the key is kept in its own PrimaryKeyIndex
			// slot: the FID for features, or the attribute value for plain tables.
			if (!td.IsPrimaryKeyInDefinition)
			{
				var pkAtt = atts.PrimaryKey;
				if (pkAtt == null)
					throw new RowWrapperException(Properties.ResourcesBaseLayers.ExceptionMsgNoPrimaryKeyInAttributesOnTableExists, td.TableName);

				if (td.IsFeatureClass)
					values[td.PrimaryKeyIndex] = feature.FID;
				else
					values[td.PrimaryKeyIndex] = row.Attributes[td.PrimaryKeyAttributeIndex].Value;
			}

			// Every descriptor column must exist in the row; each value passes through its
			// converter, so DBNull arrives as that converter's sentinel.
			foreach (var cd in td.ColumnDescriptors)
			{
				Autodesk.Map.IM.Data.Attribute att = atts[cd.DataBaseName];
				if (att == null)
					throw new RowWrapperException(Properties.ResourcesBaseLayers.ExceptionMsgAttributeDefinedInEnumOnColumnDoesntExistInTable, typeof(T).ToString(), cd.Key.ToString(), td.TableName);

				ISurveyDBConverter conv = cd.Converter;
				object value = conv.ConvertToSurvey(att);

				values[cd.Index] = value;
			}

			if (td.UseGeometry)
				values[td.GeometryIndex] = ((Autodesk.Map.IM.Data.Row)feature).Geometry;
		}

		/// <summary>
		/// long.MinValue is the sentinel for a null FID, so it is rejected before any lookup; the
		/// geometry is fetched only when T defines one.
		/// </summary>
		protected Autodesk.Map.IM.Data.Feature GetFeature(long fid)
		{
			if (fid == long.MinValue)
				throw new ArgumentNullException("fid");

			Autodesk.Map.IM.Data.Feature feature = FeatureClass.GetFeature(fid, UseGeometry, false);
			if (feature == null)
				throw new FeatureNotFoundException(fid);

			return feature;
		}

		/// <summary>
		/// Removes the stored row by FID for feature classes and by KeyValue otherwise.
		/// </summary>
		protected override void Delete()
		{
			if (TableDescriptor.IsFeatureClass)
				FeatureClass.DeleteFeature(FeatureFID);
			else
				Table.DeleteRow(KeyValue);
		}

		/// <summary>
		/// Creates a new row carrying the current key, copies values into it through the
		/// converters, and then inserts it.
		/// </summary>
		protected override void Insert()
		{
			if (TableDescriptor.IsFeatureClass)
			{
				var fc = FeatureClass;

				var feature = fc.CreateFeature(FeatureFID);
				UpdateFeatureRow(feature);

				fc.InsertFeature(ref feature, false, false);
			}
			else
			{
				var t = Table;

				var row = t.CreateRow(KeyValue);
				UpdateDataRow(row);

				t.InsertRow(ref row, false, false);
			}
		}

		/// <summary>
		/// Re-reads the stored row, overwrites its attributes with the in-memory values and saves
		/// it; a missing row raises NoFIDFeatureExistException.
		/// </summary>
		protected override void Update()
		{
			if (TableDescriptor.IsFeatureClass)
			{
				var fc = FeatureClass;

				var feature = fc.GetFeature(FeatureFID, true, false);
				if (feature == null)
					throw new NoFIDFeatureExistException(fc.Name, FeatureFID);

				UpdateFeatureRow(feature);

				fc.UpdateFeature(ref feature, false, true, false);
			}
			else
			{
				var t = Table;

				var row = t.GetRow(KeyValue, false, false);
				if (row == null)
					throw new Autodesk.Map.IM.Modules.Survey.API.Exceptions.NoFIDFeatureExistException(((Autodesk.Map.IM.Data.Table)t).Name, KeyValue);

				UpdateDataRow(row);

				t.UpdateRow(ref row, false, false, false);
			}
		}

		/// <summary>
		/// Creates a feature without passing an FID and copies the column values into it through
		/// the converters.
		/// </summary>
		protected Feature CloneFeature()
		{
			Feature feature = FeatureClass.CreateFeature();
			UpdateDataRow(feature);
			return feature;
		}

		/// <summary>
		/// Example: a column whose enum value is 3 maps to TableDescriptor[3].
		/// </summary>
		protected string AttributeDBName(T column)
		{
			return TableDescriptor[Convert.ToInt32(column)].DataBaseName;
		}

		/// <summary>
		/// Writes the attributes first, then the geometry slot when T defines one.
		/// </summary>
		private void UpdateFeatureRow(Autodesk.Map.IM.Data.Feature feature)
		{
			if (feature == null)
				throw new ArgumentNullException("feature");

			Reflection.TableDescriptor td = TableDescriptor;

			UpdateDataRow(feature);

			if (td.UseGeometry)
				((Autodesk.Map.IM.Data.Row)feature).Geometry = (Autodesk.Map.IM.Graphic.Geometry)values[td.GeometryIndex];
		}

		/// <summary>
		/// Writes each slot back through its converter's ConvertToDB, so sentinels become DBNull; a
		/// column missing from the row throws RowWrapperException.
		/// </summary>
		private void UpdateDataRow(Autodesk.Map.IM.Data.Row row)
		{
			if (row == null)
				throw new ArgumentNullException("row");

			Reflection.TableDescriptor td = TableDescriptor;

			foreach (var cd in td.ColumnDescriptors)
			{
				Autodesk.Map.IM.Data.Attribute att = row.Attributes[cd.DataBaseName];
				if (att == null)
					throw new RowWrapperException(Properties.ResourcesBaseLayers.ExceptionMsgAttributeDefinedInEnumOnColumnDoesntExistInTable, typeof(T).ToString(), cd.Key.ToString(), td.TableName);

				ISurveyDBConverter conv = cd.Converter;

				att.Value = conv.ConvertToDB(values[cd.Index]);
			}
		}

		/// <summary>
		/// Clears only the modified flag; any other state, such as Initial or Deleted, is left as
		/// it is.
		/// </summary>
		private void ResetState()
		{
			switch (State)
			{
				case Util.State.New:
				case Util.State.NewModified:
					State = Util.State.New;
					break;

				case Util.State.Persistent:
				case Util.State.PersistentModified:
					State = Util.State.Persistent;
					break;
			}
		}

		/// <summary>
		/// Builds a label for log messages, such as "FID: 42, &lt;class name&gt;" for features; for
		/// tables the "ID: x, " prefix is added only when an ID attribute exists and is non-empty.
		/// </summary>
		protected override string RowTableInfo()
		{
			if (TableDescriptor.IsFeatureClass)
			{
				var fc = FeatureClass;
				long fid = FeatureFID;
				return "FID: " + fid.ToString() + ", " + fc.Name;
			}
			else
			{
				Autodesk.Map.IM.Data.DBTable t = Table;
				var keyValueString = string.Empty;

				if (((Autodesk.Map.IM.Data.Table)t).Attributes.Contains("ID"))
				{
					keyValueString = ((Autodesk.Map.IM.Data.Table)t).Attributes["ID"].ValueString;
					if (!string.IsNullOrEmpty(keyValueString))
					{
						keyValueString = "ID: " + keyValueString + ", ";
					}
				}
				keyValueString += ((Autodesk.Map.IM.Data.Table)t).Name;
				return keyValueString;
			}
		}

		/// <summary>
		/// The enum's numeric value is the slot index, so a value outside the array throws
		/// IndexOutOfRangeException.
		/// </summary>
		protected object GetValue(T column)
		{
			return values[Convert.ToInt32(column)];
		}

		protected void SetValue(T column, object value)
		{
			values[Convert.ToInt32(column)] = value;
		}

		protected object KeyValue
		{
			get
			{
				Reflection.TableDescriptor td = TableDescriptor;
				return values[td.PrimaryKeyIndex];
			}
		}

		/// <summary>
		/// Valid only for feature classes; the key slot must hold a boxed long, or the unboxing
		/// cast throws.
		/// </summary>
		protected long FeatureFID
		{
			get
			{
				Reflection.TableDescriptor td = TableDescriptor;

				if (!td.IsFeatureClass)
					throw new NotSupportedException(string.Format(Properties.ResourcesBaseLayers.ExceptionMsgThisTableIsNotDefinedAsFeatureClass, td.TableName, typeof(T).ToString()));

				return (long)values[td.PrimaryKeyIndex];
			}
		}

		protected bool UseGeometry
		{
			get
			{
				Reflection.TableDescriptor td = TableDescriptor;
				return td.UseGeometry;
			}
		}

		protected Autodesk.Map.IM.Graphic.Geometry FeatureGeometry
		{
			get
			{
				Reflection.TableDescriptor td = TableDescriptor;

				if (!td.UseGeometry)
					throw new NotSupportedException(string.Format(Properties.ResourcesBaseLayers.ExceptionMsgThisTableIsNotDefinedWithAGeometry, td.TableName, typeof(T).ToString()));

				return (Autodesk.Map.IM.Graphic.Geometry)values[td.GeometryIndex];
			}
			set
			{
				Reflection.TableDescriptor td = TableDescriptor;

				if (!td.UseGeometry)
					throw new NotSupportedException(string.Format(Properties.ResourcesBaseLayers.ExceptionMsgThisTableIsNotDefinedWithAGeometry, td.TableName, typeof(T).ToString()));

				values[td.GeometryIndex] = value;
			}
		}

		/// <summary>
		/// Looked up again on every access instead of being stored in a field.
		/// </summary>
		private Reflection.TableDescriptor TableDescriptor
		{
			get { return Reflection.TableCache.GetType(typeof(T).TypeHandle); }
		}

		protected Autodesk.Map.IM.Data.FeatureClass FeatureClass
		{
			get
			{
				Reflection.TableDescriptor td = TableDescriptor;

				if (!td.IsFeatureClass)
					throw new NotSupportedException(string.Format(Properties.ResourcesBaseLayers.ExceptionMsgThisTableIsNotDefinedAsFeatureClass, td.TableName, typeof(T).ToString()));

				Autodesk.Map.IM.Data.FeatureClass fc = Connection.FeatureClasses[td.TableName];
				if (fc == null)
					throw new FeatureClassNotFoundException(td.TableName);

				return fc;
			}
		}

		/// <summary>
		/// Each access builds a new DBTable for the descriptor's table name.
		/// </summary>
		private Autodesk.Map.IM.Data.DBTable Table
		{
			get
			{
				Reflection.TableDescriptor td = TableDescriptor;
				return new Autodesk.Map.IM.Data.DBTable((Autodesk.Map.IM.Data.Provider.Connection)Connection, td.TableName);
			}
		}

		/// <summary>
		/// Builds a library feature that matches State: New gives a fresh feature with the FID;
		/// NewModified adds the in-memory values to it; Persistent loads the stored feature;
		/// PersistentModified loads it and overlays the in-memory values. Any other state throws
		/// InvalidOperationException.
		/// </summary>
		protected Autodesk.Map.IM.Data.Feature Feature
		{
			get
			{
				Reflection.TableDescriptor td = TableDescriptor;

				Autodesk.Map.IM.Data.FeatureClass fc = FeatureClass;

				Autodesk.Map.IM.Data.Feature feature = null;
				switch (State)
				{
					case State.New:
						feature = fc.CreateFeature(FeatureFID);
						break;
					case State.NewModified:
						feature = fc.CreateFeature(FeatureFID);
						UpdateFeatureRow(feature);
						break;
					case State.Persistent:
						feature = fc.GetFeature(FeatureFID, td.UseGeometry, false);
						break;
					case State.PersistentModified:
						feature = fc.GetFeature(FeatureFID, td.UseGeometry, false);
						UpdateFeatureRow(feature);
						break;
					default:
						throw new InvalidOperationException(Properties.ResourcesBaseLayers.ExceptionMsgDataRowStateIsDeletedNoOperationsAreAnymoreAllowed);
				}

				return feature;

			}
		}

		protected static Feature CreateFeature(TBConnection connection)
		{
			return CreateFeature(connection, null);
		}

		/// <summary>
		/// Static, so it needs no loaded wrapper. When referenceRowName is given, the named
		/// reference row fills in default values, and an unknown name throws
		/// NoReferenceRowFoundException.
		/// </summary>
		protected static Feature CreateFeature(TBConnection connection, string referenceRowName)
		{
			if ((connection == null) || (((Autodesk.Map.IM.Data.Provider.Connection)connection).State != System.Data.ConnectionState.Open))
				throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);

			Reflection.TableDescriptor td = Reflection.TableCache.GetType(typeof(T).TypeHandle);

			if (!td.IsFeatureClass)
				throw new NotSupportedException(string.Format(Properties.ResourcesBaseLayers.ExceptionMsgThisTableIsNotDefinedAsFeatureClass, td.TableName, typeof(T).ToString()));

			Autodesk.Map.IM.Data.FeatureClass fc = connection.FeatureClasses[td.TableName];
			if (fc == null)
				throw new FeatureClassNotFoundException(td.TableName);

			Feature feature = fc.CreateFeature();
			if (!string.IsNullOrEmpty(referenceRowName))
			{
				Autodesk.Map.IM.Data.Reference.ReferenceRow referenceRow = connection.ReferenceRows.GetReferenceRow((Autodesk.Map.IM.Data.Table)fc, referenceRowName);
				if (referenceRow == null)
					throw new NoReferenceRowFoundException(referenceRowName, fc);

				referenceRow.SetDefaultValues((Autodesk.Map.IM.Data.Row)feature);
			}
			return feature;
		}

		/// <summary>
		/// Runs Save inside a transaction on the wrapper's connection and commits it when Save
		/// succeeds.
		/// </summary>
		public virtual void SaveInTransaction()
		{
			var t = (Autodesk.Map.IM.Data.Provider.Transaction)null;

			try
			{
				t = ((Autodesk.Map.IM.Data.Provider.Connection)Connection).BeginTransaction();

				Save();
				t.Commit();
			}
			catch (SurveyDataException)
			{
				// A SurveyDataException still commits the transaction; if that commit fails, the
				// error is only logged, and the original exception is rethrown.
				try
				{
					if (t != null)
						t.Commit();
				}
				catch (System.Exception ex)
				{
					log4net.LogManager.GetLogger(typeof(LightDataRowWrapper<T>)).Error(
						String.Format(Properties.Resources.LogSaveFeatureFailed, RowTableInfo()), ex);
				}
				throw;
			}
			catch (System.Exception)
			{
				// For any other exception the transaction is rolled back and errors from the
				// rollback are swallowed, so the original exception is the one rethrown.
				if (t != null)
				{
					try { t.Rollback(); }
					catch { }
				}
				throw;
			}
		}

		/// <summary>
		/// Returns early when nothing has changed, unless the state is Initial, which always
		/// reloads. Otherwise it rebuilds values from a fresh row (New) or the stored row and then
		/// clears the modified flag.
		/// </summary>
		public override void Reset()
		{
			if (!Changed && (State != Util.State.Initial))
				return;

			// A deleted wrapper has no row to reload from, so resetting it throws.
			if (State == Util.State.Deleted)
				throw new InvalidOperationException(Properties.ResourcesBaseLayers.ExceptionMsgItIsNotAllowedToResetADeletedLayer);

			Autodesk.Map.IM.Data.Row r;
			if (TableDescriptor.IsFeatureClass)
			{
				Autodesk.Map.IM.Data.FeatureClass fc = FeatureClass;
				if (New)
					r = fc.CreateFeature(FeatureFID);
				else
					r = fc.GetFeature(FeatureFID, true, false);

				if (r == null)
					throw new FeatureNotFoundException(FeatureFID);
			}
			else
			{
				Autodesk.Map.IM.Data.DBTable t = Table;

				if (New)
					r = t.CreateRow(KeyValue);
				else
					r = t.GetRow(KeyValue, false, false);
			}

			// For plain tables GetRow may give null, and CreateStructure then throws
			// ArgumentNullException.
			CreateStructure(r);
			ResetState();
		}

		/// <summary>
		/// Binds T's column definitions to the table's attributes once; when
		/// IsDataColumnDefinitionSet is already true, later calls only check the connection.
		/// </summary>
		public static void SetDataColumnDefinitionPerType(TBConnection connection)
		{
			if ((connection == null) || (((Autodesk.Map.IM.Data.Provider.Connection)connection).State != System.Data.ConnectionState.Open))
				throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);

			Reflection.TableDescriptor td = Reflection.TableCache.GetType(typeof(T).TypeHandle);
			if (!td.IsDataColumnDefinitionSet)
			{
				Autodesk.Map.IM.Data.Attributes atts = null;
				if (td.IsFeatureClass)
				{
					Autodesk.Map.IM.Data.FeatureClass fc = connection.FeatureClasses[td.TableName];
					if (fc == null)
						throw new RowWrapperException(Properties.ResourcesBaseLayers.ExcepptionMsgNoFeatureClassWithGivenNameExists, td.TableName, typeof(T).ToString());

					atts = ((Autodesk.Map.IM.Data.Table)fc).Attributes;
				}
				else
				{
					Autodesk.Map.IM.Data.DBTable table = new Autodesk.Map.IM.Data.DBTable((Autodesk.Map.IM.Data.Provider.Connection)connection, td.TableName);
					if (table == null)
						throw new RowWrapperException(Properties.ResourcesBaseLayers.ExcepptionMsgNoTableWithGivenNameExists, td.TableName, typeof(T).ToString());

					atts = ((Autodesk.Map.IM.Data.Table)table).Attributes;
				}
				td.SetDataColumnDefinition(atts);
			}
		}

		/// <summary>
		/// Two wrappers of the same T are equal when their KeyValue values are equal, and two null
		/// keys also count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as LightDataRowWrapper<T>);
		}

		public bool Equals(LightDataRowWrapper<T> obj)
		{
			if (obj == null)
				return false;
			if (KeyValue == null)
				return obj.KeyValue == null;

			return KeyValue.Equals(obj.KeyValue);
		}

		/// <summary>
		/// Uses the key's hash so that it agrees with Equals, and falls back to the base
		/// implementation when the key is null.
		/// </summary>
		public override int GetHashCode()
		{
			return (KeyValue == null) ? base.GetHashCode() : KeyValue.GetHashCode();
		}
	}

	/// <summary>
	/// The constructors are internal, so only this assembly creates it; the string parameters are
	/// passed on to SurveyException with the message.
	/// </summary>
	public class RowWrapperException : SurveyException
	{
		internal RowWrapperException()
			: base() { }

		internal RowWrapperException(string message, System.Exception innerException, params string[] parameters)
			: base(message, innerException, parameters) { }

		internal RowWrapperException(string message, params string[] parameters)
			: base(message, parameters) { }
	}
}
