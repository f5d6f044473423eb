namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The Sketch object of a rule: places a sketch of the rule's document on another plane,
    /// origin and axis, all given by name.
    /// </summary>
    public interface ICadSketch
    {
        void Redefine(
            string sketchName,
            string planeName,
            string originName,
            string axisName,
            bool AxisIsX,
            bool NaturalAxisDirection);
    }
}
