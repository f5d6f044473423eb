/*
 * Exposes the service factory, the server namespace and message-size and MTOM part limits, and
 * converts caught exceptions into vault error or communication exceptions.
 */
using Autodesk.Connectivity.WebServicesTools;
using System;

namespace Autodesk.Connectivity.WebServices
{
  public interface IVaultServices
  {
    IVaultWebServiceCreator VaultWebServiceCreator { get; }

    string GetServerNamespace();
    int MaxMessageLengthInBytes { get; }
    int MtomMaxMimeParts { get; }
    VaultServiceErrorException ConvertToVaultServiceErrorException(Exception ex);
    VaultServiceCommunicationException ConvertToVaultServiceCommunicationException(Exception ex);
  }
}
