using Autodesk.Takeoff.Calculate.Calculator;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate
{
    /// <summary>
    /// Hands out the calculator for an entity under the given engine; none for no entity.
    /// </summary>
    public static class TakeoffCalculatorManager
    {
        public static TakeoffEntityCalculator GetTakeoffCalculator(ITakeoffEntity entity, Engine.Engine engine)
        {
            return entity == null ? null : new TakeoffEntityCalculator(engine);
        }
    }
}
