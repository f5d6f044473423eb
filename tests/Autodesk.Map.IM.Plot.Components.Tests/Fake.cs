/*
 * Fakes any interface T for tests by way of a remoting RealProxy. A test registers answers by
 * member name with On and hands Object to the code under test. Each call on Object then goes
 * through Invoke, which logs the method name in Calls. Invoke answers with a registered function,
 * with identity-based GetHashCode and Equals, or with a default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    // An object of interface T that answers the members a test names and records every call;
    // any other member returns its type's default.
    internal sealed class Fake<T> : RealProxy where T : class
    {
        /// <summary>
        /// Keyed by the method name alone, so overloads share one answer and a later On for the
        /// same name replaces the earlier one. Properties appear under their accessor names, such
        /// as get_Valid.
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
        public readonly List<string> Calls = new List<string>();

        public Fake() : base(typeof(T)) { }

        public T Object { get { return (T)GetTransparentProxy(); } }

        public Fake<T> On(string member, Func<object[], object> answer) { answers[member] = answer; return this; }

        public Fake<T> On(string member, object value) { return On(member, _ => value); }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Calls.Add(call.MethodName);
            object result;
            Func<object[], object> answer;
            if (answers.TryGetValue(call.MethodName, out answer))
                result = answer(call.InArgs);
            else if (call.MethodName == "GetHashCode")
                result = GetHashCode();
            else if (call.MethodName == "Equals")
                result = ReferenceEquals(GetTransparentProxy(), call.InArgs[0]);
            else
            {
                Type type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                // A void method gets null, and so does any reference type. An unanswered int
                // member returns 0 and a bool member false.
                result = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
