/*
 * Collects cleanup handlers on a single stack and runs them, under one static lock, when the app
 * domain unloads or the process exits.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;

namespace b
{
	internal class ModuleUninitializer : Stack
	{
		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler value = new EventHandler(this.SingletonDomainUnload);
			AppDomain.CurrentDomain.DomainUnload += value;
			AppDomain.CurrentDomain.ProcessExit += value;
		}

		[SecurityCritical]
		static ModuleUninitializer()
		{
		}

		[SecurityCritical]
		[PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			lock (@lock)
			{
				// Stack enumeration starts at the top, so handlers run newest first: if A is added
				// and then B, B runs before A.
				foreach (object handler in this)
				{
					((EventHandler)handler)(source, arguments);
				}
			}
		}

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			lock (@lock)
			{
				// Prepares the delegate ahead of time so it can be invoked during unload.
				RuntimeHelpers.PrepareDelegate(handler);
				this.Push(handler);
			}
		}

		private static object @lock = new object();

		internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
	}
}
