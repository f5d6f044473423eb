using System;

namespace Autodesk.Map.IM.Tools.Threading
{
    /// <summary>
    /// Defines a callback to return an exception.
    /// </summary>
    /// <returns>the exception</returns>
    internal delegate System.Exception GetException();

    /// <summary>
    /// Defines a callback to return an int.
    /// </summary>
    /// <returns>the int</returns>
    internal delegate int GetInt();
}
