/*
 * Declares the numbering operations as a WCF service contract; it is the type of the channel that
 * NumberingServiceClient calls. Every operation carries an explicit Action and ReplyAction, so the
 * service matches requests by those SOAP action strings, not by the C# method names. Renaming a
 * method therefore leaves the wire format alone, but editing one of the strings does not.
 * ConfigurationName is the name endpoint configuration uses to refer to this contract.
 * XmlSerializerFormat on each operation makes XmlSerializer handle the payload types. No operation
 * sets IsOneWay, so even the void ones wait for a reply message, through which service faults can
 * come back.
 */
namespace Autodesk.Connectivity.WebServices.WCF.NumberingSvc
{
    using System;

    /// <summary>
    /// The service contract of the Numbering service: the operations of INumberingService, one message each.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Numbering/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.NumberingSvc.NumberingService")]
    internal interface NumberingService
    {
        /// <summary>
        /// toUpperCase and reuseNumbers sit side by side as bools, so the compiler does not catch a
        /// swapped pair. UpdateNumberingScheme has the same pair in the same order.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/AddNumberingScheme", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/AddNumberingSchemeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NumSchm AddNumberingScheme(string entityClassId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods, string entityClassId);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/DeleteNumberingScheme", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/DeleteNumberingSchemeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteNumberingScheme(long numberingSchemeId);

        /// <summary>
        /// This is a separate operation with its own Action rather than a flag on
        /// DeleteNumberingScheme. Callers choose the behaviour by which method they call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/DeleteNumberingSchemeUnconditional", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/DeleteNumberingSchemeUnconditionalResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeleteNumberingSchemeUnconditional(long numberingSchemeId);

        /// <summary>
        /// One enable flag applies to the whole id array in a single message, and the response is a
        /// NumSchm array rather than void.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/EnableNumberingSchemes", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/EnableNumberingSchemesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NumSchm[] EnableNumberingSchemes(long[] schemeIds, bool enable);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GenerateNumberBySchemeId", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GenerateNumberBySchemeIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GenerateNumberBySchemeId(long numberingSchemeId, string[] fieldInputs);

        /// <summary>
        /// This is the batch form of GenerateNumberBySchemeId. The id array and the StringArray
        /// array are separate parameters, and nothing in the contract ties their lengths together.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GenerateNumbersBySchemeIds", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GenerateNumbersBySchemeIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GenerateNumbersBySchemeIds(long[] numberingSchemeIds, StringArray[] fieldInputs);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GetNumberingProviders", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GetNumberingProvidersResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NumProv[] GetNumberingProviders();

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GetNumberingSchemeById", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GetNumberingSchemeByIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NumSchm GetNumberingSchemeById(long schemeId);

        /// <summary>
        /// nst is a NumSchmType enum. Under XmlSerializer an enum travels as the name of its member
        /// unless an XmlEnum attribute says otherwise, so renaming a member changes the message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GetNumberingSchemes", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/GetNumberingSchemesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NumSchm[] GetNumberingSchemes(string entityClassId, NumSchmType nst);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/SetDefaultNumberingScheme", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/SetDefaultNumberingSchemeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SetDefaultNumberingScheme(string entityClassId, long schemeId);

        /// <summary>
        /// Takes schemeId where AddNumberingScheme takes entityClassId; the other five parameters
        /// match the add operation in type and order.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/UpdateNumberingScheme", ReplyAction="http://AutodeskDM/Services/Numbering/12/08/2025/NumberingService/UpdateNumberingSchemeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        NumSchm UpdateNumberingScheme(long schemeId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers);
    }
}
