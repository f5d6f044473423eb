using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// What the plot plug-ins of a document (its document plug-in and its data model update
    /// plug-in) share: the first to start on a document connection begins with no plot held in
    /// edit, and the plot layer's edit state is dropped again when the last of them ends.
    /// </summary>
    internal static class PlotPlugInsHelper
    {
        private static readonly object SyncRoot = new object();
        private static readonly Dictionary<TBConnection, int> Users = new Dictionary<TBConnection, int>();

        internal static void Setup([NotNull] TBConnection connection)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            lock (SyncRoot)
            {
                Users.TryGetValue(connection, out int count);
                if (count == 0)
                {
                    PlotBase.FlushLocks();
                }

                Users[connection] = count + 1;
            }
        }

        internal static void Release([NotNull] TBConnection connection)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            lock (SyncRoot)
            {
                if (!Users.TryGetValue(connection, out int count))
                {
                    return;
                }

                if (count > 1)
                {
                    Users[connection] = count - 1;
                    return;
                }

                Users.Remove(connection);
                PlotBase.FlushLocks();
            }
        }
    }
}
