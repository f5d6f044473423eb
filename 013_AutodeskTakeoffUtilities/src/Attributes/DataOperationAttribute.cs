using System;

namespace Autodesk.Takeoff.Utilities.Attributes
{
    /// <summary>
    /// Marks a command class or method that changes project data, so that background work such
    /// as auto save or template reload waits while one is on the call stack.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
    public sealed class DataOperationAttribute : Attribute
    {
    }
}
