namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema;
/// <summary>
/// Defines the methods used to output trace information.
/// </summary>
public interface TraceTarget
{
    /// <summary>
    /// Writes trace information.
    /// </summary>
    /// <param name="info">The information to be written to the trace.</param>
    void WriteTrace(string info);
}
