using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Forms.DesignTime
{
    /// <summary>
    /// The Visual Studio instance that hosts the form designer (a host program, not part of this
    /// project): the designer's "View Code" and "Properties" menu entries are handed on to it as
    /// IDE commands through its automation object, which also gives the active project's
    /// reference path. Without a running instance they do nothing and the path is empty.
    /// </summary>
    internal class VisualStudio
    {
        public void ShowCodeWindow()
        {
            ExecuteCommand("View.ViewCode");
        }

        public void ShowPropertyWindow()
        {
            ExecuteCommand("View.PropertiesWindow");
        }

        /// <summary>
        /// The reference path of the active project: one directory, a ';'-separated list, or ""
        /// without a running instance or active project.
        /// </summary>
        public string ReferencePath()
        {
            object dte = ActiveInstance();
            if (dte == null)
            {
                return "";
            }
            Array projects = Get(dte, "ActiveSolutionProjects") as Array;
            if (projects == null || projects.Length == 0)
            {
                return "";
            }
            object properties = Get(projects.GetValue(0), "Properties");
            object property = properties.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, properties, new object[] { "ReferencePath" });
            return Convert.ToString(Get(property, "Value")) ?? "";
        }

        private static void ExecuteCommand(string command)
        {
            object dte = ActiveInstance();
            if (dte != null)
            {
                dte.GetType().InvokeMember("ExecuteCommand", BindingFlags.InvokeMethod, null, dte, new object[] { command, "" });
            }
        }

        private static object Get(object target, string property)
        {
            return target.GetType().InvokeMember(property, BindingFlags.GetProperty, null, target, null);
        }

        private static object ActiveInstance()
        {
            try
            {
                return Marshal.GetActiveObject("VisualStudio.DTE");
            }
            catch (COMException)
            {
                return null;
            }
            catch (NotImplementedException)
            {
                return null;
            }
        }
    }
}
