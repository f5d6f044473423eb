using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.Plot.Data.ImportExport
{
    /// <summary>
    /// Top level Root node for export XML file. This class contains all the plot bases.
    /// </summary>
    [ExportMetaInformation(MetaInformation = MetaInformationType.Default | MetaInformationType.Spatial | MetaInformationType.ModuleCodes)]
    [DocumentUnitMatch(MeasuringUnitType.Angle)]
    [DocumentUnitMatch(MeasuringUnitType.Length)]
    [CoordinateSystemMatch(AllowNull = true)]
    [RequiredModuleCodeAttribute(2, 12, 0)]
    [TbsysVersionMatch(Force = false)]
    [DocumentVersionMatch(Force = false)]
    [SuppressMessage("Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code")]
    public class IndustryModelPlots : XmlBaseRootNode
    {
    }
}
