/*
 * Converts a FeatureLockingType to and from a nullable one-character code: null means not job
 * enabled, 'O' optimistic locking and 'P' pessimistic locking.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Jobs3
{
    internal class FeatureLockingTypeConversion
    {
        internal static char? ToChar(FeatureLockingType lockingType)
        {
            switch (lockingType)
            {
                case FeatureLockingType.NotJobEnabled:
                    return null;
                case FeatureLockingType.OptimisticLocking:
                    return 'O';
                case FeatureLockingType.PessimisticLocking:
                    return 'P';
                default: 
                    // Any other value, including Unknown, has no code, so it throws rather than
                    // producing one.
                    throw new InvalidOperationException (Resources.LockingTypeConversionInvalid);
            }
        }

        internal static FeatureLockingType ToLockingType(char? type)
        {
            if (null == type ) return FeatureLockingType.NotJobEnabled;
            switch (type)
            {
                case 'O':
                    return FeatureLockingType.OptimisticLocking;
                case 'P':
                    return FeatureLockingType.PessimisticLocking;
                default:
                    // Unrecognized codes map to Unknown instead of throwing, so reading a code
                    // never fails, but converting that result back through ToChar throws.
                    return FeatureLockingType.Unknown;
            }
        }
    }
}
