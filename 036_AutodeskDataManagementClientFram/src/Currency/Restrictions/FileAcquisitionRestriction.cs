using System;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions
{

    /// <summary>
    /// Explains why a file check-out or download is refused, along with the target path.
    /// </summary>
    public sealed class FileAcquisitionRestriction : EntityRestriction
    {
        /// <summary>
        /// Bit flags. Each code has its own value, so every code can be told apart from the others
        /// by value.
        /// </summary>
        [FlagsAttribute]
        public enum RestrictionCode
        {
            None = 0,
            FileLocked = 1,
            // when checked out in 2010 non-DCV workspace
            FileIsCheckedOutInSharedFolder = 2,
            FileIsCheckedOutToSomeoneElse = 4,
            FileIsCheckedOutToSelfOnAnotherMachine = 8,
            FileIsCheckedOutToSelfInAnotherDirectory = 16,
            NotLatestFileCannotBeCheckedOut = 32,
            CustomRestriction = 64,

            LocalFilePathTooLong = 128, // in case of checkout, the path to relocated file is too long, hence checkout would cause files to be downloaded in a folder totally different from original

            FileOutOfScope = 512,

            // not known yet: the file may still be acquired
            Undetermined = 256,
        }

        /// <summary>
        /// The reason is passed to the base class as its restriction text and also kept in Reason.
        /// </summary>
        public FileAcquisitionRestriction(Entities.FileIteration file, bool isCheckoutRestriction, FilePathAbsolute downloadPath, RestrictionCode code, string reason) : base(file, reason)
        {
            File = file;
            DownloadPath = downloadPath;
            IsCheckOutRestriction = isCheckoutRestriction;
            Code = code;
            Reason = reason;
        }

        public Entities.FileIteration File
        {
            get;
            private set;
        }

        public bool IsCheckOutRestriction
        {
            get;
            private set;
        }

        public FilePathAbsolute DownloadPath
        {
            get;
            private set;
        }

        public RestrictionCode Code
        {
            get;
            set;
        }

        public String Reason
        {
            get;
            set;
        }
    }
}
