/*
 * Asks for one line of text. ShowSynchronous returns the result of the private Show, while
 * ShowAsynchronous passes it on through Executed. When the running product is not the compared
 * constant, Show opens the desktop input dialog and returns the text typed. Otherwise Show returns
 * JavaScript instead of an answer: ShowSynchronous hands that script text back to the caller, and
 * ShowAsynchronous queues it on the active Application's web page. In that branch the browser's
 * reply comes back through the WebEvent's Guid, and WebExecute_Execute raises Executed from it.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.Interaction;

public class InputBox
{
    private InputBoxEventHandler ExecutedEvent;

    private WebEvent _WebExecute;

    public event InputBoxEventHandler Executed
    {
        add
        {
            InputBoxEventHandler inputBoxEventHandler = ExecutedEvent;
            InputBoxEventHandler comparand;
            do
            {
                comparand = inputBoxEventHandler;
                InputBoxEventHandler combined = (InputBoxEventHandler)Delegate.Combine(comparand, value);
                // Retries the CompareExchange until the handler list was not changed by another
                // thread between read and write.
                inputBoxEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ExecutedEvent, combined, comparand);
            }
            while ((object)inputBoxEventHandler != comparand);
        }
        remove
        {
            InputBoxEventHandler inputBoxEventHandler = ExecutedEvent;
            InputBoxEventHandler comparand;
            do
            {
                comparand = inputBoxEventHandler;
                InputBoxEventHandler remaining = (InputBoxEventHandler)Delegate.Remove(comparand, value);
                inputBoxEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ExecutedEvent, remaining, comparand);
            }
            while ((object)inputBoxEventHandler != comparand);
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
            // Keeps the Execute handler attached only to the current WebEvent.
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

    public InputBox()
    {
        // The WebEvent's Guid identifies this instance in the generated FireIndirect call.
        WebExecute = new WebEvent();
    }

    public string ShowSynchronous(string prompt, int maxTextBoxInputLength = -1)
    {
        // Overloads fill the missing title and default response with "" and pass
        // maxTextBoxInputLength through unchanged, -1 unless given.
        return ShowSynchronous(prompt, "", "", maxTextBoxInputLength);
    }

    public string ShowSynchronous(string prompt, string title, int maxTextBoxInputLength = -1)
    {
        return ShowSynchronous(prompt, title, "", maxTextBoxInputLength);
    }

    public string ShowSynchronous(string prompt, string title, string defaultResponse, int maxTextBoxInputLength = -1)
    {
        return Show(prompt, title, defaultResponse, maxTextBoxInputLength);
    }

    public void ShowAsynchronous(string prompt, int maxTextBoxInputLength = -1)
    {
        ShowAsynchronous(prompt, "", "", maxTextBoxInputLength);
    }

    public void ShowAsynchronous(string prompt, string title, int maxTextBoxInputLength = -1)
    {
        ShowAsynchronous(prompt, title, "", maxTextBoxInputLength);
    }

    public void ShowAsynchronous(string prompt, string title, string defaultResponse, int maxTextBoxInputLength = -1)
    {
        if (Product.UPLAN != ProductInfo.CurrentlyRunning)
        {
            InputBoxEventArgs inputBoxEventArgs = new InputBoxEventArgs();
            // In this branch the dialog runs modally inside Show, so Executed is raised before
            // ShowAsynchronous returns.
            inputBoxEventArgs.Value = Show(prompt, title, defaultResponse, maxTextBoxInputLength);
            InputBoxEventHandler executedEvent = ExecutedEvent;
            executedEvent?.Invoke(this, inputBoxEventArgs);
        }
        else
        {
            // Here Show returns script, which is queued; Executed fires later when the browser's
            // answer reaches WebExecute_Execute.
            Application.Active.Web.AddJavaScriptCode(Show(prompt, title, defaultResponse, maxTextBoxInputLength));
        }
    }

    private string Show(string prompt, string title, string defaultResponse, int maxTextBoxInputLength = -1)
    {
        if (Product.UPLAN != ProductInfo.CurrentlyRunning)
        {
            Application active = Application.Active;
            active?.Desktop.Activate();
            // The length limit is passed only to the desktop dialog; the script branch below uses
            // neither it nor the title.
            return Autodesk.Map.IM.Forms.Desktop.Interaction.InputBox(prompt, title, defaultResponse, maxTextBoxInputLength);
        }
        // Prompt and default response pass through Tools.ToJava before they go into the
        // single-quoted literals; the prompt's result is sent to FireIndirect with this box's
        // Guid.
        return "    var Param=prompt('" + Tools.ToJava(prompt) + "','" + Tools.ToJava(defaultResponse) + "');\r\n    FireIndirect('" + WebExecute.Guid + "',Param);";
    }

    private void WebExecute_Execute(object sender, WebEventArgs e)
    {
        InputBoxEventArgs inputBoxEventArgs = new InputBoxEventArgs();
        inputBoxEventArgs.Value = e.Value;
        // A reply equal to "null" is mapped to an empty string, so handlers cannot tell it from
        // empty input, and a user who types null also gets "".
        if (Operators.CompareString(inputBoxEventArgs.Value, "null", TextCompare: false) == 0)
        {
            inputBoxEventArgs.Value = "";
        }
        InputBoxEventHandler executedEvent = ExecutedEvent;
        executedEvent?.Invoke(this, inputBoxEventArgs);
    }
}
