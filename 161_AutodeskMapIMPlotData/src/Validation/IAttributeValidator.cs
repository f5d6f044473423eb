/*
 * Extends IValidator with a read-write ModifiedOnly switch and adds nothing else.
 */
namespace Autodesk.Map.IM.Plot.Data.Validation {
	public interface IAttributeValidator : IValidator {
		bool ModifiedOnly { get; set; }
	}
}
