using System.Collections.Generic;

namespace Autodesk.Map.IM.Tools.DataValidation.BusinessClassBase
{
	/// <summary>
	/// Allows validation of business objects.
	/// </summary>
	public interface IValidatable
	{
		/// <summary>
		/// Gets a value indicating whether a object is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		bool IsValid { get; }

		/// <summary>
		/// Messages describing the current validation state of the object.
		/// </summary>
		IList<string> ErrorMessages { get; }
	}
}
