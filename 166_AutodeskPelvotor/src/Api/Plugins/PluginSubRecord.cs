/*
 * Maps a plugin class to its record. Subclasses of AddInPlugin get an AddInPluginRecord, and any
 * other type gets null.
 */
namespace Autodesk.Pelvotor.Api.Plugins
{
    using System;

    public abstract class PluginSubRecord
    {
        internal PluginSubRecord()
        {
        }
        
        internal static PluginSubRecord CreateFromType(Type type)
        {
            // IsSubclassOf is false for AddInPlugin itself, which therefore yields null.
            if (type.IsSubclassOf(typeof(AddInPlugin)))
            {
                return new AddInPluginRecord(type);
            }
            
            return null;
        }        
    }
}
