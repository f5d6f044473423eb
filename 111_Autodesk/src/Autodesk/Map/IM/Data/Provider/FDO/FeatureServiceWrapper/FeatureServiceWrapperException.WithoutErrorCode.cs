namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    public partial class FeatureServiceWrapperException
    {
        /// <summary>
        /// A statement failed without a native error code: the statement, the provider and the
        /// provider's message.
        /// </summary>
        public FeatureServiceWrapperException(string commandText, string providerName, string message)
            : this(commandText, providerName, message, null)
        {
        }

        public FeatureServiceWrapperException(string commandText, string providerName, string message, System.Exception innerException)
            : base(message, innerException)
        {
            this.providerName = providerName;
            this.detailedMessage = message;
            CommandText = commandText;
        }
    }
}
