/*
 * Holds the grid's columns, which can be enumerated or looked up by column name or by position.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    public interface ITBGridViewColumnCollection : IEnumerable<ITBGridColumn>
    {
        bool Contains(string columnName);
        int Count { get; }
        ITBGridColumn this[string columnName] { get; }
        ITBGridColumn this[int index] { get; }
    }
}
