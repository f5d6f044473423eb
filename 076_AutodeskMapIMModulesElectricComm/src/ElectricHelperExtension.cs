/*
 * Extension method that returns the electric helper registered for a TBConnection through
 * ElectricHelper.GetInstance. It throws ArgumentNullException for a null connection and
 * InvalidOperationException when no helper is registered, so callers never receive null.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    public static class ElectricHelperExtension
    {
        /// <summary>
        /// Gets the electric helper registered for the <paramref name="connection"/>.
        /// </summary>
        /// <returns>Electric helper</returns>        
        [NotNull]
        public static IElectricHelper GetElectricHelper([NotNull]this Data.TBConnection connection)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException(nameof(connection));
            }

            var eh = ElectricHelper.GetInstance(connection);
            if (eh == null)
            {
                throw new System.InvalidOperationException("ELectricHelper is not registered");
            }

            return eh;
        }
    }
}
