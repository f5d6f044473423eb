namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    /// <summary>
    /// One of the layouts a grid can be switched to (detail, list, thumbnails): its display name,
    /// and the tag by which the control that offers it knows it.
    /// </summary>
    public class GridLayout
    {
        public GridLayout(string name, object tag)
        {
            Name = name;
            Tag = tag;
        }

        public string Name { get; private set; }

        public object Tag { get; private set; }
    }
}
