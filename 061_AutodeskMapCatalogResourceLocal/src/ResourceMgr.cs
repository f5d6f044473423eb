/*
 * A lazily created shared instance looks up localized objects, streams and strings in the
 * assembly's LocalRes resource set. Each lookup passes the CultureInfo property when it is set.
 * Otherwise it calls the culture-less ResourceManager overload, which uses the current UI culture.
 */
using System;
using System.Text;
using System.Resources;
using System.IO;

using Autodesk.Map.Metadata.Common;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Hold the multi language related resource support
    /// </summary>
    public class ResourceMgr
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance and reused after that.
        /// </summary>
        protected static ResourceMgr _instance = null;
        protected System.Resources.ResourceManager _pResourceManager;
        /// <summary>
        /// Null means lookups fall back to the current UI culture.
        /// </summary>
        protected System.Globalization.CultureInfo _pCultureInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        protected ResourceMgr()
        {
            _pCultureInfo = null;
            // The resources are found in the assembly of the runtime type returned by GetType.
            _pResourceManager = new System.Resources.ResourceManager("Autodesk.Map.Catalog.Resource.Local.LocalRes", this.GetType().Assembly);
        }

        /// <summary>
        /// Retrieve the static instance
        /// </summary>
        public static ResourceMgr Instance
        {
            get
            {
                // Only the first access constructs the instance; every later access returns that
                // same object.
                if (null == _instance)
                {
                    _instance = new ResourceMgr();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Retrieve object definition from resource
        /// </summary>
        /// <param name="name"></param>
        /// <returns> object/null </returns>
        public System.Object GetObject(System.String name)
        {
            // ResourceManager.GetObject returns null for a name it cannot find, and that null is
            // passed through.
            if (null != CultureInfo)
            {
                return ResourceManager.GetObject(name, CultureInfo);
            }

            return ResourceManager.GetObject(name);
           
        }


        /// <summary>
        /// Retrieve stream definition from resource
        /// </summary>
        /// <param name="name"></param>
        /// <returns> stream/null </returns>
        public UnmanagedMemoryStream GetStream(System.String name)
        {
            if (null != CultureInfo)
            {
                return ResourceManager.GetStream(name, CultureInfo);
            }

            return ResourceManager.GetStream(name);

        }


        /// <summary>
        /// Retrieve string definition from resource
        /// </summary>
        /// <param name="name"></param>
        /// <returns> string/String.Empty </returns>
        public string GetString(System.String name)
        {
            String ret;

            if (null != CultureInfo)
            {
                ret = ResourceManager.GetString(name, CultureInfo);
            }
            else
            {
                ret = ResourceManager.GetString(name);
            }

            // A missing name is turned into an empty string, so a lookup of an unknown key returns
            // "" rather than null.
            if (null == ret)
            {
                ret = String.Empty;
            }

            return ret;
        }

        public System.Resources.ResourceManager ResourceManager
        {
            get 
            {
                // The field is protected and could be cleared, so it is rebuilt here with the same
                // base name and assembly.
                if(null == _pResourceManager)
                {
                     _pResourceManager = new System.Resources.ResourceManager("Autodesk.Map.Catalog.Resource.Local.LocalRes", this.GetType().Assembly);
                }

                return _pResourceManager;
            }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return _pCultureInfo;
            }

            // Setting null switches lookups back to the current UI culture.
            set
            {
                _pCultureInfo = value;
            }
        }
    }
}
