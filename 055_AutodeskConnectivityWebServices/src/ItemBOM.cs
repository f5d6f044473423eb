using System;

namespace Autodesk.Connectivity.WebServices
{
    // An item bill of materials.
    public partial class ItemBOM
    {
        public Item[] ItemRevArray { get; set; }

        public ItemAssoc[] ItemAssocArray { get; set; }
    }
}
