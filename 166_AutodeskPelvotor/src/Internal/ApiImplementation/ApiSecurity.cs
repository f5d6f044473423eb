using System;
using Autodesk.Pelvotor.Main;
using Autodesk.Pelvotor.Api.Interop;
using System.Reflection;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public class ApiSecurity
    {
        // Returns true if assembly carries the Autodesk copyright attribute with the expected text
        public static bool IsAutodeskAssembly(Assembly assembly)
        {
            // Attributes are matched by full type name rather than by type, so a same-named
            // attribute type from another assembly is also considered. Inherited attributes are
            // not read.
            object[] attributes = assembly.GetCustomAttributes(typeof(System.Attribute), false);
            foreach (Object attribute in attributes)
            {
                Type t = attribute.GetType();
                if ("Autodesk.Pelvotor.Internal.ApiImplementation.AutodeskCopyrightAttribute" == t.FullName)
                {
                    System.Reflection.PropertyInfo pi = t.GetProperty("Text");
                    if (pi != null)
                    {
                        object result = pi.GetValue(attribute, null);
                        if (result != null)
                        {
                            Type rt = result.GetType();
                            if (typeof(String) == rt)
                                return (AutodeskCopyrightAttrib.Text == (String)result);
                        }
                    }
                    // Only the first attribute with the matching name is examined. If its Text
                    // property is missing, null or not a string, the result is false.
                    break;
                }
            }
            return false;
        }

        // Tests for an Autodesk Plugin license identification token
        public static bool IsAutodeskPlugin(String assemblyFilename, Type type)
        {
            object[] attributes = type.GetCustomAttributes(typeof(PluginLicenseAttribute), false);
            if (attributes.Length == 0)
                return false;

            // Only the first license attribute is used.
            PluginLicenseAttribute attribute = (PluginLicenseAttribute)attributes[0];

            return LcOpSecurity.CheckPlugin(assemblyFilename, attribute.Data);
        }
    }
}
