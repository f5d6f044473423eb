using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// The parser pulls out chunks of the expressions in reverse order.
	/// The parser takes each chunk of the expression and assembles an ArrayList of these chunks.
	/// These chunks of the expressions can have multiple forms.
	/// The parser doesn't try to convert the strings to constants or identifiers, those are left
	/// as strings.  Here is a list of all the possible chunks from the parser.
	/// 
	/// the operator	"OR", "AND", "+", "-", "*", "/", "<", "=", "<=", ">", "!=", ">="
	///					These are used in the parser in all capitals, only convert to all capitals if the
	///					strings doesn't match.
	///
	/// "(" - means that a parenthesis was seen before the variable, operator or function
	///			The parser is ignorant of anything regarding ordering of precedence
	///			The function, variable or constant cannot have both open and close parentheses.
	/// "-" - means that a negative sign was seen before the operator or function
	///			The difference between -(expression) and ((expression)-(expression))
	///			will not be able to be determined.
	///			
	/// function	may include the parameter info in the string
	///
	/// constant	string that is not converted 
	/// variable	still in the string format, only converted later
	///			
	/// ")" - means that a parenthesis was seen after the variable, constant or funciton.
	///
	///  
	/// </summary>
	public class ExpressionComponent
	{
		#region Property Accessors

		/// <summary>
		/// An empty component is valid, while a non-empty one needs both a non-null operator and a
		/// non-empty operand.
		/// </summary>
		public bool IsValid 
		{
			get 
			{
				bool result = true;

				if (!this.IsEmpty)
				{
					if (this.Operator == null) result = false;  //can't have operand and close parens w/o operator
					else if (this.Operand == null || this.Operand == "")
						result = false;
				}
				// Keeps the instance reachable until the checks above are done.
				GC.KeepAlive(this);
				return result;
			}
		}
		/// <summary>
		/// A non-empty operator makes the component non-empty. Otherwise it is empty when the
		/// operand is null or an empty string.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				bool result = true;
				if (this.Operator != null && this.Operator != "") 
				{
					result = false;
				}
				else if (this.Operand != null)
				{
					result = (this.Operand == "");
				}
				GC.KeepAlive(this);
				return result;
			}
		}


		public string Operator { get {return m_operator;} set {m_operator = value;}}
		public int OpenBrackets { get {return m_openBrackets;} set {m_openBrackets = value;}}
		public bool Negative { get {return m_negative;} set {m_negative = value;}}
		public string Operand { get {return m_operand;} set {m_operand = value;}}
		public bool IsConstant { get {return m_isConstant;} set {m_isConstant = value;}}
		public int CloseBrackets { get {return m_closeBrackets;} set {m_closeBrackets = value;}}

		#endregion

		#region Internal Data Members
		
		private string m_operator;
		private int m_openBrackets;
		private bool m_negative;
		private string m_operand;
		private bool m_isConstant;
		private int m_closeBrackets;

		#endregion

		/// <summary>
		/// A new component has a null operator and operand, so it counts as empty and valid until
		/// something is set.
		/// </summary>
		public ExpressionComponent()
		{
			this.Operator = null;
			this.OpenBrackets = 0;
			this.Negative = false;
			this.Operand = null;
			this.IsConstant = false;
			this.CloseBrackets = 0;
		}
	}
}
