/*
 * Holds the arguments of the file check-in currently being handled in one static field that rule
 * code can read. SetCurrentArguments replaces that value with a fresh VaultCheckinArguments and
 * ClearCurrentArguments sets it to null. The arguments object reports the file being checked in,
 * the full list of files (never null), and a Cancel flag with a list of reasons that rule code can
 * fill in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    internal class VaultCheckInContext
    {
        /// <summary>
        /// A single static value shared by all callers; it is null when no check-in context has
        /// been set or after it is cleared.
        /// </summary>
        internal static VaultCheckinArguments CurrentArguments;

        /// <summary>
        /// With no arguments, the result has InProgress false and an empty AllFileNames.
        /// </summary>
        internal static VaultCheckinArguments SetCurrentArguments(string fullFileName = null, string[] allFilenames = null)
        {
            CurrentArguments = new VaultCheckinArguments(fullFileName, allFilenames);
            return CurrentArguments;
        }

        internal static void ClearCurrentArguments()
        {
            CurrentArguments = null;
        }
    }

    internal class VaultCheckinArguments : IVaultCheckinArguments
    {
        internal VaultCheckinArguments(string fullFileName, string[] allFilenames)
        {
            FullFileName = fullFileName;
            // A null array becomes an empty read-only collection, so readers never need a null
            // check.
            if (allFilenames != null)
            {
                AllFileNames = new ReadOnlyCollection<string>(allFilenames);
            }
            else
            {
                AllFileNames = new ReadOnlyCollection<string>(new List<string>());
            }

            // Each arguments object starts with an empty reason list and Cancel false.
            ReasonsForCancel = new List<string>();
        }

        /// <summary>
        /// True only when FullFileName is neither null nor empty; AllFileNames alone does not
        /// count.
        /// </summary>
        public bool InProgress => !string.IsNullOrEmpty(FullFileName);

        /// <inheritdoc />
        public string FullFileName { get; }

        /// <inheritdoc />
        public IReadOnlyCollection<string> AllFileNames { get; }

        /// <inheritdoc />
        public bool Cancel { get; set; }

        /// <inheritdoc />
        public IList<string> ReasonsForCancel { get; }
    }
}
