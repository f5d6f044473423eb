/*
 * Wraps an IForumServiceWebService and forwards both forum queries to it. Each public virtual
 * method calls its protected underscore twin, which calls ForwardTo, leaving the public methods
 * free to be overridden.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class ForumService_ServiceForwardingBase : ServiceForwardingBase<IForumServiceWebService>, IForumServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IForumService
	{
		protected ForumService_ServiceForwardingBase(IForumServiceWebService forwardTo) : base(forwardTo) {}
		/// <summary>
		/// The forum id goes through unchecked, so its handling rests with the wrapped service.
		/// </summary>
		protected MsgGroup[] GetMessageGroupsByForumId_(long forumId)
		{
			return ForwardTo.GetMessageGroupsByForumId(forumId);
		}
		protected Msg[] GetMessagesByForumId_(long forumId)
		{
			return ForwardTo.GetMessagesByForumId(forumId);
		}
		public virtual MsgGroup[] GetMessageGroupsByForumId(long forumId)
		{
			return GetMessageGroupsByForumId_(forumId);
		}
		public virtual Msg[] GetMessagesByForumId(long forumId)
		{
			return GetMessagesByForumId_(forumId);
		}
	}
}
