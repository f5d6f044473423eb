/*
 * Adapts a generated NumberingServiceClient to INumberingServiceWebServiceInternal on top of the
 * shared WebServiceClientWrapper base. Each method opens a WebServiceClientOperationWrapper scope
 * for this wrapper and forwards its arguments unchanged to the same-named method on the inherited
 * Service member. It then returns the service's result. The scope is disposed when the call
 * returns or throws, and exceptions are not caught. No fields are declared; the constructor's
 * factory goes straight to the base.
 */
namespace Autodesk.Connectivity.WebServices.WCF.NumberingSvc
{
    #region Usings

    using System;
    using System.ServiceModel;

    using Autodesk.Connectivity.WebServices;
    using Autodesk.Connectivity.WebServices.WCF;

    #endregion Usings

    /// <summary>
    /// Internal and sealed like the other service wrappers, so callers use it through its
    /// interfaces and cannot override the forwarding.
    /// </summary>
    internal sealed class NumberingServiceClientWrapper
        : WebServiceClientWrapper<NumberingServiceClient, NumberingService>, INumberingServiceWebServiceInternal
    {
        #region Methods

        #region Public
        /// <summary>
        /// The factory is passed to the base unchanged and not called here.
        /// </summary>
        public NumberingServiceClientWrapper(Func<NumberingServiceClient> serviceCreator)
            : base(serviceCreator)
        {
        }

        #region INumberingService Members

        /// <summary>
        /// toUpperCase and reuseNumbers are adjacent bools, so swapping them compiles but changes
        /// the scheme; fields is forwarded as given, including null.
        /// </summary>
        public Autodesk.Connectivity.WebServices.NumSchm AddNumberingScheme(string entityClassId, string schemeName, string providerName, Autodesk.Connectivity.WebServices.NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.AddNumberingScheme(entityClassId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
            }
        }

        public bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.CheckRolePermissions(svcMethods, entityClassId);
            }
        }

        public void DeleteNumberingScheme(long numberingSchemeId)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                this.Service.DeleteNumberingScheme(numberingSchemeId);
            }
        }

        /// <summary>
        /// Forwards to a different service method than DeleteNumberingScheme; nothing here chooses
        /// between them, so the caller's choice alone decides which delete the server runs.
        /// </summary>
        public void DeleteNumberingSchemeUnconditional(long numberingSchemeId)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                this.Service.DeleteNumberingSchemeUnconditional(numberingSchemeId);
            }
        }

        /// <summary>
        /// One enable flag is sent with the whole id array in a single remote call.
        /// </summary>
        public Autodesk.Connectivity.WebServices.NumSchm[] EnableNumberingSchemes(long[] schemeIds, bool enable)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.EnableNumberingSchemes(schemeIds, enable);
            }
        }

        /// <summary>
        /// Sends one scheme id and its field inputs and returns the generated string as the service
        /// gives it.
        /// </summary>
        public string GenerateNumberBySchemeId(long numberingSchemeId, string[] fieldInputs)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.GenerateNumberBySchemeId(numberingSchemeId, fieldInputs);
            }
        }

        /// <summary>
        /// Sends all scheme ids and their StringArray inputs in one remote call instead of one call
        /// per scheme; no length check between the two arrays is made here.
        /// </summary>
        public string[] GenerateNumbersBySchemeIds(long[] numberingSchemeIds, Autodesk.Connectivity.WebServices.StringArray[] fieldInputs)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.GenerateNumbersBySchemeIds(numberingSchemeIds, fieldInputs);
            }
        }

        public Autodesk.Connectivity.WebServices.NumProv[] GetNumberingProviders()
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.GetNumberingProviders();
            }
        }

        public Autodesk.Connectivity.WebServices.NumSchm GetNumberingSchemeById(long schemeId)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.GetNumberingSchemeById(schemeId);
            }
        }

        public Autodesk.Connectivity.WebServices.NumSchm[] GetNumberingSchemes(string entityClassId, Autodesk.Connectivity.WebServices.NumSchmType nst)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.GetNumberingSchemes(entityClassId, nst);
            }
        }

        public void SetDefaultNumberingScheme(string entityClassId, long schemeId)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                this.Service.SetDefaultNumberingScheme(entityClassId, schemeId);
            }
        }

        /// <summary>
        /// Same parameter layout as AddNumberingScheme, except that schemeId replaces
        /// entityClassId; the two bools keep the same order.
        /// </summary>
        public Autodesk.Connectivity.WebServices.NumSchm UpdateNumberingScheme(long schemeId, string schemeName, string providerName, Autodesk.Connectivity.WebServices.NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            using (WebServiceClientOperationWrapper.Create<NumberingServiceClient, NumberingService>(this))
            {
                return this.Service.UpdateNumberingScheme(schemeId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
            }
        }

        #endregion INumberingService Members

        #endregion Public

        #endregion Methods
    }
}
