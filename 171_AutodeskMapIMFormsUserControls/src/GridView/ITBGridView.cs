/*
 * Abstracts a grid of feature property items, with selection control, access to its columns and a
 * context menu that callers can extend.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    public interface ITBGridView
    {
        string Name { get; }
        void ClearSelection();
        void SelectAll();
        ITBGridViewColumnCollection Columns { get; }
        FeaturePropertyItemBindingList Items { get; set; }
        ICollection<DynamicPropertyItem> SelectedItems { get; }
        DynamicPropertyItem[] SupportedDynamicPropertyItems { get; set; }
        /// <summary>
        /// Write-only; through the delegate's ref flag, a handler reports back whether it dealt
        /// with the exception.
        /// </summary>
        MenuItemAttributeExceptionHandler ExceptionHandler { set; }

        /// <summary>  
        /// Extend the native context menu from the extending grid view component.
        /// </summary>
        void ExtendContextMenu(object component, string gridKey);

    }
}
