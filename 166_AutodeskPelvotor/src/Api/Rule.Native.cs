/*
 * Reads and writes a rule's name and enabled flag in its native record through the wrapper's
 * pointer. Each call checks the wrapper first and keeps it reachable until the native call has
 * returned.
 */
using System;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of Rule that read and write its native record.
    /// </summary>
    public partial class Rule
    {
        private unsafe string GetName()
        {
            RuntimeChecks(true);
            char* name = NativeMethods.RuleGetName(GetNativePtr());
            GC.KeepAlive(this);
            // A null native name comes back as an empty string, so callers get an empty string
            // rather than null.
            return null == name ? string.Empty : new string(name);
        }

        private unsafe void SetName(string value)
        {
            RuntimeChecks(false);
            if (null == value)
            {
                throw new ArgumentNullException("value", "Argument 'value' is null");
            }
            // Pinning the string gives the native setter a fixed pointer to its characters for the
            // length of the call.
            fixed (char* name = value)
            {
                NativeMethods.RuleSetName(GetNativePtr(), name);
            }
            GC.KeepAlive(this);
        }

        private unsafe bool GetEnabled()
        {
            RuntimeChecks(true);
            bool enabled = NativeMethods.RuleGetEnabled(GetNativePtr());
            GC.KeepAlive(this);
            return enabled;
        }

        private unsafe void SetEnabled(bool value)
        {
            RuntimeChecks(false);
            NativeMethods.RuleSetEnabled(GetNativePtr(), value);
            GC.KeepAlive(this);
        }
    }
}
