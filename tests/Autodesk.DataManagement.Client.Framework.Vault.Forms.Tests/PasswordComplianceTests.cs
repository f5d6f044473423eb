/*
 * Checks the password compliance checker against a policy built from option flags and a minimum
 * length: an enabled policy reports every failed rule together as one combined flag value, and a
 * default setting passes anything.
 */
using Connectivity.Shared.Utilities;
using Xunit;
using Flags = Connectivity.Shared.Utilities.PasswordComplianceChecker.PasswordComplyFlags;
using Options = Connectivity.Shared.Utilities.PasswordPolicySetting.PasswordPolicyOptions;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The password policy check that the change-password dialog runs before it sends a new password.</summary>
    public class PasswordComplianceTests
    {
        [Fact]
        public void Checker_ReportsEveryFailedRuleOfAnEnabledPolicy()
        {
            var policy = new PasswordPolicySetting(Options.Enabled | Options.Uppercase | Options.Number | Options.SpecialChar, 8);
            var checker = new PasswordComplianceChecker(policy);

            // With a minimum of 8, "abc" is three characters with no upper case letter, digit or
            // special character, so all four failure flags are set at once.
            Assert.Equal(Flags.NoMinChars | Flags.NoUpperCase | Flags.NoDigit | Flags.NoSpecialChar, checker.GetPasswordComplyFlags("abc"));
            // Eight characters with an upper case letter and "!" leave only the missing digit.
            Assert.Equal(Flags.NoDigit, checker.GetPasswordComplyFlags("Abcdefg!"));
            Assert.True(checker.DoesPasswordComplyPolicy("Abcdef1!"));
            // Lower case was not asked for.
            Assert.True(checker.DoesPasswordComplyPolicy("ABCDEF1!"));
            // A null password is reported with the same four flags as "abc" rather than raising an
            // exception.
            Assert.Equal(Flags.NoMinChars | Flags.NoUpperCase | Flags.NoDigit | Flags.NoSpecialChar, checker.GetPasswordComplyFlags(null));
        }

        [Fact]
        public void Checker_PassesAnythingWhileThePolicyIsDisabled()
        {
            var checker = new PasswordComplianceChecker(new PasswordPolicySetting());

            // Under the setting made by the parameterless constructor, even an empty password
            // yields Comply.
            Assert.Equal(Flags.Comply, checker.GetPasswordComplyFlags(""));
        }
    }
}
