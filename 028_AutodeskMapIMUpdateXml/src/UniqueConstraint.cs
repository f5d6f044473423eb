using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Defines a unique constraint to be checked when <see cref="UpdateNode.CheckUniqueValueConstraints"/> is called.    
    /// </summary>
    [Serializable]
    public partial class UniqueConstraint
    {
        private GetUniqueValueCallback getUniqueValueCallback;

        public delegate object GetUniqueValueCallback();

        /// <summary>
        /// Gets the type of the unique constraint.
        /// </summary>
        public UniqueConstraintType Type { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueConstraint"/> class.
        /// </summary>
        /// <param name="type">The type of the unique constraint, cannot be <see cref="UniqueConstraintType.UsedForExtendedCheck"/>.</param>
        /// <param name="getUniqueValueCallback">The get unique value callback.</param>
        public UniqueConstraint(UniqueConstraintType type, [NotNull] GetUniqueValueCallback getUniqueValueCallback)
        {
            // UsedForExtendedCheck is rejected because a constraint built here must have a
            // concrete uniqueness scope.
            if (type == UniqueConstraintType.UsedForExtendedCheck)
            {
                throw new ArgumentOutOfRangeException("type", type, "UniqueConstraintType.UsedForExtendedCheck is not valid for type here.");
            }

            // The callback is required because GetUniqueValue calls it without a null check.
            if (getUniqueValueCallback == null)
            {
                throw new ArgumentNullException("getUniqueValueCallback");
            }

            Type = type;
            this.getUniqueValueCallback = getUniqueValueCallback;
        }

        /// <summary>
        /// Gets the unique value.
        /// </summary>
        [CanBeNull]
        public object GetUniqueValue()
        {
            // The value is read on each call, so it reflects the node's state at check time rather
            // than at construction.
            return getUniqueValueCallback();
        }
    }
}
