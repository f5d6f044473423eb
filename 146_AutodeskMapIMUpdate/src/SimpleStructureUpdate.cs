/*
 * Abstract base for a structure update that reports the latest version it reaches and runs its
 * steps from a given older version, reporting to a status display. A connection is optional when
 * constructed; subclasses read it through Connection, which throws if none was supplied.
 */
using System;
using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Version = System.Version;

namespace Autodesk.Map.IM.Update
{
    public abstract class SimpleStructureUpdate
    {
        /// <summary>
        /// Null only when the parameterless constructor was used.
        /// </summary>
        [CanBeNull]
        private readonly Connection connection;


        [NotNull]
        public abstract Version GetLatestVersion();

        public abstract void RunUpdates([NotNull] Version oldVersion,
                                        [NotNull] IStatusDisplay status);

        protected SimpleStructureUpdate()
        {}

        protected SimpleStructureUpdate([NotNull] Connection connection)
        {
            if (connection == null) {
                throw new ArgumentNullException(nameof(connection));
            }

            this.connection = connection;
        }

        [NotNull]
        public Connection Connection
        {
            get
            {
                if (connection == null) {
                    throw new InvalidOperationException("Instance was created without assigning a connection.");
                }

                return connection;
            }
        }
    }
}
