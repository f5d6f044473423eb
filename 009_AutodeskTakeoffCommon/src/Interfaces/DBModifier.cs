/*
 * Abstract base whose subclasses implement Modify to change one takeoff entity.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public abstract class DBModifier
    {
        protected DBModifier()
        {
        }

        public abstract void Modify(ITakeoffEntity entity);
    }
}
