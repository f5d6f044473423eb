namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Delegate to the method that executes the functional item
    /// </summary>
    /// <param name="args">Optional args applicable to the process the command calls</param>
    public delegate void CommandExecute(params object[] args);
}
