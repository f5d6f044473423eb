/*
 * Wraps one ValidationResult as a tree node's Tag; the controller reads the result back through
 * ValidationObject, and Caption gives the result's FID as text.
 */
namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    internal class ValidationExplorerNode
    {

        private ValidationResult validationResult;

        internal ValidationExplorerNode(ValidationResult validationResult)
        {
            this.validationResult = validationResult;
        }
        public ValidationResult ValidationObject
        {
            get 
            {
                return this.validationResult;
            }
        }

        public string Caption
        {
            get
            {
                return this.validationResult.FID.ToString();
            }
        }
    }
}
