/*
 * Returns a deep copy of a value by the cheapest route its runtime type allows. Null, value types
 * and strings come back as they are. Arrays of primitives or strings are cloned. Anything else
 * takes a BinaryFormatter round trip through memory.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Copies the serializable web-service values handed to event handlers.
    /// </summary>
    internal static class ObjectDeepCopier
    {
        public static T Copy<T>(T input)
        {
            if (input == null)
                return input;
            Type type = input.GetType();
            if (type.IsValueType || type == typeof(string))
                return input;
            // A shallow clone is a full copy here, because primitive elements are values and
            // strings cannot change.
            if (type.IsArray && (type.GetElementType().IsPrimitive || type.GetElementType() == typeof(string)))
                return (T)((Array)(object)input).Clone();
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, input);
                // Serialize leaves the stream at its end, so it must be rewound before reading
                // back.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
