/*
 * Pairs one instance with a cleanup delegate, and optionally a setup delegate, so it can sit in a
 * using block. Setup runs once in the constructor. Disposing through the base class raises
 * Disposing, passes the instance to the cleanup, clears Instance, then raises Disposed.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools
{
    public class CustomDisposable<T> : CustomDisposable
    {
        #region Private fields

        private Action<T> disposingFunction;

        #endregion
        #region Constructors and destructors

        public CustomDisposable(T instance, [NotNull] Action<T> disposingFunction)
            : this(instance, null, disposingFunction)
        {
        }

        public CustomDisposable(T instance, [CanBeNull] Action<T> initFunction,
            [NotNull] Action<T> disposingFunction)
        {
            // A null cleanup throws before Instance is set or setup runs.
            if (disposingFunction == null)
            {
                throw new ArgumentNullException("disposingFunction");
            }

            Instance = instance;
            this.disposingFunction = disposingFunction;
            if (initFunction != null)
            {
                initFunction(instance);
            }
        }

        #endregion
        #region Properties

        public T Instance { get; private set; }

        #endregion
        #region Virtual methods

        protected override void DoDispose()
        {
            disposingFunction(Instance);
            // Clears the wrapper's hold on the object; a second Dispose passes default(T) to the
            // cleanup.
            Instance = default(T);
        }

        #endregion
        #region Public methods

        [CanBeNull]
        public static CustomDisposable<T> Get(T instance,
            [NotNull] Action<T> disposingFunction)
        {
            return Get(instance, null, disposingFunction);
        }

        [CanBeNull]
        public static CustomDisposable<T> Get([CanBeNull] T instance, 
            [CanBeNull] Action<T> initFunction, [NotNull] Action<T> disposingFunction)
        {
            // A null instance yields null instead of a wrapper; for value types this never
            // happens.
            if (instance == null)
            {
                return null;
            }

            return new CustomDisposable<T>(instance, initFunction, disposingFunction);
        }

        #endregion
    }
}
