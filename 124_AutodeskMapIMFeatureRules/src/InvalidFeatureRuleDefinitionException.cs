using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.FormatProviders;
using Autodesk.Map.IM.FeatureRules.Properties;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// An exception that occurs when the definition of a feature rule is invalid.
    /// </summary>
    [Serializable]
    public class InvalidFeatureRuleDefinitionException : IndustryModelException
    {
        /// <summary>
        /// Only the method is kept, not the type or attribute; the type and assembly names live on
        /// only inside the message text.
        /// </summary>
        private readonly MethodInfo method;

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidFeatureRuleDefinitionException"/> class.
        /// </summary>
        /// <param name="type">The runtime type of the feature rule.</param>
        /// <param name="method">The method that represents the feature rule.</param>
        /// <param name="attr">The attribute marking the feature rule.</param>
        /// <param name="inner">The exception that is the cause for this exception.</param>
        internal InvalidFeatureRuleDefinitionException(Type type, MethodInfo method, FeatureRuleDefAttribute attr, System.Exception inner)
          : base(string.Format(Resources.InvalidFeatureRuleDef, (object) attr.Name, (object) string.Format(Resources.ClassAssembly, (object) Environment.NewLine, (object) type.FullName, (object) type.Assembly.FullName)), inner)
        {
            // May be null if a caller passes none; the getter returns it as given.
            this.method = method;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidFeatureRuleDefinitionException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="info"/> parameter is null.</exception>
        /// <exception cref="SerializationException">The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).</exception>
        protected InvalidFeatureRuleDefinitionException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Gets an info pair of the method that represents the feature rule.
        /// </summary>
        [IndustryModelExceptionExtraInfo(typeof (MemberInfoFormatProvider))]
        public MethodInfo Method
        {
            get
            {
                // Null after deserialization, because the serialization constructor does not
                // restore this field.
                return this.method;
            }
        }
    }
}
