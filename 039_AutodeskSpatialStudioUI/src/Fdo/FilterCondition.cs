namespace Autodesk.Spatial.Studio.Fdo
{
	/// <summary>
	/// One condition of the filter builder, as FdoFilterParser reads it out of a filter and the
	/// filter editor writes it back: [AND|OR] [open brackets] [NOT] property-or-(expression)
	/// operator [value] [close brackets]. Value holds the text as the filter writes it (a string
	/// in single quotes, a number in invariant format); operator "NULL" takes no value.
	/// </summary>
	public class FilterCondition
	{
		/// <summary>
		/// The kind of value the condition compares with, which sets the operators offered and how
		/// the value is written.
		/// </summary>
		public enum ConditionPropertyType
		{
			STRING,
			NUMBER,
			DATE,
			BOOLEAN
		}

		private string andOr = "";
		private int openBrackets;
		private bool not;
		private bool isExpression;
		private string property;
		private ConditionPropertyType propertyType = ConditionPropertyType.STRING;
		private string op;
		private string value;
		private int closeBrackets;

		/// <summary>"AND", "OR", or empty for the first condition.</summary>
		public string AndOr { get {return andOr;} set {andOr = value;} }
		public int OpenBrackets { get {return openBrackets;} set {openBrackets = value;} }
		public bool Not { get {return not;} set {not = value;} }
		/// <summary>True when Property holds an arithmetic expression rather than a property name.</summary>
		public bool IsExpression { get {return isExpression;} set {isExpression = value;} }
		public string Property { get {return property;} set {property = value;} }
		public ConditionPropertyType PropertyType { get {return propertyType;} set {propertyType = value;} }
		/// <summary>Null until an operator is chosen.</summary>
		public string Operator { get {return op;} set {op = value;} }
		/// <summary>Null until a value is given.</summary>
		public string Value { get {return value;} set {this.value = value;} }
		public int CloseBrackets { get {return closeBrackets;} set {closeBrackets = value;} }

		/// <summary>
		/// A condition can be written into the filter when it has a property or expression, an
		/// operator, and a value unless the operator is NULL. An empty string value counts, since
		/// the editor writes it as ''.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (property == null || property.Length == 0 || op == null || op.Length == 0)
					return false;
				if (op == "NULL")
					return true;
				return value != null && (value.Length > 0 || propertyType == ConditionPropertyType.STRING);
			}
		}
	}
}
