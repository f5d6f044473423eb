/*
 * Gives a numbering service a layer that subclasses can extend. It covers adding, updating,
 * enabling, deleting and defaulting schemes, listing providers, checking role permissions and
 * generating numbers. Each twin passes its arguments unchanged and in order to the same-named
 * member of the inherited Service, and returns that member's result as is. Nothing here checks,
 * copies or catches, so nulls, empty arrays and exceptions from the service pass straight through
 * to the caller.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class NumberingServiceBase : ServiceBase<INumberingService>, INumberingServiceWebService, IWebService, INumberingService
    {
        /// <summary>
        /// The single argument fills both base parameters, so one object serves as both; its
        /// declared type is what lets it convert to each.
        /// </summary>
        protected NumberingServiceBase(INumberingServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Arguments keep the service's own order; toUpperCase and reuseNumbers are both bool, so
        /// swapping them here would still compile.
        /// </summary>
        protected NumSchm AddNumberingScheme_(string entityClassId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            return Service.AddNumberingScheme(entityClassId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
        }

        /// <summary>
        /// An override can run steps before or after the service call and still reach the service
        /// through AddNumberingScheme_, which no subclass can replace because it is not virtual.
        /// </summary>
        public virtual NumSchm AddNumberingScheme(string entityClassId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            return this.AddNumberingScheme_(entityClassId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
        }

        /// <summary>
        /// The bool array comes back from the service as is; nothing here pairs its entries with
        /// svcMethods.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods, string entityClassId)
        {
            return Service.CheckRolePermissions(svcMethods, entityClassId);
        }

        public virtual bool[] CheckRolePermissions(string[] svcMethods, string entityClassId)
        {
            return this.CheckRolePermissions_(svcMethods, entityClassId);
        }

        protected void DeleteNumberingScheme_(long numberingSchemeId)
        {
            Service.DeleteNumberingScheme(numberingSchemeId);
        }

        public virtual void DeleteNumberingScheme(long numberingSchemeId)
        {
            this.DeleteNumberingScheme_(numberingSchemeId);
        }

        /// <summary>
        /// This is a separate service member from DeleteNumberingScheme_, and neither twin calls
        /// the other, so which delete runs depends only on the method the caller picks.
        /// </summary>
        protected void DeleteNumberingSchemeUnconditional_(long numberingSchemeId)
        {
            Service.DeleteNumberingSchemeUnconditional(numberingSchemeId);
        }

        public virtual void DeleteNumberingSchemeUnconditional(long numberingSchemeId)
        {
            this.DeleteNumberingSchemeUnconditional_(numberingSchemeId);
        }

        /// <summary>
        /// One enable flag travels with the whole id array, and the NumSchm array returned is
        /// whatever the service sends back.
        /// </summary>
        protected NumSchm[] EnableNumberingSchemes_(long[] schemeIds, bool enable)
        {
            return Service.EnableNumberingSchemes(schemeIds, enable);
        }

        public virtual NumSchm[] EnableNumberingSchemes(long[] schemeIds, bool enable)
        {
            return this.EnableNumberingSchemes_(schemeIds, enable);
        }

        protected string GenerateNumberBySchemeId_(long numberingSchemeId, string[] fieldInputs)
        {
            return Service.GenerateNumberBySchemeId(numberingSchemeId, fieldInputs);
        }

        public virtual string GenerateNumberBySchemeId(long numberingSchemeId, string[] fieldInputs)
        {
            return this.GenerateNumberBySchemeId_(numberingSchemeId, fieldInputs);
        }

        /// <summary>
        /// The id array and the StringArray array go through side by side with no length comparison
        /// here, so any pairing between them is left to the service.
        /// </summary>
        protected string[] GenerateNumbersBySchemeIds_(long[] numberingSchemeIds, StringArray[] fieldInputs)
        {
            return Service.GenerateNumbersBySchemeIds(numberingSchemeIds, fieldInputs);
        }

        public virtual string[] GenerateNumbersBySchemeIds(long[] numberingSchemeIds, StringArray[] fieldInputs)
        {
            return this.GenerateNumbersBySchemeIds_(numberingSchemeIds, fieldInputs);
        }

        protected NumProv[] GetNumberingProviders_()
        {
            return Service.GetNumberingProviders();
        }

        public virtual NumProv[] GetNumberingProviders()
        {
            return this.GetNumberingProviders_();
        }

        protected NumSchm GetNumberingSchemeById_(long schemeId)
        {
            return Service.GetNumberingSchemeById(schemeId);
        }

        public virtual NumSchm GetNumberingSchemeById(long schemeId)
        {
            return this.GetNumberingSchemeById_(schemeId);
        }

        protected NumSchm[] GetNumberingSchemes_(string entityClassId, NumSchmType nst)
        {
            return Service.GetNumberingSchemes(entityClassId, nst);
        }

        public virtual NumSchm[] GetNumberingSchemes(string entityClassId, NumSchmType nst)
        {
            return this.GetNumberingSchemes_(entityClassId, nst);
        }

        /// <summary>
        /// Returns nothing, and nothing here catches, so any error from the service reaches the
        /// caller as the exception it throws.
        /// </summary>
        protected void SetDefaultNumberingScheme_(string entityClassId, long schemeId)
        {
            Service.SetDefaultNumberingScheme(entityClassId, schemeId);
        }

        public virtual void SetDefaultNumberingScheme(string entityClassId, long schemeId)
        {
            this.SetDefaultNumberingScheme_(entityClassId, schemeId);
        }

        /// <summary>
        /// Takes a scheme id where AddNumberingScheme_ takes an entity class id, and otherwise
        /// forwards the same five settings in the same order.
        /// </summary>
        protected NumSchm UpdateNumberingScheme_(long schemeId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            return Service.UpdateNumberingScheme(schemeId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
        }

        public virtual NumSchm UpdateNumberingScheme(long schemeId, string schemeName, string providerName, NumSchmField[] fields, bool toUpperCase, bool reuseNumbers)
        {
            return this.UpdateNumberingScheme_(schemeId, schemeName, providerName, fields, toUpperCase, reuseNumbers);
        }
    }
}
