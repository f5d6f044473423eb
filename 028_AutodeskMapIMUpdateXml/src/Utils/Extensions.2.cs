using System.Collections.Specialized;
using System.ComponentModel;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Eventing for the INotifyPropertyChange interface.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// WeakSubcribe to the changing of a property in an object
        /// that implements INotifyPropertyChanged.
        /// </summary>
        public static void WeakSubscribe(this INotifyPropertyChanged obj, PropertyChangedEventHandler onPropertyChanged)
        {
            // A null source is ignored, so callers can subscribe without checking for null first.
            // The handler is attached as a normal strong reference, so the source keeps the
            // subscriber alive until it unsubscribes.
            if (null == obj)
                return;

            obj.PropertyChanged += onPropertyChanged;
        }

        /// <summary>
        /// Unsubscribe to the changing of a property in an onject
        /// that implements INotifyPropertyChanged.
        /// </summary>
        public static void WeakUnsubscribe(this INotifyPropertyChanged obj, PropertyChangedEventHandler onPropertyChanged)
        {
            // A null source is ignored. Removing a handler that was never added has no effect.
            if (null == obj)
                return;
            obj.PropertyChanged -= onPropertyChanged;
        }

        /// <summary>
        /// WeakSubcribe to the changing of a property in an object
        /// that implements NotifyCollectionChangedEventHandler.
        /// </summary>
        public static void WeakSubscribe(this INotifyCollectionChanged obj, NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            // A null collection is ignored. This is still a strong subscription, so it must be
            // paired with WeakUnsubscribe.
            if (null == obj)
                return;

            obj.CollectionChanged += onCollectionChanged;
        }

        /// <summary>
        /// Unsubscribe to the changing of a property in an onject
        /// that implements NotifyCollectionChangedEventHandler.
        /// </summary>
        public static void WeakUnsubscribe(this INotifyCollectionChanged obj, NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            // A null collection is ignored, which matches the behavior of WeakSubscribe.
            if (null == obj)
                return;
            obj.CollectionChanged -= onCollectionChanged;
        }
    }
}
