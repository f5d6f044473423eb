using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Autodesk.Takeoff.Core.Tests
{
    // An interface whose members answer what the test gives them by name, and their defaults otherwise.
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
            return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
        }
    }
}
