namespace Autodesk.Connectivity.WebServices.Interop
{
	public sealed partial class LicenseMarshaller
	{
		/// <summary>
		/// The native licence state, created on first use.
		/// </summary>
		private unsafe LicenseMarshallerNative* Native
		{
			get
			{
				if (this.m_pNativeImpl == null)
					this.m_pNativeImpl = Module1.NewLicenseMarshallerNative();
				return this.m_pNativeImpl;
			}
		}
	}
}
