namespace Autodesk.Pelvotor.Api.Interop
{
	public unsafe partial class LcUSession
	{
		/// <summary>
		/// The session's text under a key (such as "session.release_name"); empty when the session
		/// holds none.
		/// </summary>
		public static string GetWideString(string key) {
			return new string(ApiComInterop.SessionGetWideString(key));
		}
	}
}
