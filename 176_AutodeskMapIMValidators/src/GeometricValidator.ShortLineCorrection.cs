namespace Autodesk.Map.IM.Validators
{
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Graphic;

    /// <summary>
    /// An abstract class for geometric validators.
    /// </summary>
    public abstract partial class GeometricValidator : Validator
    {
        /// <summary>
        /// Corrects a <see cref="LineString">LineString</see> in the given
        /// <see cref="ValidationResult">ValidationResult</see>.<para/>
        /// Concrete implementations decide what exact corrections are made.
        /// </summary>
        /// <param name="currentFeature">
        /// The Feature which contains the LineString of the given ValidationResult.
        /// </param>
        /// <param name="lsectResult">The validation of a ZeroLenghtLineSection.</param>
        /// <returns>true iff correction could be applied.</returns>
        virtual public bool correctShortLineSection(Feature currentFeature, ValidationResult lsectResult)
        {
            // By default nothing is corrected. A subclass must override this for a correction to
            // be applied.
            return false;
        }
    }
}
