/*
 * A progress reporter shown as a modal or modeless dialog while a task runs. It takes the task's
 * cancellation source, and the modeless form also takes a parent window handle.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.DataManagement.Client.Framework.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    public interface IProgressView : IProgressReporter
    {
        void ShowDialog(Task task, CancellationTokenSource cancelToken);
        void Show(Task task, CancellationTokenSource cancelToken, nint parent);
        void Close();
    }
}
