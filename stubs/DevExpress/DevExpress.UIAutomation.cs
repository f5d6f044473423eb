// Stands in for the DevExpress WinForms suite: the UI Automation pattern interface of DevExpress.UIAutomation (only the members the parts call).
namespace DevExpress.UIAutomation
{
    /// <summary>A control that can be invoked (clicked or selected) by an automation client.</summary>
    public interface IInvokeProvider
    {
        void Invoke();
    }
}
