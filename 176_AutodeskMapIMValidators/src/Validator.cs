namespace Autodesk.Map.IM.Validators
{
    using Autodesk.Map.IM.Data;

    /// <summary>
    /// An abstract features validator.
    /// </summary>
    public abstract class Validator
    {
        /// <summary>
        /// Validates hte given feature class.
        /// </summary>
        /// <param name="fc">Feature Class.</param>
        /// <returns>A list of validation results.</returns>
        public abstract ValidationResult[] validate(FeatureClass fc);
    }
}
