/*
 * Keeps one static list of callbacks, each run with a new TBConnection. Register and unregister
 * lock the list, so they can run on any thread. InvokeConnectionCreatedDelegates runs the
 * callbacks in registration order, and an exception thrown by one callback stops the rest.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Calls the delegates registered (by plug-ins) for each new document connection.
    /// </summary>
    public static class ConnectionHelper
    {
        private static readonly List<Action<TBConnection>> connectionCreatedDelegates = new List<Action<TBConnection>>();

        public static void RegisterConnectionCreatedDelegate([NotNull] Action<TBConnection> connectionCreated)
        {
            if (connectionCreated == null) throw new ArgumentNullException("connectionCreated");
            lock (connectionCreatedDelegates)
                connectionCreatedDelegates.Add(connectionCreated);
        }

        public static void UnregisterConnectionCreatedDelegate([NotNull] Action<TBConnection> connectionCreated)
        {
            // Remove takes out only the first equal delegate. A delegate registered twice needs
            // two calls, and one that was never registered is ignored.
            lock (connectionCreatedDelegates)
                connectionCreatedDelegates.Remove(connectionCreated);
        }

        internal static void InvokeConnectionCreatedDelegates([NotNull] TBConnection connection)
        {
            Action<TBConnection>[] current;
            // Copying the list under the lock lets a callback register or unregister without
            // changing the loop that runs it, and the lock is not held while callbacks run.
            lock (connectionCreatedDelegates)
                current = connectionCreatedDelegates.ToArray();
            foreach (Action<TBConnection> connectionCreated in current)
                connectionCreated(connection);
        }
    }
}
