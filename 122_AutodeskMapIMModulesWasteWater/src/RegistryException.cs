using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    /// <summary>
    /// Represents errors that occur during the process of registration of WasteWater modules.
    /// </summary>
    [System.Serializable]
    public sealed class RegistryException : WastewaterException
    {
        /// <summary>
        /// Represents errors that occur during the process of registration of WasteWater modules.
        /// </summary>
        /// <param name="message">The error message.</param>
        public RegistryException([NotNull] string message) : base(message)
        {
        }

        /// <summary>
        /// Deserialization of this serializable exception needs this constructor and fails without
        /// it. The formatter finds it by reflection, so private access is enough. The class is
        /// sealed, so no derived type needs to call it.
        /// </summary>
        private RegistryException(
            [NotNull] System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <inheritdoc />
        protected override Response? FixedResponse => Response.AbortAction;
    }
}
