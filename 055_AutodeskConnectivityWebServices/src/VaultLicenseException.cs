namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Licence failure with the fixed error code 319, so LicenseErrorCode always equals ErrorCode.
    /// </summary>
    sealed public class VaultLicenseException : VaultServiceErrorException
    {
        readonly int m_licenseErrorCode;
        string m_licenseErrorText;

        /// <summary>
        /// Creates a license exception with the optional license failure text.
        /// </summary>
        /// <param name="licenseErrorText"></param>
        internal VaultLicenseException(string licenseErrorText = null) : base(319)
        {
            this.m_licenseErrorCode = this.ErrorCode;
            this.m_licenseErrorText = licenseErrorText;
        }

        /// <summary>
        /// Returns the License failure code.
        /// </summary>
        public int LicenseErrorCode
        {
            get
            {
                return this.m_licenseErrorCode;
            }
        }

        /// <summary>
        /// Returns the License failure string.
        /// </summary>
        public string LicenseErrorText
        {
            get
            {
                // Missing text reads as "UNKNOWN", so this property never returns null.
                if (this.m_licenseErrorText != null)
                {
                    return this.m_licenseErrorText;
                }
                return "UNKNOWN";
            }
        }
    }
}
