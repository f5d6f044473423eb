namespace Autodesk.Map.IM.Profile
{
	/// <summary>
	/// Constants
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// The default value to a fixed but uninitialized long value.
		/// </summary>
		internal const long UninitializedLong = long.MinValue; // -9223372036854775808
	
		/// <summary>
		/// 外部キー名: "FID_PROFILE"
		/// </summary>		
		internal const string ProfileIDForeignKeyName = "FID_PROFILE";
		/// <summary>
		/// 外部キー名: "FID_PARENT"
		/// </summary>		
		internal const string ParentIDForeignKeyName = "FID_PARENT";
		/// <summary>
		/// Profile topic name
		/// </summary>
		internal const string ProfileTopicName = "Profile";
		/// <summary>
		/// Profile code string: "2.10.0"
		/// </summary>
		internal const string ProfileDMCodeString = "2.10.0";
		/// <summary>
		/// Profile settings thema string
		/// </summary>		
		internal const string SettingsThema = "Autodesk.Map.IM.Profile";
	}
}
