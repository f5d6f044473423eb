// Stands in for the document-server explorer host's automatic file numbering command (namespace
// Connectivity.Common.SharedLibCSharp), which asks the user for a numbering scheme and has the
// host's server generate the numbers. The host is not here and nobody signs in to it, so no server
// is asked: numbering is not supported and every Execute gives no number.
using System.Collections.Generic;
using Connectivity.Explorer.Framework;

namespace Connectivity.Common.SharedLibCSharp
{
    public class AutoFileNumberCommand
    {
        // The scheme dialog and the server's numbering are the host's; without them no Execute
        // generates a number.

        /// <summary>Whether the host's server numbers files: only with a signed-in host.</summary>
        public bool IsServerSupport()
        {
            return ExplorerApp.Application.GetVdfConnection() != null;
        }

        public bool Execute(out string generatedName)
        {
            generatedName = null;
            return false;
        }

        public bool Execute(string displayName, out string generatedName)
        {
            return Execute(out generatedName);
        }

        public bool Execute(string preselectedScheme, List<string> displayNames, out List<string> generatedNames)
        {
            generatedNames = null;
            return false;
        }
    }
}
