namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    /// <summary>
    /// Defines a delegate to execute on a background thread.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="status"></param>
    /// <param name="parameters"></param>
    public delegate void BackgroundJob<T>( Wizard.IStatusDisplay status, params T[] parameters );
}
