/*
 * Issues and checks time-limited admin keys for calls to the admin service. CreateToken encrypts
 * the current local time, GenerateAdminPrivilegeKey decrypts such a token and re-encrypts it
 * behind the "Admin" prefix for system users only, and CheckAdminPrivilegeKey reverses this,
 * accepting a key whose timestamp lies within one hour of now in either direction. Failures yield
 * an empty string or NOT_ADMIN_PRIVILEGE rather than an exception.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Display.Web.Properties;
using log4net;

namespace Autodesk.Map.IM.Display.Web
{
    public class AdminPrivilegeUtil
    {
        private const string ADMIN_STRING = "Admin";

        private static readonly ILog mLogger = LogManager.GetLogger(typeof(AdminPrivilegeUtil));

        private static readonly TimeSpan TOLERACE_TIME_OUT = TimeSpan.FromHours(1);

        /// <summary>
        /// Half the one-hour tolerance; a token reused within this age still has at least 30
        /// minutes left before CheckAdminPrivilegeKey reports TIME_OUT.
        /// </summary>
        internal static readonly TimeSpan HALF_TOLERANCE_TIME_OUT = TimeSpan.FromMinutes(30);

        ///@desp<String,7>1:GenerateAdminPrivilegeKey generates the admin key from the token for system users
        ///@desp<String,7>2:Returns Encrypt(ADMIN_STRING + Decrypt(token)); if token is empty returns Encrypt(ADMIN_STRING)
        ///@desp<String,7>3:Returns an empty string for users that are not system users
        internal static string GenerateAdminPrivilegeKey(string token, SysConnection sysConnection)
        {
            // Non-system users get an empty key, which CheckAdminPrivilegeKey treats as
            // NOT_ADMIN_PRIVILEGE.
            if (!sysConnection.IsTopobaseSystemUser)
                return string.Empty;

            try
            {
                // A key built from an empty token has no timestamp after the prefix, so
                // CheckAdminPrivilegeKey cannot parse it and rejects it.
                if (string.IsNullOrEmpty(token))
                    return Cryptography.Encrypt(ADMIN_STRING);
                else
                {
                    var lToken = Cryptography.Decrypt(token);
                    return Cryptography.Encrypt(ADMIN_STRING + lToken);
                }
            }
            catch (System.Exception ex)
            {
                mLogger.Error(Resources.Error_ErrorWhenCreatingAdminKey, ex);
                return string.Empty;

            }
        }

        public static string CreateToken()
        {
            try
            {
                var token = (DateTime.Now.ToBinary()).ToString(CultureInfo.InvariantCulture);
                return Cryptography.Encrypt(token);
            }
            catch (System.Exception ex)
            {
                mLogger.Error(Resources.Error_ErrorWhenCreatingAdminKey, ex);
                return string.Empty;
            }
        }

        public static AdminPrivilegeKeyStatus CheckAdminPrivilegeKey(string adminPrivilegeKey)
        {
            if (string.IsNullOrEmpty(adminPrivilegeKey))
                return AdminPrivilegeKeyStatus.NOT_ADMIN_PRIVILEGE;
            try
            {
                string token = Cryptography.Decrypt(adminPrivilegeKey);
                if (!token.StartsWith(ADMIN_STRING, StringComparison.Ordinal))
                    return AdminPrivilegeKeyStatus.NOT_ADMIN_PRIVILEGE;

                var rStr = token.Substring(ADMIN_STRING.Length);
                // Reverses CreateToken's ToBinary, keeping the stored DateTimeKind.
                DateTime date = DateTime.FromBinary(Int64.Parse(rStr, CultureInfo.InvariantCulture));
                var now = DateTime.Now;

                //avoid disappear because of minus after DateTime compare
                var abstractVal = date.CompareTo(now) > 0 ? (date - now) : (now - date);
                // Example: a key stamped 10:00 and checked at 10:45 differs by 45 minutes, giving
                // ADMIN_PRIVILEGE; checked at 11:30 it gives TIME_OUT.
                return abstractVal <= TOLERACE_TIME_OUT
                           ? AdminPrivilegeKeyStatus.ADMIN_PRIVILEGE
                           : AdminPrivilegeKeyStatus.TIME_OUT;
            }
            catch
            {
                return AdminPrivilegeKeyStatus.NOT_ADMIN_PRIVILEGE;
            }
        }
    }
}
