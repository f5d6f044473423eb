/*
 * Asks a yes/no question and reports the answer to Executed subscribers through
 * ConfirmBoxEventArgs.Ok. The branch that does not emit script shows a MessageBox and raises
 * Executed before Show returns. Otherwise Show queues JavaScript that runs the browser's confirm
 * and passes the answer to FireIndirect with this box's WebEvent Guid. The reply then arrives
 * through WebEvent.Execute, and WebExecute_Execute turns it into Executed. Handlers should be
 * attached before Show, because in the MessageBox branch the event fires during the call.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Interaction;

public class ConfirmBox
{
    private ConfirmBoxEventHandler ExecutedEvent;

    private WebEvent _WebExecute;

    public event ConfirmBoxEventHandler Executed
    {
        // Adds the handler without a lock: if another thread changed ExecutedEvent between the
        // read and CompareExchange, the loop rereads and combines again.
        add
        {
            ConfirmBoxEventHandler confirmBoxEventHandler = ExecutedEvent;
            ConfirmBoxEventHandler comparand;
            do
            {
                comparand = confirmBoxEventHandler;
                ConfirmBoxEventHandler combined = (ConfirmBoxEventHandler)Delegate.Combine(comparand, value);
                confirmBoxEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ExecutedEvent, combined, comparand);
            }
            while ((object)confirmBoxEventHandler != comparand);
        }
        remove
        {
            ConfirmBoxEventHandler confirmBoxEventHandler = ExecutedEvent;
            ConfirmBoxEventHandler comparand;
            do
            {
                comparand = confirmBoxEventHandler;
                ConfirmBoxEventHandler remaining = (ConfirmBoxEventHandler)Delegate.Remove(comparand, value);
                confirmBoxEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ExecutedEvent, remaining, comparand);
            }
            while ((object)confirmBoxEventHandler != comparand);
        }
    }

    private WebEvent WebExecute
    {
        get
        {
            return _WebExecute;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // Moves the Execute subscription to the newly assigned WebEvent, so replies are only
            // handled for the current one.
            WebEventHandler handler = WebExecute_Execute;
            WebEvent webExecute = _WebExecute;
            if (webExecute != null)
            {
                webExecute.Execute -= handler;
            }
            _WebExecute = value;
            webExecute = _WebExecute;
            if (webExecute != null)
            {
                webExecute.Execute += handler;
            }
        }
    }

    public ConfirmBox()
    {
        // Each ConfirmBox gets its own WebEvent, whose Guid is written into the script so the
        // browser's answer comes back to this instance.
        WebExecute = new WebEvent();
    }

    public void Show(string prompt)
    {
        Show(prompt, ProductInfo.CurrentProductName);
    }

    public void Show(string prompt, string title)
    {
        // Operators.CompareString treats null as an empty string, so both null and "" titles
        // become the product name.
        if (Operators.CompareString(title, "", TextCompare: false) == 0)
        {
            title = ProductInfo.CurrentProductName;
        }
        if (Product.UPLAN != ProductInfo.CurrentlyRunning)
        {
            Application active = Application.Active;
            // The desktop is activated only if there is an active Application; the MessageBox is
            // shown either way.
            active?.Desktop.Activate();
            ConfirmBoxEventArgs confirmBoxEventArgs = new ConfirmBoxEventArgs();
            // Ok is true only for Yes; No gives false.
            confirmBoxEventArgs.Ok = MessageBox.Show(prompt, title, MessageBoxButtons.YesNo) == DialogResult.Yes;
            ConfirmBoxEventHandler executedEvent = ExecutedEvent;
            executedEvent?.Invoke(this, confirmBoxEventArgs);
        }
        else
        {
            // The prompt passes through Tools.ToJava before it is placed inside the single-quoted
            // JavaScript literal; the title is not used in this branch.
            string script = "    var Param=confirm('" + Tools.ToJava(prompt) + "');\r\n";
            script = script + "    FireIndirect('" + WebExecute.Guid + "',Param);";
            Application active = Application.Active;
            active?.Web.AddJavaScriptCode(script);
        }
    }

    private void WebExecute_Execute(object sender, WebEventArgs e)
    {
        ConfirmBoxEventArgs confirmBoxEventArgs = new ConfirmBoxEventArgs();
        // The comparison is case-sensitive, so only the exact text "true" gives Ok true; "True",
        // "false" or anything else gives false.
        confirmBoxEventArgs.Ok = Operators.CompareString(e.Value, "true", TextCompare: false) == 0;
        ConfirmBoxEventHandler executedEvent = ExecutedEvent;
        executedEvent?.Invoke(this, confirmBoxEventArgs);
    }
}
