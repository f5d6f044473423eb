using System;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Writes and reads the template files as XML; a failure gives false or null and its message.
    /// </summary>
    internal static class SerializableObject
    {
        public static bool SerializeObjectXML(object value, string fileName, ref string errorMsg)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(value.GetType());
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    serializer.Serialize(writer, value);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMsg = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                return false;
            }
        }

        public static object LoadObjectXML(Type type, string fileName, ref string errorMsg)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(type);
                using (StreamReader reader = new StreamReader(fileName))
                {
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                return null;
            }
        }
    }
}
