using Inventor;

namespace iLogic
{
	internal static class VaultCheck
	{
		private const int VaultProjectType = 36357;

        /// <summary>
        /// We are in a Vault environment if the design project is a Vault project.
        /// </summary>
		internal static bool ProjectIsVault(InventorServerObject app)
		{
			try
			{
				// Any failure reading the active project is treated as not a Vault project.
				return (int)app.DesignProjectManager.ActiveDesignProject.ProjectType == VaultProjectType;
			}
			catch
			{
				return false;
			}
		}
	}
}
