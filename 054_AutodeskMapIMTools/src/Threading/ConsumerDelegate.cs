using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Threading
{
    /// <summary>
    /// Defines a consumer delegate that will take a callback callers without returning a value.
    /// </summary>
    /// <param name="callback">the consumer callback to take</param>
    /// <param name="state">the optional state object</param>
    /// <typeparam name="T">the callback type</typeparam>
    public delegate void ConsumerDelegate<T>([JetBrains.Annotations.NotNull] ConsumerCallback<T> callback, [CanBeNull] object state) where T : class;
}
