using System;
using System.Reflection;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Delegates
{
    /// <summary>
    /// Exception that indicates that delegate implementation is invalid.
    /// </summary>
    [Serializable]
    public class InvalidDelegateImplementationException : IndustryModelException, IMethodToBlame
    {
        /// <summary>
        /// Method responsible for this exception. Does not have to be method nested in exception stack.
        /// </summary>
        private readonly MethodBase method;

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDelegateImplementationException"/> class.
        /// </summary>
        /// <param name="badDelegate">
        /// Bad delegate.
        /// </param>
        [DelegationMethod]
        public InvalidDelegateImplementationException(Delegate badDelegate)
            : this(Resources.DelegateImplementationInvalid, badDelegate)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDelegateImplementationException"/> class.
        /// </summary>
        /// <param name="message">
        /// Message describing exception.
        /// </param>
        /// <param name="badDelegate">
        /// Bad delegate.
        /// </param>
        public InvalidDelegateImplementationException(string message, Delegate badDelegate)
            : base(message)
        {
            if (badDelegate == null)
            {
                throw new ArgumentNullException("badDelegate");
            }

            // Cached wrappers can be nested, so unwrapping repeats until the underlying delegate
            // is reached and its method, not the wrapper's GetValue, is blamed.
            while (true)
            {
                var cachedDelegate = badDelegate as ICachedDelegate;
                if (cachedDelegate == null)
                {
                    this.method = badDelegate.Method;
                    return;
                }

                badDelegate = cachedDelegate.Unwrapped;
            }
        }

        /// <summary>
        /// Gets method declaring this method or property.
        /// </summary>
        /// <returns>
        /// Method responsible for this exception. Does not have to be method nested in exception stack.
        /// </returns>
        public MethodBase MethodToBlame
        {
            get
            {
                return this.method;
            }
        }
    }

    /// <summary>
    /// Exception that should be raised when delegate violates contract by returning null.
    /// </summary>
    [Serializable]
    public class DelegateReturnedNullException : InvalidDelegateImplementationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateReturnedNullException"/> class.
        /// </summary>
        /// <param name="badDelegate">
        /// Bad delegate.
        /// </param>
        [DelegationMethod]
        public DelegateReturnedNullException(Delegate badDelegate)
            : base(Resources.DelegateReturnedNull, badDelegate)
        {
        }
    }
}
