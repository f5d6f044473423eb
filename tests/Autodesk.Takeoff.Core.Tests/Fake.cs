using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Autodesk.Takeoff.Core.Tests
{
    // An interface whose members answer what the test gives them by name (a Func<object[], object> is called
    // with the call's arguments, which it may change for ref parameters), and their defaults otherwise.
    internal sealed class Fake<T> : RealProxy
    {
        private readonly IDictionary<string, object> mAnswers;

        private Fake(IDictionary<string, object> answers) : base(typeof(T))
        {
            mAnswers = answers;
        }

        public static T Of(IDictionary<string, object> answers = null)
        {
            return (T)new Fake<T>(answers ?? new Dictionary<string, object>()).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            object answer;
            if (!mAnswers.TryGetValue(method.Name.Replace("get_", string.Empty), out answer))
            {
                answer = method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
            Func<object[], object> work = answer as Func<object[], object>;
            if (work != null)
            {
                answer = work(call.Args);
            }
            return new ReturnMessage(answer, call.Args, call.ArgCount, call.LogicalCallContext, call);
        }
    }
}
