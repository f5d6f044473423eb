namespace Autodesk.DataManagement.Addin.UI.Currency
{
	/// <summary>
	/// Records and replays what the dialogs are given and answer, per space and key.
	/// </summary>
	public interface IAutomationProvider
	{
		bool IsRecording { get; }
		bool IsReplaying { get; }
		void AddVersion(string space, string value);
		string GetVersion(string space);
		void AddInput(string space, string key, object value);
		void AddOutput(string space, string key, object value);
		string RetrieveString(string space, string key);
		int RetrieveInt(string space, string key);
		bool RetrieveBool(string space, string key);
	}
}
