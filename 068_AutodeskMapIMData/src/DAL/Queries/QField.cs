using JetBrains.Annotations;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using System;
using Autodesk.Map.IM.Data.Properties;
using System.Data.SqlTypes;
using System.Collections;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
	/// <summary>
	/// Represents a query field; as opposed to the field of a schema this field
	/// is only related to the table it belongs to by storing a table name.
	/// </summary>
	public class QField : AbstractField
	{
		/// <summary>
		/// This is true only when a table name was supplied or resolved, and false for a bare field
		/// name.
		/// </summary>
		private readonly bool tableNameKnown;
		private readonly string tableName;
		private readonly AbstractQueryTable table;
		private readonly string tableAlias;
		private readonly string name;

		/// <overloads>Initializes a new instance of the <see cref="QField"/> class.</overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="QField"/> class
		/// for the specified field name.
		/// </summary>
		/// <param name="name">The label of this instance.</param>
		/// <remarks>The instance produced has no table associated.</remarks>
		public QField (String name) {
			// No table is known here, so TableNameKnown stays false and tableName, table and alias
			// stay null.
			this.name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QField"/> class
		/// for the specified table and field names.
		/// </summary>
		/// <param name="tableName">The name of the table.</param>
		/// <param name="name">The label of this instance.</param>
		public QField (String tableName, String name) {
			// The table name counts as known even if the supplied tableName is null.
			tableNameKnown = true;
			this.tableName = tableName;
			this.name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QField"/> class
		/// for the specified table and field names.
		/// </summary>
		/// <param name="table">The table of this field.</param>
		/// <param name="name">The label of this instance.</param>
		public QField ([NotNull] AbstractQueryTable table, String name) {
			// The table argument is not checked for null, so a null table throws here when Name is
			// read.
			tableNameKnown = true;
			tableName = table.Name;
			tableAlias = table.Alias;
			// Keeping the table instance makes TableInstanceKnown true; the other constructors
			// leave it null.
			this.table = table;
			this.name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QField"/> class
		/// using the specified <see cref="IAttribute"/> object.
		/// </summary>
		/// <param name="attribute">The query field related <see cref="IAttribute"/> object.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="attribute"/> is a reference to <b>null</b>.</exception>
		public QField ([NotNull] IAttribute attribute) {
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			ITable parentTable = attribute.Table;

			// An attribute without a parent table gives a field whose table name is unknown.
			if (parentTable != null) {
				tableNameKnown = true;
				tableName = parentTable.Name;
			}

			// Only the name and the table name are copied; no table instance or alias is kept.
			name = attribute.Name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QField"/> class
		/// using the specified <see cref="Attribute"/> wrapper object.
		/// </summary>
		/// <param name="attribute">The query field related <see cref="Attribute"/> object.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="attribute"/> is a reference to <b>null</b>.</exception>
		public QField ([NotNull] Attribute attribute) {
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			IAttribute iattribute = attribute.IAttribute;

			// Both the wrapped attribute and its table are checked before the table name is marked
			// known.
			if (iattribute != null && iattribute.Table != null) {
				tableNameKnown = true;
				tableName = attribute.IAttribute.Table.Name;
			}

			// This line reads IAttribute again without the null check above, so a wrapper whose
			// IAttribute is null throws here.
			name = attribute.IAttribute.Name;
		}

		/// <summary>
		/// This private constructor copies every field as given and serves WithTableAlias.
		/// </summary>
		private QField (
			bool tableNameKnown, string tableName, AbstractQueryTable table, string tableAlias, string name
		) {
			this.tableNameKnown = tableNameKnown;
			this.tableName = tableName;
			this.table = table;
			this.tableAlias = tableAlias;
			this.name = name;
		}

		/// <summary>
		/// Returns a value that determines whether the <see cref="TableName"/> property value
		/// is significant.
		/// </summary>
		public override bool TableNameKnown {
			get { return tableNameKnown; }
		}

		/// <summary>
		/// Gets the name of the table to which this instance is related.
		/// </summary>
		/// <remarks>
		/// The value of this property is only valid if the 
		/// <see cref="TableNameKnown"/> field is <b>true</b>; otherwise
		/// an exception is thrown.
		/// </remarks>
		public override string TableName {
			get { return tableName; }
		}

		/// <summary>
		/// Gets the <see cref="AbstractQueryTable"/> instance representing the
		/// table to which this field instance belongs.
		/// </summary>
		public override bool TableInstanceKnown {
			// True only for fields built from an AbstractQueryTable; a table name alone does not
			// set it.
			get { return table != null; }
		}

		/// <summary>
		/// Gets the <see cref="AbstractQueryTable"/> instance representing the
		/// table to which this field instance belongs.
		/// </summary>
		/// <remarks>
		/// The value of this property is only valid if the 
		/// <see cref="TableInstanceKnown"/> field is <b>true</b>; otherwise
		/// an exception is thrown.
		/// </remarks>
		public override AbstractQueryTable Table {
			get { return table; }
		}

		/// <summary> Gets the <see cref="AbstractQueryTable"/>'s alias. </summary>
		/// <remarks>
		/// The value of this property is only valid if the 
		/// <see cref="TableInstanceKnown"/> field is <b>true</b>; otherwise
		/// an exception is thrown.
		/// </remarks>
		public override string TableAlias {
			get { return tableAlias; }
		}

		/// <summary>
		/// Returns the name of the field. If the parent <see cref="Table"/> instance is
		/// known, and its <see cref="AbstractQueryTable.Schema"/> is known as well, then the
		/// current provider may define this property's value.
		/// </summary>
		public override string Name {
			get { return name; }
		}
		
		/// <summary>
		/// Returns a field instance that uses the specified table alias;
		/// all other property values of the returned object are identical with those of the current instance.
		/// </summary>
		/// <param name="alias">The table alias for the returned <see cref="QField"/>.</param>
		/// <returns>A <see cref="QField"/> instance whose alias is set to <paramref name="alias"/>.</returns>
		public QField WithTableAlias (string alias) {
			// The table instance is kept but only the alias changes, so Table.Alias and TableAlias
			// can differ afterwards.
			return new QField(tableNameKnown, tableName, table, alias, name);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode ()
		{
			// This override only delegates; it exists because the == operators are overloaded and
			// the compiler asks for it.
			return base.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
		/// <filterpriority>2</filterpriority>
		public override bool Equals (object obj)
		{
			// Equals keeps object semantics; == on QField builds a Condition instead of returning
			// a bool.
			return base.Equals(obj);
		}

		#region binary operators

		/// <summary>
		/// Compares the current field with a value for equality.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "Equals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="value"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator == ([NotNull] QField field, object value) {
			// Because == returns a Condition, comparing a QField with null makes a condition
			// rather than testing the reference; use Equals or ReferenceEquals for that.
			return Condition.Equals(field, value);
		}

		/// <summary>
		/// Compares the current field with another field for inequality.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "NotEquals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="value"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator != ([NotNull] QField field, object value) {
			// != likewise builds a NotEquals condition and never gives a bool.
			return Condition.NotEquals(field, value);
		}

		/// <summary>
		/// Compares the current field with a value for equality.
		/// </summary>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <param name="field">The current field object.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "Equals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> or <paramref name="field"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator == (object value, [NotNull] QField field) {
			// The value-first form keeps the operands in order, so the field stays on the right of
			// the condition.
			return Condition.Equals(value, field);
		}

		/// <summary>
		/// Compares the current field with another field for inequality.
		/// </summary>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <param name="field">The current field object.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "NotEquals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> or <paramref name="field"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator != (object value, [NotNull] QField field) {
			// The value-first inequality keeps the value on the left as written.
			return Condition.NotEquals(value, field);
		}

		/// <summary>
		/// Compares the current field with an expression for equality.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "Equals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator == ([NotNull] QField field, [NotNull] AbstractExpression otherExpression) {
			// An AbstractExpression operand is compared as an expression, not wrapped as a
			// constant value.
			return Condition.Equals(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with another expression for inequality.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "NotEquals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator != ([NotNull] QField field, [NotNull] AbstractExpression otherExpression) {
			return Condition.NotEquals(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with an expression for equality.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "Equals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator == ([NotNull] QField field, [NotNull] Expression otherExpression) {
			// This Expression overload lets the compiler choose it over the object overload for
			// Expression operands.
			return Condition.Equals(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with another expression for inequality.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "NotEquals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator != ([NotNull] QField field, [NotNull] Expression otherExpression) {
			return Condition.NotEquals(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with another field for equality.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="otherField">The field that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "Equals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherField"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator == ([NotNull] QField field, [NotNull] QField otherField) {
			// A field-to-field comparison becomes a condition between two columns, as used in join
			// conditions.
			return Condition.Equals(field, otherField);
		}

		/// <summary>
		/// Compares the current field with another field for inequality.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="otherField">The field that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "NotEquals" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherField"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator != ([NotNull] QField field, [NotNull] QField otherField) {
			return Condition.NotEquals(field, otherField);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is less than that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="value"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator < ([NotNull] QField field, object value) {
			// The object overload hands the raw value to Condition, which decides how it becomes
			// an operand.
			return Condition.LessThan(field, value);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is greater than that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="value"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator > ([NotNull] QField field, object value) {
			return Condition.MoreThan(field, value);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is greater than the value.
		/// </summary>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <param name="field">The current field object.</param>
		/// <returns>A <see cref="Condition"/> instance representing a "LessThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> or <paramref name="field"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator < (object value, [NotNull] QField field) {
			// With the value first, the condition reads value < field, that is, the field is
			// greater than the value.
			return Condition.LessThan(value, field);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is less than the value.
		/// </summary>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <param name="field">The current field object.</param>
		/// <returns>A <see cref="Condition"/> instance representing a "MoreThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> or <paramref name="field"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator > (object value, [NotNull] QField field) {
			// With the value first, the condition reads value > field, that is, the field is less
			// than the value.
			return Condition.MoreThan(value, field);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is less than that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator < ([NotNull] QField field, [NotNull] AbstractExpression otherExpression) {
			// The expression-typed comparison overloads all pass their operands on unchanged, in
			// the order written.
			return Condition.LessThan(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is greater than that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator > ([NotNull] QField field, [NotNull] AbstractExpression otherExpression) {
			return Condition.MoreThan(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is less than that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator < ([NotNull] QField field, [NotNull] Expression otherExpression) {
			return Condition.LessThan(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is greater than that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator > ([NotNull] QField field, [NotNull] Expression otherExpression) {
			return Condition.MoreThan(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of another field to see if it is less than that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="otherField">The field that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherField"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator < ([NotNull] QField field, [NotNull] QField otherField) {
			// Two fields compared with < give a column-to-column condition.
			return Condition.LessThan(field, otherField);
		}

		/// <summary>
		/// Compares the current field with the value of another field to see if it is greater than that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="otherField">The field that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThan" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherField"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator > ([NotNull] QField field, [NotNull] QField otherField) {
			return Condition.MoreThan(field, otherField);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is less than or equal that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="value"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator <= ([NotNull] QField field, object value) {
			// The less-or-equal operators follow the same pattern of overloads as the strict ones.
			return Condition.LessThanOrEqual(field, value);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is greater than or equal that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="value"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator >= ([NotNull] QField field, object value) {
			return Condition.MoreThanOrEqual(field, value);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is less than or equal that value.
		/// </summary>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <param name="field">The current field object.</param>
		/// <returns>A <see cref="Condition"/> instance representing a "LessThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> or <paramref name="field"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator <= (object value, [NotNull] QField field) {
			// The operand order is kept, so value <= field means the field is at least the value.
			return Condition.LessThanOrEqual(value, field);
		}

		/// <summary>
		/// Compares the current field with a value to see if it is greater than or equal the value.
		/// </summary>
		/// <param name="value">The value that is compared with the current field.</param>
		/// <param name="field">The current field object.</param>
		/// <returns>A <see cref="Condition"/> instance representing a "MoreThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> or <paramref name="field"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator >= (object value, [NotNull] QField field) {
			return Condition.MoreThanOrEqual(value, field);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is less than or equal that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator <= ([NotNull] QField field, [NotNull] AbstractExpression otherExpression) {
			return Condition.LessThanOrEqual(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is greater than or equal that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator >= ([NotNull] QField field, [NotNull] AbstractExpression otherExpression) {
			return Condition.MoreThanOrEqual(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is less than or equal that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator <= ([NotNull] QField field, [NotNull] Expression otherExpression) {
			return Condition.LessThanOrEqual(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of an expression to see if it is greater than or equal that value.
		/// </summary>
		/// <param name="field">The current field expression.</param>
		/// <param name="otherExpression">The expression that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator >= ([NotNull] QField field, [NotNull] Expression otherExpression) {
			return Condition.MoreThanOrEqual(field, otherExpression);
		}

		/// <summary>
		/// Compares the current field with the value of another field to see if it is less than or equal that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="otherField">The field that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "LessThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherField"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator <= ([NotNull] QField field, [NotNull] QField otherField) {
			return Condition.LessThanOrEqual(field, otherField);
		}

		/// <summary>
		/// Compares the current field with the value of another field to see if it is greater than or equal that value.
		/// </summary>
		/// <param name="field">The current field object.</param>
		/// <param name="otherField">The field that is compared with the current field.</param>
		/// <returns>A <see cref="Condition"/> instance representing an "MoreThanOrEqual" condition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherField"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public static Condition operator >= ([NotNull] QField field, [NotNull] QField otherField) {
			return Condition.MoreThanOrEqual(field, otherField);
		}
		#endregion

		/// <summary> Constructs a new "between" <see cref="Condition"/> instance. </summary>
		/// <param name="lowerBorder">An <see cref="Expression" /> or value used as a lower border.</param>
		/// <param name="upperBorder">An <see cref="Expression" /> or value used as an upper border.</param>
		/// <returns>A <see cref="Condition"/> instance representing the "BETWEEN (x,y)" SQL operation.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="lowerBorder"/> or <paramref name="upperBorder"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		[Obsolete("Use Between(Expression, Expression) instead.")]
		public Condition Between (object lowerBorder, object upperBorder) {
			// Both borders are wrapped as constants, so an expression passed here would be treated
			// as a literal value.
			return Condition.Between(this, Expression.Constant (lowerBorder), Expression.Constant (upperBorder));
		}

		/// <summary>
		/// Constructs a new "between" <see cref="Condition"/> instance.
		/// </summary>
		/// <param name="lowerBorder">The boundary of the lower range.</param>
		/// <param name="upperBorder">The boundary of the upper range.</param>
		/// <returns>A <see cref="Condition"/> instance representing the "BETWEEN (x,y)" SQL operation.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="lowerBorder"/> or <paramref name="upperBorder"/> is a reference to <b>null</b>.</exception>
		[DelegationMethod]
		public Condition Between (AbstractExpression lowerBorder, AbstractExpression upperBorder) {
			// The borders pass through as expressions, so fields or parameters may serve as
			// bounds.
			return Condition.Between(this, lowerBorder, upperBorder);
		}

		/// <summary>
		/// Constructs a new "like" <see cref="Condition"/> instance.
		/// </summary>
		/// <param name="pattern">The pattern used by the "LIKE" condition.</param>
		/// <returns>A <see cref="Condition"/> instance representing the "LIKE" SQL operation.</returns>
		[DelegationMethod]
		public Condition Like(string pattern) {
			// The pattern is passed on as a string, with wildcards left to the LIKE syntax.
			return Condition.Like(this, pattern);
		}

		/// <summary>
		/// Constructs a new "is null" <see cref="Condition"/> instance.
		/// </summary>
		/// <returns>A <see cref="Condition"/> instance representing the "is null" SQL operation.</returns>
		public Condition IsNull {
			// Each read builds a new Condition instance.
			get { return Condition.IsNull(this); }
		}

		/// <summary>
		/// Constructs a new "is not null" <see cref="Condition"/> instance.
		/// </summary>
		/// <returns>A <see cref="Condition"/> instance representing the "is not null" SQL operation.</returns>
		public Condition IsNotNull {
			get { return Condition.IsNotNull(this); }
		}

		/// <summary>
		/// Constructs a new "in" <see cref="Condition"/> instance.
		/// </summary>
		/// <param name="values">A collection of values to use in the "IN" predicate.</param>
		/// <returns>A <see cref="Condition"/> instance representing the "IN" SQL operation.</returns>
		[DelegationMethod]
		public SplittableCondition In(IEnumerable values) {
			// The result is a SplittableCondition, since an IN list may need splitting into
			// several parts.
			return Condition.In(this, values);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> that can be used to convert the
		/// value of this field to an SQL store procedure call to convert the values of
		/// a character field to upper-case characters.
		/// </summary>
		/// <remarks>Wraps the T-SQL UPPER function.</remarks>
		public Expression Upper () {
			return Expression.Upper(this);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> that can be used to convert the
		/// value of this field to an SQL store procedure call to convert the values of
		/// a character field to lower-case characters.
		/// </summary>
		/// <remarks>Wraps the T-SQL LOWER function.</remarks>
		public Expression Lower () {
			return Expression.Lower(this);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> that can be used to convert the
		/// value of this field to an SQL store procedure call to convert the values of
		/// a character field to remove leading and trailing blanks.
		/// </summary>
		/// <remarks>Wraps the T-SQL TRIM function.</remarks>
		public Expression Trim () {
			return Expression.Trim(this);
		}

		/// <summary>
		/// Gets an <see cref="Expression"/> that represents an SQL "SUM(X)" condition.
		/// </summary>
		public Expression Sum {
			// Sum is a property while Upper, Lower, Trim and Abs are methods; each read makes a
			// new aggregate expression.
			get { return Expression.SumOf(this); }
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> that represents the absolute
		/// value of this field.
		/// </summary>
		public Expression Abs () {
			return Expression.Abs(this);
		}

		#region binary operators (part II)

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the addition operator of a <see cref="QField"/> instance
		/// and an <see cref="AbstractExpression"/> instance.
		/// </summary>
		/// <param name="field">The field argument of the '+' operation.</param>
		/// <param name="otherExpression">The expression argument of the '+' operation.</param>
		/// <returns>An <see cref="Expression"/> instance representing an addition operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="otherExpression"/> is a reference to <b>null</b>.</exception>
		public static Expression operator + (QField field, AbstractExpression otherExpression) {
			return Expression.Add(field, otherExpression);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the addition operator of a <see cref="QField"/> instance
		/// to a <c>double</c> value.
		/// </summary>
		/// <param name="field">The field argument of the '+' operation.</param>
		/// <param name="value">The <c>double</c>A value argument of the '+' operation.</param>
		/// <returns>A value representing the addition operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator + (QField field, double value) {
			// A double operand becomes a constant typed DbDataType.Double; for example f + 2.5
			// gives f plus a Double constant.
			return Expression.Add(field, Expression.Constant(value, DbDataType.Double));
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the addition operator of a <see cref="QField"/> instance
		/// to a <c>Int64</c> value.
		/// </summary>
		/// <param name="field">The field argument of the '+' operation.</param>
		/// <param name="value">The <c>Int64</c> value argument of the '+' operation.</param>
		/// <returns>A value representing the addition operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator + (QField field, long value) {
			// A long operand becomes an Int64 constant; an int argument such as f + 3 widens to
			// long and picks this overload.
			return Expression.Add(field, Expression.Constant(value, DbDataType.Int64));
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the addition operator of a <c>double</c> value
		/// to a <see cref="QField"/> instance.
		/// </summary>
		/// <param name="value">The <c>double</c> value argument of the '+' operation.</param>
		/// <param name="field">The field argument of the '+' operation.</param>
		/// <returns>A value representing the addition operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator + (double value, QField field) {
			// The constant stays on the left, keeping the operand order of the source expression.
			return Expression.Add(Expression.Constant(value, DbDataType.Double), field);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the addition operator of a <c>Int64</c> value
		/// to a <see cref="QField"/> instance.
		/// </summary>
		/// <param name="value">The <c>Int64</c> value argument of the '+' operation.</param>
		/// <param name="field">The field argument of the '+' operation.</param>
		/// <returns>A value representing the addition operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator + (long value, QField field) {
			return Expression.Add(Expression.Constant(value, DbDataType.Int64), field);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the subtraction operator of a <see cref="QField"/> instance
		/// and an <see cref="AbstractExpression"/> instance.
		/// </summary>
		/// <param name="field">The field argument of the '-' operation.</param>
		/// <param name="expression">The expression argument of the '-' operation.</param>
		/// <returns>A value representing the subtraction operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> or <paramref name="expression"/> is a reference to <b>null</b>.</exception>
		public static Expression operator - (QField field, AbstractExpression expression) {
			return Expression.Subtract(field, expression);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the unary minus operator of a <see cref="QField"/>
		/// instance.
		/// </summary>
		/// <param name="field">The field argument of the '-' operation.</param>
		/// <returns>An <see cref="Expression"/> instance representing the unary minus operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator -(QField field) {
			// Unary minus negates the field, so -f differs from 0 - f in the expression built.
			return Expression.Negate(field);
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the subtraction operator of a <see cref="QField"/> instance
		/// to a <c>double</c> value.
		/// </summary>
		/// <param name="field">The field argument of the '-' operation.</param>
		/// <param name="value">The <c>double</c> value argument of the '-' operation.</param>
		/// <returns>An <see cref="Expression"/> instance representing the subtraction operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator - (QField field, double value) {
			return Expression.Subtract(field, Expression.Constant(value, DbDataType.Double));
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the subtraction operator of a <see cref="QField"/> instance
		/// to a <c>Int64</c> value.
		/// </summary>
		/// <param name="field">The field argument of the '-' operation.</param>
		/// <param name="value">The <c>Int64</c> value argument of the '-' operation.</param>
		/// <returns>An <see cref="Expression"/> instance representing the subtraction operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator - (QField field, long value) {
			return Expression.Subtract(field, Expression.Constant(value, DbDataType.Int64));
		}

		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the subtraction operator of a <c>double</c> value
		/// to a <see cref="QField"/> instance.
		/// </summary>
		/// <param name="value">The <c>double</c> value argument of the '-' operation.</param>
		/// <param name="field">The field argument of the '-' operation.</param>
		/// <returns>An <see cref="Expression"/> instance representing the subtraction operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator - (double value, QField field) {
			// The constant stays on the left, so 10.0 - f means ten minus the field and not the
			// reverse.
			return Expression.Subtract(Expression.Constant(value, DbDataType.Double), field);
		}


		/// <summary>
		/// Constructs an <see cref="Expression"/> representing the subtraction operator of a <c>Int64</c> value
		/// to a <see cref="QField"/> instance.
		/// </summary>
		/// <param name="value">The <c>Int64</c> value argument of the '-' operation.</param>
		/// <param name="field">The field argument of the '-' operation.</param>
		/// <returns>An <see cref="Expression"/> instance representing the subtraction operator.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="field"/> is a reference to <b>null</b>.</exception>
		public static Expression operator - (long value, QField field) {
			return Expression.Subtract(Expression.Constant(value, DbDataType.Int64), field);
		}
		#endregion
	}
}
