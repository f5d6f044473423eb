using System.Resources;
using System.Globalization;
using System.IO;

namespace Autodesk.Map.Metadata.Common
{
	/// <summary>
	/// The resource manager class
	/// </summary>
	public class ResourceMgr
	{

		/// <summary>
		/// The protected constructor
		/// </summary>
		protected ResourceMgr()
		{
			// A null culture means lookups use the thread's CurrentUICulture.
			_pCultureInfo = null;

			//local resource manager
			_pResourceManager = new ResourceManager( "Autodesk.Map.Metadata.Common.CommonRes",GetType().Assembly );
		}

		/// <summary>
		/// The static singleton pattern
		/// </summary>
		public static ResourceMgr Instance
		{
			get
			{
				// Lazy and unsynchronized, so concurrent first access can create more than one
				// instance.
				if ( _instance == null )
				{
					_instance = new ResourceMgr();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Get object by name
		/// </summary>
		/// <param name="name">resource name</param>
		/// <returns>object</returns>
		public object GetObject( string name )
		{
			if ( CultureInfo != null )
			{
                return ResourceManager.GetObject( name, CultureInfo );
			}
			return ResourceManager.GetObject( name );
		}

		/// <summary>
		/// Get stream from resource file
		/// </summary>
		/// <param name="name">the resource name</param>
		/// <returns>the stream object</returns>
		public UnmanagedMemoryStream GetStream( string name )
		{
			if ( CultureInfo != null )
			{
                return ResourceManager.GetStream( name, CultureInfo );
			}
			return ResourceManager.GetStream( name );
		}

		/// <summary>
		/// Get string from resource file
		/// </summary>
		/// <param name="name">the resource name</param>
		/// <returns>the string</returns>
		public string GetString( string name )
		{
			string str;

			if ( CultureInfo != null )
			{
                str = ResourceManager.GetString( name, CultureInfo );
			}
			else
			{
                str = ResourceManager.GetString( name );
			}

			// A missing key becomes an empty string, so callers never receive null from this
			// method.
			if ( str == null )
			{
				str = string.Empty;
			}

			return str;
		}

		/// <summary>
		/// The resource manager
		/// </summary>
		public ResourceManager ResourceManager
		{
			get
			{
				// Rebuilt here if a derived class has cleared the protected field.
				if ( _pResourceManager == null )
				{
					_pResourceManager = new ResourceManager
                        ( "Autodesk.Map.Metadata.Common.CommonRes", GetType().Assembly );
				}
				return _pResourceManager;
			}
		}

		/// <summary>
		/// The resource culture info
		/// </summary>
		public CultureInfo CultureInfo
		{
			get
			{
				return _pCultureInfo;
			}
			set
			{
				_pCultureInfo = value;
			}
		}

		protected static ResourceMgr _instance;
		protected System.Resources.ResourceManager _pResourceManager;
		protected CultureInfo _pCultureInfo;
	}
}
