namespace Autodesk.Map.IM.Data.Jobs3;

/// <summary>
/// A table that can be enabled for jobs.
/// </summary>
public interface IJobTable
{
    /// <summary>
    /// Enables the table for jobs.
    /// </summary>
    /// <param name="lockingType">The locking type to use.</param>
    /// <returns>True if the table was enabled; otherwise false.</returns>
    bool JobEnable(FeatureLockingType lockingType);

    /// <summary>
    /// Disables the table for jobs.
    /// </summary>
    /// <returns>True if the table was disabled; otherwise false.</returns>
    bool JobDisable();

    /// <summary>
    /// Gets a value indicating whether the table is enabled for jobs.
    /// </summary>
    bool IsJobEnabled { get; }

    /// <summary>
    /// Gets or sets the job buffer.
    /// </summary>
    double JobBuffer { get; set; }
}
