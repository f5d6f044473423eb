namespace Autodesk.Connectivity.WebServices
{
    // The direction a content source provider can map properties in.
    public enum AllowedMappingDirection
    {
        Read,
        ReadAndWrite,
        Write,
        None,
    }

    // A content source provider the server knows: the file types it reads and writes and its
    // provider classes.
    public partial class CtntSrc
    {
        public long Id { get; set; }

        public string SysName { get; set; }

        public string DispName { get; set; }

        public string[] ReadSrcArray { get; set; }

        public string[] WriteSrcArray { get; set; }

        public AllowedMappingDirection MapDirection { get; set; }

        public string ReadProvClsNm { get; set; }

        public string WriteProvClsNm { get; set; }

        public bool IsReg { get; set; }
    }
}
