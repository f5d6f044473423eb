/*
 * Wraps AutoFileNumberCommand, creating a new command for each call, to report whether the server
 * supports automatic file numbering and to generate one or several file names. Generated names
 * come back through out parameters, and the command's bool result is returned to the caller.
 */
using Connectivity.Common.SharedLibCSharp;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Addin.Vault.Wrapper;

public static class FileNumbering {
    public static bool IsSupported {
        get {
            AutoFileNumberCommand afnc = new AutoFileNumberCommand();
            return afnc.IsServerSupport();
        }
    }
    public static bool Generate(out string generatedName, string? displayName = null) {
        AutoFileNumberCommand afnc = new AutoFileNumberCommand();
        // A null display name selects the Execute overload that takes no name.
        if (displayName != null) {
            return afnc.Execute(displayName, out generatedName);
        }
        return afnc.Execute(out generatedName);
    }
    public static bool Generate(out List<string> generatedNames, IEnumerable<string> displayNames, string preselectedScheme = null) {
        AutoFileNumberCommand afnc = new AutoFileNumberCommand();
        // A null scheme is passed on as an empty string, and the display names are copied into a
        // list.
        return afnc.Execute(preselectedScheme ?? string.Empty, displayNames.ToList(), out generatedNames);
    }
}
