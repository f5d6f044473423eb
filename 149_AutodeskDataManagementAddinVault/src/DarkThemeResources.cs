/*
 * Gives typed access to the dark theme's command icons, each looked up by name in one embedded
 * resource set through a ResourceManager created on first use.
 */
namespace Autodesk.DataManagement.Addin.Vault
{
	/// <summary>
	/// The command icons of the dark theme.
	/// </summary>
	internal class DarkThemeResources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// The manager is built once and reused by every icon property afterwards.
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("Autodesk.DataManagement.Addin.Vault.DarkThemeResources", typeof(DarkThemeResources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static global::System.Drawing.Icon CheckOut16
		{
			// A name missing from the resources gives null here, while a resource that is not an
			// Icon makes the cast throw.
			get { return (global::System.Drawing.Icon)ResourceManager.GetObject("CheckOut16"); }
		}

		internal static global::System.Drawing.Icon CheckOut32
		{
			get { return (global::System.Drawing.Icon)ResourceManager.GetObject("CheckOut32"); }
		}

		internal static global::System.Drawing.Icon RefreshFiles16
		{
			get { return (global::System.Drawing.Icon)ResourceManager.GetObject("RefreshFiles16"); }
		}

		internal static global::System.Drawing.Icon RefreshFiles32
		{
			get { return (global::System.Drawing.Icon)ResourceManager.GetObject("RefreshFiles32"); }
		}

		internal static global::System.Drawing.Icon GetRevision16
		{
			get { return (global::System.Drawing.Icon)ResourceManager.GetObject("GetRevision16"); }
		}

		internal static global::System.Drawing.Icon GetRevision32
		{
			get { return (global::System.Drawing.Icon)ResourceManager.GetObject("GetRevision32"); }
		}
	}
}
