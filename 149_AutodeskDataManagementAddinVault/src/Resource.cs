namespace Autodesk.DataManagement.Addin.Vault
{
	/// <summary>
	/// The add-in's strings.
	/// </summary>
	internal class Resource
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("Autodesk.DataManagement.Addin.Vault.Resource", typeof(Resource).Assembly);
				}
				return resourceMan;
			}
		}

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
	}
}
