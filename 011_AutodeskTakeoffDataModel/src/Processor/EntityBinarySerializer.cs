/*
 * Turns object graphs into BinaryFormatter data and back, either as a Base64 string over a memory
 * stream (Clone streaming context) or as a file (File streaming context). Both read paths install
 * EntityBinder, which throws on any type outside the takeoff assemblies, System.Drawing, and the
 * core library's generic collections and globalization namespaces, and otherwise leaves type
 * loading to the formatter.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace Autodesk.Takeoff.DataModel.Processor
{
    public class EntityBinarySerializer
    {
        public static string Serialize<T>(T obj)
        {
             BinaryFormatter serializer;
             using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
             {
                 serializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Clone));
                 serializer.Serialize(memoryStream, obj);
                 byte[] xmlBytes = memoryStream.GetBuffer();

                 return System.Convert.ToBase64String(xmlBytes);
             }
        }

         public static void SerializeToFile<T>(string fileName, T obj)
         {
             // FileMode.Create overwrites any existing file of that name.
             using (System.IO.FileStream SourceStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
             {
                 BinaryFormatter serializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File));
                 serializer.Serialize(SourceStream, obj);
             }
         }

         public static T Deserialize<T>(string xmlContent)
        {

            // Null or empty input yields default(T), which is null for reference types, without
            // touching the formatter.
            if ( string.IsNullOrEmpty(xmlContent) )
            {
                return (default(T));
            }

            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                // FromBase64String throws FormatException on text that is not valid Base64.
                byte[] xmlBytes = System.Convert.FromBase64String(xmlContent);
                memoryStream.Write(xmlBytes, 0, xmlBytes.Length);

                // Writing left the position at the end; without rewinding, Deserialize would find
                // no data.
                memoryStream.Position = 0;

                BinaryFormatter serializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Clone));
                serializer.Binder = new EntityBinder();
                // The cast throws InvalidCastException when the stored root object is not a T.
                return ((T)serializer.Deserialize(memoryStream));
            }
        }
        public static T DeserializeFromFile<T>(string fileName)
        {
            // FileMode.Open throws FileNotFoundException when the file is missing.
            using (System.IO.FileStream sourceStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
            {
                BinaryFormatter serializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File));
                serializer.Binder = new EntityBinder();
                return ((T)serializer.Deserialize(sourceStream));
            }
        }
    }

    /// <summary>
    /// Lets serialized entities hold only the types that entities are made of: the takeoff assemblies' own, System.Drawing's,
    /// and the generic collections and culture data of mscorlib.
    /// </summary>
    public class EntityBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // AssemblyName drops version, culture and key token from the display name, so only the
            // simple name, such as "System.Drawing", is compared.
            string name = new System.Reflection.AssemblyName(assemblyName).Name;
            // The core library, found as the assembly of object, is admitted only for types whose
            // full name begins with one of the two namespace prefixes, compared ordinally.
            if (name.StartsWith("Autodesk.Takeoff", System.StringComparison.Ordinal) || name == "System.Drawing"
                || (name == typeof(object).Assembly.GetName().Name && (typeName.StartsWith("System.Collections.Generic.", System.StringComparison.Ordinal)
                    || typeName.StartsWith("System.Globalization.", System.StringComparison.Ordinal))))
            {
                // Returning null tells the formatter to resolve the type itself from the names it
                // read.
                return null;
            }
            // Any other type stops deserialization of the whole graph.
            throw new SerializationException(string.Format("Serialized entities may not hold the type {0}.", typeName));
        }
    }
}
