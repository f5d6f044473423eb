// Stands in for the DevExpress WinForms suite: the item id of DevExpress.XtraBars.BarItem and a BarCheckItem made without a manager (only the members the parts call).
namespace DevExpress.XtraBars
{
    public partial class BarItem
    {
        /// <summary>The item's id among the items of its manager.</summary>
        public int Id { get; set; }
    }

    public partial class BarCheckItem
    {
        /// <summary>An item that no manager holds yet; it is shown through the links it is added to.</summary>
        public BarCheckItem()
            : base(null, null)
        {
        }
    }
}
