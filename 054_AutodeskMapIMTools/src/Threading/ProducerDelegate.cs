using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Threading
{
    /// <summary>
    /// Defines a producer delegate that will take a callback callers without returning a value.
    /// </summary>
    /// <param name="callback">the producer callback to take</param>
    /// <param name="state">the optional state object</param>
    /// <typeparam name="T">the callback type</typeparam>
    public delegate void ProducerDelegate<T>([JetBrains.Annotations.NotNull] ProducerCallback<T> callback, [CanBeNull] object state) where T : class;
}
