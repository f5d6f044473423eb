/*
 * Holds a menu item's parent, visibility and names; Name starts empty and Visible starts true.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms;

[EditorBrowsable(EditorBrowsableState.Never)]
internal class InternalProperties
{
    public object Parent { get; set; }
    public bool Visible { get; set; }
    public string ItemName { get; set; }
    public string Name { get; set; }

    public InternalProperties()
    {
        Name = "";
        Visible = true;
    }
}
