namespace Autodesk.Connectivity.WebServices.WCF
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Security;
    using System.Xml;
    using Autodesk.Connectivity.WebServicesTools;

    /// <summary>
    /// The WCF transport of the web-service clients: set as WebServiceManager.VaultServices, it
    /// creates each service's client wrapper over a SOAP client of the server named in the creation
    /// settings, and turns the faults and failures of those clients into the vault service
    /// exceptions.
    /// </summary>
    public sealed class VaultServices : IVaultServices
    {
        /// <summary>The number of MIME parts a file transfer message may hold.</summary>
        private const int MaxMimeParts = 64;

        private readonly Lazy<VaultWebServiceCreator> m_vaultWebServiceCreator = new Lazy<VaultWebServiceCreator>(() => new VaultWebServiceCreator());

        public IVaultWebServiceCreator VaultWebServiceCreator
        {
            get { return m_vaultWebServiceCreator.Value; }
        }

        public int MaxMessageLengthInBytes
        {
            get { return int.MaxValue; }
        }

        public int MtomMaxMimeParts
        {
            get { return MaxMimeParts; }
        }

        /// <summary>
        /// The namespace of the server's services made fit to be a folder name: scheme and company
        /// prefix dropped, characters a path cannot hold turned into underscores.
        /// </summary>
        public string GetServerNamespace()
        {
            string folder = string.Empty;
            object[] attributes = typeof(SecuritySvc.SecurityService).GetCustomAttributes(typeof(ServiceContractAttribute), false);
            if (attributes.Length > 0)
            {
                folder = ((ServiceContractAttribute)attributes[0]).Namespace;
                folder = folder.Replace("http://", string.Empty);
                folder = folder.Replace("https://", string.Empty);
                folder = folder.Replace("AutodeskDM", string.Empty);
                folder = folder.Replace("Autodesk", string.Empty);
                folder = WebServiceManager.Internal.FixFolderName(folder);
                folder = folder.Trim('_');
            }
            return folder;
        }

        /// <summary>
        /// A fault the server sent with its error detail (sldetail) becomes a VaultServiceErrorException
        /// carrying the server's error code; any other exception gives null.
        /// </summary>
        public VaultServiceErrorException ConvertToVaultServiceErrorException(Exception ex)
        {
            var fault = ex as FaultException;
            if (fault == null)
                return null;
            MessageFault messageFault = fault.CreateMessageFault();
            if (!messageFault.HasDetail)
                return null;
            var document = new XmlDocument();
            XmlElement detail = document.CreateElement("detail");
            using (XmlDictionaryReader reader = messageFault.GetReaderAtDetailContents())
                detail.AppendChild(document.ReadNode(reader));
            if (detail.FirstChild == null || detail.FirstChild.LocalName != "sldetail")
                return null;
            var code = fault.Code == null ? null : new XmlQualifiedName(fault.Code.Name, fault.Code.Namespace);
            return new VaultServiceErrorException(fault, fault.Message, code, null, detail, null);
        }

        /// <summary>
        /// A failure to reach the server or talk to it becomes a VaultServiceCommunicationException
        /// (server not found, refused credentials, or unknown); a server fault or any other
        /// exception gives null.
        /// </summary>
        public VaultServiceCommunicationException ConvertToVaultServiceCommunicationException(Exception ex)
        {
            if (ex is FaultException)
                return null;
            if (ex is EndpointNotFoundException)
                return new VaultServiceCommunicationException(ex.Message, ex, VaultServiceCommunicationException.ReasonEnum.ServerNotFound);
            if (ex is MessageSecurityException || ex is SecurityAccessDeniedException)
                return new VaultServiceCommunicationException(ex.Message, ex, VaultServiceCommunicationException.ReasonEnum.Unauthorized);
            if (ex is CommunicationException || ex is TimeoutException)
                return new VaultServiceCommunicationException(ex.Message, ex);
            return null;
        }
    }
}
