/*
 * Decides whether a resolved assembly path counts as trusted, checking trusted folders first and
 * then the file's signer. The two lists are shared static state: the setters replace them whole,
 * the getters hand out read-only views, and each classification reads whatever lists were set
 * last. GetPublisher feeds the signer check and turns any failure into null, which leaves the path
 * untrusted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Exec.Security
{
    /// <summary>
    /// The assemblies that rules may reference in high security mode: those in a trusted folder
    /// (or below it), and those signed by a trusted publisher.
    /// </summary>
    internal static class TrustedAssemblyPolicyApi
    {
        private static readonly List<string> s_trustedFolders = new List<string>();
        private static readonly List<string> s_trustedPublishers = new List<string>();

        internal static IReadOnlyList<string> GetTrustedAssemblyFolders() => s_trustedFolders.AsReadOnly();

        internal static IReadOnlyList<string> GetTrustedPublishers() => s_trustedPublishers.AsReadOnly();

        internal static void SetTrustedAssemblyFolders(IEnumerable<string> folders)
        {
            s_trustedFolders.Clear();
            s_trustedFolders.AddRange(folders);
        }

        internal static void SetTrustedPublishers(IEnumerable<string> publishers)
        {
            s_trustedPublishers.Clear();
            s_trustedPublishers.AddRange(publishers);
        }

        internal static DllReferenceTrust ClassifyResolvedPath(string resolvedPath)
        {
            if (string.IsNullOrEmpty(resolvedPath))
                return DllReferenceTrust.Untrusted;

            // Relative paths resolve against the current directory, and ".." steps are removed
            // before the prefix test.
            string fullPath = Path.GetFullPath(resolvedPath);
            foreach (string folder in s_trustedFolders)
            {
                // The trailing separator makes a match need the whole folder name: with folder
                // C:\Rules, C:\Rules\a.dll matches but C:\RulesOld\a.dll does not; trimming first
                // keeps C:\Rules\ from ending in two separators.
                string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                    + Path.DirectorySeparatorChar;
                if (fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase))
                    return DllReferenceTrust.TrustedFolder;
            }

            string publisher = GetPublisher(fullPath);
            // A null publisher, from an unsigned or missing file, matches no entry.
            if (publisher != null && s_trustedPublishers.Exists(p => string.Equals(p, publisher, StringComparison.OrdinalIgnoreCase)))
                return DllReferenceTrust.TrustedPublisher;

            return DllReferenceTrust.Untrusted;
        }

        /// <summary>
        /// The common name of the file's signer; null for a missing or unsigned file.
        /// </summary>
        private static string GetPublisher(string path)
        {
            if (!File.Exists(path))
                return null;
            try
            {
                // An unsigned file makes CreateFromSignedFile throw, which the catch below turns
                // into null.
                var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
                return certificate.GetNameInfo(X509NameType.SimpleName, false);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
