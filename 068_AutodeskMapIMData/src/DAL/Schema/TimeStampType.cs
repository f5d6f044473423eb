namespace Autodesk.Map.IM.Data.DAL.Schema
{
    /// <summary>
    /// Which clock and which part of the time a server time stamp function gives.
    /// </summary>
    public enum TimeStampType
    {
        Other,
        ServerDate,
        ServerTime,
        ServerDateTime,
        ClientDate,
        ClientTime,
        ClientDateTime
    }
}
