using System;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    /// <summary>
    /// An item that can be selected in a grid or list; changing Selected raises SelectionChanged,
    /// SetSelected changes it silently and tells whether it changed.
    /// </summary>
    public interface ISelected
    {
        event EventHandler SelectionChanged;

        bool Selected { get; set; }

        bool SetSelected(bool selected);
    }
}
