using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// A feature service or FDO command failed: the provider's native error code (0 when the
    /// failure carried none), the command that failed, the provider and the provider's own
    /// message, which is the exception's message that the provider specifics classify.
    /// </summary>
    [Serializable]
    public partial class FeatureServiceWrapperException : System.Exception
    {
        private readonly long? nativeErrorCode;
        private readonly string providerName;
        private readonly string detailedMessage;

        public FeatureServiceWrapperException(long nativeErrorCode, string commandText, string providerName, string message, System.Exception innerException)
            : this(commandText, providerName, message, innerException)
        {
            this.nativeErrorCode = nativeErrorCode;
        }

        public long? NativeErrorCode
        {
            get { return nativeErrorCode; }
        }

        public string ProviderName
        {
            get { return providerName; }
        }

        public string DetailedMessage
        {
            get { return detailedMessage; }
        }

        /// <summary>
        /// The statement that failed, where the command knows it.
        /// </summary>
        public string CommandText { get; set; }
    }

    /// <summary>
    /// Some items of a bulk command failed: each failure under the index of its item.
    /// </summary>
    [Serializable]
    public class BulkFeatureServiceWrapperException : System.Exception
    {
        private readonly List<KeyValuePair<int, System.Exception>> exceptions;

        public BulkFeatureServiceWrapperException(List<KeyValuePair<int, System.Exception>> exceptions)
            : base(exceptions.Count + " items of the bulk command failed; the first: " + exceptions[0].Value.Message, exceptions[0].Value)
        {
            this.exceptions = exceptions;
        }

        public IList<KeyValuePair<int, System.Exception>> Exceptions
        {
            get { return exceptions; }
        }
    }
}
