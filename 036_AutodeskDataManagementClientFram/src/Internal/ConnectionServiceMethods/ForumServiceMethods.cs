/*
 * Reads forum data for a Connection: the two public methods fetch the messages or the message
 * groups of a forum id by forwarding it to the ForumService held by the connection's
 * WebServiceManager. Both go through GetForumService, which throws ArgumentNullException when the
 * connection or its WebServiceManager is null.
 */
using System;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using vdf=Autodesk.DataManagement.Client.Framework.Vault;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
	/// <summary> ForumServiceMethods </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public static class ForumServiceMethods
	{
		public static Msg[] GetMessagesByForumId(Connection vdfConn, long forumId)
		{
			return GetForumService(vdfConn).GetMessagesByForumId(forumId);
		}
		public static MsgGroup[] GetMessageGroupsByForumId(Connection vdfConn, long forumId)
		{
			return GetForumService(vdfConn).GetMessageGroupsByForumId(forumId);
		}

		private static ForumService GetForumService(Connection vdfConn)
		{
			if (vdfConn == null) { throw new ArgumentNullException("vdfConn"); }
			if (vdfConn.WebServiceManager == null) { throw new ArgumentNullException("WebServiceManager"); }
			// The service is looked up again on each call, so nothing is cached between calls or
			// across connections.
			return vdfConn.WebServiceManager.ForumService;
		}
	}
}
