/*
 * Subscribes to the dispatcher's system-start event as soon as it is constructed, and on that
 * event runs a Startup workflow on the given root, returning the workflow's result as a bool.
 * UnhookEvents removes the handler and clears the dispatcher, so later calls to HookEvents or
 * UnhookEvents do nothing.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Services;
internal class SystemEventListener {
    public SystemEventListener(IEventDispatcher events) {
        EventDispatcher = events;
        HookEvents();
    }
    public void HookEvents() {
        if (EventDispatcher != null) {
            EventDispatcher.SystemStarted += new SystemEventHandler(OnStartup);
        }
    }
    public void UnhookEvents() {
        if (EventDispatcher != null) {
            // A new delegate instance still removes the earlier subscription, because C# delegates
            // compare equal when they have the same target and method.
            EventDispatcher.SystemStarted -= new SystemEventHandler(OnStartup);
            EventDispatcher = null;
        }
    }
    public IEventDispatcher? EventDispatcher { get; private set; }
    public bool OnStartup(Root root, IDocument doc, IFile file) {
        return (bool)(((Autodesk.DataManagement.Addin.Framework.Currency.Workflow)new Startup()).Execute(new ExecutionParam(root)));
    }
}
