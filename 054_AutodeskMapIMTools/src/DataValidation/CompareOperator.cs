using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Some comparison functions (=, &gt;, etc)).
	/// </summary>
	public enum CompareOperator
	{
		/// <summary>
		/// Equal ==
		/// </summary>
		[LRKeyDescription("EnumEqual")]
		Equal = 1,

		/// <summary>
		/// Greater than &gt;
		/// </summary>
		[LRKeyDescription("EnumGreaterThan")]
		GreaterThan,

		/// <summary>
		/// Greater than or equal &gt;=
		/// </summary>
		[LRKeyDescription("EnumGreaterThanEqual")]
		GreaterThanEqual,

		/// <summary>
		/// Less than &lt;
		/// </summary>
		[LRKeyDescription("EnumLessThan")]
		LessThan,

		/// <summary>
		/// Less than or equal &lt;=
		/// </summary>
		[LRKeyDescription("EnumLessThanEqual")]
		LessThanEqual,

		/// <summary>
		/// Not equal !=
		/// </summary>
		[LRKeyDescription("EnumNotEqual")]
		NotEqual
	}
}
