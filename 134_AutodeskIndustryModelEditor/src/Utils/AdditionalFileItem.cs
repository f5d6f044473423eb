using System;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Utils
{

    /// <summary>Additonal file item holding the item itself and some appendant information</summary>
    public class AdditionalFileItem
    {
        /// <summary>Creates a new AdditionalFileItem instance</summary>
        /// <exception cref="ArgumentNullException">If <paramref name="item"/> is <c>null</c></exception>
        public AdditionalFileItem(object item)
        {
            // Null is refused because ItemType calls GetType on Item, which reports the runtime
            // type, possibly a subclass.
            if (item == null)
                throw new ArgumentNullException("item");

            Item = item;
        }

        /// <summary>Gets the item</summary>
        public object Item { get; private set; }
        /// <summary>Gets the <see cref="Type"/> of the item</summary>
        public Type ItemType
        {
            get { return Item.GetType(); }
        }

        /// <summary>Gets the parent type</summary>
        public string ParentTypeFullName { get; set; }

        /// <summary>Gets the key used in the resource file</summary>
        public string Key { get; set; }
    }
}
