/*
 * Pairs a ValidateEntity call with a collection of error strings and a switch to abort on the
 * first error.
 */
namespace Autodesk.Map.IM.Plot.Data.Validation {
	using System.Collections.Generic;

	public interface IValidator {
		void ValidateEntity();

		bool AbortOnFirstError { get; set; }

		ICollection<string> ValidationErrors { get; }
	}
}
