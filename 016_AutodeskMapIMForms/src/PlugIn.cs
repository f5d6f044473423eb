using System;
using Autodesk.Map.IM.TbpReader;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// A plug-in that a tbp file declares, and the instance of its class once its host has started
    /// it (see <see cref="PlugIns.Init"/>). The desktop's own toolbar fly-ins are plug-ins without
    /// a definition, named by their class name alone.
    /// </summary>
    public class PlugIn
    {
        private readonly PlugInDefinition mDefinition;
        private string mName;
        private string mClassName;
        private object mPlugInObject;

        public PlugIn(PlugInDefinition definition)
        {
            mDefinition = definition;
            mName = definition?.GetAttribute("Name") ?? definition?.ClassName;
            mClassName = definition?.ClassName;
        }

        public PlugInDefinition PlugInDefinition
        {
            get { return mDefinition; }
        }

        public PlugInType PlugInType
        {
            get { return mDefinition.PlugInType; }
        }

        /// <summary>
        /// The Name attribute of the definition, else its class name.
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        public string SetName
        {
            set { mName = value; }
        }

        public string ClassNamespace
        {
            get { return mDefinition?.Namespace ?? string.Empty; }
        }

        public string ClassName
        {
            get { return mClassName; }
        }

        public string SetClassName
        {
            set { mClassName = value; }
        }

        /// <summary>
        /// The assembly file, relative to the tbp file.
        /// </summary>
        public string AssemblyName
        {
            get { return mDefinition.GetAttribute("Assembly"); }
        }

        public int Priority
        {
            get { return mDefinition.Priority; }
        }

        /// <summary>The Company and DocumentKey attributes of the tbp entry, or null where it has none.</summary>
        public string Company
        {
            get { return mDefinition.GetAttribute("Company"); }
        }

        public string DocumentKey
        {
            get { return mDefinition.GetAttribute("DocumentKey"); }
        }

        /// <summary>The Author attribute of the tbp entry, or null where it has none.</summary>
        public string Author
        {
            get { return mDefinition.GetAttribute("Author"); }
        }

        /// <summary>
        /// The started instance of the plug-in class, or null while it is not started.
        /// </summary>
        public object PlugInObject
        {
            get { return mPlugInObject; }
            internal set { mPlugInObject = value; }
        }

        /// <summary>
        /// Loads the assembly and creates a new instance of the plug-in class.
        /// </summary>
        public object CreateInstance()
        {
            return mDefinition.CreateInstance(mDefinition.GetOrLoadAssembly());
        }

        /// <summary>
        /// A copy of the definition, not started, for another host's list.
        /// </summary>
        public PlugIn Clone()
        {
            var plugIn = new PlugIn(mDefinition);
            plugIn.mName = mName;
            plugIn.mClassName = mClassName;
            return plugIn;
        }

        /// <summary>
        /// A few lines naming the plug-in, for the log of an error that it raised.
        /// </summary>
        public string ShortInfo
        {
            get
            {
                return "PlugIn: " + Name + "\r\n" + "Class: " + ToString() + "\r\n" + "Assembly: " + AssemblyName + "\r\n";
            }
        }

        public override string ToString()
        {
            return ClassNamespace.Length == 0 ? ClassName : ClassNamespace + "." + ClassName;
        }
    }
}
