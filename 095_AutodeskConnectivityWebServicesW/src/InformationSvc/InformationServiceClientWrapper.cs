/*
 * Each method opens an operation object with WebServiceClientOperationWrapper.Create and calls the
 * same-named method on the inherited Service member. It returns that call's result unchanged. The
 * using block disposes the operation object once the call returns or throws.
 */
using System;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.InformationSvc
{
  internal sealed class InformationServiceClientWrapper : WebServiceClientWrapper<InformationServiceClient, InformationService>, IInformationServiceWebServiceInternal, IWebServiceInternal, IDisposable, IInformationService
  {
    /// <summary>
    /// The factory is only handed to the base constructor; this class never calls it itself.
    /// </summary>
    public InformationServiceClientWrapper(Func<InformationServiceClient> serviceCreator)
      : base(serviceCreator)
    {
    }

    public string GetServerName()
    {
      // The result is taken inside the using block, so disposal happens only after the Service
      // call has finished.
      using (WebServiceClientOperationWrapper.Create<InformationServiceClient, InformationService>(this))
        return Service.GetServerName();
    }

    public Facility[] GetSupportedFacilities()
    {
      using (WebServiceClientOperationWrapper.Create<InformationServiceClient, InformationService>(this))
        return Service.GetSupportedFacilities();
    }

    public Product[] GetSupportedProducts()
    {
      using (WebServiceClientOperationWrapper.Create<InformationServiceClient, InformationService>(this))
        return Service.GetSupportedProducts();
    }

    public Facility[] GetSystemFacilities()
    {
      using (WebServiceClientOperationWrapper.Create<InformationServiceClient, InformationService>(this))
        return Service.GetSystemFacilities();
    }

    public Product[] GetSystemProducts()
    {
      using (WebServiceClientOperationWrapper.Create<InformationServiceClient, InformationService>(this))
        return Service.GetSystemProducts();
    }
  }
}
