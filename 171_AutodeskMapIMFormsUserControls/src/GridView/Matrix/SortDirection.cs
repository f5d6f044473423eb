/*
 * Sort order of a matrix column, including an unsorted state.
 */
namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
    public enum SortDirection
    {
        Asc,
        Desc,
        Unsorted
    }
}
