/*
 * Minimal Host that serves one connection as both the data and the system connection, with a
 * temporary directory defaulting to "c:\" and an empty product name, both changeable through
 * setters.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Report;

namespace Autodesk.Map.IM.Forms.Report
{
	public class HostSimple : Host
	{
		private Connection mConnection;
		private string mTempDirectory;
		private string mProductDisplayName;

		public HostSimple(Connection connection)
		{
			mTempDirectory = "c:\\";
			mProductDisplayName = "";
			mConnection = connection;
		}

		public override Connection DataConnection
		{
			get
			{
				return mConnection;
			}
		}

		public override Connection SystemConnection
		{
			get
			{
				return mConnection;
			}
		}

		public override string TempDirectory
		{
			get
			{
				return mTempDirectory;
			}
		}

		/// <summary>
		/// Report code appends file names directly to this value, so it should end with a
		/// backslash.
		/// </summary>
		public void SetTempDirectory(string value)
		{
			mTempDirectory = value;
		}
		public override string ProductDisplayName
		{
			get
			{
				return mProductDisplayName;
			}
		}
		public void SetProductDisplayName(string value)
		{
			mProductDisplayName = value;
		}
	}
}
