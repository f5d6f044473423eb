/*
 * Carries the result of defining a boundary: either an error flag with a message, or a geometry
 * condition string paired with a temporary geometry name. Each constructor sets the string fields
 * it does not take to empty strings, so a fresh instance returns null from a getter only if null
 * was passed in or set later.
 */
namespace Autodesk.Gis.UI.ExpressionEditor
{
    public class DefinedBoundaryDetails
    {
        private bool isError;
        private string message;
        private string geometryCondition;
        private string geometryTempName;
        public DefinedBoundaryDetails()
        {
            message = "";
            geometryCondition = "";
            geometryTempName = "";
        }

        /// <summary>
        /// Success form: the message stays empty and isError keeps its default of false.
        /// </summary>
        public DefinedBoundaryDetails(string geometryCondition, string geometryTempName)
        {
            message = "";
            this.geometryCondition = geometryCondition;
            this.geometryTempName = geometryTempName;
        }

        /// <summary>
        /// Error form: both geometry fields are set to empty strings, so only the flag and the
        /// message hold values.
        /// </summary>
        public DefinedBoundaryDetails(bool isError, string message)
        {
            this.isError = isError;
            this.message = message;
            geometryCondition = "";
            geometryTempName = "";
        }

        public bool Error
        {
            get
            {
                return isError;
            }
            set
            {
                isError = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public string GeometryCondition
        {
            get
            {
                return geometryCondition;
            }
            set
            {
                geometryCondition = value;
            }
        }

        public string GeometryTempName
        {
            get
            {
                return geometryTempName;
            }
            set
            {
                geometryTempName = value;
            }
        }
    }
}
