using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Part of a <see cref="Connection"/> to a Topobase database. This class is part of the <see cref="MetaDataTable"/> and contains information about
	/// position finder searches.
	/// </summary>
	/// <remarks>
	/// not official documented.
	/// </remarks>
	[Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
	[Field(ATTR_ADDITIONAL_WHERE_CLAUSE, typeof(string))]
	[Field(ATTR_GEOM_COLUMN, typeof(string))]
	[Field(ATTR_GEOM_STMT_1, typeof(string))]
	[Field(ATTR_GEOM_STMT_2, typeof(string))]
	[Field(ATTR_GEOM_STMT_3, typeof(string))]
	[Field(ATTR_GEOM_STMT_4, typeof(string))]
	[Field(ATTR_GUITYPE, typeof(int))]
	[Field(ATTR_INPUT_COLUMN_1, typeof(string))]
	[Field(ATTR_INPUT_COLUMN_2, typeof(string))]
	[Field(ATTR_INPUT_COLUMN_3, typeof(string))]
	[Field(ATTR_INPUT_COLUMN_4, typeof(string))]
	[Field(ATTR_INPUT_COLUMN_5, typeof(string))]
	[Field(ATTR_INPUTTYPE_1, typeof(int))]
	[Field(ATTR_INPUTTYPE_2, typeof(int))]
	[Field(ATTR_INPUTTYPE_3, typeof(int))]
	[Field(ATTR_INPUTTYPE_4, typeof(int))]
	[Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
	[Field(ATTR_NOTFOUND_MSG_1, typeof(string))]
	[Field(ATTR_NOTFOUND_MSG_2, typeof(string))]
	[Field(ATTR_NOTFOUND_MSG_3, typeof(string))]
	[Field(ATTR_NOTFOUND_MSG_4, typeof(string))]
	[Field(ATTR_ORDER_COLUMN, typeof(string))]
	[Field(ATTR_PK_COLUMN, typeof(string))]
	[Field(ATTR_PRIORITY, typeof(int))]
	[Field(ATTR_SELECT_STMT_1, typeof(string))]
	[Field(ATTR_SELECT_STMT_2, typeof(string))]
	[Field(ATTR_SELECT_STMT_3, typeof(string))]
	[Field(ATTR_SELECT_STMT_4, typeof(string))]
	[Field(ATTR_STMT_TITLE_1, typeof(string))]
	[Field(ATTR_STMT_TITLE_2, typeof(string))]
	[Field(ATTR_STMT_TITLE_3, typeof(string))]
	[Field(ATTR_STMT_TITLE_4, typeof(string))]
	[Field(ATTR_STMT_TITLE_5, typeof(string))]
	[Field(ATTR_TABLE_NAME, typeof(string))]
	public class PositionFinderEntry : MetaDataEntry, IComparable<PositionFinderEntry>
	{
		#region GUI types

		/// <summary>
		/// Predefined gui types.
		/// </summary>
		public enum GUITypeEnum
		{
			/// <summary>
			/// Sequential.
			/// </summary>
			Sequential = 1,
			/// <summary>
			/// Flat.
			/// </summary>
			Flat = 2,
			/// <summary>
			/// Plugin.
			/// </summary>
			PlugIn = 3
		}

		#endregion

		#region Input types

		/// <summary>
		/// Predefined Input types
		/// </summary>
		public enum InputType
		{
			/// <summary>
			/// The drop-down list box.
			/// </summary>
			ComboBox = 1,
			/// <summary>
			/// The Textbox.
			/// </summary>
			TextBox = 2,
			/// <summary>
			/// The AC text box.
			/// </summary>
			ACTextBox = 3
		}

		#endregion

		#region Attribute names

		internal const string ATTR_ID = "ID";
		internal const string ATTR_ADDITIONAL_WHERE_CLAUSE = "ADDITIONAL_WHERE_CLAUSE";
		internal const string ATTR_GEOM_COLUMN = "GEOM_COLUMN";
		internal const string ATTR_GEOM_STMT_1 = "GEOM_STMT_1";
		internal const string ATTR_GEOM_STMT_2 = "GEOM_STMT_2";
		internal const string ATTR_GEOM_STMT_3 = "GEOM_STMT_3";
		internal const string ATTR_GEOM_STMT_4 = "GEOM_STMT_4";
		internal const string ATTR_GUITYPE = "GUITYPE";
		internal const string ATTR_INPUT_COLUMN_1 = "INPUT_COLUMN_1";
		internal const string ATTR_INPUT_COLUMN_2 = "INPUT_COLUMN_2";
		internal const string ATTR_INPUT_COLUMN_3 = "INPUT_COLUMN_3";
		internal const string ATTR_INPUT_COLUMN_4 = "INPUT_COLUMN_4";
		internal const string ATTR_INPUT_COLUMN_5 = "INPUT_COLUMN_5";
		internal const string ATTR_INPUTTYPE_1 = "INPUTTYPE_1";
		internal const string ATTR_INPUTTYPE_2 = "INPUTTYPE_2";
		internal const string ATTR_INPUTTYPE_3 = "INPUTTYPE_3";
		internal const string ATTR_INPUTTYPE_4 = "INPUTTYPE_4";
		internal const string ATTR_NAME = "NAME";
		internal const string ATTR_NOTFOUND_MSG_1 = "NOTFOUND_MSG_1";
		internal const string ATTR_NOTFOUND_MSG_2 = "NOTFOUND_MSG_2";
		internal const string ATTR_NOTFOUND_MSG_3 = "NOTFOUND_MSG_3";
		internal const string ATTR_NOTFOUND_MSG_4 = "NOTFOUND_MSG_4";
		internal const string ATTR_ORDER_COLUMN = "ORDER_COLUMN";
		internal const string ATTR_PK_COLUMN = "PK_COLUMN";
		internal const string ATTR_PRIORITY = "PRIORITY";
		internal const string ATTR_SELECT_STMT_1 = "SELECT_STMT_1";
		internal const string ATTR_SELECT_STMT_2 = "SELECT_STMT_2";
		internal const string ATTR_SELECT_STMT_3 = "SELECT_STMT_3";
		internal const string ATTR_SELECT_STMT_4 = "SELECT_STMT_4";
		internal const string ATTR_STMT_TITLE_1 = "STMT_TITLE_1";
		internal const string ATTR_STMT_TITLE_2 = "STMT_TITLE_2";
		internal const string ATTR_STMT_TITLE_3 = "STMT_TITLE_3";
		internal const string ATTR_STMT_TITLE_4 = "STMT_TITLE_4";
		internal const string ATTR_STMT_TITLE_5 = "STMT_TITLE_5";
		internal const string ATTR_TABLE_NAME = "TABLE_NAME";

		#endregion

		#region Fields

		/// <summary>
		/// Number of position finder items.
		/// </summary>
		public const int ItemCount = 4;

		private readonly TBConnection _tbConnection;
		private readonly List<PositionFinderItem> items = new List<PositionFinderItem>();

		#endregion

		#region Sub classes

		/// <summary>
		/// Query result of flat type searches.
		/// </summary>
		[Serializable]
		public class PFFlatResult
		{
			private readonly string key;
			private readonly string[] values;

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="key"></param>
			/// <param name="values"></param>
			public PFFlatResult(string key, string[] values)
			{
				this.key = key;
				this.values = values;
			}

			/// <summary>
			/// Primary key.
			/// </summary>
			public string Key
			{
				get { return key; }
			}
			/// <summary>
			/// Value one
			/// </summary>
			public string Value1
			{
				get { return values[0]; }
			}
			/// <summary>
			/// Value two
			/// </summary>
			public string Value2
			{
				get { return values[1]; }
			}
			/// <summary>
			/// Value three
			/// </summary>
			public string Value3
			{
				get { return values[2]; }
			}
			/// <summary>
			/// Value four
			/// </summary>
			public string Value4
			{
				get { return values[3]; }
			}
			/// <summary>
			/// Value five
			/// </summary>
			public string Value5
			{
				get { return values[4]; }
			}
			/// <summary>
			/// Array of all values.
			/// </summary>
			public string[] Values
			{
				get { return values; }
			}

			/// <summary />
			public override string ToString()
			{
				return Key;
			}
		}

		/// <summary>
		/// Query result of sequential type searches.
		/// </summary>
		[Serializable]
		public class PFSeqResult
		{
			private readonly string key;
			private readonly string value;

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="key"></param>
			/// <param name="value">first column (which will be displayed later) if there are at least two columns, else column zero.</param>
			public PFSeqResult(string key, string value)
			{
				this.key = key;
				this.value = value;
			}

			/// <summary>
			/// Primary key.
			/// </summary>
			public string Key
			{
				get { return key; }
			}
			/// <summary>
			/// Value to display
			/// </summary>
			public string Value
			{
				get { return value; }
			}

			/// <summary />
			public override string ToString()
			{
				return Value;
			}
		}

		/// <summary>
		/// Query result wrapper.
		/// </summary>
		[Serializable]
		public class PFFlatResultWrapper : IBindingList
		{
			private readonly ArrayList list;

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="list">Query result.</param>
			public PFFlatResultWrapper(ArrayList list)
			{
				this.list = list;
				ListChanged -= delegate { };
			}

			#region IBindingList Members

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="property"></param>
			public void AddIndex(PropertyDescriptor property)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <returns></returns>
			public object AddNew()
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not editable.
			/// </summary>
			public bool AllowEdit
			{
				get { return false; }
			}

			/// <summary>
			/// Not editable.
			/// </summary>
			public bool AllowNew
			{
				get { return false; }
			}

			/// <summary>
			/// Not editable.
			/// </summary>
			public bool AllowRemove
			{
				get { return false; }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="property"></param>
			/// <param name="direction"></param>
			public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="property"></param>
			/// <param name="key"></param>
			/// <returns></returns>
			public int Find(PropertyDescriptor property, object key)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public bool IsSorted
			{
				get { throw new NotImplementedException("The method or operation is not implemented."); }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public event ListChangedEventHandler ListChanged;

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="property"></param>
			public void RemoveIndex(PropertyDescriptor property)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public void RemoveSort()
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public ListSortDirection SortDirection
			{
				get { throw new NotImplementedException("The method or operation is not implemented."); }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public PropertyDescriptor SortProperty
			{
				get { throw new NotImplementedException("The method or operation is not implemented."); }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public bool SupportsChangeNotification
			{
				get { return false; }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public bool SupportsSearching
			{
				get { return false; }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public bool SupportsSorting
			{
				get { return false; }
			}

			#endregion

			#region IList Members

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="value"></param>
			/// <returns></returns>
			public int Add(object value)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public void Clear()
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Whether the PFFlatResultWrapper contains a certain value.
			/// </summary>
			/// <param name="value"></param>
			public bool Contains(object value)
			{
				return list.Contains(value);
			}

			/// <summary>
			/// Retrieves the index of a specified value from the PFFlatResultWrapper.
			/// </summary>
			/// <param name="value">An Object representing a value in the PFFlatResultWrapper.</param>
			/// <returns>The index of value if found in the list; otherwise, -1.</returns>
			public int IndexOf(object value) => list.IndexOf(value);

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="index"></param>
			/// <param name="value"></param>
			public void Insert(int index, object value)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Whether the underlying list has a fixed size.
			/// </summary>
			public bool IsFixedSize
			{
				get { return list.IsFixedSize; }
			}

			/// <summary>
			/// Read only.
			/// </summary>
			public bool IsReadOnly
			{
				get { return true; }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="value"></param>
			public void Remove(object value)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="index"></param>
			public void RemoveAt(int index)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Gets or sets the element at the specified index.
			/// </summary>
			/// <param name="index">The zero-based index of the element to locate.</param>
			public object this[int index]
			{
				get
				{
					return list[index];
				}
				set
				{
					list[index] = value;
				}
			}

			#endregion

			#region ICollection Members

			/// <summary>
			/// Not implemented.
			/// </summary>
			/// <param name="array"></param>
			/// <param name="index"></param>
			public void CopyTo(Array array, int index)
			{
				throw new NotImplementedException("The method or operation is not implemented.");
			}

			/// <summary>
			/// Current number of results.
			/// </summary>
			public int Count
			{
				get
				{
					return list.Count;
				}
			}

			/// <summary>
			/// Whether access to the underlying list is synchronized.
			/// </summary>
			public bool IsSynchronized
			{
				get { return list.IsSynchronized; }
			}

			/// <summary>
			/// Not implemented.
			/// </summary>
			public object SyncRoot
			{
				get { throw new NotImplementedException("The method or operation is not implemented."); }
			}

			#endregion

			#region IEnumerable Members

			/// <summary>
			/// An IEnumerator that can iterate through the items.
			/// </summary>
			public IEnumerator GetEnumerator()
			{
				return list.GetEnumerator();
			}

			#endregion
		}

		#endregion

		#region Constructors

		internal PositionFinderEntry([NotNull] TBConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException(nameof(connection));
			}

			_tbConnection = connection;
		}

		/// <summary>
		/// Creates a new position finder entry instance. The id is set automatically to the greatest currently existing id greather than <see cref="Connection.UseIDGreaterThan10000"/>.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="name">The name of the position finder entry</param>
		public PositionFinderEntry([NotNull] TBConnection connection, string name)
		: this(connection, -1, name)
		{}

		/// <summary>
		/// Creates a new position finder entry.
		/// </summary>
		/// <param name="connection">The database connection</param>
		/// <param name="id">The id</param>
		/// <param name="name">The name of the position finder entry.</param>
		/// <exception cref="PositionFinderIDAlreadyExistsException">A position finder entry with this id already exists.</exception>
		public PositionFinderEntry([NotNull] TBConnection connection, long id, string name) : this(connection)
		{
			if (id == -1)
			{
				id = Convert.ToInt64(connection.PositionFinder.DBTable.GetNextKey(Provider.Connection.UseIDGreaterThan10000.True));
			}
			if (connection.PositionFinder.Contains(id))
			{
				throw new PositionFinderIDAlreadyExistsException(id);
			}
			SetReadOnlyValue(PositionFinderEntry.ATTR_ID, id);
			Name = name;
		}

		#endregion

		#region Properties

		[NotNull]
		internal TBConnection Connection => _tbConnection;
		/// <summary>
		/// ID of the position finder entry
		/// </summary>
		public long ID { get => GetValueType<long>(ATTR_ID, -1); internal set => SetReadOnlyValue(ATTR_ID, value); }
		/// <summary>
		/// Gets or sets the name of the position finder entry.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "NAME")]
		public string Name { get => GetObject<string>(ATTR_NAME); set => this[ATTR_NAME] = value; }
		/// <summary>
		/// Gets or sets the title of the first (of a maximum of four) sequential search (only used for sequential searches).
		/// If the first search results in no hits the second one is used instead and so on.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "STMT_TITLE_1")]
		public string StatementTitle1 { get => GetObject<string>(ATTR_STMT_TITLE_1); set => this[ATTR_STMT_TITLE_1] = value; }
		/// <summary>
		/// Gets or sets the title of the second (of maximum four) sequential searches (only used for sequential searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "STMT_TITLE_2")]
		public string StatementTitle2 { get => GetObject<string>(ATTR_STMT_TITLE_2); set => this[ATTR_STMT_TITLE_2] = value; }
		/// <summary>
		/// Gets or sets the title of the third (of maximum four) sequential searches (only used for sequential searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "STMT_TITLE_3")]
		public string StatementTitle3 { get => GetObject<string>(ATTR_STMT_TITLE_3); set => this[ATTR_STMT_TITLE_3] = value; }
		/// <summary>
		/// Gets or sets the title of the forth sequential search (only used for sequential searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "STMT_TITLE_4")]
		public string StatementTitle4 { get => GetObject<string>(ATTR_STMT_TITLE_4); set => this[ATTR_STMT_TITLE_4] = value; }
		/// <summary>
		/// Gets or sets the title of the fifth flat search columns (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "STMT_TITLE_5")]
		public string StatementTitle5 { get => GetObject<string>(ATTR_STMT_TITLE_5); set => this[ATTR_STMT_TITLE_5] = value; }
		/// <summary>
		/// Gets or sets the order in which position finder entries are listed in the search window.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "PRIORITY")]
		public int Priority { get => GetValueType<int>(ATTR_PRIORITY, 0); set => this[ATTR_PRIORITY] = value; }
		/// <summary>
		/// Gets or sets the first select statement of this position finder entry (1st sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "SELECT_STMT_1")]
		public string SelectStatement1 { get => GetObject<string>(ATTR_SELECT_STMT_1); set => this[ATTR_SELECT_STMT_1] = value; }
		/// <summary>
		/// Gets or sets the second select statement of this position finder entry (2nd sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "SELECT_STMT_2")]
		public string SelectStatement2 { get => GetObject<string>(ATTR_SELECT_STMT_2); set => this[ATTR_SELECT_STMT_2] = value; }
		/// <summary>
		/// Gets or sets the third select statement of this position finder entry (3rd sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "SELECT_STMT_3")]
		public string SelectStatement3 { get => GetObject<string>(ATTR_SELECT_STMT_3); set => this[ATTR_SELECT_STMT_3] = value; }
		/// <summary>
		/// Gets or sets the forth select statement of this position finder entry (4th sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "SELECT_STMT_4")]
		public string SelectStatement4 { get => GetObject<string>(ATTR_SELECT_STMT_4); set => this[ATTR_SELECT_STMT_4] = value; }
		/// <summary>
		/// Gets or sets the first geometry statement of this position finder entry (1st sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "GEOM_STMT_1")]
		public string GeometryStatement1 { get => GetObject<string>(ATTR_GEOM_STMT_1); set => this[ATTR_GEOM_STMT_1] = value; }
		/// <summary>
		/// Gets or sets the second geometry statement of this position finder entry (2nd sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "GEOM_STMT_2")]
		public string GeometryStatement2 { get => GetObject<string>(ATTR_GEOM_STMT_2); set => this[ATTR_GEOM_STMT_2] = value; }
		/// <summary>
		/// Gets or sets the third geometry statement of this position finder entry (3rd sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "GEOM_STMT_3")]
		public string GeometryStatement3 { get => GetObject<string>(ATTR_GEOM_STMT_3); set => this[ATTR_GEOM_STMT_3] = value; }
		/// <summary>
		/// Gets or sets the forth geometry statement of this position finder entry (4th sequential search).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "GEOM_STMT_4")]
		public string GeometryStatement4 { get => GetObject<string>(ATTR_GEOM_STMT_4); set => this[ATTR_GEOM_STMT_4] = value; }
		/// <summary>
		/// The type of the first input field (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUTTYPE_1")]
		public InputType InputType1 { get => (InputType) GetValueType<int>(ATTR_INPUTTYPE_1, (int) InputType.ComboBox); set => this[ATTR_INPUTTYPE_1] = Convert.ToInt32(value); }
		/// <summary>
		/// The type of the second input field (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUTTYPE_2")]
		public InputType InputType2 { get => (InputType) GetValueType<int>(ATTR_INPUTTYPE_2, (int) InputType.ComboBox); set => this[ATTR_INPUTTYPE_2] = Convert.ToInt32(value); }
		/// <summary>
		/// The type of the third input field (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUTTYPE_3")]
		public InputType InputType3 { get => (InputType) GetValueType<int>(ATTR_INPUTTYPE_3, (int) InputType.ComboBox); set => this[ATTR_INPUTTYPE_3] = Convert.ToInt32(value); }
		/// <summary>
		/// The type of the fourth input field (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUTTYPE_4")]
		public InputType InputType4 { get => (InputType) GetValueType<int>(ATTR_INPUTTYPE_4, (int) InputType.ComboBox); set => this[ATTR_INPUTTYPE_4] = Convert.ToInt32(value); }
		/// <summary>
		/// Gets or sets the gui type of the position finder entry.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "GUITYPE")]
		public GUITypeEnum GuiType { get => (GUITypeEnum) GetValueType<int>(ATTR_GUITYPE, (int) GUITypeEnum.Sequential); set => this[ATTR_GUITYPE] = Convert.ToInt32(value); }
		/// <summary>
		/// Gets or sets the message which is shown if the first sequential search does not result in a result.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "NOTFOUND_MSG_1")]
		public string NotFoundMsg1 { get => GetObject<string>(ATTR_NOTFOUND_MSG_1); set => this[ATTR_NOTFOUND_MSG_1] = value; }
		/// <summary>
		/// Gets or sets the message which is shown if the second sequential search does not result in a result.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "NOTFOUND_MSG_2")]
		public string NotFoundMsg2 { get => GetObject<string>(ATTR_NOTFOUND_MSG_2); set => this[ATTR_NOTFOUND_MSG_2] = value; }
		/// <summary>
		/// Gets or sets the message which is shown if the third sequential search does not result in a result.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "NOTFOUND_MSG_3")]
		public string NotFoundMsg3 { get => GetObject<string>(ATTR_NOTFOUND_MSG_3); set => this[ATTR_NOTFOUND_MSG_3] = value; }
		/// <summary>
		/// Gets or sets the message which is shown if the forth sequential search does not result in a result.
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "NOTFOUND_MSG_4")]
		public string NotFoundMsg4 { get => GetObject<string>(ATTR_NOTFOUND_MSG_4); set => this[ATTR_NOTFOUND_MSG_4] = value; }
		/// <summary>
		/// Gets or sets the table name (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "TABLE_NAME")]
		public string TableName { get => GetObject<string>(ATTR_TABLE_NAME); set => this[ATTR_TABLE_NAME] = value; }
		/// <summary>
		/// Gets or sets the primary key column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "PK_COLUMN")]
		public string PrimaryKeyColumn { get => GetObject<string>(ATTR_PK_COLUMN); set => this[ATTR_PK_COLUMN] = value; }
		/// <summary>
		/// Gets or sets the primary geometry column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "GEOM_COLUMN")]
		public string GeometryColumn { get => GetObject<string>(ATTR_GEOM_COLUMN); set => this[ATTR_GEOM_COLUMN] = value; }
		/// <summary>
		/// Gets or sets the order column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "ORDER_COLUMN")]
		public string OrderColumn { get => GetObject<string>(ATTR_ORDER_COLUMN); set => this[ATTR_ORDER_COLUMN] = value; }
		/// <summary>
		/// Gets or sets the additional where clause (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "ADDITIONAL_WHERE_CLAUSE")]
		public string AdditionalWhereClause { get => GetObject<string>(ATTR_ADDITIONAL_WHERE_CLAUSE); set => this[ATTR_ADDITIONAL_WHERE_CLAUSE] = value; }
		/// <summary>
		/// Gets or sets the first input column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUT_COLUMN_1")]
		public string InputColumn1 { get => GetObject<string>(ATTR_INPUT_COLUMN_1); set => this[ATTR_INPUT_COLUMN_1] = value; }
		/// <summary>
		/// Gets or sets the second input column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUT_COLUMN_2")]
		public string InputColumn2 { get => GetObject<string>(ATTR_INPUT_COLUMN_2); set => this[ATTR_INPUT_COLUMN_2] = value; }
		/// <summary>
		/// Gets or sets the third input column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUT_COLUMN_3")]
		public string InputColumn3 { get => GetObject<string>(ATTR_INPUT_COLUMN_3); set => this[ATTR_INPUT_COLUMN_3] = value; }
		/// <summary>
		/// Gets or sets the forth input column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUT_COLUMN_4")]
		public string InputColumn4 { get => GetObject<string>(ATTR_INPUT_COLUMN_4); set => this[ATTR_INPUT_COLUMN_4] = value; }
		/// <summary>
		/// Gets or sets the fifth input column (only used for flat searches).
		/// </summary>
		[AttributeValidationRule("TB_POSITION_FINDER", "INPUT_COLUMN_5")]
		public string InputColumn5 { get => GetObject<string>(ATTR_INPUT_COLUMN_5); set => this[ATTR_INPUT_COLUMN_5] = value; }

		/// <summary>
		/// Gets the assembly name where the custom search can be found (only used for plug in type searches).
		/// </summary>
		public string AssemblyName => SelectStatement1;

		/// <summary>
		/// Gets the namespace where the custom search can be found (only used for plug in type searches).
		/// </summary>
		public string Namespace => SelectStatement2;

		/// <summary>
		/// Gets the class name where the custom search can be found (only used for plug in type searches).
		/// </summary>
		public string ClassName => SelectStatement3;

		public int NumberOfSequentialSearches
		{
			get {
				int count = 0;
				if (StatementTitle1 != null)
					count++;
				if (StatementTitle2 != null)
					count++;
				if (StatementTitle3 != null)
					count++;
				if (StatementTitle4 != null)
					count++;
				return count;
			}
		}
		#endregion

		#region Methods

		/// <summary />
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Executes a search of a flat type position finder.
		/// </summary>
		/// <param name="parameters">The input values.</param>
		/// <exception cref="ArgumentException">"Wrong Gui Type!"</exception>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Reviewed. Suppression is OK here.")]
		public ArrayList ExecuteFlatSearch(string[] parameters)
		{
			if (GuiType != GUITypeEnum.Flat)
			{
				throw new ArgumentException("Wrong Gui Type!");
			}
			ArrayList result = new ArrayList();
			string strSQL = GetFlatStatement(parameters);
			using (Command command = new Command(strSQL, _tbConnection))
			{
				using (DataReader reader = command.ExecuteReader())
				{
					int pk = -1, v1 = -1, v2 = -1, v3 = -1, v4 = -1, v5 = -1;
					if (!String.IsNullOrEmpty(PrimaryKeyColumn))
					{
						pk = reader.GetOrdinal(SplitColumn(PrimaryKeyColumn));
					}
					if (!String.IsNullOrEmpty(InputColumn1))
					{
						v1 = reader.GetOrdinal(SplitColumn(InputColumn1));
					}
					if (!String.IsNullOrEmpty(InputColumn2))
					{
						v2 = reader.GetOrdinal(SplitColumn(InputColumn2));
					}
					if (!String.IsNullOrEmpty(InputColumn3))
					{
						v3 = reader.GetOrdinal(SplitColumn(InputColumn3));
					}
					if (!String.IsNullOrEmpty(InputColumn4))
					{
						v4 = reader.GetOrdinal(SplitColumn(InputColumn4));
					}
					if (!String.IsNullOrEmpty(InputColumn5))
					{
						v5 = reader.GetOrdinal(SplitColumn(InputColumn5));
					}
					while (reader.Read())
					{
						string key = Convert.ToString(reader.GetValue(pk));
						string[] values = new string[5];
						if (v1 == -1 || reader.IsDBNull(v1))
						{
							values[0] = string.Empty;
						}
						else
						{
							values[0] = Convert.ToString(reader.GetValue(v1));
						}
						if (v2 == -1 || reader.IsDBNull(v2))
						{
							values[1] = string.Empty;
						}
						else
						{
							values[1] = Convert.ToString(reader.GetValue(v2));
						}
						if (v3 == -1 || reader.IsDBNull(v3))
						{
							values[2] = string.Empty;
						}
						else
						{
							values[2] = Convert.ToString(reader.GetValue(v3));
						}
						if (v4 == -1 || reader.IsDBNull(v4))
						{
							values[3] = string.Empty;
						}
						else
						{
							values[3] = Convert.ToString(reader.GetValue(v4));
						}
						if (v5 == -1 || reader.IsDBNull(v5))
						{
							values[4] = string.Empty;
						}
						else
						{
							values[4] = Convert.ToString(reader.GetValue(v5));
						}
						result.Add(new PFFlatResult(key, values));
					}
				}
			}
			return result;
		}

		private string SplitColumn(string columnName)
		{
			// TABLE.COLUMN => COLUMN
			string[] split = columnName.Split('.');
			if (split.Length > 1)
			{
				return split[1].Trim();
			}
			return split[0].Trim();
		}

		/// <summary>
		/// Executes a search of a sequential type position finder.
		/// </summary>
		/// <param name="searchNumber">Search Number</param>
		/// <param name="parameters">The input values</param>
		/// <exception cref="ArgumentOutOfRangeException">The search number is not between one and four.</exception>
		/// <exception cref="ArgumentException">Wrong gui type</exception>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Reviewed. Suppression is OK here.")]
		public ArrayList ExecuteSequentialSearch(int searchNumber, string[] parameters)
		{
			if (searchNumber < 1 || searchNumber > 4)
			{
				throw new ArgumentOutOfRangeException("searchNumber", searchNumber, "Wrong Search number");
			}
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			if (GuiType != GUITypeEnum.Sequential)
			{
				throw new PositionFinderWrongGuiTypeException(GuiType, GUITypeEnum.Sequential, "Wrong Gui Type!");
			}
			ArrayList result = new ArrayList();
			string strSQL = GetSequentialStatement(searchNumber, parameters);
			if (strSQL != null)
			{
				using (Command command = new Command(strSQL, _tbConnection))
				{
					using (DataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							object pk = -1;
							if (reader.FieldCount > 0)
							{
								pk = reader[0];
							}
							if (pk != DBNull.Value && !string.IsNullOrEmpty(pk.ToString()))
							{
								object value;
								if (reader.FieldCount > 1)
								{
									value = reader[1];
								}
								else
								{
									value = pk;
								}
								result.Add(new PFSeqResult(pk.ToString(), value.ToString()));
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the geometry of the features concerned by a search.
		/// </summary>
		/// <param name="searchNumber">Search Number</param>
		/// <param name="parameters">The input values</param>
		/// <exception cref="ArgumentOutOfRangeException">The search number is not between one and four.</exception>
		/// <exception cref="ArgumentException">Wrong gui type.</exception>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Reviewed. Suppression is OK here.")]
		public Geometry GetSequentialGeometry(int searchNumber, string[] parameters)
		{
			if (searchNumber < 1 || searchNumber > 4)
			{
				throw new ArgumentOutOfRangeException("searchNumber", searchNumber, "Wrong Search number");
			}
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			if (GuiType != GUITypeEnum.Sequential)
			{
				throw new PositionFinderWrongGuiTypeException(GuiType, GUITypeEnum.Sequential, "Wrong Gui Type!");
			}
			Geometry result = null;
			string strSQL = null;
			switch (searchNumber)
			{
				case 1:
					strSQL = GeometryStatement1;
					break;
				case 2:
					strSQL = GeometryStatement2;
					break;
				case 3:
					strSQL = GeometryStatement3;
					break;
				case 4:
					strSQL = GeometryStatement4;
					break;
			}
			if (strSQL != null)
			{
				for (int i = 0; i < 4; i++)
				{
					if (parameters.Length > (i) && parameters[i] != null && strSQL.IndexOf("{" + (i) + "}", System.StringComparison.Ordinal) >= 0)
					{
						if (parameters[i].Length == 0)
						{
							return result;
						}
						string value = parameters[i].Replace("'", "''");
						strSQL = strSQL.Replace("{" + (i) + "}", value);
					}
				}
				using (Command command = new Command(strSQL, _tbConnection))
				{
					using (DataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							result = reader.GetGeometry(0);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the feature ids of the features concerned by a search.
		/// </summary>
		/// <param name="searchNumber">Search Number</param>
		/// <param name="parameters">The input values</param>
		/// <exception cref="ArgumentOutOfRangeException">The search number is not between one and four.</exception>
		/// <exception cref="ArgumentException">Wrong gui type.</exception>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Reviewed. Suppression is OK here.")]
		public long[] GetSequentialFeatureId(int searchNumber, string[] parameters)
		{
			if (searchNumber < 1 || searchNumber > 4)
			{
				throw new ArgumentOutOfRangeException("searchNumber", searchNumber, "Wrong Search number");
			}
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			if (GuiType != GUITypeEnum.Sequential)
			{
				throw new PositionFinderWrongGuiTypeException(GuiType, GUITypeEnum.Sequential, "Wrong Gui Type!");
			}
			string strSQL = null;
			switch (searchNumber)
			{
				case 1:
					strSQL = GeometryStatement1;
					break;
				case 2:
					strSQL = GeometryStatement2;
					break;
				case 3:
					strSQL = GeometryStatement3;
					break;
				case 4:
					strSQL = GeometryStatement4;
					break;
			}
			if (strSQL != null)
			{
				strSQL = strSQL.ToUpper();
				strSQL = strSQL.Insert(strSQL.IndexOf("GEOM", System.StringComparison.Ordinal), "FID");
				// 4 is the length of "GEOM"
				strSQL = strSQL.Remove(strSQL.IndexOf("GEOM", System.StringComparison.Ordinal), 4);
				for (int i = 0; i < 4; i++)
				{
					if (parameters.Length > i && parameters[i] != null && strSQL.IndexOf("{" + (i) + "}", System.StringComparison.Ordinal) >= 0)
					{
						if (parameters[i].Length == 0)
						{
							return new long[0];
						}
						string value = parameters[i].Replace("'", "''");
						strSQL = strSQL.Replace("{" + (i) + "}", value);
					}
				}
				using (Command command = new Command(strSQL, _tbConnection))
				{
					using (DataReader reader = command.ExecuteReader())
					{
						List<long> featureIds = new List<long>();
						while (reader.Read())
						{
							featureIds.Add(reader.GetInt64(0));
						}
						return featureIds.ToArray();
					}
				}
			}
			return new long[0];
		}

		/// <summary>
		/// Gets the geometry of a particular feature of a flat type search.
		/// </summary>
		/// <param name="key">The key of the feature</param>
		/// <param name="parameters">The input parameters</param>
		/// <exception cref="ArgumentException">"Wrong Gui Type!"</exception>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Reviewed. Suppression is OK here.")]
		public Geometry GetFlatGeometry(string key, string[] parameters)
		{
			if (GuiType != GUITypeEnum.Flat)
			{
				throw new ArgumentException("Wrong Gui Type!");
			}
			Geometry result = null;
			string strSQL = "SELECT " + GeometryColumn + " FROM " + TableName + " WHERE " + PrimaryKeyColumn + "='" + (key ?? string.Empty).Replace("'", "''") + "'";
			using (Command command = new Command(strSQL, _tbConnection))
			{
				using (DataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
						result = reader.GetGeometry(0);
				}
			}
			return result;
		}

		/// <summary>
		/// Not documented.
		/// </summary>
		/// <returns></returns>
		public string GetFlatStatement()
		{
			string[] parameters = new string[5];
			for (int i = 0; i < 5; i++)
			{
				parameters[i] = "{" + (i) + "}";
			}
			return GetFlatStatement(parameters);
		}

		/// <summary>
		/// Gets the constructed flat statement.
		/// </summary>
		/// <param name="parameters"></param>
		public string GetFlatStatement(string[] parameters)
		{
			string strSQL = "SELECT ";
			if (PrimaryKeyColumn.Equals(InputColumn1, StringComparison.InvariantCultureIgnoreCase) ||
				PrimaryKeyColumn.Equals(InputColumn2, StringComparison.InvariantCultureIgnoreCase) ||
				PrimaryKeyColumn.Equals(InputColumn3, StringComparison.InvariantCultureIgnoreCase) ||
				PrimaryKeyColumn.Equals(InputColumn4, StringComparison.InvariantCultureIgnoreCase) ||
				PrimaryKeyColumn.Equals(InputColumn5, StringComparison.InvariantCultureIgnoreCase))
			{
				strSQL += PrimaryKeyColumn + " AS PrimaryKey,";
			}
			else
			{
				strSQL += PrimaryKeyColumn + ",";
			}
			strSQL += InputColumn1 + ","; // first input column is always present
			if (InputColumn2 != null)
			{
				strSQL += InputColumn2 + ",";
			}
			if (InputColumn3 != null)
			{
				strSQL += InputColumn3 + ",";
			}
			if (InputColumn4 != null)
			{
				strSQL += InputColumn4 + ",";
			}
			if (InputColumn5 != null)
			{
				strSQL += InputColumn5 + ",";
			}
			strSQL = strSQL.TrimEnd(',');
			strSQL += " FROM " + TableName;
			string sqlSearch = "";
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i] != null)
				{
					string param = parameters[i];
					if (param != string.Empty && param.Length > 0)
					{
						string searchCol = null;
						switch (i)
						{
							case 0:
								searchCol = InputColumn1;
								break;
							case 1:
								searchCol = InputColumn2;
								break;
							case 2:
								searchCol = InputColumn3;
								break;
							case 3:
								searchCol = InputColumn4;
								break;
							case 4:
								searchCol = InputColumn5;
								break;
						}
						if (searchCol != null)
						{
							// creates something like this part of the sql statement: UPPER(COLUMN) LIKE UPPER('parameter') AND ...
							// takes care of different case-sensitive settings in the databases

							DbSpecificDataSqlHelper sqlHelper = DbSpecificDataSqlHelper.Create(_tbConnection);
							if (sqlHelper == null)
								throw new InvalidOperationException("Database specific SQL helper not found!");

							sqlSearch += sqlHelper.SqlHelperUpper(searchCol) + " LIKE " + sqlHelper.SqlHelperUpper("'" + param.Replace("'", "''") + "'") + " AND ";
						}
					}
				}
			}
			if (sqlSearch.Length > 0)
			{
				strSQL += " WHERE ";
				if (String.IsNullOrEmpty(AdditionalWhereClause))
				{
					strSQL += sqlSearch.Substring(0, sqlSearch.Length - 4);
				}
				else
				{
					strSQL += sqlSearch;
					strSQL += AdditionalWhereClause;
				}
			}
			else
			{
				if (!String.IsNullOrEmpty(AdditionalWhereClause))
				{
					strSQL += " WHERE ";
					strSQL += AdditionalWhereClause;
				}
			}
			if (!String.IsNullOrEmpty(OrderColumn))
			{
				strSQL += " ORDER BY " + OrderColumn;
			}
			return strSQL;
		}

		/// <summary>
		/// Gets the constructed sequential statement.
		/// </summary>
		/// <param name="searchNumber">Search Number</param>
		/// <param name="parameters">The input values</param>
		public string GetSequentialStatement(int searchNumber, string[] parameters)
		{
			if (searchNumber < 1 || searchNumber > 4)
			{
				throw new ArgumentOutOfRangeException("searchNumber", searchNumber, "Wrong Search number");
			}
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			if (GuiType != GUITypeEnum.Sequential)
			{
				throw new PositionFinderWrongGuiTypeException(GuiType, GUITypeEnum.Sequential, "Wrong Gui Type!");
			}
			string strSQL = null;
			switch (searchNumber)
			{
				case 1:
					strSQL = SelectStatement1;
					break;
				case 2:
					strSQL = SelectStatement2;
					break;
				case 3:
					strSQL = SelectStatement3;
					break;
				case 4:
					strSQL = SelectStatement4;
					break;
			}
			if (!string.IsNullOrEmpty(strSQL))
			{
				for (int i = 0; i < 4; i++)
				{
					if (parameters.Length > (i) && !String.IsNullOrEmpty(parameters[i]) && strSQL.IndexOf("{" + (i) + "}", System.StringComparison.Ordinal) >= 0)
					{
						strSQL = strSQL.Replace("{" + (i) + "}", parameters[i].Replace("'", "''"));
					}
				}
			}
			return strSQL;
		}
        #endregion

        #region Callable methods not intended for public use

        public PositionFinderItem Item(int index)
		{
			if (index < ItemCount)
			{
				if (items.Count == 0)
				{
					for (int i = 0; i < ItemCount; i++)
					{
						items.Add(new PositionFinderItem(this, i));
					}
				}
				return items[index];
			}
			return null;
		}

		internal string GetProperty(string property, int index)
		{
			string attribute = property + "_" + (index);
			return GetObject<string>(attribute);
		}

		internal void SetProperty(string property, int index, string value)
		{
			string attribute = property + "_" + (index);
			this[attribute] = value;
		}

		#endregion

		/// <summary>
		/// Required to support sorting.
		/// </summary>
		/// <param name="other"></param>
		public int CompareTo(PositionFinderEntry other)
		{
			if (other == null)
			{
				return 1;
			}
			if (Priority == other.Priority)
			{
				return string.Compare(Name, other.Name, System.StringComparison.InvariantCultureIgnoreCase);
			}
			return other.Priority.CompareTo(Priority);
		}
	}
}
