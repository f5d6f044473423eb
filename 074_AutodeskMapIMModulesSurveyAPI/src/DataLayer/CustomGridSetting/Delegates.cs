using Autodesk.Map.IM.Data.UnitSupport;


namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer.CustomGridSetting
{
    /// <summary>Indication for unit type that has to be switched according to preferences.</summary>
    public delegate MeasuringUnitType DataGridCustomUnitTypeEventHandler(object sender, DataGridCustomUnitTypeEventArgs e);
}//namespace
