/*
 * Checks the admin privilege key: an encrypted prefix followed by a timestamp. The key is accepted
 * when the prefix is Admin and the stamp is recent, and it is reported as timed out when the stamp
 * is old. Anything else is refused. Tokens are checked to decrypt to a timestamp.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data.Util;
using Xunit;

namespace Autodesk.Map.IM.Display.Web.Tests
{
    public class AdminPrivilegeUtilTests
    {
        private static string KeyAt(string prefix, DateTime time)
        {
            // ToBinary turns the time into a long, and the invariant culture writes its digits the
            // same way in any locale. The key is the encryption of the prefix followed by those
            // digits.
            return Cryptography.Encrypt(prefix + time.ToBinary().ToString(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AFreshAdminKeyGrantsThePrivilege()
        {
            Assert.Equal(AdminPrivilegeKeyStatus.ADMIN_PRIVILEGE, AdminPrivilegeUtil.CheckAdminPrivilegeKey(KeyAt("Admin", DateTime.Now)));
        }

        [Fact]
        public void AKeyOlderThanAnHourHasTimedOut()
        {
            // A key two hours old is reported as timed out, not as lacking the privilege.
            Assert.Equal(AdminPrivilegeKeyStatus.TIME_OUT, AdminPrivilegeUtil.CheckAdminPrivilegeKey(KeyAt("Admin", DateTime.Now.AddHours(-2))));
        }

        [Fact]
        public void EmptyForeignOrUnreadableKeysGrantNothing()
        {
            Assert.Equal(AdminPrivilegeKeyStatus.NOT_ADMIN_PRIVILEGE, AdminPrivilegeUtil.CheckAdminPrivilegeKey(string.Empty));
            Assert.Equal(AdminPrivilegeKeyStatus.NOT_ADMIN_PRIVILEGE, AdminPrivilegeUtil.CheckAdminPrivilegeKey(KeyAt("User", DateTime.Now)));
            // This key decrypts, but the text after Admin is not a number, so it is refused just
            // like the empty key and the one with another prefix.
            Assert.Equal(AdminPrivilegeKeyStatus.NOT_ADMIN_PRIVILEGE, AdminPrivilegeUtil.CheckAdminPrivilegeKey(Cryptography.Encrypt("Adminnot-a-date")));
        }

        [Fact]
        public void ATokenIsAnEncryptedTimestamp()
        {
            string token = AdminPrivilegeUtil.CreateToken();
            // The token is decrypted, parsed as a long and turned back into a time with
            // DateTime.FromBinary. It must lie within a minute of now, in either direction.
            DateTime stamp = DateTime.FromBinary(long.Parse(Cryptography.Decrypt(token), CultureInfo.InvariantCulture));
            Assert.True((DateTime.Now - stamp).Duration() < TimeSpan.FromMinutes(1));
        }
    }
}
