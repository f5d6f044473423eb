/*
 * Drop target checks for a single object or for the items an enumerator yields.
 */
using System.Collections;

namespace Autodesk.Map.IM.Forms.UserControls.Representation
{
    public interface IDrop
    {
        bool CanDrop(object item);

        bool CanDrop(IEnumerator items);
    }
}
