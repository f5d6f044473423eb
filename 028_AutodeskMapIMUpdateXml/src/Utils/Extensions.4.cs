using System.ComponentModel;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// <para>Class <see cref="Autodesk.Map.IM.Update.Xml.Utils.Extensions"/> defines some extensions used in IMUpdateXml.</para>
    /// </summary>
    /// <seealso cref="System.object"/>
    [PublicAPI]
    public static class Extensions
    {
        /// <summary>
        /// Copies the stream.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        internal static void CopyStream([NotNull] this System.IO.Stream input, [NotNull] System.IO.Stream output)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            if (output == null)
            {
                throw new System.ArgumentNullException("output");
            }

            if (!input.CanRead)
            {
                throw new System.ArgumentException("The input stream is not readable.");
            }

            if (!output.CanWrite)
            {
                throw new System.ArgumentException("The output stream is not writable.");
            }

            // The buffer size only sets how many bytes move per Read call. Any positive value
            // copies the same data.
            var num  = 2048;
            var buf  = new byte[num];
            int read;
            // A do-while loop always makes at least one Read. A Read of 0 marks the end of the
            // input stream and ends the loop. Before that, Write is called with 0 bytes, which
            // adds nothing to the output.
            do
            {
                read = input.Read(buf, 0, buf.Length);
                // Only the bytes actually read are written, because Read may return fewer than
                // buf.Length.
                output.Write(buf, 0, read);
            }
            while (read > 0);
        }
        
        /// <summary>
        /// Registers the update event handlers.
        /// </summary>
        /// <param name="propertyGrid">The properties.</param>
        /// <param name="onPropertyChanged">The on property changed.</param>
        /// <param name="onCollectionChanged">The on collection changed.</param>
        public static void RegisterUpdateEventHandlers([NotNull] this PropertyGrid propertyGrid, [NotNull] PropertyChangedEventHandler onPropertyChanged, [NotNull] System.Collections.Specialized.NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            // The handler arguments are not checked here. Each one is passed straight to the += or
            // -= on the events of the selected objects.
            if (propertyGrid == null)
            {
                throw new System.ArgumentNullException("propertyGrid");
            }

            // An object that raises both kinds of events, such as an observable collection, gets
            // both handlers. Registering twice attaches a handler twice.
            FindObjects<INotifyPropertyChanged>(propertyGrid, obj => obj.PropertyChanged += onPropertyChanged);
            FindObjects<System.Collections.Specialized.INotifyCollectionChanged>(propertyGrid, obj => obj.CollectionChanged += onCollectionChanged);
        }

        /// <summary>
        /// Deregisters the update event handlers.
        /// </summary>
        /// <param name="propertyGrid">The properties.</param>
        /// <param name="onPropertyChanged">The on property changed.</param>
        /// <param name="onCollectionChanged">The on collection changed.</param>
        public static void DeregisterUpdateEventHandlers([NotNull] this PropertyGrid propertyGrid, [NotNull] PropertyChangedEventHandler onPropertyChanged, [NotNull] System.Collections.Specialized.NotifyCollectionChangedEventHandler onCollectionChanged)
        {
            if (propertyGrid == null)
            {
                throw new System.ArgumentNullException("propertyGrid");
            }

            // Removal matches the handler delegate by value. Pass the same handler that was
            // registered, or nothing is detached.
            FindObjects<INotifyPropertyChanged>(propertyGrid, obj => obj.PropertyChanged -= onPropertyChanged);
            FindObjects<System.Collections.Specialized.INotifyCollectionChanged>(propertyGrid, obj => obj.CollectionChanged -= onCollectionChanged);
        }
        
        /// <summary>
        /// Finds the objects.
        /// </summary>
        /// <param name="propertyGrid">The properties.</param>
        /// <param name="onFoundAction">The on found action.</param>
        private static void FindObjects<T>([NotNull] PropertyGrid propertyGrid, [NotNull] System.Action<T> onFoundAction)
        {
            // Only the objects selected at the time of the call are visited. Objects selected
            // later get no handlers. Deregistering after the selection has changed leaves handlers
            // on the objects that were selected before.
            foreach (var currentObject in propertyGrid.SelectedObjects)
            {
                // Selected objects that do not implement T are skipped without error.
                if (currentObject is T)
                {
                    onFoundAction((T) currentObject);
                }
            }
        }
    }
}
