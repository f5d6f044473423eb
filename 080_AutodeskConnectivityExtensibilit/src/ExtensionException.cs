/*
 * The exception for extension loading. It carries an ErrorCodes value, optional restrictions, and
 * context properties that callers fill in after construction; the loader, for example, sets
 * ConfigurationFilePath and Parameters when a configuration file fails to read. All three
 * constructors run through the one that stores the code.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    [Serializable]
    public class ExtensionException : Exception
    {
        /// <summary>
        /// Created with the instance, so Restrictions is never null and is simply empty when none
        /// were given.
        /// </summary>
        private readonly List<ExtensionRestriction> m_restrictions = new List<ExtensionRestriction>();

        /// <summary>
        /// Chains with a null inner exception, so ErrorCode is set in one place.
        /// </summary>
        public ExtensionException(ErrorCodes errorCode, string message)
            : this(errorCode, message, (Exception)null)
        {
        }

        public ExtensionException(ErrorCodes errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            this.ErrorCode = errorCode;
        }

        public ExtensionException(ErrorCodes errorCode, string message, IEnumerable<ExtensionRestriction> restrictions)
            : this(errorCode, message, (Exception)null)
        {
            // A null sequence leaves the list empty rather than failing.
            if (restrictions != null)
                m_restrictions.AddRange(restrictions);
        }

        public ErrorCodes ErrorCode { get; private set; }
        /// <summary>
        /// Returns the live list, so restrictions added through it stay with the exception.
        /// </summary>
        public IList<ExtensionRestriction> Restrictions { get { return m_restrictions; } }
        public string[] Parameters { get; set; }
        public string ConfigurationFilePath { get; set; }
        public VcetConfiguration ConfigurationFile { get; set; }
        public VcetExtension ExtensionConfiguration { get; set; }
        public string ErrorLoadingInterfaceName { get; set; }
    }
}
