namespace Autodesk.Map.IM.Tools.Com
{
	/// <summary>
	/// Possible results when filtering incoming calls.
	/// </summary>
	public enum ServerCall
	{
		/// <summary>
		/// Process the call normally.
		/// </summary>
		IsHandled = 0,

		/// <summary>
		/// Cause the caller to receive RPC_E_CALL_REJECTED.
		/// </summary>
		Rejected = 1,

		/// <summary>
		/// Cause the caller to receive RPC_E_RETRY.
		/// </summary>
		RetryLater = 2
	}
}
