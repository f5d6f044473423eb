/*
 * Records a message about a named object and tags it with the simple name of the assembly that
 * called the constructor.
 */
using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    [Serializable]
    [System.Xml.Serialization.XmlType]
    public class ExtensionRestriction
    {
        /// <summary>
        /// Setters are private, so all three values are fixed once constructed.
        /// </summary>
        public string Message { get; private set; }
        public string Source { get; private set; }
        public string ObjectName { get; private set; }

        public ExtensionRestriction(string objectName, string message)
        {
            Source = System.Reflection.Assembly.GetCallingAssembly().GetName().Name;
            Message = message;
            ObjectName = objectName;
        }
    }
}
