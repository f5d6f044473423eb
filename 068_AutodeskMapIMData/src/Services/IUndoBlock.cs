using System;

namespace Autodesk.Map.IM.Data.Services
{
    /// <summary>
    /// A block of changes that is undone as one; closed by disposing it.
    /// </summary>
    public interface IUndoBlock : IDisposable
    {
    }
}
