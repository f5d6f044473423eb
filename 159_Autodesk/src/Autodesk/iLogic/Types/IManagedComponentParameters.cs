namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// Gives the iLogic parameters of a component that an assembly rule manages.
    /// </summary>
    public interface IManagedComponentParameterProvider
    {
        IManagedComponentParameters GetParameters(Inventor.ComponentOccurrence componentOccurrence);
    }

    /// <summary>
    /// The iLogic parameters of one managed component, read by name.
    /// </summary>
    public interface IManagedComponentParameters
    {
        object GetParameterValue(string parameterName);
    }
}
