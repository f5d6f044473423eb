// Stands in for the host's UI Automation support library (Autodesk.AdUiaSupport, Autodesk.UiaSupport): the accessible objects
// a form hands to Windows UI Automation. Mono has no UI Automation provider layer, so windows are never asked for an object
// (IsGetUiaObject is false), recording is off, and the raw provider call returns zero.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.AdUiaSupport
{
    /// <summary>An accessible object of a control, with its parent.</summary>
    public class UiaAccessibleObjectBase
    {
        public UiaAccessibleObjectBase(Control owner, UiaAccessibleObjectBase parent)
        {
            Owner = owner;
            Parent = parent;
        }

        public Control Owner { get; private set; }
        public UiaAccessibleObjectBase Parent { get; private set; }

        public virtual object GetPattern(int patternId)
        {
            return null;
        }

        protected virtual string GetNameCore()
        {
            return Owner == null ? string.Empty : Owner.Name;
        }

        protected virtual string GetControlId()
        {
            return Owner == null ? string.Empty : Owner.Name;
        }

        /// <summary>No automation client listens under this stand-in.</summary>
        protected void RaiseAutomationEvent(int eventId)
        {
        }
    }

    /// <summary>The accessible object of a form.</summary>
    public class FormAccessible : UiaAccessibleObjectBase
    {
        public FormAccessible(Form owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
        }
    }

    /// <summary>Keeps one accessible object per window handle.</summary>
    public static class UiaObjectAccessor
    {
        private static readonly Dictionary<IntPtr, FormAccessible> forms = new Dictionary<IntPtr, FormAccessible>();

        /// <summary>Whether the message asks the window for its automation object (never, without UI Automation).</summary>
        public static bool IsGetUiaObject(Message m)
        {
            return false;
        }

        public static UiaAccessibleObjectBase TryGetAccessible(IntPtr handle)
        {
            FormAccessible accessible;
            return forms.TryGetValue(handle, out accessible) ? accessible : null;
        }

        public static void AddFormAcessible(FormAccessible accessible)
        {
            if (accessible.Owner != null)
            {
                forms[accessible.Owner.Handle] = accessible;
            }
        }
    }

    /// <summary>Wraps an accessible object as an automation element provider.</summary>
    public static class ElementProxy
    {
        public static object StaticWrap(UiaAccessibleObjectBase accessible)
        {
            return accessible;
        }
    }

    /// <summary>The UI Automation core's provider entry point.</summary>
    public static class UiaCoreProviderApi
    {
        public static IntPtr UiaReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, object provider)
        {
            return IntPtr.Zero;
        }
    }

    /// <summary>Sends synthetic input while automation recording is on.</summary>
    public static class InputHelper
    {
        public static void CreateCustomKeyPressEvent(Control control, IntPtr handle, int keyValue)
        {
        }
    }
}

namespace Autodesk.UiaSupport
{
    /// <summary>Whether a UI Automation recorder is running (never, under this stand-in).</summary>
    public static class UIASupport
    {
        public static bool IsUIARecordingEnabled
        {
            get { return false; }
        }
    }
}
