using System;
using System.ComponentModel;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Helpers for copying streams and wiring change handlers to the objects shown in a
    /// PropertyGrid.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Copies this stream into another one.
        /// </summary>
        /// <param name="input">This input stream.</param>
        /// <param name="output">The output stream.</param>
        internal static void CopyStream([NotNull] this System.IO.Stream input, [NotNull] System.IO.Stream output)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            if (output == null)
            {
                throw new ArgumentNullException(nameof(output));
            }

            if (!input.CanRead)
            {
                throw new ArgumentException("The input stream is not readable.");
            }

            if (!output.CanWrite)
            {
                throw new ArgumentException("The output stream is not writable.");
            }

            int read;
            // A fixed 2048-byte buffer is used, so memory stays constant whatever the length of
            // the stream.
            byte[] buffer = new byte[2048];

            // The loop ends on the first read that returns 0. That last pass writes zero bytes,
            // which has no effect on the output.
            do
            {
                read = input.Read(buffer, 0, buffer.Length);
                output.Write(buffer, 0, read);
            } while (read > 0);
        }

        /// <summary>
        /// Registers the <see cref="UpdateVersionNode"/>'s event handlers to a <see cref="PropertyGrid"/>.
        /// </summary>
        /// <param name="propertyGrid">The <see cref="PropertyGrid"/>.</param>
        /// <param name="onCollectionChanged">The collection changed event handler.</param>
        /// <param name="onPropertyChanged">The property changed event handler.</param>
        /// <exception cref="ArgumentNullException"> propertyGrid is <cref langword="null"/></exception>
        public static void RegisterUpdateEventHandlers([NotNull] this PropertyGrid propertyGrid, [NotNull] PropertyChangedEventHandler onPropertyChanged, [NotNull] System.Collections.Specialized.NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            if (propertyGrid == null)
            {
                throw new ArgumentNullException(nameof(propertyGrid));
            }

            // Only the objects selected in the grid itself are wired, not their child nodes. An
            // object that implements both interfaces gets both handlers.
            FindObjects<INotifyPropertyChanged>(propertyGrid, obj => obj.PropertyChanged += onPropertyChanged);
            FindObjects<System.Collections.Specialized.INotifyCollectionChanged>(propertyGrid, obj => obj.CollectionChanged += onCollectionChanged);
        }

        /// <summary>
        /// Deregisters the <see cref="UpdateVersionNode"/>'s event handlers to a <see cref="PropertyGrid"/>.
        /// </summary>
        /// <param name="propertyGrid">The <see cref="PropertyGrid"/>.</param>
        /// <param name="onCollectionChanged">The collection changed event handler.</param>
        /// <param name="onPropertyChanged">The property changed event handler.</param>
        /// <exception cref="ArgumentNullException"> propertyGrid is <cref langword="null"/></exception>
        public static void DeregisterUpdateEventHandlers([NotNull] this PropertyGrid propertyGrid, [NotNull] PropertyChangedEventHandler onPropertyChanged, [NotNull] System.Collections.Specialized.NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            if (propertyGrid == null)
            {
                throw new ArgumentNullException(nameof(propertyGrid));
            }

            // This must receive the same delegate instances that were registered, or the handlers
            // stay attached.
            FindObjects<INotifyPropertyChanged>(propertyGrid, obj => obj.PropertyChanged -= onPropertyChanged);
            FindObjects<System.Collections.Specialized.INotifyCollectionChanged>(propertyGrid, obj => obj.CollectionChanged -= onCollectionChanged);
        }

        private static void FindObjects<T>([NotNull] PropertyGrid propertyGrid, [NotNull] Action<T> onFoundAction)
        {
            foreach (object obj in propertyGrid.SelectedObjects)
            {
                // Selected objects that do not implement T are skipped without error.
                if (obj is T foundObj)
                {
                    onFoundAction(foundObj);
                }
            }
        }
    }
}
