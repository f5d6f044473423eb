/*
 * Supplies a connection's IValidators instance, registering an implementation on first use:
 * OracleValidators for the "Oracle" database type and CommonValidators for every other type.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Validators.DAL
{
    internal class ValidatorsFactory : IDbSpecificType
    {
        [NotNull]
        [DelegationMethod]
        public static IValidators Create([NotNull] TBConnection connection)
        {
            IValidators validators;
            // After registering, the loop retries the lookup, so the returned instance always
            // comes from TryGetDbSpecificInstance rather than from the registration call.
            while (!connection.TryGetDbSpecificInstance(out validators))
            {
                switch (connection.Identifier.DatabaseType)
                {
                    case "Oracle":
                        {
                            connection.RegisterDbSpecificType<IValidators, Oracle.OracleValidators>(false);
                            break;
                        }
                    default:
                        {
                            connection.RegisterDbSpecificType<IValidators, CommonValidators>(false);
                            break;
                        }
                }
            }
            return validators;
        }
    }
}
