namespace Autodesk.Connectivity.WebServices
{
    // A property definition as the server keeps it.
    public partial class PropDef
    {
        public long Id { get; set; }

        public string SysName { get; set; }

        public string DispName { get; set; }

        public DataType Typ { get; set; }

        public bool IsSys { get; set; }

        public bool IsAct { get; set; }

        public object DfVal { get; set; }
    }

    // One property value of one entity.
    public partial class PropInst
    {
        public long EntityId { get; set; }

        public long PropDefId { get; set; }

        public object Val { get; set; }
    }
}
