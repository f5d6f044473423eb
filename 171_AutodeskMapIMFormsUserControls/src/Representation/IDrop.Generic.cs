/*
 * Adds typed drop checks for a single item or a sequence, alongside the untyped IDrop checks.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.Representation
{
    public interface IDrop<T> : IDrop
    {
        bool CanDrop(T item);

        new bool CanDrop(IEnumerator<T> items);
    }
}
