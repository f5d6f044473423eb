/*
 * Lets callers use the numbering contract as ordinary methods. Every operation method passes its
 * arguments, in order, to the Channel proxy inherited from WebServiceBaseWCF<NumberingService> and
 * returns what that call returns. The class holds no state of its own and catches nothing, so
 * exceptions from the channel reach the caller as they are.
 */
namespace Autodesk.Connectivity.WebServices.WCF.NumberingSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the NumberingService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class NumberingServiceClient : WebServiceBaseWCF<NumberingService>, NumberingService
    {
        /// <summary>
        /// Adds nothing to the base type's parameterless constructor, which is left to supply the
        /// binding and endpoint.
        /// </summary>
        public NumberingServiceClient()
        {
        }

        /// <summary>
        /// Hands binding and remoteAddress to the base constructor unchanged.
        /// </summary>
        public NumberingServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public NumSchm AddNumberingScheme(string entityClassId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            return Channel.AddNumberingScheme(entityClassId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
        }

        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return Channel.CheckRolePermissions(svcMethods, entityClassId);
        }

        public void DeleteNumberingScheme(long numberingSchemeId)
        {
            Channel.DeleteNumberingScheme(numberingSchemeId);
        }

        public void DeleteNumberingSchemeUnconditional(long numberingSchemeId)
        {
            Channel.DeleteNumberingSchemeUnconditional(numberingSchemeId);
        }

        public NumSchm[] EnableNumberingSchemes(long[] schemeIds, bool enable)
        {
            return Channel.EnableNumberingSchemes(schemeIds, enable);
        }

        /// <summary>
        /// fieldInputs is forwarded as given, and the generated number comes back as the string the
        /// channel returns.
        /// </summary>
        public string GenerateNumberBySchemeId(long numberingSchemeId, string[] fieldInputs)
        {
            return Channel.GenerateNumberBySchemeId(numberingSchemeId, fieldInputs);
        }

        /// <summary>
        /// Both arrays reach the channel untouched; nothing here checks that numberingSchemeIds and
        /// fieldInputs have matching lengths.
        /// </summary>
        public string[] GenerateNumbersBySchemeIds(long[] numberingSchemeIds, StringArray[] fieldInputs)
        {
            return Channel.GenerateNumbersBySchemeIds(numberingSchemeIds, fieldInputs);
        }

        public NumProv[] GetNumberingProviders()
        {
            return Channel.GetNumberingProviders();
        }

        public NumSchm GetNumberingSchemeById(long schemeId)
        {
            return Channel.GetNumberingSchemeById(schemeId);
        }

        /// <summary>
        /// entityClassId is a class id string and nst picks a NumSchmType; both are sent unchanged.
        /// </summary>
        public NumSchm[] GetNumberingSchemes(string entityClassId, NumSchmType nst)
        {
            return Channel.GetNumberingSchemes(entityClassId, nst);
        }

        public void SetDefaultNumberingScheme(string entityClassId, long schemeId)
        {
            Channel.SetDefaultNumberingScheme(entityClassId, schemeId);
        }

        public NumSchm UpdateNumberingScheme(long schemeId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            return Channel.UpdateNumberingScheme(schemeId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
        }
    }
}
