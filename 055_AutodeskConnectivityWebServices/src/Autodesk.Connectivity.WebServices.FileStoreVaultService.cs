/*
 * Wraps an IFilestoreVaultServiceWebService and forwards each knowledge vault lookup to it without
 * change. Every public virtual method calls a protected method of the same name with an
 * underscore, which calls ForwardTo. A derived class can therefore override the public method and
 * still reach the wrapped service through the underscore one.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class FilestoreVaultService_ServiceForwardingBase : ServiceForwardingBase<IFilestoreVaultServiceWebService>, IFilestoreVaultServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IFilestoreVaultService
	{
		protected FilestoreVaultService_ServiceForwardingBase(IFilestoreVaultServiceWebService forwardTo) : base(forwardTo) {}
		protected KnowledgeVault[] GetAllKnowledgeVaults_()
		{
			return ForwardTo.GetAllKnowledgeVaults();
		}
		protected KnowledgeVault GetKnowledgeVaultById_(long id)
		{
			return ForwardTo.GetKnowledgeVaultById(id);
		}
		protected KnowledgeVault GetKnowledgeVaultByName_(string name)
		{
			return ForwardTo.GetKnowledgeVaultByName(name);
		}
		/// <summary>
		/// The id array is passed on as is; what happens for empty, null or unknown ids is decided
		/// by the wrapped service.
		/// </summary>
		protected KnowledgeVault[] GetKnowledgeVaultsByIds_(long[] ids)
		{
			return ForwardTo.GetKnowledgeVaultsByIds(ids);
		}
		protected KnowledgeVault[] GetKnowledgeVaultsByNames_(string[] names)
		{
			return ForwardTo.GetKnowledgeVaultsByNames(names);
		}
		public virtual KnowledgeVault[] GetAllKnowledgeVaults()
		{
			return GetAllKnowledgeVaults_();
		}
		public virtual KnowledgeVault GetKnowledgeVaultById(long id)
		{
			return GetKnowledgeVaultById_(id);
		}
		public virtual KnowledgeVault GetKnowledgeVaultByName(string name)
		{
			return GetKnowledgeVaultByName_(name);
		}
		public virtual KnowledgeVault[] GetKnowledgeVaultsByIds(long[] ids)
		{
			return GetKnowledgeVaultsByIds_(ids);
		}
		public virtual KnowledgeVault[] GetKnowledgeVaultsByNames(string[] names)
		{
			return GetKnowledgeVaultsByNames_(names);
		}
	}
}
