namespace Autodesk.Connectivity.WebServices
{
    // The server's configuration: the behaviors it offers and its entity classes.
    public partial class ServerCfg
    {
        public string[] BhvArray { get; set; }

        public EntClassCfg[] EntClassCfgArray { get; set; }

        public CtntSrc[] CtntSrcArray { get; set; }
    }
}
