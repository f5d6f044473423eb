using Inventor;
namespace iLogic
{
    /// <summary>
    /// Create an object in Domain layer that acts as a parameter equate
    /// </summary>
    internal class CadParamWithNameFactory
    {
        /// <summary>
        /// These unit names mark text and boolean parameters and double as their declared type
        /// names.
        /// </summary>
        public const string UnitsForString = "Text";
        public const string UnitsForBoolean = "Boolean";
        private CadParamWithNameFactory() { }

        /// <summary>
        /// Factory method create a parameter object in Domain layer that knows about its Inventor equate
        /// </summary>
        /// <param name="param">the parameter in the main Inventor document</param>
        /// <param name="docNameToAdd">the partial name to give to the parameter Name</param>
        /// <returns>the object in the Domain layer</returns>
        public static CadParamWithName CreateCadParamWithName(Parameter param, string docNameToAdd)
        {
            // Anything not recognised as text or boolean is wrapped as a numeric parameter.
            ParameterDataType dType = ParamUtil.GetDataType(param);
            if (dType == ParameterDataType.StringParameter)
                return new StringParamWithName(param, docNameToAdd);

            if (dType == ParameterDataType.BooleanParameter)
                return new BooleanParamWithName(param, docNameToAdd);

            return new DoubleParamWithName(param, docNameToAdd);
        }
    }
}
