/*
 * Records an object name and a message, tagged with the simple name of the assembly that called
 * the constructor.
 */
namespace Autodesk.Connectivity.Extensibility.Framework
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType]
    public class ExtensionRestriction
    {
        public string Message { get; private set; }
        public string Source { get; private set; }
        public string ObjectName { get; private set; }

        public ExtensionRestriction(string objectName, string message)
        {
            // Set once at construction. The setter is private, so Source cannot change later.
            Source = System.Reflection.Assembly.GetCallingAssembly().GetName().Name;
            Message = message;
            ObjectName = objectName;
        }

    }
}
