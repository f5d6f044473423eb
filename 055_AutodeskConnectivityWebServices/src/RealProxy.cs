namespace Autodesk.Connectivity.WebServices
{
    using System;
    using System.Reflection;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;
    using System.Collections.Generic;

    /// <summary>
    /// Intercepts calls made through a transparent proxy and forwards them to the wrapped object, optionally
    /// routing only the methods accepted by a filter through the overridable Invoke.
    /// </summary>
    abstract class RealProxy<T> : System.Runtime.Remoting.Proxies.RealProxy
    {
        readonly T m_o;
        readonly Predicate<MethodInfo> m_filter;

        /// <summary>
        /// Creates a proxy for the object given optionally intercepting methods given a filter.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="filter">Optional.</param>
        public RealProxy(T o, Predicate<MethodInfo> filter) : base(typeof(T))
        {
            if (o == null)
                throw new ArgumentNullException("o");

            m_o = o;
            m_filter = filter;
        }

        /// <summary>
        /// Creates a proxy for the object that intercepts all methods.
        /// </summary>
        /// <param name="o"></param>
        public RealProxy(T o) : this(o, null)
        {
        }

        private delegate object InvokeDelegate(MethodInfo methodInfo, object[] args, T obj);

        protected virtual object Invoke(MethodInfo methodInfo, object[] args, T obj)
        {
            return Invoke_(methodInfo, args, obj);
        }

        /// <summary>
        /// Unwraps the TargetInvocationException from reflection so callers see the exception
        /// thrown by the target method itself. If there is no inner exception, the wrapper is
        /// rethrown unchanged.
        /// </summary>
        private object Invoke_(MethodInfo methodInfo, object[] args, T obj)
        {
            try
            {
                return methodInfo.Invoke(obj, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner_exception = e.InnerException;
                if (inner_exception != null)
                {
                    throw inner_exception;
                }
                throw;
            }
        }

        public sealed override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage mm = msg as IMethodCallMessage;
            // Only method calls are handled; any other message gets a null reply.
            if (mm == null)
                return null;

            return Invoke(mm);
        }

        private bool IsFiltered(MethodInfo mi)
        {
            if (m_filter == null)
                return false;

            // The filter names the methods to intercept. A method it rejects counts as filtered,
            // and with no filter every method is intercepted.
            return !m_filter(mi);
        }

        /// <summary>
        /// Invokes the called method, through the overridable Invoke unless the filter rejects it.
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        private IMessage Invoke(IMethodCallMessage mm)
        {
            MethodInfo mi = mm.MethodBase as MethodInfo;
            if (mi == null)
                return null;

            // Filtered methods go straight to the wrapped object. All others pass through the
            // virtual Invoke so subclasses can wrap them.
            InvokeDelegate invoker = IsFiltered(mi) ? new InvokeDelegate(this.Invoke_) : new InvokeDelegate(this.Invoke);

            return Invoke(mm, mi, invoker);
        }

        private IMessage Invoke(IMethodCallMessage mm, MethodInfo mi, InvokeDelegate invokeFunc)
        {
            object[] args = mm.Args;

            try
            {
                // The same args array goes to the target and back as the out arguments, so values
                // written to out or ref parameters during the call reach the caller.
                return new ReturnMessage(invokeFunc(mi, args, m_o), args, args.Length, mm.LogicalCallContext, mm);
            }
            catch (Exception e)
            {
                // The exception is returned in the reply rather than thrown, so the remoting
                // runtime rethrows it at the caller of the transparent proxy.
                return new ReturnMessage(e, mm);
            }
        }

        /// <summary>
        /// Sets all out parameter values corresponding to the formal parameters from the method given.
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <param name="args"></param>
        /// <param name="outputs"></param>
        public static void SetOutputs(MethodInfo methodInfo, object[] args, IEnumerable<object> outputs)
        {
            var formals = methodInfo.GetParameters();
            // outputs must hold one value per out or ref parameter, in parameter order, without a
            // leading return value. Slots of other parameters are left untouched.
            if (formals.Length != args.Length)
                throw new InvalidOperationException();

            using (var arg_enumerator = outputs.GetEnumerator())
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (!formals[i].IsOutput())
                        continue;

                    arg_enumerator.MoveNext();
                    args[i] = arg_enumerator.Current;
                }
            }
        }
    }
}
