using System;
using System.Reflection;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Contains event data for a changed item
    /// </summary>
    public partial class ItemChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of <see cref="ItemChangedEventArgs"/>
        /// </summary>
        /// <param name="item"></param>
        /// <param name="propertyName"></param>
        /// <param name="oldValue"></param>
        public ItemChangedEventArgs([NotNull]object item, [NotNull]string propertyName, object oldValue)
        {
            this.item = item;
            this.propertyName = propertyName;
            this.oldValue = oldValue;
        }

        /// <summary>
        /// Creates a new instance of <see cref="ItemChangedEventArgs"/>
        /// </summary>
        /// <param name="item"></param>
        /// <param name="propertyMethodInfo"></param>
        /// <param name="oldValue"></param>
        public ItemChangedEventArgs([NotNull]object item, [NotNull]MethodBase propertyMethodInfo, object oldValue)
        {
            // Only property accessors are accepted, because the name is derived by stripping the
            // four-character prefix.
            if (!(propertyMethodInfo.Name.StartsWith("get_") || propertyMethodInfo.Name.StartsWith("set_")))
                throw new ArgumentException("Method is not the getter from a property!");

            this.item = item;
            // For example, "set_Name" gives "Name".
            propertyName = propertyMethodInfo.Name.Substring(4);
            this.oldValue = oldValue;
        }

        /// <summary>
        /// The item that was updated
        /// </summary>
        public object Item
        {
            get { return item; }
        }

        /// <summary>
        /// Name of the specific property
        /// </summary>
        public string PropertyName
        {
            get { return propertyName; }
        }

        /// <summary>
        /// The old value of the property in the update file
        /// </summary>
        public object OldValue
        {
            get { return oldValue; }
        }
    }
}
