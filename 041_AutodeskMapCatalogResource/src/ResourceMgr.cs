/*
 * Hands out objects, streams and strings from the assembly's ResourceRes table through one shared
 * instance. When CultureInfo is set, every lookup asks for that culture; otherwise ResourceManager
 * uses the current UI culture.
 */
using System.IO;
using System.Text;
using System.Resources;
using System.Globalization;

namespace Autodesk.Map.Catalog.Resource
{
  public class ResourceMgr
  {
    protected static ResourceMgr _instance = null;
    protected ResourceManager _pResourceManager;
    protected CultureInfo _pCultureInfo;

    protected ResourceMgr()
    {
      _pCultureInfo = null;
      _pResourceManager = new ResourceManager(
      "Autodesk.Map.Catalog.Resource.ResourceRes",
      this.GetType().Assembly);
    }

    public static ResourceMgr Instance
    {
      get
      {
        // Built on first access and reused by every later call.
        if (_instance == null)
          _instance = new ResourceMgr();
        return _instance;
      }
    }

    public object GetObject(string name)
    {
      if (this.CultureInfo != null)
        return this.ResourceManager.GetObject(name, CultureInfo);
      else
        return this.ResourceManager.GetObject(name);
    }

    public UnmanagedMemoryStream GetStream(string name)
    {
      if (this.CultureInfo != null)
        return this.ResourceManager.GetStream(name, CultureInfo);
      else
        return this.ResourceManager.GetStream(name);
    }

    public string GetString(string name)
    {
      string result;
      if (this.CultureInfo != null)
        result = this.ResourceManager.GetString(name, CultureInfo);
      else
        result = this.ResourceManager.GetString(name);

      // ResourceManager returns null for a missing name, so callers get an empty string instead
      // and can use the result directly.
      if (result == null)
        result = string.Empty;
      return result;
    }

    public ResourceManager ResourceManager
    {
      get
      {
        // The constructor already sets the manager, so this rebuild only runs if the field has
        // been cleared.
        if (_pResourceManager == null)
          _pResourceManager = new ResourceManager(
          "Autodesk.Map.Catalog.Resource.ResourceRes",
          this.GetType().Assembly);
        return _pResourceManager;
      }
    }

    public CultureInfo CultureInfo
    {
      get { return _pCultureInfo; }
      set { _pCultureInfo = value; }
    }

  }// class ResourceMgr
}
