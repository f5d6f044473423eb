/*
 * How much of an entity's path goes into its shown name, numbered from one.
 */
namespace Autodesk.Takeoff.Common.Data
{    
    public enum EntityNameStyle
    {            
        EntityName = 1,       
        EntityNameWithParentName = 2,       
        EntityNameWithRootEntityName = 3, 
        EntityNameWithWholePath = 4
    }
}
