using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Lets the program's exception handlers (Exception.Extensions.CanHandleException, with the
    /// document's connection where there is one) decide about an exception that a command caught.
    /// An exception no handler knows is left to the caller, which rethrows it.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// <see cref="Tools.ToSQLValue"/> as an extension of the text it quotes.
        /// </summary>
        public static string ToSQLValue(this string value)
        {
            return Tools.ToSQLValue(value);
        }

        /// <returns>true when a handler took the exception: the command is aborted or the
        /// exception ignored, after its message was shown where the handler asks for one.</returns>
        public static bool HandleException(this System.Exception ex, Application application, string caption)
        {
            return HandleException(application, ex, ex.CanHandleException(), caption);
        }

        /// <summary>
        /// The same, asked of the application (the wizard's (120) background jobs).
        /// </summary>
        public static bool HandleException(this Application application, System.Exception ex, string caption)
        {
            return HandleException(ex, application, caption);
        }

        /// <summary>
        /// The same for an exception whose handlers were already asked.
        /// </summary>
        public static bool HandleException(this Application application, System.Exception ex, CanHandleExceptionResult canHandle, string caption)
        {
            return Handle(canHandle, application, caption);
        }

        public static bool HandleException(this System.Exception ex, Document document, string caption)
        {
            return Handle(ex.CanHandleException(document.Connection), document.ApplicationObject, caption);
        }

        /// <summary>
        /// A caller's own handling of an exception that the handlers were asked about; true when it
        /// handled it, so the default handling (message box) is skipped.
        /// </summary>
        public delegate bool CustomAction(System.Exception ex, CanHandleExceptionResult result, Response action, string title);

        public static bool HandleException(this System.Exception ex, Document document, string caption, CustomAction customAction)
        {
            return Handle(ex, ex.CanHandleException(document.Connection), document.ApplicationObject, caption, customAction);
        }

        public static bool HandleException(this System.Exception ex, Application application, string caption, CustomAction customAction)
        {
            return Handle(ex, ex.CanHandleException(), application, caption, customAction);
        }

        private static bool Handle(System.Exception ex, CanHandleExceptionResult result, Application application, string caption, CustomAction customAction)
        {
            if (customAction != null && customAction(ex, result, result.Response, caption))
            {
                return true;
            }
            return Handle(result, application, caption);
        }

        /// <summary>
        /// The active application's open document that works on this connection; null where there
        /// is none, as in a batch run.
        /// </summary>
        public static Document GetDocument(this TBConnection connection)
        {
            if (Application.Active == null || Application.Active.Documents == null)
            {
                return null;
            }
            foreach (Document document in Application.Active.Documents)
            {
                if (document.Connection == connection)
                {
                    return document;
                }
            }
            return null;
        }

        private static bool Handle(CanHandleExceptionResult result, Application application, string caption)
        {
            if (result.Response == Response.None)
            {
                return false;
            }
            if (result.Response.Test(Response.ShowMessageBox))
            {
                string message = result.GetMessageFor(Response.ShowMessageBox);
                if (!string.IsNullOrEmpty(message) && application != null)
                {
                    application.MessageBox(message, caption ?? ProductInfo.CurrentProductName);
                }
            }
            return result.Response.Test(Response.AbortAction) || result.Response.Test(Response.Ignore);
        }
    }
}
