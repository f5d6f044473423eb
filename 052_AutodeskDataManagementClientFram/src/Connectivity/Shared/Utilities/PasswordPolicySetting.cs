/*
 * Holds a password policy as a flag set plus a minimum length. Each bool property tests one bit in
 * its getter and sets or clears only that bit in its setter. The Enabled bit gates the whole
 * policy, because PasswordComplianceChecker checks no rule while it is off. Both fields are public
 * and writable, so the properties and direct writes to PasswordPolicyOption change the same state.
 */
namespace Connectivity.Shared.Utilities
{
    public sealed class PasswordPolicySetting
    {
        [System.Flags]
        public enum PasswordPolicyOptions
        {
            Enabled     = 0b_0000_0001,
            Lowercase   = 0b_0000_0010,
            Uppercase   = 0b_0000_0100,
            Number      = 0b_0000_1000,
            SpecialChar = 0b_0001_0000
        }
        public PasswordPolicyOptions PasswordPolicyOption;

        public int MinPasswordLength;

        private const int defaultMinLength = 8;
        /// <summary>
        /// Enabled is not among the defaults, so a setting built with defaults lists four
        /// requirements but stays off until IsEnabled is set.
        /// </summary>
        private const PasswordPolicyOptions defaultOptions = PasswordPolicyOptions.Lowercase | PasswordPolicyOptions.Uppercase | PasswordPolicyOptions.Number | PasswordPolicyOptions.SpecialChar;

        /// <summary>
        /// C# picks this parameterless constructor for new PasswordPolicySetting() ahead of the
        /// overload whose parameters are all optional.
        /// </summary>
        public PasswordPolicySetting()
        {
            PasswordPolicyOption = defaultOptions;
            MinPasswordLength = defaultMinLength;
        }

        /// <summary>
        /// Omitting the options gives 0, which is a disabled policy with no requirements. A
        /// negative length becomes 8, so -3 gives 8, while 0 is kept and accepts any length.
        /// </summary>
        public PasswordPolicySetting(PasswordPolicyOptions passwordPolicyOption = 0, int minPasswordLength = defaultMinLength)
        {
            if(minPasswordLength < 0) minPasswordLength = defaultMinLength;
            PasswordPolicyOption = passwordPolicyOption;
            MinPasswordLength = minPasswordLength;
        }

        /// <summary>
        /// The setter changes only the Enabled bit and leaves the requirement bits as they were, so
        /// turning the policy back on restores the earlier requirements.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return (PasswordPolicyOption & PasswordPolicyOptions.Enabled) == PasswordPolicyOptions.Enabled;
            }

            set
            {
                if(value)
                    PasswordPolicyOption |= PasswordPolicyOptions.Enabled;
                else
                    PasswordPolicyOption &= ~PasswordPolicyOptions.Enabled;
            }
        }

        public bool IsLowercaseRequired
        {
            get
            {
                return (PasswordPolicyOption & PasswordPolicyOptions.Lowercase) == PasswordPolicyOptions.Lowercase;
            }

            set
            {
                if(value)
                    PasswordPolicyOption |= PasswordPolicyOptions.Lowercase;
                else
                    PasswordPolicyOption &= ~PasswordPolicyOptions.Lowercase;
            }
        }

        public bool IsUppercaseRequired
        {
            get
            {
                return (PasswordPolicyOption & PasswordPolicyOptions.Uppercase) == PasswordPolicyOptions.Uppercase;
            }

            set
            {
                if(value)
                    PasswordPolicyOption |= PasswordPolicyOptions.Uppercase;
                else
                    PasswordPolicyOption &= ~PasswordPolicyOptions.Uppercase;
            }
        }

        public bool IsNumberRequired
        {
            get
            {
                return (PasswordPolicyOption & PasswordPolicyOptions.Number) == PasswordPolicyOptions.Number;
            }

            set
            {
                if(value)
                    PasswordPolicyOption |= PasswordPolicyOptions.Number;
                else
                    PasswordPolicyOption &= ~PasswordPolicyOptions.Number;
            }
        }

        public bool IsSpecialCharRequired
        {
            get
            {
                return (PasswordPolicyOption & PasswordPolicyOptions.SpecialChar) == PasswordPolicyOptions.SpecialChar;
            }

            set
            {
                if(value)
                    PasswordPolicyOption |= PasswordPolicyOptions.SpecialChar;
                else
                    PasswordPolicyOption &= ~PasswordPolicyOptions.SpecialChar;
            }
        }
    }
}
