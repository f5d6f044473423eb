using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Designer
{
    /// <summary>
    /// The designer's tool box: the names of the dialog's visible controls, and the hidden controls,
    /// which a double click shows again in the layout.
    /// </summary>
    internal class ToolBox : UserControl
    {
        private Designer mDesigner;

        public ToolBox()
        {
            ListVisible = new System.Windows.Forms.ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            ListUnVisible = new DragDropListBox { Dock = DockStyle.Bottom, Height = 150 };
            ListUnVisible.DblClick += ListUnVisible_DblClick;
            Controls.Add(ListVisible);
            Controls.Add(ListUnVisible);
        }

        internal System.Windows.Forms.ListBox ListVisible { get; }

        internal DragDropListBox ListUnVisible { get; }

        public void Init(Designer designer)
        {
            mDesigner = designer;
        }

        private void ListUnVisible_DblClick(string key)
        {
            mDesigner?.LayoutWindow.MakeVisible(key, false);
        }
    }
}
