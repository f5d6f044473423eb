/*
 * Defines the wrapped SOAP messages for two content operations: adding an aspect and reading one
 * back. In both, the aspect's raw bytes travel as their own body element beside its description.
 * For each message contract, WCF writes a wrapper element named by WrapperName in the given
 * namespace, then the body members in ascending Order. The client fills a request through its
 * field-setting constructor and reads the response fields after the call. The add response has no
 * body members, so only its empty wrapper crosses the wire.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ContentSvc
{
    using System.ServiceModel;

    // The messages of the content operations that carry an aspect's data beside its description.

    [MessageContract(WrapperName = "AddFamilyAspect", WrapperNamespace = "http://AutodeskDM/Services/Content/12/08/2025/", IsWrapped = true)]
    internal class AddFamilyAspectRequest
    {
        /// <summary>
        /// The Order values 0 to 5 fix the sequence of elements inside the wrapper, so changing one
        /// moves that element within the message.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 0)]
        public System.Guid internalName;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 1)]
        public System.Guid revisionId;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 2)]
        public string aspect;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 3)]
        public string index;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 4)]
        public string format;

        /// <summary>
        /// The bytes are declared as base64Binary, so XML serialization writes them as base64 text
        /// inside one element.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 5)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] data;

        /// <summary>
        /// Leaves every field at its default: empty GUIDs, and null strings and data.
        /// </summary>
        public AddFamilyAspectRequest()
        {
        }

        /// <summary>
        /// Copies each argument into the field of the same name without checks, so null strings or
        /// a null data array go into the message as they are.
        /// </summary>
        public AddFamilyAspectRequest(System.Guid internalName, System.Guid revisionId, string aspect, string index, string format, byte[] data)
        {
            this.internalName = internalName;
            this.revisionId = revisionId;
            this.aspect = aspect;
            this.index = index;
            this.format = format;
            this.data = data;
        }
    }

    [MessageContract(WrapperName = "AddFamilyAspectResponse", WrapperNamespace = "http://AutodeskDM/Services/Content/12/08/2025/", IsWrapped = true)]
    internal class AddFamilyAspectResponse
    {
        public AddFamilyAspectResponse()
        {
        }
    }

    [MessageContract(WrapperName = "GetFamilyAspect", WrapperNamespace = "http://AutodeskDM/Services/Content/12/08/2025/", IsWrapped = true)]
    internal class GetFamilyAspectRequest
    {
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 0)]
        public System.Guid familyId;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 1)]
        public string aspectName;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 2)]
        public string index;

        public GetFamilyAspectRequest()
        {
        }

        public GetFamilyAspectRequest(System.Guid familyId, string aspectName, string index)
        {
            this.familyId = familyId;
            this.aspectName = aspectName;
            this.index = index;
        }
    }

    [MessageContract(WrapperName = "GetFamilyAspectResponse", WrapperNamespace = "http://AutodeskDM/Services/Content/12/08/2025/", IsWrapped = true)]
    internal class GetFamilyAspectResponse
    {
        /// <summary>
        /// Holds only the aspect's description; its bytes come back separately in data, so a caller
        /// needs both fields to have the whole aspect.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 0)]
        public FamilyAspect GetFamilyAspectResult;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Content/12/08/2025/", Order = 1)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] data;

        public GetFamilyAspectResponse()
        {
        }
    }
}
