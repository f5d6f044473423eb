namespace Autodesk.Connectivity.WebServices
{
    // An association between a parent and a child file version, with the path the parent expects
    // the child at.
    public partial class FileAssoc
    {
        public File ParFile { get; set; }

        public File CldFile { get; set; }

        public string ExpectedVaultPath { get; set; }

        public string RefId { get; set; }

        public string Source { get; set; }

        public AssociationType Typ { get; set; }

        public bool VaultPathChanged { get; set; }

        public bool CorrectRev { get; set; }
    }

    // The associations of one file.
    public partial class FileAssocArray
    {
        public FileAssoc[] FileAssocs { get; set; }
    }
}
