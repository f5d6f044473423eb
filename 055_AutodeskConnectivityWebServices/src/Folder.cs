/*
 * Holds one folder's data as settable properties with no logic. Id, ParId and NumClds are numbers,
 * so they read as zero until set, and Cat keeps its type's default until assigned.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    // A folder as the document server's document service reports it.
    public partial class Folder
    {
        public long Id { get; set; }

        public long ParId { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string FullUncName { get; set; }

        public bool Cloaked { get; set; }

        public DateTime CreateDate { get; set; }

        public long CreateUserId { get; set; }

        public string CreateUserName { get; set; }

        public bool IsLib { get; set; }

        public bool Locked { get; set; }

        public int NumClds { get; set; }

        public CatInfo Cat { get; set; }
    }
}
