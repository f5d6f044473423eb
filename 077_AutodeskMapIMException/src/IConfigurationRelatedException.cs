namespace Autodesk.Map.IM.Exception
{
    /// <summary>
    /// Marks an exception caused by the configuration (data model, database or installation), not by a program fault..
    /// </summary>
    public interface IConfigurationRelatedException
    {
    }
}
