/*
 * Text box whose bound text is checked by an EmptyFieldValidationRule, which the base constructor
 * creates by calling the override below.
 */
using Autodesk.Gis.UI.CoordinateSystem.ValidationRules;

namespace Autodesk.Gis.UI.CoordinateSystem.CustomControls
{
    internal class NonEmptyTextBox : StringValueTextBox
    {
        public NonEmptyTextBox()
        {
        }
        public override void InitilizeValidationRule()
        {
            validationRule = new EmptyFieldValidationRule();
        }

        public string PropertyLiteralName
        {
            // Write-only, and the cast assumes validationRule still holds the rule created by the
            // override.
            set
            {
                ((EmptyFieldValidationRule)this.validationRule).PropertyName = value;
            }
        }
    }
}
