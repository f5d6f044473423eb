/*
 * Pairs a uniqueness constraint kind with a callback that produces the value to check; the value
 * is not stored but computed again on each GetUniqueValue call.
 */
using System;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    public class UniqueConstraint
    {
        public delegate object GetUniqueValueCallback();
        /// <summary>
        /// Set once by the constructor and never null after it.
        /// </summary>
        private readonly GetUniqueValueCallback getUniqueValueCallback;

        public UniqueConstraint(UniqueConstraintType type, [NotNull] GetUniqueValueCallback getUniqueValueCallback)
        {
            // Only this one enum value is refused; any other kind is accepted.
            if (type == UniqueConstraintType.UsedForExtendedCheck) {
                throw new ArgumentOutOfRangeException(
                    "type", type, "UniqueConstraintType.UsedForExtendedCheck is not valid for type here.");
            }
            if (getUniqueValueCallback == null) { throw new ArgumentNullException("getUniqueValueCallback"); }
            Type = type;
            this.getUniqueValueCallback = getUniqueValueCallback;
        }

        public UniqueConstraintType Type { get; private set; }
        [CanBeNull]
        public object GetUniqueValue()
        {
            return getUniqueValueCallback();
        }
    }
}
