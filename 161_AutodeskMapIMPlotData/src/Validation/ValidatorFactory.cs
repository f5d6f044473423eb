using Autodesk.Map.IM.Plot.Data;
using System;

namespace Autodesk.Map.IM.Plot.Data.Validation
{
    public static class ValidatorFactory
    {
        /// <summary>
        /// Creates an instance of an IAttributeValidator using the class hierarchy of the
        /// ToValidate to decide what kind of IAttributeValidator to create.
        /// </summary>
        /// <param name="toValidate">The IValidatableEntity for which to create an 
        /// IAttributeValidator.</param>
        /// <returns>An IAttributeValidator matching the type of the toValidate argument or null if no
        /// IAttributeValidator could be created for the specified IValidatableEntity.</returns>
        public static IAttributeValidator CreateAttributeValidator(IPlotEntity toValidate)
        {
            if (toValidate == null)
            {
                throw new ArgumentNullException("toValidate");
            }

            // Every plot base, plot map included, gets the plain plot attribute validator, not
            // PlotMapAttributeValidator.
            if (toValidate is IPlotBase)
            {
                return new PlotAttributeValidator((IPlotBase)toValidate);
            }
            
            // Callers must check for null; the result is not a no-op validator.
            return (IAttributeValidator)null;
        }

        /// <summary>
        /// Creates an instance of an ITemplateConformityValidator using the class hierarchy
        /// of the ToValidate to decide what kind of ITemplateConformityValidator to create.
        /// </summary>
        /// <param name="toValidate">The IValidatableEntity for which to create an 
        /// ITemplateConformityValidator.</param>
        /// <returns>An ITemplateConformityValidator matching the type of the toValidate 
        /// argument or null if no ITemplateConformityValidator could be created for the specified
        /// IValidatableEntity.</returns>
        public static ITemplateConformityValidator CreateTemplateConformityValidator(IPlotEntity toValidate)
        {
            if (toValidate == null)
            {
                throw new ArgumentNullException();
            }

            // Only plots get a conformity validator; templates and maps get null.
            if (toValidate is IPlot)
            {
                return new PlotTemplateConformityValidator((IPlot)toValidate);
            }
                                   
            return (ITemplateConformityValidator)null;
        }
    }
}
