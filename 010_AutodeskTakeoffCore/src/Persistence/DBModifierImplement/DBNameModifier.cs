/*
 * Overrides Modify with an empty body, so the given entity passes through unchanged.
 */
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Persistence.DBModifierImplement
{
    class DBNameModifier : DBModifier
    {
        public override void Modify(ITakeoffEntity entity)
        {
        }
    }
}
