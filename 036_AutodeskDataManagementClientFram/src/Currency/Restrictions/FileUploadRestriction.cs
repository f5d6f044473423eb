using System;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions
{
    /// <summary>
    /// Explains why a file upload (check-in or update) is refused for one path.
    /// </summary>
    public sealed class FileUploadRestriction
    {
        /// <summary>
        /// Codes are bit flags, so one restriction can hold several, for example FileLocked |
        /// FileCheckedOut == 3.
        /// </summary>
        [FlagsAttribute]
        public enum RestrictionCode
        {
            None = 0,
            // Used for checkout, checkin and updates
            FileLocked = 1,

            // used for checkin and Update CheckedOut
            FileCheckedOut = 2,

            //Use for checkin
            LocalFileMissing = 4,

            //UsedFor topup and checkin
            FileOutOfScope = 8,

            //Used for Update
            DependencyUploadFailure = 16,

            //file references itself
            SelfReference = 32,

            /// <summary>
            /// Each value must stay a distinct power of two to keep the flags combinable.
            /// </summary>
            FOSRestriction = 64,

            // Allow additional values
            CustomRestriction = 128
        }

        public FileUploadRestriction(FilePathAbsolute uploadPath, RestrictionCode code, string reason)
        {
            UploadPath = uploadPath;
            Code = code;
            Reason = reason;
        }

        public FilePathAbsolute UploadPath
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
