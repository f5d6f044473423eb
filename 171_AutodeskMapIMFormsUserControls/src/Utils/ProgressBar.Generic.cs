using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// A <see cref="ProgressBar"/> whose worker gets the <see cref="Data"/> the caller sets before
    /// showing it; the Finished handlers read the same Data back (the sender is the bar).
    /// </summary>
    public class ProgressBar<T> : ProgressBar
    {
        public new delegate void WorkerMethodDelegate(IStatusDisplay status, T data);

        private readonly WorkerMethodDelegate workerMethod;

        public ProgressBar(bool desktopMode, WorkerMethodDelegate workerMethod) : base(desktopMode)
        {
            if (workerMethod == null)
            {
                throw new System.ArgumentNullException("workerMethod");
            }
            this.workerMethod = workerMethod;
        }

        public T Data { get; set; }

        protected override void ExecuteWorkerMethod(IStatusDisplay status, object[] parameters)
        {
            workerMethod(status, Data);
        }
    }
}
