/*
 * Maps a requested .NET type to a select fragment: an object that carries SQL select text, the
 * number of result fields it covers, the type it reports and how to read a value from a
 * CommonDataReader. RewriteSelect sorts the requested type into null, generic, value, array or
 * other reference type, and hands it to one of four virtual helpers. Each helper returns either a
 * simple fragment tied to one typed reader call, or a wrapper around an inner fragment (nullable,
 * enum, geometry). Wrappers reuse the inner fragment's text and field count, and only change the
 * reported type or post-process the value read. Types outside the handled set raise
 * NotImplementedException, and subclasses can override any helper.
 */
using System;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.Common
{
	using Autodesk.Map.IM.Tools.Delegates;

	/// <summary>
	/// Holds no state; all behaviour sits in the virtual RewriteSelect methods, which subclasses
	/// can override per group of types.
	/// </summary>
	public class CommonCommandRewriter
	{



		#region SelectFragment Protected Nested Classes

		/// <summary>
		/// Base for fragments that cover one field and keep the SQL text exactly as given;
		/// subclasses supply only the reported type and the read.
		/// </summary>
		protected abstract class SimpleFragment : CommandRewriter.SelectFragment
		{
			private readonly string sqlFragment;

			protected SimpleFragment(string sqlFragment)
			{
				this.sqlFragment = sqlFragment;
			}

			public override string Text
			{
				get { return sqlFragment; }
			}

			public override int NumberOfFields
			{
				get { return 1; }
			}
		}

		/// <summary>
		/// Returns whatever the reader gives for the field, untyped; chosen when no type, or object
		/// itself, is requested.
		/// </summary>
		protected sealed class NaiveSelectFragment : SimpleFragment
		{
			public NaiveSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(object); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetValue(indexOfFirstField);
			}
		}

		/// <summary>
		/// Turns a value-type fragment into a nullable one: same SQL text and field count, and it
		/// reports the inner type (for example int, not int?), but it checks for null before
		/// reading.
		/// </summary>
		protected sealed class NullableSelectFragment : CommandRewriter.SelectFragment
		{
			private readonly ValueTypeFragment innerFragment;
			public NullableSelectFragment(ValueTypeFragment innerFragment)
			{
				this.innerFragment = innerFragment;
			}

			public override string Text
			{
				get { return innerFragment.Text; }
			}

			public override int NumberOfFields
			{
				get { return innerFragment.NumberOfFields; }
			}

			public override Type Type
			{
				get { return innerFragment.Type; }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				// The null check comes first so that a database null yields null rather than being
				// passed to the inner typed read.
				if (innerFragment.ReadIsValueNull(reader, indexOfFirstField)) {
					return null;
				}
				return innerFragment.ReadValue(reader, indexOfFirstField);
			}
		}

		/// <summary>
		/// Value-type fragments must also say whether the field is null, because their ReadValue
		/// returns a boxed value; the nullable and enum wrappers depend on this check.
		/// </summary>
		protected abstract class ValueTypeFragment : CommandRewriter.SelectFragment
		{
			public abstract bool ReadIsValueNull(CommonDataReader reader, int indexOfFirstField);
		}
		protected abstract class SimpleValueTypeFragment : ValueTypeFragment
		{
			private readonly string sqlFragment;

			protected SimpleValueTypeFragment(string sqlFragment)
			{
				this.sqlFragment = sqlFragment;
			}

			public override string Text
			{
				get { return sqlFragment; }
			}

			public override int NumberOfFields
			{
				get { return 1; }
			}

			/// <summary>
			/// A single-field fragment is null exactly when its one field is DBNull.
			/// </summary>
			public override bool ReadIsValueNull(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.IsDBNull(indexOfFirstField);
			}
		}

		protected sealed class BooleanSelectFragment : SimpleValueTypeFragment
		{
			public BooleanSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(bool); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetBoolean(indexOfFirstField);
			}
		}

		protected sealed class ByteSelectFragment : SimpleValueTypeFragment
		{
			public ByteSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(byte); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetByte(indexOfFirstField);
			}
		}

		protected sealed class Int16SelectFragment : SimpleValueTypeFragment
		{
			public Int16SelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(Int16); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetInt16(indexOfFirstField);
			}
		}

		protected sealed class Int32SelectFragment : SimpleValueTypeFragment
		{
			public Int32SelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(Int32); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetInt32(indexOfFirstField);
			}
		}

		protected sealed class Int64SelectFragment : SimpleValueTypeFragment
		{
			public Int64SelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(Int64); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetInt64(indexOfFirstField);
			}
		}

		protected sealed class SingleSelectFragment : SimpleValueTypeFragment
		{
			public SingleSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(float); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetFloat(indexOfFirstField);
			}
		}

		protected sealed class DoubleSelectFragment : SimpleValueTypeFragment
		{
			public DoubleSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(double); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetDouble(indexOfFirstField);
			}
		}

		protected sealed class DecimalSelectFragment : SimpleValueTypeFragment
		{
			public DecimalSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(decimal); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetDecimal(indexOfFirstField);
			}
		}

		protected sealed class CharSelectFragment : SimpleValueTypeFragment
		{
			public CharSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(char); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetChar(indexOfFirstField);
			}
		}

		protected sealed class DateTimeSelectFragment : SimpleValueTypeFragment
		{
			public DateTimeSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(DateTime); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetDateTime(indexOfFirstField);
			}
		}

		protected sealed class GuidSelectFragment : SimpleValueTypeFragment
		{
			public GuidSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(Guid); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				return reader.GetGuid(indexOfFirstField);
			}
		}

		/// <summary>
		/// Reads the enum's underlying integer type through the inner fragment and converts the
		/// result to the enum; the null check is forwarded unchanged.
		/// </summary>
		protected sealed class EnumSelectFragment : ValueTypeFragment
		{
			private readonly Type enumType;
			private readonly ValueTypeFragment innerFragment;

			public EnumSelectFragment(Type enumType, ValueTypeFragment innerFragment)
			{
				this.enumType = enumType;
				this.innerFragment = innerFragment;
			}

			public override string Text
			{
				get { return innerFragment.Text; }
			}

			public override int NumberOfFields
			{
				get { return innerFragment.NumberOfFields; }
			}

			public override Type Type
			{
				get { return enumType; }
			}

			public override bool ReadIsValueNull(CommonDataReader reader, int position)
			{
				return innerFragment.ReadIsValueNull(reader, position);
			}

			public override object ReadValue(CommonDataReader reader, int position)
			{
				var value = innerFragment.ReadValue(reader, position);
				// Example: for an enum backed by int, the inner Int32 fragment returns a boxed 2,
				// and Enum.ToObject turns it into the enum value 2, whether or not a member with
				// that value is declared.
				return Enum.ToObject(enumType, value);
			}
		}

		/// <summary>
		/// Strings are reference types, so a null field maps straight to null here instead of going
		/// through a nullable wrapper.
		/// </summary>
		protected sealed class StringSelectFragment : SimpleFragment
		{
			public StringSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(string); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				if (reader.IsDBNull(indexOfFirstField)) return null;
				return reader.GetString(indexOfFirstField);
			}
		}

		protected sealed class DatabaseValuesSelectFragment : SimpleFragment
		{
			public DatabaseValuesSelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(DatabaseValues); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				if (reader.IsDBNull(indexOfFirstField)) return null;
				return reader.GetDatabaseValues(indexOfFirstField);
			}
		}

		/// <summary>
		/// Reads raw DatabaseValues through the inner fragment and builds a Geometry from them; the
		/// SQL text and field count come from the inner fragment.
		/// </summary>
		protected sealed class GeometrySelectFragment : CommandRewriter.SelectFragment
		{
			internal CommandRewriter.SelectFragment innerFragment;
			public GeometrySelectFragment(CommandRewriter.SelectFragment innerFragment) : base()
			{
				this.innerFragment = innerFragment;
			}

			public override string Text
			{
				get { return innerFragment.Text; }
			}

			public override int NumberOfFields
			{
				get { return innerFragment.NumberOfFields; }
			}

			public override Type Type
			{
				get { return typeof(Geometry); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				DatabaseValues values = innerFragment.ReadValue(reader, indexOfFirstField) as DatabaseValues;
				// A database null (the inner read gives null) and values flagged as a null
				// geometry both yield null, so BuildGeometry runs only on real data.
				if (values == null || values.IsNullGeometry) {
					return null;
				}
				return values.BuildGeometry();
			}
		}

		protected sealed class ByteArraySelectFragment : SimpleFragment
		{
			public ByteArraySelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(byte[]); }
			}

			public override object ReadValue(CommonDataReader reader, int indexOfFirstField)
			{
				if (reader.IsDBNull(indexOfFirstField)) {
					return null;
				}
				// Calling GetBytes with a null buffer returns the field's total length; the
				// unchecked cast truncates a length above int range instead of throwing.
				int length = unchecked((int) reader.GetBytes(indexOfFirstField, 0, null, 0, 0));
				byte[] value = new byte[length];
				// Reads in chunks until the buffer is full, each call resuming at the current
				// offset in both field and buffer; for example, with 10 bytes, if the first call
				// copies 6, the next asks for 4 starting at offset 6.
				for (int written = 0; written < length; ) {
					written += unchecked((int)reader.GetBytes(indexOfFirstField, written, value, written, length - written));
				}
				return value;
			}
		}

		protected sealed class CharArraySelectFragment : SimpleFragment
		{
			public CharArraySelectFragment(string sqlFragment) : base(sqlFragment) {}

			public override Type Type
			{
				get { return typeof(char[]); }
			}

			/// <summary>
			/// Same two-phase read as the byte-array fragment but with GetChars: it gets the length
			/// first, then copies chunks into the array.
			/// </summary>
			public override object ReadValue(CommonDataReader reader, int position)
			{
				if (reader.IsDBNull(position)) {
					return null;
				}
				int length = unchecked((int) reader.GetChars(position, 0, null, 0, 0));
				char[] value = new char[length];
				for (int written = 0; written < length; ) {
					written += unchecked((int)reader.GetChars(position, written, value, written, length - written));
				}
				return value;
			}
		}

		#endregion

		#region SelectFragment Protected Members

		/// <summary>
		/// Resolves the attribute to a .NET type, widening nullable value types to
		/// Nullable&lt;T&gt;, and then dispatches like the Type overload.
		/// </summary>
		[DelegationMethod]
		public virtual CommandRewriter.SelectFragment RewriteSelect([NotNull] string text, [NotNull] IAttribute attribute, CommandRewriter.OptimizationLevel level, Lazy<CommandRewriter.CommandInfo> createCommandInfo)
		{
			return RewriteSelect(text, GetTypeFor(attribute), level, createCommandInfo);
		}

		[DelegationMethod]
		public virtual CommandRewriter.SelectFragment RewriteSelect([NotNull] string text, Type selectedType, CommandRewriter.OptimizationLevel level, Lazy<CommandRewriter.CommandInfo> createCommandInfo)
		{
			// An empty text is rejected just like a null one, both with ArgumentNullException.
			if (string.IsNullOrEmpty(text)) {
				throw new ArgumentNullException("text");
			}

			// With no type known, the field is read untyped as object.
			if (selectedType == null) {
				return RewriteSelectForReferenceType(text, typeof(object), level, createCommandInfo);
			}
			// Generic types are tested before value types because Nullable<T> is both; in the
			// other order, int? would reach the value-type helper and throw.
			if (selectedType.IsGenericType) {
				return RewriteSelectForGenericType(text, selectedType, level, createCommandInfo);
			}
			if (selectedType.IsValueType) {
				return RewriteSelectForValueType(text, selectedType, level, createCommandInfo);
			}
			// Arrays are tested before the general reference case, which has no array branch.
			if (selectedType.IsArray) {
				return RewriteSelectForArrayType(text, selectedType, level, createCommandInfo);
			}
			return RewriteSelectForReferenceType(text, selectedType, level, createCommandInfo);
		}

		/// <summary>
		/// Example: an attribute with DotNetType int and Nullable true gives int?; one already
		/// typed int? is returned as is; a nullable string stays string because only value types
		/// are wrapped. A null attribute gives null, which leads to an untyped read.
		/// </summary>
		protected Type GetTypeFor(IAttribute attribute)
		{
			if (attribute == null) return null;
			Type dotNetType = attribute.DotNetType;
			if (dotNetType != null && attribute.Nullable && dotNetType.IsValueType) {
				if ((!dotNetType.IsGenericType) || !dotNetType.GetGenericTypeDefinition().Equals(typeof(Nullable<>))) {
					return typeof(Nullable<>).MakeGenericType(dotNetType);
				}
			}
			return dotNetType;
		}

		/// <summary>
		/// Only Nullable&lt;T&gt; is supported: its argument is read by a value-type fragment and
		/// wrapped so that nulls come back as null; any other generic type throws
		/// NotImplementedException.
		/// </summary>
		protected virtual CommandRewriter.SelectFragment RewriteSelectForGenericType([NotNull] string text, [NotNull] Type type, CommandRewriter.OptimizationLevel level, Lazy<CommandRewriter.CommandInfo> createCommandInfo)
		{
			Type definition = type.GetGenericTypeDefinition();
			Type[] arguments = type.GetGenericArguments();

			if (typeof(Nullable<>).Equals(definition)) {
				ValueTypeFragment innerFragment = RewriteSelectForValueType(text, arguments[0], level, createCommandInfo);
				return new NullableSelectFragment(innerFragment);
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Maps each supported primitive, DateTime and Guid to its typed fragment by exact type
		/// match; an enum recurses on its underlying type and is wrapped, and anything else throws
		/// NotImplementedException.
		/// </summary>
		protected virtual ValueTypeFragment RewriteSelectForValueType([NotNull] string text, [NotNull] Type type, CommandRewriter.OptimizationLevel level, Lazy<CommandRewriter.CommandInfo> createCommandInfo)
		{
			if (typeof(long).Equals(type)) {
				return new Int64SelectFragment(text);
			}
			if (typeof(double).Equals(type)) {
				return new DoubleSelectFragment(text);
			}
			if (typeof(int).Equals(type)) {
				return new Int32SelectFragment(text);
			}
			if (typeof(decimal).Equals(type)) {
				return new DecimalSelectFragment(text);
			}
			if (typeof(bool).Equals(type)) {
				return new BooleanSelectFragment(text);
			}
			if (typeof(short).Equals(type)) {
				return new Int16SelectFragment(text);
			}
			if (typeof(float).Equals(type)) {
				return new SingleSelectFragment(text);
			}
			if (typeof(char).Equals(type)) {
				return new CharSelectFragment(text);
			}
			if (typeof(byte).Equals(type)) {
				return new ByteSelectFragment(text);
			}
			if (typeof(DateTime).Equals(type)) {
				return new DateTimeSelectFragment(text);
			}
			if (typeof(Guid).Equals(type)) {
				return new GuidSelectFragment(text);
			}
			if (type.IsEnum) {
				// Example: an enum declared over byte yields a ByteSelectFragment inside an
				// EnumSelectFragment.
				ValueTypeFragment core = RewriteSelectForValueType(text, Enum.GetUnderlyingType(type), level, createCommandInfo);
				return new EnumSelectFragment(type, core);
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Handles string, object, DatabaseValues and Geometry. Geometry is built on a
		/// DatabaseValues fragment over the same text, so the reader supplies raw values that are
		/// then turned into a geometry.
		/// </summary>
		protected virtual CommandRewriter.SelectFragment RewriteSelectForReferenceType([NotNull] string text, [NotNull] Type type, CommandRewriter.OptimizationLevel level, Lazy<CommandRewriter.CommandInfo> createCommandInfo)
		{
			if (typeof(string).Equals(type)) {
				return new StringSelectFragment(text);
			}
			if (typeof(object).Equals(type)) {
				return new NaiveSelectFragment(text);
			}
			if (typeof(DatabaseValues).Equals(type)) {
				return new DatabaseValuesSelectFragment(text);
			}
			if (typeof(Geometry).Equals(type)) {
				CommandRewriter.SelectFragment innerFragment = RewriteSelectForReferenceType(text, typeof(DatabaseValues), level, createCommandInfo);
				return new GeometrySelectFragment(innerFragment);
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Only one-dimensional byte and char arrays are handled; multi-dimensional arrays and
		/// other element types throw NotImplementedException.
		/// </summary>
		protected virtual CommandRewriter.SelectFragment RewriteSelectForArrayType([NotNull] string text, [NotNull] Type type, CommandRewriter.OptimizationLevel level, Lazy<CommandRewriter.CommandInfo> createCommandInfo)
		{
			int rank = type.GetArrayRank();
			Type elementType = type.GetElementType();
			if (rank == 1) {
				if (typeof(byte).Equals(elementType)) {
					return new ByteArraySelectFragment(text);
				}
				if (typeof(char).Equals(elementType)) {
					return new CharArraySelectFragment(text);
				}
			}
			throw new NotImplementedException();
		}

		#endregion SelectFragment Protected Members
	}
}
