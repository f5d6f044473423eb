namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The WorkPlane object of a rule: redefines or flips a work plane of the rule's document by
    /// its name.
    /// </summary>
    public interface ICadWorkPlane
    {
        void FlipNormal(string workPlaneName, string refAxisName);
        void Redefine(string workPlaneName, object objectA, object objectB, object objectC);
        void Redefine(
            string workPlaneName,
            double originX,
            double originY,
            double originZ,
            double xAxisX,
            double xAxisY,
            double xAxisZ,
            double yAxisX,
            double yAxisY,
            double yAxisZ);
    }
}
