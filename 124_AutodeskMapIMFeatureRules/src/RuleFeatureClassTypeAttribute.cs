using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// Annotates the <see cref="T:System.Reflection.MethodInfo" /> instance that points to a rule with an
    /// associated <see cref="T:Autodesk.Map.IM.Data.FeatureClassType" />.
    /// In case of a parameterized rule the class type may be expressed as a parameter of the rule
    /// (<see cref="!:V25:Autodesk.Map.IM.Rules.ParameterType.FeatureClassType" />);
    /// however this situation is not very probable, you might want to write the matching
    /// <i>IDL</i> file by hand.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class RuleFeatureClassTypeAttribute : System.Attribute
    {
        /// <summary>
        /// The attribute may repeat on a method, adding one class type per usage.
        /// </summary>
        private readonly FeatureClassType type;

        /// <summary>
        /// Gets the associated class type.
        /// </summary>
        /// <value>The type of the feature class.</value>
        public FeatureClassType FeatureClassType
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.FeatureRules.RuleFeatureClassTypeAttribute" /> class with the
        /// given class type.
        /// </summary>
        /// <param name="type">The for the feature rule associated class type.</param>
        public RuleFeatureClassTypeAttribute(FeatureClassType type)
        {
            this.type = type;
        }
    }
}
