using System;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Queries.Support;

namespace Autodesk.Map.IM.Data.DAL.Queries
{
	/// <summary>
	/// Represents a parameter of a parameterized query, stored procedure or function.
	/// </summary>
	/// <remarks>
	/// <b>Parameter</b> instances are passed to methods that execute <see cref="DAL.Queries"/>,
	/// <see cref="Parameter.PValue"/> structures that hold parameter values.
	/// </remarks>
	public sealed class Parameter : AbstractExpression
	{
		#region member variables

		/// <summary>
		/// Defines the name of this instance.
		/// </summary>
		private readonly string name;

		/// <summary>
		/// Defines the type of this instance.
		/// </summary>
		private readonly DbDataType? type;

		#endregion


		#region constructors

		/// <overloads>Initializes a new instance of the <see cref="Parameter"/> class.</overloads>
		/// <summary>
		/// Initializes a new instance of the <see cref="Parameter"/> class
		/// with the specified parameter name.
		/// </summary>
		/// <param name="name">The name of this instance.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="name"/> is a reference to <b>null</b>.</exception>
		public Parameter([NotNull] string name)
		{
			// A null name is rejected because equality and hashing both read the name.
			if (name == null)
				throw new ArgumentNullException("name");

			this.name = name;
			// No data type is set, so DataType reads null and the type is left to the consumer.
			this.type = default(DbDataType?);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Parameter"/> class with the specified parameter
		/// name and the <see cref="Type"/> enumeration member that indicates the value to assign the
		/// <see cref="DbParameter.DbType"/> property of <see cref="DbParameter"/> instances.
		/// </summary>
		/// <param name="name">The name of this instance.</param>
		/// <param name="type">
		/// The <see cref="Type"/> member that indicates the value to assign the
		/// <see cref="DbParameter.DbType"/> property of <see cref="DbParameter"/> instances.
		/// </param>
		/// <exception cref="ArgumentNullException">If <paramref name="name"/> is a reference to <b>null</b>.</exception>
		public Parameter([NotNull] string name, DbDataType type)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			this.name = name;
			// The type given here is always stored, unlike the obsolete overload, which may leave
			// it unset.
			this.type = type;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Parameter"/> class with the specified parameter
		/// name and the <see cref="Type"/> enumeration member that indicates the value to assign the
		/// <see cref="DbParameter.DbType"/> property of <see cref="DbParameter"/> instances.
		/// </summary>
		/// <param name="name">The name of this instance.</param>
		/// <param name="type">
		/// The <see cref="Type"/> member that indicates the value to assign the
		/// <see cref="DbParameter.DbType"/> property of <see cref="DbParameter"/> instances.
		/// </param>
		/// <exception cref="ArgumentNullException">If <paramref name="name"/> is a reference to <b>null</b>.</exception>
		/// <deprecated>Use the constructor overload that accepts a <see cref="DbDataType"/> parameter instead.</deprecated>
		[System.Obsolete("ParameterType is obsolete, use DbDataType instead.")]
		public Parameter([NotNull] string name, ParameterType type)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			this.name = name;

			// ParameterType.Number leaves the type unset, so DataType reads null just as in the
			// name-only constructor.
			if (type != ParameterType.Number)
				this.type = type.ToDbDataType();
		}
		#endregion


		#region properties

		/// <summary>
		/// Gets the name of this instance.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Gets the data type of the parameter. This determines the <see cref="DbParameter.DbType"/>
		/// property of <see cref="DbParameter"/> instances.
		/// </summary>
		public DbDataType? DataType
		{
			get { return this.type; }
		}

		/// <summary>
		/// Determines the data type of the parameter. This data type will be
		/// assigned to the <see cref="DbParameter.DbType"/> property of <see cref="DbParameter"/>
		/// instances.
		/// </summary>
		[Obsolete("Use DataType instead.")]
		public ParameterType? Type
		{
			get
			{
				// A parameter without a data type reports a null ParameterType rather than a
				// default member.
				if (!this.type.HasValue)
					return null;

				// The stored DbDataType is mapped back to the obsolete enumeration on each read.
				return this.type.Value.ToParameterType();
			}
		}
		#endregion


		#region methods

		/// <overloads>Converts a value and the name of this instance into a <see cref="PValue"/> structure.</overloads>
		/// <summary>
		/// Converts the specified value and the name of this instance into a <see cref="PValue"/> structure.
		/// </summary>
		/// <param name="value">The value to store in the resutling <see cref="PValue"/> structure.</param>
		/// <returns>
		/// A new <see cref="PValue"/> structure initialized with the specified value and the
		/// name of this instance.
		/// </returns>
		public PValue Value(object value)
		{
			// The PValue carries this parameter's name, so the value is matched to the parameter
			// by name.
			return new PValue(name, value);
		}

		/// <overloads>Translates this <see cref="Parameter"/> instance.</overloads>
		/// <summary>
		/// Returns a translated equivalent of this instance using the specified translator object
		/// and translation context.
		/// </summary>
		/// <param name="translator">
		/// An <see cref="IExpressionTranslator"/> derived instance that is able to translate
		/// this expression instance.
		/// </param>
		/// <param name="context">
		/// The context object related to the <see cref="IExpressionTranslator"/> instance
		/// that contains information about the query translation process.
		/// </param>
		/// <returns>A translated expression instance.</returns>
		public override ITranslatedExpression Translate(IExpressionTranslator translator, ITranslationContext context)
		{
			return translator.TranslateParameter(context, this);
		}

		/// <summary>
		/// Determines whether this instance is equal to the specified expression instance.
		/// </summary>
		/// <param name="other">An expression instance.</param>
		/// <returns><b>true</b> if this instance is equal to <paramref name="other"/>, otherwise <b>false</b>.</returns>
		protected override bool InternalEquals(AbstractExpression other)
		{
			// Any expression that is not a Parameter compares unequal, even if it would translate
			// to the same text.
			Parameter param = other as Parameter;

			if (param == null)
				return false;

			// Only the name is compared, ordinally and case-sensitively; two parameters named
			// alike but typed differently are equal.
			return String.Equals(name, param.name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		protected override int InternalGetHashCode()
		{
			// The hash uses the name alone, matching InternalEquals, so equal parameters hash
			// alike.
			return name.GetHashCode();
		}
		#endregion



		/// <summary>
		/// Represents a name-value pair that can be used for initializing <see cref="Parameter"/> instances.
		/// </summary>
		public struct PValue
		{
			#region member variables

			/// <summary>
			/// Defines the name of this instance.
			/// </summary>
			private readonly string name;

			/// <summary>
			/// Defines the value of this instance.
			/// </summary>
			private readonly object value;
			#endregion


			#region constructor

			/// <summary>
			/// Initializes a new instance of the <b>PValue</b> class.
			/// </summary>
			/// <param name="name">The name used to identify the parameter.</param>
			/// <param name="value">The value to assign the <see cref="DbParameter.Value"/> field.</param>
			/// <exception cref="ArgumentNullException">If <paramref name="name"/> is a reference to <b>null</b>.</exception>
			public PValue([NotNull] string name, object value)
			{
				// The name is required because it pairs the value with a parameter; the value
				// itself may be null.
				if (name == null)
					throw new ArgumentNullException("name");

				this.name = name;
				this.value = value;
			}
			#endregion


			#region properties

			/// <summary>
			/// Gets the name used to identify the parameter.
			/// </summary>
			public string Name
			{
				get { return this.name; }
			}

			/// <summary>
			/// Gets the value to assign the <see cref="DbParameter.Value"/> field.
			/// </summary>
			public object Value
			{
				get { return this.value; }
			}
			#endregion
		}
	}
}
