/*
 * Reports a blocked modification to a feature class within a job. Message fills a "{0" placeholder
 * in the template with the feature class name, which is taken as the first server-side parameter.
 * FeatureClassName is also exposed as extra info. The protected message constructor lets
 * subclasses supply their own template.
 */
#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    /// <summary>
    /// Exception thrown whenever an attempt is made to modify data inside a feature class but the operation has been
    /// published and can no longer be modified.
    /// </summary>
    [Serializable()]
    public class FeatureClassNotModifiableInJobException : DatabaseException, IDatabaseOperationException
    {
        public FeatureClassNotModifiableInJobException(Exception innerException)
            : this(innerException, string.Empty)
        {
        }

        public FeatureClassNotModifiableInJobException(Exception innerException,
            string commandText)
            : this(Resources.FeatureClassNotModifiableInJob, innerException,
                   commandText)
        {
        }

        protected FeatureClassNotModifiableInJobException(string message, Exception innerException,
            string commandText)
            : base(message, innerException, commandText)
        {
        }

        protected FeatureClassNotModifiableInJobException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string Message
        {
            get
            {
                string template = this.SystemExceptionMessage;

                // Formats only when a placeholder is present and a name exists. For example,
                // "Class {0} is locked" with parameters ["PIPES"] gives "Class PIPES is locked",
                // while with no parameters the placeholder stays in the text.
                if (template.IndexOf("{0", StringComparison.Ordinal) >= 0)
                {
                    string? fcName = this.FeatureClassName;
                    if (fcName != null)
                    {
                        template = string.Format(template, fcName);
                    }
                }

                return template;
            }
        }

        [IndustryModelExceptionExtraInfo]
        public string? FeatureClassName
        {
            get
            {
                string[]? parameters = this.ServerSideParameters;
                // Null or empty parameters give null.
                return parameters == null || parameters.Length == 0
                  ? null
                  : parameters[0];
            }
        }

        /// <summary>
        /// Uses response flags from the message prefix, or AbortAction when there are none.
        /// </summary>
        protected internal override Response? FixedResponse => this.ResponseFlags ?? Response.AbortAction;
    }
}
