/*
 * Gives the takeoff instance for a copy-paste stream and whether it is a section operation.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ICopyPasteStreamContext
    {
        ITakeoffInstance TakeoffInstance { get;}
        
        bool IsSectionOperation { get;} 
    }
}
