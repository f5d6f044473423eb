using Autodesk.DataManagement.Client.Framework.Forms.Currency;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
	/// <summary>
	/// Supplies opening files; holds the questions asked before a local file is replaced.
	/// </summary>
	public partial class OpenDataProvider : VaultDataProvider
	{
		public static readonly PromptDefinition ReloadWithUnsavedEditsPrompt = new PromptDefinition(
			"Addin.Vault.ReloadWithUnsavedEdits", Resource.PromptReloadWithUnsavedEdits, "Open", PromptStyle.YesNo, PromptAnswer.No);

		public static readonly PromptDefinition GetOlderVersionPrompt = new PromptDefinition(
			"Addin.Vault.GetOlderVersion", Resource.PromptGetOlderVersion, "Open", PromptStyle.YesNo, PromptAnswer.No);

		public static void RegisterIVPrompts()
		{
			RegisterIVPrompt(ReloadWithUnsavedEditsPrompt);
			RegisterIVPrompt(GetOlderVersionPrompt);
		}

		public static void UnregisterIVPrompts()
		{
			UnregisterIVPrompt(ReloadWithUnsavedEditsPrompt);
			UnregisterIVPrompt(GetOlderVersionPrompt);
		}
	}

	/// <summary>
	/// Supplies checking files out; holds the question whether a file's properties are updated.
	/// </summary>
	public partial class CheckOutDataProvider : VaultDataProvider
	{
		public static readonly PromptDefinition PromptUpdateProperties = new PromptDefinition(
			"Addin.Vault.UpdateProperties", Resource.PromptUpdateProperties, "CheckOut", PromptStyle.YesNo, PromptAnswer.Yes);

		public static void RegisterIVPrompts()
		{
			RegisterIVPrompt(PromptUpdateProperties);
		}

		public static void UnregisterIVPrompts()
		{
			UnregisterIVPrompt(PromptUpdateProperties);
		}
	}
}
