/*
 * Sealed public wrappers, each built only through an internal constructor that hands an internal
 * web-service interface to its base class. AuthService overrides the sign-in calls so that each
 * Session the base returns is first passed to OnSetSession and only then returned to the caller.
 * CustomEntityService sends its two lifecycle updates through ExecuteWithEvents, using one static
 * event collection and an argument object built from the request.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
	public sealed class AdminService : AdminServiceBase
	{
		/// <summary>
		/// The constructor is internal, so code outside this assembly cannot create the service
		/// directly and must get it from inside the assembly.
		/// </summary>
		internal AdminService(IAdminServiceWebServiceInternal service)
		: base(service)
		{
		}
	}
	public sealed class AuthService : AuthServiceBase
	{
		internal AuthService(IAuthServiceWebServiceInternal service)
			: base(service)
		{
		}

		public override Session SignIn(string userName, string userPassword, string knowledgeVault, string oldSessionId = null)
		{
			Session result = default(Session);
			// The result and the session hold the same reference. If the base sign-in throws,
			// OnSetSession is never reached and no session is recorded.
			Session session = result = base.SignIn(userName, userPassword, knowledgeVault, oldSessionId);
			OnSetSession(session);
			return result;
		}

		public override void ChangeVaultAccountPassword(string userName, string oldpassword, string newpassword)
		{
			// This only forwards to the base call. It returns no Session, so OnSetSession is not
			// called here.
			base.ChangeVaultAccountPassword(userName, oldpassword, newpassword);
		}

		public override Session SignIn2(string userName, string userPassword, string oldSessionId = null)
		{
			Session result = default(Session);
			Session session = result = base.SignIn2(userName, userPassword, oldSessionId);
			OnSetSession(session);
			return result;
		}

		public override Session SignInWithLicense(string autodeskIdToken, string userName, string userPassword, string knowledgeVault, string oldSessionId = null)
		{
			Session result = default(Session);
			Session session = result = base.SignInWithLicense(autodeskIdToken, userName, userPassword, knowledgeVault, oldSessionId);
			OnSetSession(session);
			return result;
		}

		public override Session SignInGetLicense(string userName, string userPassword, string knowledgeVault, string oldSessionId = null)
		{
			Session result = default(Session);
			Session session = result = base.SignInGetLicense(userName, userPassword, knowledgeVault, oldSessionId);
			OnSetSession(session);
			return result;
		}

		public override Session SignInReadOnly(string userName, string userPassword, string knowledgeVault, string oldSessionId = null)
		{
			Session result = default(Session);
			Session session = result = base.SignInReadOnly(userName, userPassword, knowledgeVault, oldSessionId);
			OnSetSession(session);
			return result;
		}
	}
	public sealed class BehaviorService : BehaviorServiceBase
	{
		internal BehaviorService(IBehaviorServiceWebServiceInternal service)
			: base(service)
		{
		}
	}
	public sealed class CategoryService : CategoryServiceBase
	{
		internal CategoryService(ICategoryServiceWebServiceInternal service)
			: base(service)
		{
		}
	}
	/// <summary>
	/// The EditorBrowsable attribute hides the class from IntelliSense. The class stays public and
	/// can still be used.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class ContentService : ContentServiceBase
	{
		internal ContentService(IContentServiceWebServiceInternal service)
			: base(service)
		{
		}
	}
	public sealed class CustomEntityService : CustomEntityServiceBase
	{
		/// <summary>
		/// The field is static, so every CustomEntityService instance shares this one collection,
		/// taken from the generic Instance property.
		/// </summary>
		private static WebServiceCommandEvents<UpdateCustomEntityLifeCycleStateCommandEventArgs> m_updateCustomEntityLifecycleStateEvents = WebServiceCommandEvents<UpdateCustomEntityLifeCycleStateCommandEventArgs>.Instance;

		internal CustomEntityService(ICustomEntityServiceWebServiceInternal service)
			: base(service)
		{
		}

		/// <summary>
		/// Callers reach the shared collection through this interface, without needing an instance
		/// of the service.
		/// </summary>
		public static IWebServiceCommandEvents<UpdateCustomEntityLifeCycleStateCommandEventArgs> UpdateCustomEntityLifecycleStateEvents => m_updateCustomEntityLifecycleStateEvents;

		public override CustEnt[] UpdateCustomEntityLifeCycleDefinitions(long[] customEntityIds, long[] toLCDefIds, long[] toStateIds, string comment)
		{
			// The event arguments carry the entity ids, target state ids and comment. The
			// lifecycle definition ids go only to the inner call.
			UpdateCustomEntityLifeCycleStateCommandEventArgs arg = new UpdateCustomEntityLifeCycleStateCommandEventArgs(customEntityIds, toStateIds, comment);
			IWebServiceCommandEventsCollection updateCustomEntityLifecycleStateEvents = m_updateCustomEntityLifecycleStateEvents;
			// The delegate's four parameter types and CustEnt[] return match the arguments that
			// follow it, in the same order.
			return this.ExecuteWithEvents(updateCustomEntityLifecycleStateEvents, arg, new Func<long[], long[], long[], string, CustEnt[]>(UpdateCustomEntityLifeCycleDefinitions_), customEntityIds, toLCDefIds, toStateIds, comment);
		}

		public override CustEnt[] UpdateCustomEntityLifeCycleStates(long[] customEntityIds, long[] toStateIds, string comment)
		{
			UpdateCustomEntityLifeCycleStateCommandEventArgs arg = new UpdateCustomEntityLifeCycleStateCommandEventArgs(customEntityIds, toStateIds, comment);
			IWebServiceCommandEventsCollection updateCustomEntityLifecycleStateEvents = m_updateCustomEntityLifecycleStateEvents;
			// This uses the same events collection as the definitions update, so a subscriber to
			// it sees both kinds of lifecycle change.
			return this.ExecuteWithEvents(updateCustomEntityLifecycleStateEvents, arg, new Func<long[], long[], string, CustEnt[]>(UpdateCustomEntityLifeCycleStates_), customEntityIds, toStateIds, comment);
		}
	}
}
