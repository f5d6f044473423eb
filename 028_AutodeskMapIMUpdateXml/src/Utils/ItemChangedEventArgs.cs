using System;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// EventArgs that knows what the item that was changed, how the PropertyChanged event is named and what the old value was.
    /// </summary>
    public class ItemChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemChangedEventArgs"/> class.
        /// </summary>
        /// <param name="item">The item that was changed.</param>
        /// <param name="propertyName">The name of the PropertyChanged event.  If this was an item in a collection, the collection will be the propertyName.</param>
        /// <param name="oldValue">The old value.</param>
        /// <remarks>
        /// <para>Read the <see cref="Item"/> property for the item in the collection or for the object that is attached to the property changed event.</para>
        /// <para>Read the <see cref="PropertyName"/> property for the name of the PropertyChanged event or the collection.  Both can drive logging.</para>
        /// </remarks>
        public ItemChangedEventArgs(object item, string propertyName, object oldValue)
        {
            Item = item;
            PropertyName = propertyName;
            OldValue = oldValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemChangedEventArgs"/> class.
        /// </summary>
        /// <param name="item">The item that was changed.</param>
        /// <param name="propertyMethodInfo">The <see cref="T:System.Reflection.MethodInfo"/> that has info about the PropertyChanged event.  If this was an item in a collection, this will give the property information for the collection.</param>
        /// <param name="oldValue">The old value.</param>
        /// <exception cref="ArgumentException">The <paramref name="propertyMethodInfo"/> is not a get or set.</exception>
        /// <remarks>
        /// <para>Read the <see cref="Item"/> property for the item in the collection or for the object that is attached to the property changed event.</para>
        /// <para>Read the <see cref="PropertyName"/> property for the name of the PropertyChanged event or the collection.  Both can drive logging.</para>
        /// </remarks>
        public ItemChangedEventArgs(object item, MethodBase propertyMethodInfo, object oldValue)
        {
            // Accepts only property accessors. "get_Name" gives the property name "Name" by
            // removing the 4-character prefix.
            if (!propertyMethodInfo.Name.StartsWith("get_", StringComparison.Ordinal) && !propertyMethodInfo.Name.StartsWith("set_", StringComparison.Ordinal))
            {
                throw new ArgumentException("Method is not the getter from a property!");
            }

            Item = item;
            PropertyName = propertyMethodInfo.Name.Substring(4);
            OldValue = oldValue;
        }

        /// <summary>
        /// Gets the Item that has been changed.
        /// </summary>
        public object Item { get; }

        /// <summary>
        /// Gets the name of the property change.  For a single item in a collection, this will be the name of the collection.  For a single object, this will be the name of the event.
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// Gets the old value for the property change.  If this was a collection, only the last item's value is retained.
        /// </summary>
        public object OldValue { get; }
    }
}
