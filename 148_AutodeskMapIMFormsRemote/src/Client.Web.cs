namespace Autodesk.Map.IM.Forms.Remote
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using mshtml;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The web half of Client: it finds the browser window of the web client by its caption and
    /// runs script in the page's "TBW_Remote" frame, whose first form field carries the answer.
    /// </summary>
    public partial class Client
    {
        /// <summary>
        /// The first open browser window whose title matches the caption pattern (Like syntax,
        /// so a trailing "*" matches any rest); null when none does or no shell is available.
        /// </summary>
        private object GetIE(string caption)
        {
            Type shellType = Type.GetTypeFromProgID("Shell.Application");
            if (shellType == null)
            {
                return null;
            }
            object shell = Activator.CreateInstance(shellType);
            object windows = NewLateBinding.LateGet(shell, null, "Windows", new object[0], null, null, null);
            int count = Conversions.ToInteger(NewLateBinding.LateGet(windows, null, "Count", new object[0], null, null, null));
            for (int i = 0; i < count; i++)
            {
                object window = NewLateBinding.LateGet(windows, null, "Item", new object[] { i }, null, null, null);
                if (window == null)
                {
                    continue;
                }
                string title = Conversions.ToString(NewLateBinding.LateGet(window, null, "LocationName", new object[0], null, null, null));
                if (LikeOperator.LikeString(title, caption, CompareMethod.Binary))
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the script call in the remote frame, writing its result into the frame's first
        /// form field, and returns that field's text; "" when the page or frame is not there.
        /// </summary>
        private string GetValue(string script)
        {
            object wind = RuntimeHelpers.GetObjectValue(this.GetIE(this.WebWindowCaption));
            if (wind == null)
            {
                return "";
            }
            object topFrame = RuntimeHelpers.GetObjectValue(this.FindFrame((HTMLDocument)NewLateBinding.LateGet(wind, null, "Document", new object[0], null, null, null), "TBW_Remote"));
            if (topFrame == null)
            {
                return "";
            }
            HTMLDocument document = (HTMLDocument)NewLateBinding.LateGet(topFrame, null, "document", new object[0], null, null, null);
            document.parentWindow.execScript("document.forms[0].elements[0].value = " + script + ";", "JScript");
            HTMLFormElement form = (HTMLFormElement)document.forms.item(0, RuntimeHelpers.GetObjectValue(Missing.Value));
            object field = form.item(0, RuntimeHelpers.GetObjectValue(Missing.Value));
            return Conversions.ToString(NewLateBinding.LateGet(field, null, "value", new object[0], null, null, null));
        }
    }
}
