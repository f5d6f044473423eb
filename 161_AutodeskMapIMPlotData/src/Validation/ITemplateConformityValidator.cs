/*
 * Adds the same ModifiedOnly switch as IAttributeValidator on top of IValidator.
 */
namespace Autodesk.Map.IM.Plot.Data.Validation {
	public interface ITemplateConformityValidator : IValidator {
		bool ModifiedOnly { get; set; }
	}
}
