namespace Autodesk.MisaLor.Studio.Fdo
{
	/// <summary>
	/// An object encapsulating a particular problem encountered during a parse.
	/// </summary>
	public class FdoProblem
	{
		/// <summary>
		/// The problem types reported in FdoProblem.  
		/// </summary>
		public enum ProblemCode
		{
			/// <summary> There was a function with an object (list) on the left side </summary>
			NoCollections,
			/// <summary> Geometric attribute on left of a geometric value</summary>
			NoGeometricConditions,
			/// <summary> Two-expression not</summary>
			NoGroupedNot,
			/// <summary> A property name went missing</summary>
			MissingProperty,
			/// <summary> A function appeared on lhs</summary>
			NoFunctionOnLeft,
			/// <summary> There was a literal on the lhs and something collection or property on the rhs</summary>
			DataOnRight,
			/// <summary> There were functions in the expression</summary>
			NoFunctions,
			/// <summary> There was an geometric attribute/value pair that wasnt a valid combination atom</summary>
			NoGeometricValues,
			/// <summary> There was a minus that (a) applied to a literal or (b) when it was supposed to be canonical </summary>
			BadUnaryMinus,
			/// <summary> There were variables</summary>
			UserVariable
		};

		/// <summary>
		/// The fragment is stored as given, and null is accepted.
		/// </summary>
		public FdoProblem(FdoProblem.ProblemCode problem, string fragment)
		{
			m_problem = problem;
			m_fragment = fragment;
		}

		/// <summary>
		/// Returns the problem code corresponding to an object
		/// </summary>
		public FdoProblem.ProblemCode Code {get {return m_problem;}}

		/// <summary>
		/// Returns the fragment corresponding to an object
		/// </summary>
		public string Fragment {get {return m_fragment;}}

		private FdoProblem.ProblemCode	m_problem;
		private string m_fragment;
	}
}
