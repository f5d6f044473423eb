/*
 * Builds a readable error report that combines an exception chain with the messages held by
 * Inventor's error manager. Each instance binds to the ErrorManager of the server object from
 * iLogicCentral when it is constructed, and the static GetErrorString helpers create a fresh
 * instance on every call. GetErrorMessage writes the optional function heading, then each
 * exception down the InnerException chain, then the manager's warnings and errors parsed from its
 * XML text. Reading the messages does not clear them; Clear has to be called separately.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
using Autodesk.iLogic.Core;

namespace Autodesk.FromIntent.InventorUtils
{
    public class IvErrorManager
    {
        const char INDENT = ' ';
        ErrorManager ErrorManager { get; set; }
        
        public IvErrorManager()
        {
            ErrorManager = iLogicCentral.Instance.InventorServerObject.ErrorManager;
        }

        public static string GetErrorString(Exception e)
        {
            IvErrorManager iv = new IvErrorManager();
            return iv.GetErrorMessage(null, e);
        }

        public static string GetErrorString(string msg)
        {
            IvErrorManager iv = new IvErrorManager();
            return iv.GetErrorMessage(msg, null);
        }

        /// <summary>
        /// The header sits on its own line above the error text, and the result ends with a line
        /// break.
        /// </summary>
        public static string GetErrorString(string header, Exception e)
        {
            StringBuilder msgBuilder = new StringBuilder(header);
            msgBuilder.AppendLine();
            msgBuilder.AppendLine(GetErrorString(e));
            return msgBuilder.ToString();
        }

        public static string GetErrorString(Exception e, string footer)
        {
            StringBuilder msgBuilder = new StringBuilder(GetErrorString(e));
            msgBuilder.AppendLine();
            msgBuilder.AppendLine(footer);
            return msgBuilder.ToString();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:DoNotCatchGeneralExceptionTypes", Justification = "Inventor's")]
        public string GetErrorMessage(string function, Exception e)
        {
            StringBuilder msgBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(function))
                msgBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, Autodesk.iLogic.Core.Resources.ExceptionMsgs.ExceptionInFunction0, function));
            // Indentation grows by one space per nesting level: an exception wrapping one inner
            // exception gives the outer message with one leading space and the inner message with
            // two.
            int offset = 1;
            while (e != null)
            {
                msgBuilder.AppendLine(new string(IvErrorManager.INDENT, offset++) + e.Message);
                e = e.InnerException;
            }
            string[] msgs = this.GetMessages();
            if (msgs.Length > 0)
            {
                msgBuilder.AppendLine(Autodesk.iLogic.Core.Resources.ExceptionMsgs.InventorErrors);
                foreach (string s in msgs)
                {
                    msgBuilder.AppendLine(s);
                }
            }
            return msgBuilder.ToString();
        }

        public void Clear()
        {
            ErrorManager.Clear();
        }

        public bool HasMessages
        {
            get { return ErrorManager.HasErrors || ErrorManager.HasWarnings; }
        }

        private string[] GetMessages()
        {
            return this.ExtractMessages().ToArray();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:DoNotCatchGeneralExceptionTypes", Justification = "Inventors.")]
        private List<string> ExtractMessages()
        {
            List<string> messages = new List<string>();
            string xmlMessages = ErrorManager.AllMessages;
            // The XML is parsed only when there is text and the manager reports errors or
            // warnings. XmlResolver is null, so no external resources are resolved while it loads.
            if (!String.IsNullOrEmpty(xmlMessages) && this.HasMessages)
            {
                XmlDocument msgsDoc = new XmlDocument();
                msgsDoc.XmlResolver = null;
                msgsDoc.LoadXml(xmlMessages);
                AppendMessage(msgsDoc.DocumentElement, 1, messages);
            }
            return messages;
        }

        /// <summary>
        /// Walks child nodes depth-first and adds the Message attribute of each Warning or Error
        /// element, indented by its level. A nested Warning or Error goes one space deeper, and any
        /// other element is skipped together with everything beneath it.
        /// </summary>
        private void AppendMessage(XmlNode node, int level, List<string> messages)
        {
            foreach (XmlNode n in node.ChildNodes)
            {
                if (string.Equals(n.Name, "Warning", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(n.Name, "Error", StringComparison.OrdinalIgnoreCase))
                {
                    if (n.Attributes != null)
                    {
                        XmlAttribute xAttr = n.Attributes["Message"];
                        if (xAttr != null)
                        {
                            messages.Add(new string(IvErrorManager.INDENT, level) + xAttr.Value);
                        }
                    }
                    AppendMessage(n, level + 1, messages);
                }
            }
        }
    }

}
