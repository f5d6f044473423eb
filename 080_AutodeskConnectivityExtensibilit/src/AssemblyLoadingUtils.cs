/*
 * Helpers for assembly-qualified type strings: one extracts the assembly part, one the type part,
 * and one loads an assembly file for reflection only.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class AssemblyLoadingUtils
    {
        public static string GetAssemblyString(string fullClassName)
        {
            try
            {
                string[] pieces = fullClassName.Split(new char[] { ',' });
                if (pieces.Length == 5)
                {
                    return pieces[1].Trim() + "," + pieces[2].Trim() + "," + pieces[3].Trim() + "," + pieces[4].Trim();
                }
                return pieces[1].Trim();
            }
            catch
            {
            }
            return fullClassName;
        }

        /// <summary>
        /// Returns the trimmed text before the first comma, so "N.T, A" gives "N.T".
        /// </summary>
        public static string GetClassName(string fullClassName)
        {
            try
            {
            	return fullClassName.Split(new char[] { ',' })[0].Trim();
            }
            catch
            {
            }
            return fullClassName;
        }

        /// <summary>
        /// Reflection-only load: the assembly's types can be inspected but none of its code can
        /// run.
        /// </summary>
        public static Assembly LoadFromAssemblyPath(string assemblyPath)
        {
            return Assembly.ReflectionOnlyLoadFrom(assemblyPath);
        }
    }
}
