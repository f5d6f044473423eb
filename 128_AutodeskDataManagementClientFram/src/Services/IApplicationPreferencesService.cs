/*
 * Typed preferences keyed by category name and preference name. Each Get overload takes a default
 * of the type it returns, while Load, Save and Clear take no keys.
 */
namespace Autodesk.DataManagement.Client.Framework.Forms.Services {
	public interface IApplicationPreferencesService {
		void Clear();
		void Set( string categoryName, string prefName, object prefValue );
		bool Get( string categoryName, string prefName, bool defaultValue );
		int Get( string categoryName, string prefName, int defaultValue );
		string Get( string categoryName, string prefName, string defaultValue );
		object Get( string categoryName, string prefName, object defaultValue );
		bool HasCategory( string categoryName );
		void Load();
		void Save();
		string ProfileName { get; set; }
	}
}
