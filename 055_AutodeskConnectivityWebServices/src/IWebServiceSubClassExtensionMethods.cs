/*
 * Runs a web service call so that registered extensions can veto it, see it before it runs and
 * observe its outcome afterwards. Each public overload binds a typed delegate and its arguments
 * into a parameterless Func<object[]> without running it. That Func invokes the delegate by
 * reflection and returns its result as element 0 of an array. ExecuteWithEvents__ then fires
 * restrictions, Pre events, the call itself and Post events in that order. The typed wrappers cast
 * element 0 back to the caller's result type.
 */
using System;
using Autodesk.Connectivity.Extensibility.Framework;

namespace Autodesk.Connectivity.WebServices
{
    internal static class IWebServiceSubClassExtensionMethods
    {
        /// <summary>
        /// Func cannot declare an out parameter, so this delegate type carries five inputs plus one
        /// out value for the special overload below.
        /// </summary>
        public delegate TResult FuncSpecial<in T1, in T2, in T3, in T4, in T5, T6Out, TResult>(T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, out T6Out t6out);

        /// <summary>
        /// For example, ExecuteWithEvents(events, args, f, 5) builds a deferred call to f(5), and
        /// returns f's result cast back to TResult.
        /// </summary>
        public static TResult ExecuteWithEvents<T1, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, TResult> func, T1 t1)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1));
        }

        public static TResult ExecuteWithEvents<T1, T2, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, TResult> func, T1 t1, T2 t2)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, TResult> func, T1 t1, T2 t2, T3 t3)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, T5, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4, t5));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, T6, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, T5, T6, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4, t5, t6));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, T6, T7, T8, T9, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, T5, T6, T7, T8, T9, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, T9 t9)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4, t5, t6, t7, t8, t9));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10 , TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, T9 t9, T10 t10)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, T9 t9, T10 t10, T11 t11)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, T9 t9, T10 t10, T11 t11, T12 t12)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11, t12));
        }

        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7, T8 t8, T9 t9, T10 t10, T11 t11, T12 t12, T13 t13, T14 t14, T15 t15, T16 t16, T17 t17, T18 t18, T19 t19, T20 t20)
        {
            return ExecuteWithEvents_<TResult>(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11, t12, t13, t14, t15, t16, t17, t18, t19, t20));
        }

        /// <summary>
        /// Variants for void methods. Reflection returns null for them, and the non-generic
        /// ExecuteWithEvents_ discards the array.
        /// </summary>
        public static void ExecuteWithEventsA<T1>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Action<T1> func, T1 t1)
        {
            ExecuteWithEvents_(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1));
        }

        public static void ExecuteWithEventsA<T1, T2>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Action<T1, T2 > func, T1 t1, T2 t2)
        {
            ExecuteWithEvents_(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2));
        }

        public static void ExecuteWithEventsA<T1, T2, T3>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Action<T1, T2, T3> func, T1 t1, T2 t2, T3 t3)
        {
            ExecuteWithEvents_(this_, events, eventArgs, ConvertDelegateWithNoRefOrOutParameters(func, t1, t2, t3));
        }

        //========================= Special for out parameters ====================//
        public static TResult ExecuteWithEvents<T1, T2, T3, T4, T5, T6Out, TResult>(this ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, FuncSpecial<T1, T2, T3, T4, T5, T6Out, TResult> func, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, out T6Out t6Out)
        {
            // The last slot starts as null. MethodInfo.Invoke writes an out argument back into the
            // array it was given, so the value appears in args[5] after the call.
            var args = new object[] { t1, t2, t3, t4, t5, null };
            Func<object[]> f = () =>
            {
                var result = ExecuteDelegate(func, args);
                // Element 0 is the return value and element 1 is the out value, so SetReturnValue
                // records both.
                return new[] { result, args[5] };
            };
            var result0 = ExecuteWithEvents_<TResult>(this_, events, eventArgs, f);
            // Read only after a successful call, since an exception from ExecuteWithEvents_ skips
            // this line.
            t6Out = (T6Out)args[5];
            return result0;
        }
        //============= static private helper methods ======================//

        private static Func<object[]> ConvertDelegateWithNoRefOrOutParameters(Delegate d, params object[] args)
        {
            // The arguments are captured but not used yet. If a restriction is raised, this
            // delegate never runs.
            return () => ExecuteDelegateWithNoRefOrOutParameters(d, args);
        }

        private static Object[] ExecuteDelegateWithNoRefOrOutParameters(Delegate d, object[] args)
        {
            var result = ExecuteDelegate(d, args);
            return new[] { result };
        }

        private static Object ExecuteDelegate(Delegate d, object[] args)
        {
            // The delegate is invoked through its MethodInfo and Target. Target is null for a
            // static method.
            var di = d.Method;
            try
            {
                return di.Invoke(d.Target, args);
            }
            catch (System.Reflection.TargetInvocationException exception)
            {
                // Reflection wraps any exception thrown by the target, so the inner one is thrown
                // to give callers the service's own exception.
                throw (exception.InnerException);
            }
        }

        private static void ExecuteWithEvents_(ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<Object[]> func)
        {
            ExecuteWithEvents__(this_, events, eventArgs, func);
        }

        private static TResult ExecuteWithEvents_<TResult>(ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<Object[]> func)
        {
            // Element 0 always holds the call's return value, including for the out-parameter
            // variant.
            return (TResult)(ExecuteWithEvents__(this_, events, eventArgs, func)[0]);
        }

        private static Object[] ExecuteWithEvents__(ServiceBase this_, IWebServiceCommandEventsCollection events, WebServiceCommandEventArgs eventArgs, Func<Object[]> func)
        {
            // With events turned off, the call runs directly and its exceptions reach the caller
            // untouched.
            if (!this_.AllowInvokeEvents)
            {
                return func();
            }
            
            // Restrictions are gathered before any Pre event or the call itself runs.
            events.FireGetRestrictions(this_, eventArgs);

            // Any restriction at all cancels the call. The message uses the first restriction, and
            // the full list is attached to the exception.
            if (eventArgs.Restrictions.Count > 0)
            {
                throw new ExtensionException(ErrorCodes.INVOCATION_EVENT_RESTRICTION,
                    String.Format("{0} : {1} : {2}", eventArgs.Restrictions[0].Source, eventArgs.Restrictions[0].ObjectName, eventArgs.Restrictions[0].Message), eventArgs.Restrictions);
            }
            Object[] myArrayReturnValue = null;
            // now we run Pre events
            events.FirePre(this_, eventArgs);
            Exception exception = null;
            //now we run the real method
            try
            {
                // On success, the return array is stored on eventArgs and the status is set before
                // Post handlers run, so they can read both.
                myArrayReturnValue = func();
                eventArgs.SetReturnValue(myArrayReturnValue);
                eventArgs.Status = EventStatus.SUCCESS;
            }
            catch (Exception ex)
            {
                // The failure is held rather than rethrown at once, so Post handlers still run and
                // see the FAIL status.
                exception = ex;
                eventArgs.Status = EventStatus.FAIL;
            }
            // invoke post events
            try
            {
                // Exceptions from Post handlers are swallowed, so they never replace the call's
                // own result or exception.
                events.FirePost(this_, eventArgs);
            }
            catch
            {//do not fail the chain if post event extensions threw an exception
            }
            
            // The call's exception is rethrown only after Post events have had their turn.
            if (exception != null)
                throw exception;

            return myArrayReturnValue;
        }
    }
}
