/*
 * Carries whether the progress bar should be shown or hidden.
 */
namespace Autodesk.Map.IM.OracleDataImport.Events
{
    public class ProgressBarShowEventArgs
    {
        public bool visible;
        public ProgressBarShowEventArgs()
        {}
    }
}
