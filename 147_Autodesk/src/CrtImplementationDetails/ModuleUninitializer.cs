/*
 * Keeps a process-wide stack of cleanup handlers and runs them when the AppDomain unloads or the
 * process exits. The single instance is created by the static field initializer and subscribes to
 * both events in its private constructor. AddHandler pushes a handler. SingletonDomainUnload
 * invokes every stored handler, newest first, while holding the shared static lock.
 */
namespace CrtImplementationDetails
{

internal class ModuleUninitializer : global::System.Collections.Stack
{
    /// <summary>
    /// Prepares the delegate in advance so it can run later inside a constrained region; the push
    /// is serialized by the static lock.
    /// </summary>
    [global::System.Security.SecuritySafeCritical]
    internal void AddHandler(global::System.EventHandler handler)
    {
        bool lockTaken = false;

        global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();

        try
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();

            global::System.Threading.Monitor.Enter(@lock, ref lockTaken);

            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);

            base.Push((object)handler); 
        }
        finally
        {
            if (lockTaken)
            {
                global::System.Threading.Monitor.Exit(@lock);
            }
        }
    }

    /// <summary>
    /// Shared by AddHandler and SingletonDomainUnload.
    /// </summary>
    private static object @lock = new object();

    internal static global::CrtImplementationDetails.ModuleUninitializer _ModuleUninitializer = new global::CrtImplementationDetails.ModuleUninitializer();

    [global::System.Security.SecurityCritical]
    static ModuleUninitializer()
    {
    }

    [global::System.Security.SecuritySafeCritical]
    private ModuleUninitializer()
    {
        global::System.EventHandler handler = new global::System.EventHandler(SingletonDomainUnload);

        global::System.AppDomain.CurrentDomain.DomainUnload += handler;
        global::System.AppDomain.CurrentDomain.ProcessExit += handler;
    }

    /// <summary>
    /// Stack enumerates from the top, so handlers added as A then B run as B then A. Handlers stay
    /// on the stack after they run. A handler that calls AddHandler on this thread would re-enter
    /// the lock and change the stack during enumeration, which the Stack enumerator rejects with an
    /// exception.
    /// </summary>
    [global::System.Security.SecurityCritical]
    [global::System.Runtime.ConstrainedExecution.PrePrepareMethod]
    private void SingletonDomainUnload(object source, global::System.EventArgs arguments)
    {
        global::System.Collections.IEnumerator enumerator;

        bool lockTaken = false;

        global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();

        try
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();

            global::System.Threading.Monitor.Enter(@lock, ref lockTaken);

            enumerator = base.GetEnumerator();

            try
            {
                while (enumerator.MoveNext())
                {
                    ((global::System.EventHandler)enumerator.Current).Invoke(source, arguments);
                }
            }
            finally
            {
                // Disposes the enumerator only if it implements IDisposable, as foreach would.
                global::System.Collections.IEnumerator current    = enumerator;
                global::System.IDisposable             disposable = current as global::System.IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                global::System.Threading.Monitor.Exit(@lock);
            }
        }
    }
}

}
