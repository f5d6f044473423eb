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
        ClientDateTime,

        /// <summary>Kinds the SQL Server layer asks for: the server clock with or without offset,
        /// in local time, GMT or UTC, for the application or for replication.</summary>
        SystemDateTimeOffset,
        SystemDateTimeLocal,
        DateTimeLocal,
        ApplicationGmt,
        ReplicationGmt,
        Utc,
        ReplicationUtc,
        LocalWithoutTimezone,
        Local,

        /// <summary>The full time stamp value.</summary>
        Value,

        /// <summary>The date part, asked for as the year.</summary>
        Year,

        /// <summary>The time of day.</summary>
        TimeOfDay
    }
}
