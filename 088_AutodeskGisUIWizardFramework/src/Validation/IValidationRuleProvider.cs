using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.WizardFramework.Validation
{
    /// <summary>
    /// Interface for a class that provides a list of ValidationRules.
    /// </summary>
    public interface IValidationRuleProvider
    {
        /// <summary>
        /// Gets a list of ValidationRules for a given method name.
        /// </summary>
        /// <param name="methodName">Name of the method for which ValidationRules should be retrieved. Null value means "all".</param>
        /// <returns></returns>
        ICollection<ValidationRule> GetValidationRules( string methodName );

        /// <summary>
        /// Gets all ValidationErrors that occured during validation. Caller is responsible for clearing this collection.
        /// </summary>
        ICollection<ValidationError> ValidationErrors { get; }

        /// <summary>
        /// Gets/sets whether or not ValidationRules should fail at the first ValidationError and return immediately
        /// with the first error or they should return a ValidationResult after having validated all available input.
        /// If one sets this option true, then all ValidationErrors that were cought will be stored in ValidationErrors
        /// collection. It is the caller's responsibility to clear this collection.
        /// </summary>
        Boolean AllValidationErrors { get; set; }

        /// <summary>
        /// IsValid returns true and ValidationResult of Controller (class implementing IWizardController) returns
        /// false if and only if the controlled object (with help of the class implementing IValidationRuleProvider)
        /// checked all input data and could not find any wrong data.
        /// </summary>
        bool IsValid { get; }
    }
}
