using Autodesk.Map.IM.Data.Doc.Lrs;

namespace Autodesk.Map.IM.Update.Xml.DataModels.LRS
{
    /// <summary>
    /// What names one linear reference system: the values that fill the placeholders of the LRS
    /// data model.
    /// </summary>
    public interface ILrsDescription
    {
        string Name { get; }
        string Prefix { get; }
        string Caption { get; }
        OffsetSystem OffsetSystem { get; }
    }
}
