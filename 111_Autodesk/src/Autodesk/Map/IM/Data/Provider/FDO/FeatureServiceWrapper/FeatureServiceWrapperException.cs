using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// A feature service or FDO command failed: the provider's native error code (0 when the
    /// failure carried none), the provider and the provider's own message.
    /// </summary>
    [Serializable]
    public partial class FeatureServiceWrapperException : System.Exception
    {
        private readonly long? nativeErrorCode;
        private readonly string providerName;
        private readonly string detailedMessage;

        public FeatureServiceWrapperException(long nativeErrorCode, string message, string providerName, string detailedMessage, System.Exception innerException)
            : base(message, innerException)
        {
            this.nativeErrorCode = nativeErrorCode;
            this.providerName = providerName;
            this.detailedMessage = detailedMessage;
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
