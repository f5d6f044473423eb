using System;

namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Represents a placeholder that can be used to define new values in prepared queries.
    /// </summary>
    public abstract class Placeholder : IEquatable<Placeholder>
    {
        /// <summary>
        /// Indicates whether this instance and a specified other instance are equal.
        /// </summary>
        /// <param name="other">The other instance</param>
        /// <returns>true if both are equal; otherwise false</returns>
        public abstract bool Equals(Placeholder other);

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        protected abstract int GetMyHashCode();

        /// <summary>
        /// Indicates whether this instance and a specified other object are equal.
        /// </summary>
        /// <param name="obj">The other instance</param>
        /// <returns>true if both are equal; otherwise false</returns>
        public override bool Equals(object obj)
        {
            Placeholder placeholder = obj as Placeholder;
            // Only placeholders reach the typed Equals. Because Equals and GetHashCode both
            // delegate, each subclass must keep GetMyHashCode consistent with its typed Equals.
            return placeholder != null && Equals(placeholder);
        }

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            return GetMyHashCode();
        }
    }
}
