/*
 * Node in a tree of expression items: each item holds child items, can look one up by hash code,
 * exposes them sorted, and points back to its Parent.
 */
using System;
using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    internal interface IExpressionItem
    {
        void AddExpressionItem(IExpressionItem item);
        object ContainsItem(int hashCode);
        ExpressionDescriptor ExpressionDescriptor { get; }
        Array SortedItems { get; }
        bool IsSelectedInCommon { get; set; }
        IExpressionItem Parent { get; set; }
        Hashtable ExpressionItems { get; }
        int HashCode { get; }
        bool IsSimpleItem { get; }
        string Text { get; }
    }
}
