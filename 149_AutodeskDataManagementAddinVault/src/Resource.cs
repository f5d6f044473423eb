/*
 * Gives typed access to the add-in's embedded strings and command icons. Each property looks its
 * own name up as a key in one resource manager, which is created on first use and then shared.
 * String lookups use the current UI culture. Icon lookups cast the stored object to Icon.
 */
namespace Autodesk.DataManagement.Addin.Vault
{
	/// <summary>
	/// The add-in's strings and command icons.
	/// </summary>
	internal class Resource
	{
		/// <summary>
		/// The cached manager; null until ResourceManager is first read.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Created lazily without a lock, so two threads that race here may each build a
				// manager, and the later assignment replaces the earlier one.
				if (resourceMan == null)
				{
					// The base name must match the namespace-qualified name of the resource
					// embedded in this assembly, or every lookup throws
					// MissingManifestResourceException.
					resourceMan = new global::System.Resources.ResourceManager("Autodesk.DataManagement.Addin.Vault.Resource", typeof(Resource).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Each string property passes its key to GetString, which returns null when the resource
		/// has no entry of that key.
		/// </summary>
		internal static string StrProductNameVault
		{
			get { return ResourceManager.GetString("StrProductNameVault"); }
		}

		internal static string StrProductNameWorkgroup
		{
			get { return ResourceManager.GetString("StrProductNameWorkgroup"); }
		}

		internal static string StrProductNameCollaboration
		{
			get { return ResourceManager.GetString("StrProductNameCollaboration"); }
		}

		/// <summary>
		/// The key is used as it stands. It must stay in step with the resource entry, because
		/// renaming only one side makes the lookup return null.
		/// </summary>
		internal static string StrProductNameProfressional
		{
			get { return ResourceManager.GetString("StrProductNameProfressional"); }
		}

		internal static string PromptReloadWithUnsavedEdits
		{
			get { return ResourceManager.GetString("PromptReloadWithUnsavedEdits"); }
		}

		internal static string PromptGetOlderVersion
		{
			get { return ResourceManager.GetString("PromptGetOlderVersion"); }
		}

		internal static string PromptUpdateProperties
		{
			get { return ResourceManager.GetString("PromptUpdateProperties"); }
		}

		internal static string CmdCheckOutName
		{
			get { return ResourceManager.GetString("CmdCheckOutName"); }
		}

		internal static string CmdCheckOutTooltip
		{
			get { return ResourceManager.GetString("CmdCheckOutTooltip"); }
		}

		internal static string CmdCheckOutTooltipEx
		{
			get { return ResourceManager.GetString("CmdCheckOutTooltipEx"); }
		}

		internal static string StatusBarCheckOutMsg
		{
			get { return ResourceManager.GetString("StatusBarCheckOutMsg"); }
		}

		internal static string CmdRefreshName
		{
			get { return ResourceManager.GetString("CmdRefreshName"); }
		}

		internal static string CmdRefreshTooltip
		{
			get { return ResourceManager.GetString("CmdRefreshTooltip"); }
		}

		internal static string CmdRefreshTooltipEx
		{
			get { return ResourceManager.GetString("CmdRefreshTooltipEx"); }
		}

		internal static string CmdRefreshAlternativeName
		{
			get { return ResourceManager.GetString("CmdRefreshAlternativeName"); }
		}

		internal static string CmdGetRevisionName
		{
			get { return ResourceManager.GetString("CmdGetRevisionName"); }
		}

		internal static string CmdGetRevisionTooltip
		{
			get { return ResourceManager.GetString("CmdGetRevisionTooltip"); }
		}

		internal static string CmdGetRevisionTooltipEx
		{
			get { return ResourceManager.GetString("CmdGetRevisionTooltipEx"); }
		}

		internal static string CmdGetRevisionAlternativeName
		{
			get { return ResourceManager.GetString("CmdGetRevisionAlternativeName"); }
		}

		/// <summary>
		/// Icon lookups return null for a missing entry, since null passes the cast. An entry of
		/// another type throws InvalidCastException.
		/// </summary>
		internal static global::System.Drawing.Icon CheckOut16
		{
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
