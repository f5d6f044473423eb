using System;

namespace Autodesk.Map.IM.TbpReader
{
    public static class PlugInTypeExtensions
    {
        /// <summary>
        /// The name under which a tbp file declares the type, or <c>null</c> for
        /// <see cref="PlugInType.UnknownPlugInType"/> and values the enum does not define.
        /// </summary>
        public static string GetName(this PlugInType type)
        {
            return type == PlugInType.UnknownPlugInType ? null : Enum.GetName(typeof(PlugInType), type);
        }
    }
}
