/*
 * Packages an item, the name of one of its properties and that property's previous value for event
 * handlers. All three are set once by a constructor and then only read. The name is either given
 * directly or taken from a property accessor found by reflection.
 */
using System;
using System.Reflection;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Describes a change of a property value of an item
    /// </summary>
    public class ItemChangedEventArgs : EventArgs
    {
        private readonly object item;
        private readonly string propertyName;
        private readonly object oldValue;

        public ItemChangedEventArgs(object item, string propertyName, object oldValue)
        {
            this.item = item;
            this.propertyName = propertyName;
            this.oldValue = oldValue;
        }

        public ItemChangedEventArgs(object item, MethodBase propertyMethodInfo, object oldValue)
        {
            // Both getter and setter accessors are accepted; any other method is rejected before
            // any field is set.
            if (!propertyMethodInfo.Name.StartsWith("get_") && !propertyMethodInfo.Name.StartsWith("set_"))
            {
                throw new ArgumentException("Method is not the getter from a property!");
            }
            this.item = item;
            // Both accessor prefixes are four characters, so "set_Name" yields "Name".
            propertyName = propertyMethodInfo.Name.Substring(4);
            this.oldValue = oldValue;
        }

        public object Item
        {
            get
            {
                return item;
            }
        }

        public string PropertyName
        {
            get
            {
                return propertyName;
            }
        }

        public object OldValue
        {
            get
            {
                return oldValue;
            }
        }
    }
}
