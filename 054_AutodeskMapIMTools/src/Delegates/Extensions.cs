using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.Tools.Delegates
{
    /// <summary>
    /// Extension methods concerning delegates.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Return lazy instance that computes expensive operation once and caches it's result.
        /// </summary>
        /// <typeparam name="T">
        /// Type of lazy.
        /// </typeparam>
        /// <param name="lazy">
        /// Original lazy.
        /// </param>
        /// <returns>
        /// Lazy that caches its result.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Null lazy passed as parameter.
        /// </exception>
        public static Lazy<T> GetCached<T>(this Lazy<T> lazy)
        {
            if (lazy == null)
            {
                throw new ArgumentNullException("lazy");
            }

            // For a delegate bound to a wrapper's GetValue, the target is the wrapper itself,
            // which marks it as already cached.
            var type = lazy.Target == null ? lazy.Method.ReflectedType : lazy.Target.GetType();
            if (typeof(ICachedDelegate).IsAssignableFrom(type))
            {
                // Returning an already cached delegate unchanged prevents wrapping it again.
                return lazy;
            }

            var wrapper = new CachedLazy<T>(lazy);
            // The returned Lazy invokes the wrapper, so the original runs at most once per wrapper
            // when not called concurrently.
            return new Lazy<T>(wrapper.GetValue);
        }

        /// <summary>
        /// Return function that computes expensive operation once and caches it's result.
        /// </summary>
        /// <typeparam name="T">
        /// Result type of function.
        /// </typeparam>
        /// <param name="func">
        /// Original function.
        /// </param>
        /// <returns>
        /// Function that caches its result.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Null func passed as parameter.
        /// </exception>
        public static Func<T> GetCached<T>(this Func<T> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            var type = func.Target == null ? func.Method.ReflectedType : func.Target.GetType();
            if (typeof(ICachedDelegate).IsAssignableFrom(type))
            {
                return func;
            }

            var wrapper = new CachedFunc<T>(func);
            return wrapper.GetValue;
        }

        /// <summary>
        /// Return function that caches results based on equaility comparer of argument.
        /// </summary>
        /// <typeparam name="T">
        /// Type of function's argument.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// Type of function's result.
        /// </typeparam>
        /// <param name="func">
        /// Original function.
        /// </param>
        /// <returns>
        /// Function that caches its result.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Null func passed as parameter.
        /// </exception>
        [DelegationMethod]
        public static Func<T, TResult> GetCached<T, TResult>(this Func<T, TResult> func)
        {
            // Uses one shared Lazy per T/TResult pair for every function cached this way; whether
            // its dictionary is shared depends on how the Lazy delegate evaluates.
            return GetCached(
                func, InstanceHolder<T, TResult>.Value ?? (InstanceHolder<T, TResult>.Value = new Lazy<IDictionary<T, TResult>>(GetDefaultDictionary<T, TResult>)));
        }

        /// <summary>
        /// Gets the default dictionary.
        /// </summary>
        /// <typeparam name="T">
        /// Type of dictionary's key.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// Type of dictionary's value.
        /// </typeparam>
        /// <returns>
        /// Default dictionary.
        /// </returns>
        private static IDictionary<T, TResult> GetDefaultDictionary<T, TResult>()
        {
            // Keys are compared with the library's default comparer, not the type's own overrides.
            return new HashMap<T, TResult>(EqualityComparers.DefaultEqualityComparer<T>.Instance);
        }

        /// <summary>
        /// Return function that caches results in created cache.
        /// </summary>
        /// <typeparam name="T">
        /// Type of function's argument.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// Type of function's result.
        /// </typeparam>
        /// <param name="func">
        /// Original function.
        /// </param>
        /// <param name="createCache">
        /// Lazy function to create cache.
        /// </param>
        /// <returns>
        /// Function that caches its results.
        /// </returns>
        public static Func<T, TResult> GetCached<T, TResult>(this Func<T, TResult> func, Lazy<IDictionary<T, TResult>> createCache)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            if (createCache == null)
            {
                throw new ArgumentNullException("createCache");
            }

            var type = func.Target == null ? func.Method.ReflectedType : func.Target.GetType();
            if (typeof(ICachedDelegate).IsAssignableFrom(type))
            {
                return func;
            }

            var wrapper = new CachedFunc<T, TResult>(func, createCache);
            return wrapper.GetValue;
        }

        /// <summary>
        /// Implements delegate caching functionality for lazy.
        /// </summary>
        /// <typeparam name="T">
        /// Type of delegate result.
        /// </typeparam>
        private class CachedLazy<T> : ICachedDelegate
        {
            /// <summary>
            /// Underlying lazy delegate.
            /// </summary>
            private readonly Lazy<T> lazy;

            /// <summary>
            /// Cache.
            /// </summary>
            private T cache;

            /// <summary>
            /// Signals if result was cached.
            /// </summary>
            private bool isCached;

            /// <summary>
            /// Initializes a new instance of the <see cref="CachedLazy{T}"/> class.
            /// </summary>
            /// <param name="lazy">
            /// Original delegate.
            /// </param>
            internal CachedLazy(Lazy<T> lazy)
            {
                this.lazy = lazy;
            }

            /// <summary>
            /// Gets cached value if delegate was already invoked.
            /// </summary>
            /// <returns>
            /// Cached value if delegate was invoked; otherwise - result of invoke.
            /// </returns>
            [DelegationMethod]
            internal T GetValue()
            {
                // The flag, not a null check, marks caching, so a null or default result is cached
                // too.
                if (!this.isCached)
                {
                    // If the delegate throws, nothing is cached and the next call invokes it
                    // again.
                    this.cache = this.lazy();
                    this.isCached = true;
                }

                return this.cache;
            }

            Delegate ICachedDelegate.Unwrapped
            {
                get
                {
                    return this.lazy;
                }
            }
        }

        /// <summary>
        /// Implements delegate caching functionality for function.
        /// </summary>
        /// <typeparam name="T">
        /// Type of delegate result.
        /// </typeparam>
        private class CachedFunc<T> : ICachedDelegate
        {
            /// <summary>
            /// Underlying func (does not have parameters).
            /// </summary>
            private readonly Func<T> func;

            /// <summary>
            /// Cache.
            /// </summary>
            private T cache;

            /// <summary>
            /// Signals if result was cached.
            /// </summary>
            private bool isCached;

            /// <summary>
            /// Initializes a new instance of the <see cref="CachedFunc{T}"/> class.
            /// </summary>
            /// <param name="func">
            /// Original delegate.
            /// </param>
            internal CachedFunc(Func<T> func)
            {
                this.func = func;
            }

            /// <summary>
            /// Gets cached value if delegate was already invoked.
            /// </summary>
            /// <returns>
            /// Cached value if delegate was invoked; otherwise - result of invoke.
            /// </returns>
            [DelegationMethod]
            internal T GetValue()
            {
                if (!this.isCached)
                {
                    this.cache = this.func();
                    this.isCached = true;
                }

                return this.cache;
            }

            Delegate ICachedDelegate.Unwrapped
            {
                get
                {
                    return this.func;
                }
            }
        }

        /// <summary>
        /// Implements delegate caching functionality for function.
        /// </summary>
        /// <typeparam name="T">
        /// Type of argument.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// Type of delegate result.
        /// </typeparam>
        private class CachedFunc<T, TResult> : ICachedDelegate
        {
            /// <summary>
            /// Underlying func with one parameter.
            /// </summary>
            private readonly Func<T, TResult> func;

            /// <summary>
            /// Defines cache creator.
            /// </summary>
            private readonly Lazy<IDictionary<T, TResult>> createCache;

            /// <summary>
            /// Defines cached items.
            /// </summary>
            private IDictionary<T, TResult> map;

            /// <summary>
            /// Initializes a new instance of the <see cref="CachedFunc{T, TResult}"/> class.
            /// </summary>
            /// <param name="func">
            /// Original delegate.
            /// </param>
            /// <param name="createCache">
            /// Lazy function to create cache.
            /// </param>
            internal CachedFunc(Func<T, TResult> func, Lazy<IDictionary<T, TResult>> createCache)
            {
                this.func = func;
                this.createCache = createCache;
            }

            /// <summary>
            /// Gets cached value if delegate was already invoked.
            /// </summary>
            /// <returns>
            /// Cached value if delegate was invoked; otherwise - result of invoke.
            /// </returns>
            [DelegationMethod]
            internal TResult GetValue(T arg)
            {
                // No locking: concurrent calls can run func twice, and Add then throws on the
                // duplicate key.
                TResult result;
                if (this.map != null)
                {
                    if (!this.map.TryGetValue(arg, out result))
                    {
                        result = this.func(arg);
                        this.map.Add(arg, result);
                    }
                }
                else
                {
                    // The cache is created only after the first call succeeds, so a throwing func
                    // leaves map null.
                    result = this.func(arg);
                    // Add throws if the created dictionary already holds arg.
                    this.map = this.createCache();
                    this.map.Add(arg, result);
                }

                return result;
            }

            Delegate ICachedDelegate.Unwrapped
            {
                get
                {
                    return this.func;
                }
            }
        }

        /// <summary>
        /// Instance caching lazily.
        /// </summary>
        /// <typeparam name="T">
        /// Type of function's argument.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// Result type of function.
        /// </typeparam>
        private static class InstanceHolder<T, TResult>
        {
            /// <summary>
            /// Cache instance.
            /// </summary>
            public static Lazy<IDictionary<T, TResult>> Value;
        }
    }
}
