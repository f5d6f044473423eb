/*
 * Keeps one factory per map interface, compared by reference, and records which MapLogic objects
 * use each one. GetFactory registers a MapLogic and returns the shared factory; Deregister removes
 * it and drops the factory once none remain for that interface. Create builds a handler for a
 * feature class type and keeps the factory busy until that handler raises Disposed, so each
 * factory has at most one active handler.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Map.FeatureHandling
{
    using Autodesk.Map.IM.Data;

    /// <summary>
    /// Factory for <see cref="IFeatureHandling"/> that back a single MapIM drawing each, i.e. interacting with one <see cref="MapInterface"/> each
    /// </summary>
    internal class FeatureFactory
    {
        /// <summary>
        /// Guards both static maps, so registration, lookup and removal for all interfaces run one
        /// at a time.
        /// </summary>
        private static readonly object creationLockObject = new object();

        /// <summary>
        /// For each map interface, the set of MapLogic instances registered with it; keys and set
        /// members compare by reference, so registering the same MapLogic twice keeps one entry.
        /// </summary>
        private static readonly MultiHashMap<MapInterface, MapLogic, Autodesk.Map.IM.Collections.Generic.HashSet<MapLogic>> registeredMapLogics =
            new MultiHashMap<MapInterface, MapLogic, Autodesk.Map.IM.Collections.Generic.HashSet<MapLogic>>(
                EqualityComparers.ReferenceEqualityComparer<MapInterface>.Instance,
                ContainerManipulators.HashSetManipulator<MapLogic>.Instance,
                EqualityComparers.ReferenceEqualityComparer<MapLogic>.Instance);

        private static readonly HashMap<MapInterface, FeatureFactory> knownFactories =
            new HashMap<MapInterface, FeatureFactory>(EqualityComparers.ReferenceEqualityComparer<MapInterface>.Instance);

        private readonly object lockObject = new object();
        /// <summary>
        /// The handler last returned by Create; while it is non-null the factory is busy. It is
        /// written only under lockObject.
        /// </summary>
        private volatile IFeatureHandling activeFeatureHandling;

        private FeatureFactory()
        {
        }

        [NotNull]
        public static FeatureFactory GetFactory([NotNull] MapLogic mapLogic, [NotNull] MapInterface mapInterface)
        {
            if (mapLogic == null)
            {
                throw new ArgumentNullException("mapLogic");
            }

            if (mapInterface == null)
            {
                throw new ArgumentNullException("mapInterface");
            }

            lock (creationLockObject)
            {
                registeredMapLogics.PutValue(mapInterface, mapLogic);

                FeatureFactory factory;
                // The first call for an interface creates its factory; later calls, from any
                // MapLogic, get that same instance.
                if (!knownFactories.TryGetValue(mapInterface, out factory))
                {
                    factory = new FeatureFactory();
                    knownFactories.Add(mapInterface, factory);
                }

                return factory;
            }
        }

        public static void Deregister([NotNull] MapLogic mapLogic, [NotNull] MapInterface mapInterface)
        {
            if (mapLogic == null)
            {
                throw new ArgumentNullException("mapLogic");
            }

            if (mapInterface == null)
            {
                throw new ArgumentNullException("mapInterface");
            }

            lock (creationLockObject)
            {
                bool wasRegistered = registeredMapLogics.RemoveValue(mapInterface, mapLogic);
                // Removing a MapLogic that was never registered trips the assertion only in debug
                // builds.
                Debug.Assert(wasRegistered, "Unregistering unknown map logic");

                ICollection<MapLogic> mapLogicCollection;
                // When the interface's set is present and empty, both the factory and the set are
                // removed, so a later GetFactory for that interface builds a new factory.
                if (registeredMapLogics.TryGetValue(mapInterface, out mapLogicCollection) && (mapLogicCollection.Count == 0))
                {
                    knownFactories.Remove(mapInterface);
                    registeredMapLogics.Remove(mapInterface);
                }
            }
        }

        public IFeatureHandling Create(FeatureClassType fcType)
        {
            lock (lockObject)
            {
                // A second Create while a handler is still active throws. IsBusy takes the same
                // lock again, which C# monitors allow.
                if (IsBusy)
                {
                    throw new System.InvalidOperationException(
                        "FeatureFactory.Create must not be called when another [IFeatureHandling] instance is currently running");
                }

                IFeatureHandling newActiveFeatureHandling = null;

                // Basic shares the point handler and both compound types share CompoundHandling.
                // An unlisted type returns null and leaves the factory not busy.
                switch (fcType)
                {
                    case FeatureClassType.Basic:
                    case FeatureClassType.Point:
                        newActiveFeatureHandling = new PointHandling();
                        break;

                    case FeatureClassType.Label:
                        newActiveFeatureHandling = new LabelHandling();
                        break;

                    case FeatureClassType.LineString:
                        newActiveFeatureHandling = new LineHandling();
                        break;

                    case FeatureClassType.Polygon:
                        newActiveFeatureHandling = new PolygonHandling();
                        break;

                    case FeatureClassType.CompoundLineString:
                    case FeatureClassType.CompoundPolygon:
                        newActiveFeatureHandling = new CompoundHandling();
                        break;

                    case FeatureClassType.Collection:
                        newActiveFeatureHandling = new CollectionHandling();
                        break;
                }

                activeFeatureHandling = newActiveFeatureHandling;

                if (activeFeatureHandling != null)
                {
                    // This subscription is what frees the factory: when the handler raises
                    // Disposed, the method below clears the active field and Create may run again.
                    activeFeatureHandling.Disposed += HandleActiveFeatureHandlingDisposed;
                }

                return activeFeatureHandling;
            }
        }

        public bool IsBusy
        {
            get
            {
                lock (lockObject)
                {
                    return activeFeatureHandling != null;
                }
            }
        }

        private void HandleActiveFeatureHandlingDisposed(object sender, EventArgs e)
        {
            lock (lockObject)
            {
                activeFeatureHandling = null;
            }
        }
    }
}
