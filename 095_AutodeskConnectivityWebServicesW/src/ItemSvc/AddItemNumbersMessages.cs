/*
 * Defines the message pair for adding item numbers. The request carries three arrays as ordered
 * body members, and the reply carries the numbers plus restrictions.
 */
namespace Autodesk.Connectivity.WebServices.WCF.ItemSvc
{
    using System.ServiceModel;

    /// <summary>
    /// The request wrapper element is named after the operation itself, while the response wrapper
    /// adds "Response".
    /// </summary>
    [MessageContract(WrapperName = "AddItemNumbers", WrapperNamespace = "http://AutodeskDM/Services/Item/12/08/2025/", IsWrapped = true)]
    internal class AddItemNumbersRequest
    {
        /// <summary>
        /// First body element. The client does not check that it lines up in length with
        /// numberingSchemeIds or fieldInputs.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Item/12/08/2025/", Order = 0)]
        public long[] itemMasterIds;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Item/12/08/2025/", Order = 1)]
        public long[] numberingSchemeIds;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Item/12/08/2025/", Order = 2)]
        public StringArray[] fieldInputs;

        public AddItemNumbersRequest()
        {
        }

        /// <summary>
        /// Stores the three arrays as given, nulls included.
        /// </summary>
        public AddItemNumbersRequest(long[] itemMasterIds, long[] numberingSchemeIds, StringArray[] fieldInputs)
        {
            this.itemMasterIds = itemMasterIds;
            this.numberingSchemeIds = numberingSchemeIds;
            this.fieldInputs = fieldInputs;
        }
    }

    [MessageContract(WrapperName = "AddItemNumbersResponse", WrapperNamespace = "http://AutodeskDM/Services/Item/12/08/2025/", IsWrapped = true)]
    internal class AddItemNumbersResponse
    {
        /// <summary>
        /// Returned by the client as its result.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Item/12/08/2025/", Order = 0)]
        public ItemNum[] AddItemNumbersResult;

        /// <summary>
        /// Copied into the client's restrictions out parameter.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Services/Item/12/08/2025/", Order = 1)]
        public ProductRestric[] restrictions;

        public AddItemNumbersResponse()
        {
        }
    }
}
