/*
 * Copies streams and subscribes or unsubscribes change handlers on the objects selected in a
 * PropertyGrid. The register and deregister methods both go through FindObjects, which visits only
 * the grid's top-level SelectedObjects. Deregistering with the same delegates therefore undoes an
 * earlier registration, as long as the selection is unchanged.
 */
namespace Autodesk.Map.IM.Update.Xml.Utils
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    public static class Extensions
    {
        #region Internal Methods

        /// <summary>
        /// Copies from the input's current position to its end in 2048-byte chunks, and neither
        /// stream's position is reset. The loop ends once Read returns 0, after one final
        /// zero-length Write.
        /// </summary>
        internal static void CopyStream(this Stream input, Stream output)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            if (!input.CanRead)
            {
                throw new ArgumentException("The input stream is not readable.");
            }

            if (!output.CanWrite)
            {
                throw new ArgumentException("The output stream is not writable.");
            }

            int bytesRead;
            var buffer = new byte[2048];
            do
            {
                bytesRead = input.Read(buffer, 0, buffer.Length);
                output.Write(buffer, 0, bytesRead);
            }
            while (bytesRead > 0);
        }

        /// <summary>
        /// Subscribes the handlers to every selected object that implements each interface; an
        /// object implementing both interfaces gets both handlers. Adding a null handler to an
        /// event does nothing.
        /// </summary>
        public static void RegisterUpdateEventHandlers(
            this PropertyGrid propertyGrid,
            PropertyChangedEventHandler onPropertyChanged,
            NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            if (propertyGrid == null)
            {
                throw new ArgumentNullException("propertyGrid");
            }

            FindObjects<INotifyPropertyChanged>(
                propertyGrid,
                obj =>
                {
                    obj.PropertyChanged += onPropertyChanged;
                });
            
            FindObjects<INotifyCollectionChanged>(
                propertyGrid,
                obj =>
                {
                    obj.CollectionChanged += onCollectionChanged;
                });
        }

        /// <summary>
        /// Removal only takes effect with the same delegate instances used for registration. If the
        /// selection changed in between, the previously selected objects stay subscribed.
        /// </summary>
        public static void DeregisterUpdateEventHandlers(
            this PropertyGrid propertyGrid, 
            PropertyChangedEventHandler onPropertyChanged, 
            NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            if (propertyGrid == null)
            {
                throw new ArgumentNullException("propertyGrid");
            }

            FindObjects<INotifyPropertyChanged>(
                propertyGrid,
                obj =>
                {
                    obj.PropertyChanged -= onPropertyChanged;
                });

            FindObjects<INotifyCollectionChanged>(
                propertyGrid,
                obj =>
                {
                    obj.CollectionChanged -= onCollectionChanged;
                });
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Runs a type test on each selected object; properties nested inside those objects are not
        /// visited.
        /// </summary>
        private static void FindObjects<T>(PropertyGrid propertyGrid, Action<T> onFoundAction)
        {
            foreach (object obj in propertyGrid.SelectedObjects)
            {
                if (obj is T)
                {
                    onFoundAction((T)obj);
                }
            }
        }

        #endregion Private Methods
    }
}
