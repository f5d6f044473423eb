namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A general dimension of a sheet that a drawing rule manages.
    /// </summary>
    public interface IManagedGeneralDimension : IManagedItem<Inventor.GeneralDimension>
    {
    }

    public interface IManagedLinearGeneralDimension : IManagedGeneralDimension
    {
    }

    public interface IManagedAngularGeneralDimension : IManagedGeneralDimension
    {
    }

    public interface IManagedDiameterGeneralDimension : IManagedGeneralDimension
    {
    }

    public interface IManagedRadiusGeneralDimension : IManagedGeneralDimension
    {
    }
}
