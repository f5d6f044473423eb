/*
 * Keeps one process-wide COM message filter that decides incoming calls by interface ID. Callers
 * pass a map from IID to ServerCall to AddComMessageFilter and dispose the returned handle to
 * remove that map. The first add registers the filter with OLE and saves the filter it replaced.
 * Removing the last map puts the saved filter back. Incoming calls are checked against the maps in
 * the order they were added. A call that no map matches goes to the saved filter, or is rejected
 * if there is none.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Tools.Com
{
	[CLSCompliant(false)]
	public sealed class MessageFilter : IMessageFilter, IDisposable
	{
		private static readonly object instanceLock = new object();
		[CanBeNull]
		private static MessageFilter instance;

		[CanBeNull]
		private IMessageFilter replacedMessageFilter;

		[System.Runtime.InteropServices.DllImport("Ole32.dll")]
		static extern int CoRegisterMessageFilter(IMessageFilter newFilter,
			out IMessageFilter oldMsgFilter);

		private readonly LinkedList<IDictionary<Guid, ServerCall>> filters = new LinkedList<IDictionary<Guid, ServerCall>>();

		MessageFilter()
		{
			// The previous filter comes back through the out parameter and is kept for unmatched
			// calls and for restoring later.
			CoRegisterMessageFilter(this, out replacedMessageFilter);
		}

		~MessageFilter()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			IMessageFilter tempFilter;
			// Puts back the filter saved at construction; the filter handed back here is
			// discarded.
			CoRegisterMessageFilter(replacedMessageFilter, out tempFilter);
			replacedMessageFilter = null;
		}

		#region Nested types

		private sealed class RemoveComMessageFilter : IDisposable
		{
			private readonly LinkedListNode<IDictionary<Guid, ServerCall>> filterNode;

			internal RemoveComMessageFilter([NotNull] LinkedListNode<IDictionary<Guid, ServerCall>> filterNode)
			{
				this.filterNode = filterNode;
			}

			public void Dispose()
			{
				lock (instanceLock)
				{
					// List is null once the node has been removed, so a second Dispose leaves the
					// list alone.
					if (filterNode.List != null)
					{
						filterNode.List.Remove(filterNode);
					}

					// The registration is undone and the singleton cleared only when no maps
					// remain, so a later add registers afresh.
					if (instance != null && instance.filters.Count == 0)
					{
						instance.Dispose();
						instance = null;
					}
				}
			}
		}

		#endregion

		#region Public members

		[NotNull]
		public static IDisposable AddComMessageFilter([NotNull] IDictionary<Guid, ServerCall> iidToServerCall)
		{
			if (iidToServerCall == null)
			{
				throw new ArgumentNullException("iidToServerCall");
			}

			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new MessageFilter();
				}

				LinkedListNode<IDictionary<Guid, ServerCall>> node = instance.filters.AddLast(iidToServerCall);
				return new RemoveComMessageFilter(node);
			}
		}

		#endregion

		#region COM

		int IMessageFilter.HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, InterfaceInfo lpInterfaceInfo)
		{
			// The first map holding the IID wins; for example, with maps {A: IsHandled} then {A:
			// Rejected}, a call on A returns 0.
			foreach (IDictionary<Guid, ServerCall> iidToServerCall in this.filters)
			{
				ServerCall serverCall;
				if (iidToServerCall.TryGetValue(lpInterfaceInfo.iid, out serverCall))
				{
					return (int)serverCall;
				}
			}

			try
			{
				if (this.replacedMessageFilter != null)
				{
					int resultFromOriginalFilter = this.replacedMessageFilter.HandleInComingCall(dwCallType, hTaskCaller, dwTickCount, lpInterfaceInfo);
					return resultFromOriginalFilter;
				}
			}
			catch (System.Exception ex)
			{
				LogManager.GetLogger(this.GetType()).Warn("Calling the replaced IMessageFilter.HandleInComingCall() failed.", ex);
			}

			// Also reached when the replaced filter throws; that failure is only logged.
			return (int)ServerCall.Rejected;
		}

		int IMessageFilter.MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType)
		{
			return 2;
		}

		int IMessageFilter.RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType)
		{
			// Only a RetryLater rejection gets a non-negative answer; any other kind of rejection
			// gets -1.
			if (dwRejectType == (int)ServerCall.RetryLater)
			{
				return 99;
			}

			return -1;
		}

		#endregion
	}
}
