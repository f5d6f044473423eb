/*
 * Specializes the generic flag for booleans, so a flag can be compared with a bool literal and
 * used directly in conditions through the implicit conversion to bool. Equality between two flags
 * compares their current values. The hash code is constant, so it stays consistent with Equals
 * while Value changes during the instance's lifetime.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools
{
    public class BoolFlag : Flag<bool>
    {
        public BoolFlag() : this(false) {}

        public BoolFlag(bool initialValue) : base(initialValue){}

        public static bool operator ==([CanBeNull]BoolFlag boolFlag, bool check)
        {
            // Null never matches, so null == true and null == false are both false.
            if ((object)boolFlag == null)
                return false;
            return boolFlag.Value == check;
        }

        public static bool operator !=([CanBeNull]BoolFlag boolFlag, bool check)
        { 
            return !(boolFlag == check);
        }

        public static implicit operator bool([NotNull]BoolFlag boolFlag)
        {
            if ((object)boolFlag == null)
                throw new ArgumentNullException("boolFlag");
            return boolFlag.Value;
        }

        public bool Equals([CanBeNull]BoolFlag other)
        {
            return (object)other != null && other.Value == Value;
        }

        public override bool Equals([CanBeNull]object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(BoolFlag)) return false;
            return Equals((BoolFlag)obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
