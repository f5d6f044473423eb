using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.TbpReader;
using log4net;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The plug-ins of one host (application, document or dialog) in load order. <see cref="Init"/>
    /// creates and starts them; <see cref="Unload"/> stops them.
    /// </summary>
    public class PlugIns : IEnumerable
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PlugIns));

        private readonly IPlugInHost mHost;
        private readonly List<PlugIn> mItems = new List<PlugIn>();

        public PlugIns(IPlugInHost host)
        {
            mHost = host;
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        [IndexerName("ItemOf")]
        public PlugIn this[string name]
        {
            get { return Item(name); }
        }

        [IndexerName("ItemOf")]
        public PlugIn this[Type type]
        {
            get { return Item(type); }
        }

        public void Add(PlugIn plugIn)
        {
            mItems.Add(plugIn);
        }

        public void Clear()
        {
            mItems.Clear();
        }

        /// <summary>
        /// The plug-in whose namespace and class name, or name, is the given one, or null.
        /// </summary>
        public PlugIn Item(string name)
        {
            foreach (PlugIn plugIn in mItems)
            {
                if (string.Equals(plugIn.ToString(), name, StringComparison.OrdinalIgnoreCase) || string.Equals(plugIn.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return plugIn;
                }
            }
            return null;
        }

        /// <summary>
        /// The plug-in whose class is the given type, or null.
        /// </summary>
        public PlugIn Item(Type type)
        {
            foreach (PlugIn plugIn in mItems)
            {
                if (plugIn.PlugInObject != null ? plugIn.PlugInObject.GetType() == type : string.Equals(plugIn.ToString(), type.FullName, StringComparison.Ordinal))
                {
                    return plugIn;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the plug-ins not started yet and hands each the host. One that implements
        /// <see cref="IPlugIn"/> registers its events only when its licence is available. A plug-in
        /// whose assembly or class cannot be loaded is logged and left without an instance.
        /// </summary>
        public void Init()
        {
            foreach (PlugIn plugIn in mItems)
            {
                if (plugIn.PlugInObject != null)
                {
                    continue;
                }
                try
                {
                    plugIn.PlugInObject = plugIn.CreateInstance();
                }
                catch (System.Exception ex) when (ex is InvalidTbpFileException || ex is TypeLoadException)
                {
                    logger.Error(string.Format("The plug-in '{0}' could not be created.", plugIn), ex);
                    continue;
                }
                var started = plugIn.PlugInObject as IPlugIn;
                if (started != null)
                {
                    started.PlugInInit(mHost, plugIn.ToString(), plugIn);
                    if (started.LicenseAvailable())
                    {
                        started.PlugInInitEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Lets the started plug-ins deregister their events.
        /// </summary>
        public void Unload()
        {
            foreach (PlugIn plugIn in mItems)
            {
                var started = plugIn.PlugInObject as IPlugIn;
                if (started != null && started.LicenseAvailable())
                {
                    started.PlugInDeregisterEvents();
                }
            }
        }

        /// <summary>
        /// Forgets the instances, so that the next <see cref="Init"/> creates new ones.
        /// </summary>
        public void Reset()
        {
            foreach (PlugIn plugIn in mItems)
            {
                plugIn.PlugInObject = null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
