namespace Autodesk.Connectivity.WebServices
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Helper methods to determine the output values (out/ref parameters and return value) of a method
    /// </summary>
    static class ReflectionUtil
    {
        /// <summary>
        /// Determines whether the given method has a non-void return type.
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <returns>bool</returns>
        public static bool HasReturnValue(this MethodInfo methodInfo)
        {
            return typeof(void) != methodInfo.ReturnType;
        }

        /// <summary>
        /// Gets the out parameter results for the method, with the returnValue as the first result
        /// if there's a return value
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <param name="args"></param>
        /// <param name="returnValue"></param>
        /// <returns>object[]</returns>
        public static object[] GetOutputs(this MethodInfo methodInfo, object[] args, object returnValue)
        {
            IEnumerable<object> output_params = GetOutputs(methodInfo, args);

            // A return value, if any, comes first. For int F(out string s, int x) the result is
            // [returnValue, s], and a void method yields only the out and ref values.
            return (methodInfo.HasReturnValue() ? (new[] { returnValue }).Concat(output_params) : output_params).ToArray();
        }

        /// <summary>
        /// Given the method's ParameterInfo instances and corresponding arg values, returns the
        /// arg values that correspond to out or ref parameters.
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <param name="args"></param>
        /// <returns>IEnumerable<object></returns>
        /// <exception cref="InvalidOperationException">If the number of parameters is
        /// different than the number of args</exception>
        public static IEnumerable<object> GetOutputs(this MethodInfo methodInfo, object[] args)
        {
            var formals = methodInfo.GetParameters();
            if (formals.Length != args.Length)
                throw new InvalidOperationException();

            // Zip pairs parameters and arguments by position, and the length check above ensures
            // none is dropped. The query is lazy, so args are read when enumerated.
            return formals.Zip(args, Tuple.Create).Where(p => p.Item1.IsOutput()).Select(p => p.Item2);
        }

        /// <summary>
        /// Determines if the formal parameter is an output argument (out or by reference)
        /// </summary>
        /// <param name="pi"></param>
        /// <returns>bool</returns>
        public static bool IsOutput(this ParameterInfo pi)
        {
            // ref parameters count as outputs because their type is by-reference. An out parameter
            // matches both tests.
            return pi.IsOut || pi.ParameterType.IsByRef;
        }
    }
}
