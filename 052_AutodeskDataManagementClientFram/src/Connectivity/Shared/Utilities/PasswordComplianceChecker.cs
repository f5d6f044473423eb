/*
 * Checks a password against a PasswordPolicySetting and reports each rule it breaks as one bit in
 * PasswordComplyFlags. GetPasswordComplyFlags runs one regex test for each rule the policy
 * requires and ORs in a failure bit for each miss, and DoesPasswordComplyPolicy reduces that
 * result to a bool. The checker keeps a reference to the setting object, so later changes to that
 * object are seen by the next check.
 */
using System.Text.RegularExpressions;

namespace Connectivity.Shared.Utilities
{
    public sealed class PasswordComplianceChecker
    {
        /// <summary>
        /// Comply is only returned on its own and is never mixed with failure bits; None serves as
        /// the empty accumulator before that swap.
        /// </summary>
        [System.Flags]
        public enum PasswordComplyFlags
        {
            None = 0,
            NoDigit =   0b_0000_0000_0000_0001,
            NoMinChars = 0b_0000_0000_0000_0010,
            NoUpperCase = 0b_0000_0000_0000_0100,
            NoLowerCase = 0b_0000_0000_0000_1000,
            NoSpecialChar = 0b_0000_0000_0001_0000,
            Comply = 0b_0000_0000_0010_0000
        }

        private readonly PasswordPolicySetting m_pwdPolicySettings;

        public PasswordComplianceChecker(PasswordPolicySetting pwdPolicySettings)
        {
            m_pwdPolicySettings = pwdPolicySettings;
        }

        public bool DoesPasswordComplyPolicy(string password)
        {
            return GetPasswordComplyFlags(password) == PasswordComplyFlags.Comply;
        }

        public PasswordComplyFlags GetPasswordComplyFlags(string password)
        {
            var complyResult = PasswordComplyFlags.None;
            // A null password is checked as an empty one, so it fails the length rule whenever the
            // minimum is above zero.
            password = password ?? string.Empty;

            // When the policy is disabled no rule runs and the result is Comply. When it is
            // enabled, length is always checked and has no option of its own.
            if(m_pwdPolicySettings.IsEnabled)
            {

                if(!HasMinimumCharacters(password))
                {
                    complyResult |= PasswordComplyFlags.NoMinChars;
                }
                if(m_pwdPolicySettings.IsUppercaseRequired && !HasUpperCase(password))
                {
                    complyResult |= PasswordComplyFlags.NoUpperCase;
                }
                if(m_pwdPolicySettings.IsLowercaseRequired && !HasLowerCase(password))
                {
                    complyResult |= PasswordComplyFlags.NoLowerCase;
                }
                if(m_pwdPolicySettings.IsNumberRequired && !HasAtLeastOneNumber(password))
                {
                    complyResult |= PasswordComplyFlags.NoDigit;
                }
                if(m_pwdPolicySettings.IsSpecialCharRequired && !HasSpecialCharacter(password))
                {
                    complyResult |= PasswordComplyFlags.NoSpecialChar;
                }
            }

            // Example: with the policy enabled, a minimum of 8 and all classes required, "abc"
            // gives NoMinChars|NoUpperCase|NoDigit|NoSpecialChar, which is 23.
            return complyResult == PasswordComplyFlags.None ? PasswordComplyFlags.Comply : complyResult;
        }

        private bool HasMinimumCharacters(string input)
        {
            // Unanchored search for a run of at least MinPasswordLength characters. '.' does not
            // match a newline, and a minimum of 0 matches any input.
            return Regex.IsMatch(input, ".{" + m_pwdPolicySettings.MinPasswordLength.ToString() + ",}");
        }

        private bool HasUpperCase(string input)
        {
            // Only ASCII A to Z count as upper case here; lower case below uses a to z the same
            // way.
            return Regex.IsMatch(input, "^(?=.*[A-Z]).*$");
        }

        private bool HasLowerCase(string input)
        {
            return Regex.IsMatch(input, "^(?=.*[a-z])");
        }

        private bool HasAtLeastOneNumber(string input)
        {
            // \d uses the .NET default, so Unicode decimal digits also count.
            return Regex.IsMatch(input, "\\d");
        }

        private bool HasSpecialCharacter(string input)
        {
            // ASCII punctuation or a space counts as special.
            return Regex.IsMatch(input, @"[!""#$%&'()*+,-./:;<=>?@\[\\\]^_`{|}~ ]");
        }
    }
}
