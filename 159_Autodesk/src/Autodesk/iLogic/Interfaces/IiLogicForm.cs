namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The forms object handed to rule code (iLogicForm); the UI builder implements it.
    /// </summary>
    public interface IiLogicForm
    {
    }
}
