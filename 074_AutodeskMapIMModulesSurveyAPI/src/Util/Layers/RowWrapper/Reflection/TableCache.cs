using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.Reflection
{
    /// <summary>
    /// Cache of <see cref="TableDescriptor"/>.
    /// </summary>
    public static class TableCache
    {
        /// <summary>
        /// Lock for the dictionary.
        /// </summary>
        private static object rowDescriptorDictionaryLock = new object();

        /// <summary>
        /// The RowDescriptor dictionary.
        /// </summary>
        private static Dictionary<RuntimeTypeHandle, TableDescriptor> tableDescriptorDictionary =
            new Dictionary<RuntimeTypeHandle, TableDescriptor>(new RuntimeTypeHandleComparer());
        
        /// <summary>
        /// Clears this instance.
        /// </summary>
        internal static void Clear()
        {
            // Not locked, so it must not run while GetType is adding entries from another thread.
            tableDescriptorDictionary.Clear();
        }
        
        /// <summary>
        /// Gets Type.
        /// </summary>
        /// <param name="runtimeTypeHandle">
        /// Handle of the runtime type.
        /// </param>
        /// <returns>
        /// A TableDescriptor.
        /// </returns>
        internal static TableDescriptor GetType(RuntimeTypeHandle runtimeTypeHandle)
        {
            TableDescriptor tableDescriptor;
            // The first lookup is taken under the lock, as Dictionary does not support reading
            // while another thread writes.
            bool found;
            lock (rowDescriptorDictionaryLock)
            {
                found = tableDescriptorDictionary.TryGetValue(runtimeTypeHandle, out tableDescriptor);
            }

            if (!found)
            {
                lock (rowDescriptorDictionaryLock)
                {
                    // Checked again under the lock, so two threads missing the same type build
                    // only one descriptor.
                    if (!tableDescriptorDictionary.TryGetValue(runtimeTypeHandle, out tableDescriptor))
                    {
                        tableDescriptor = new TableDescriptor(Type.GetTypeFromHandle(runtimeTypeHandle));
                        tableDescriptorDictionary.Add(runtimeTypeHandle, tableDescriptor);
                    }
                }
            }

            return tableDescriptor;
        }

        /// <summary>
        /// Adds the specified table descriptor to the dictionary.
        /// </summary>
        /// <param name="tableDescriptor">
        /// Descriptor for the table.
        /// </param>
        internal static void Add(TableDescriptor tableDescriptor)
        {
            if (tableDescriptor == null)
            {
                throw new ArgumentNullException("tableDescriptor");
            }

            // Add throws if the type is already cached, and this is not locked.
            tableDescriptorDictionary.Add(tableDescriptor.RuntimeTypeHandle, tableDescriptor);
        }
    }
}
