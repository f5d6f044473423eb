/*
 * Text box whose bound text is checked by a UniqueKeyValidationRule, which the base constructor
 * creates by calling the override below.
 */
using Autodesk.Gis.UI.CoordinateSystem.ValidationRules;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.CustomControls
{
    internal class UniqueKeyNameTextBox : StringValueTextBox
    {
        #region Constructors
        public UniqueKeyNameTextBox(): base()
        {
        }
        #endregion

        #region Public properties
        #endregion

        #region Public Functions
        public override void InitilizeValidationRule()
        {
            validationRule = new UniqueKeyValidationRule();
        }

        /// <summary>
        /// Write-only, and it forwards the value to the rule. The cast assumes validationRule still
        /// holds the UniqueKeyValidationRule created by the override.
        /// </summary>
        public DefinitionType CheckType
        {
            set
            {
                ((UniqueKeyValidationRule)this.validationRule).CheckType = value;
            }
        }
        #endregion

        #region EventHandlers
        #endregion

        #region Private members
        #endregion
    }
}
