#region Usings

using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.IndustryModelEditor.Properties;
using log4net.Appender;
using log4net.Core;
using JetBrains.Annotations;

#endregion

namespace Autodesk.IndustryModelEditor
{
    /// <summary>
    /// Appends logging output to a Windows.Forms control.
    /// </summary>
    public class ControlAppender : IAppender
    {
        /// <summary>
        /// Exactly one of item and control is set, depending on which constructor ran; DoAppend
        /// prefers the control.
        /// </summary>
        [CanBeNull] private readonly ToolStripStatusLabel item;
        [CanBeNull] private readonly Control control;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlAppender"/> class.
        /// </summary>
        /// <param name="control">The <see cref="System.Windows.Forms.Control"/> to use for showing the logging output. Currently, only <see cref="RichTextBox"/> and <see cref="Label"/> are supported.</param>
        public ControlAppender([NotNull] Control control)
        {
            if (null == control)
                throw new ArgumentNullException("control");

            this.control = control;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlAppender"/> class.
        /// </summary>
        /// <param name="item">The <see cref="System.Windows.Forms.ToolStripStatusLabel"/> item to use for showing the logging output.</param>
        public ControlAppender([NotNull] ToolStripStatusLabel item)
        {
            if (null == item)
                throw new ArgumentNullException("item");

            this.item = item;
        }

        /// <summary>
        /// Gets the name of the <see cref="ControlAppender"/>.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the <see cref="System.Windows.Forms.ToolStripStatusLabel"/> item the <see cref="ControlAppender"/> is associated with.
        /// </summary>
        [CanBeNull]
        public ToolStripStatusLabel Item
        {
            get
            {
                return item;
            }
        }

        /// <summary>
        /// Gets the <see cref="System.Windows.Forms.Control"/> the <see cref="ControlAppender"/> is associated with.
        /// </summary>
        [CanBeNull]
        public Control Control
        {
            get
            {
                return control;
            }
        }

        /// <summary>
        /// Performs any required cleanup when the appender is no longer used.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Appends logging events.
        /// </summary>
        /// <param name="loggingEvent"></param>
        /// <remarks>
        /// Invokes the delegate <see cref="DoAppendDelegate"/> which follows the thread safety access rules.
        /// </remarks>
        public void DoAppend([NotNull] LoggingEvent loggingEvent)
        {
            // Debug-level events never reach the output, so the gray colour below is never used
            // for them.
            if (loggingEvent.Level < Level.Info)
                return;

            // Only loggers under this editor's namespace or the namespace of VersionGraph are
            // shown; all other log output is dropped.
            if (!loggingEvent.LoggerName.StartsWith(typeof(Program).Namespace, StringComparison.Ordinal) && !loggingEvent.LoggerName.StartsWith(typeof(VersionGraph).Namespace, StringComparison.Ordinal))
                return;

            if (null != Control)
            {
                // Events can arrive after the form closed; writing to a disposed control would
                // throw.
                if (Control.IsDisposed)
                    return;

                if (Control.InvokeRequired)
                {
                    // Invoke marshals the same event onto the UI thread and blocks the logging
                    // thread until it has been shown.
                    Control.Invoke(new DoAppendDelegate(DoAppend), loggingEvent);
                    return;
                }

                string text = string.Empty;
                if (loggingEvent.Level == Level.Error)
                    text = Resources.LogOutput_Error;

                text += loggingEvent.MessageObject.ToString();

                // A Label shows only the latest message, replacing the previous one.
                if (null != Control && Control is Label)
                {
                    Control.Text = text;
                    return;
                }

                if (Control is RichTextBox)
                {
                    var richTextBox = (RichTextBox)Control;

                    // Colour is set on the selection before appending, so it applies only to the
                    // newly appended text.
                    if (loggingEvent.Level >= Level.Error)
                        richTextBox.SelectionColor = Color.Red;
                    else if (loggingEvent.Level == Level.Warn)
                        richTextBox.SelectionColor = Color.Orange;
                    else if (loggingEvent.Level == Level.Debug)
                        richTextBox.SelectionColor = Color.Gray;
                    else
                        richTextBox.SelectionColor = richTextBox.ForeColor;

                    richTextBox.AppendText(text + Environment.NewLine);
                    // scroll to end:
                    richTextBox.ScrollToCaret();
                }
            }
            else if (null != Item)
            {
                if (Item.IsDisposed)
                    return;

                // The status label has no Invoke of its own, so the thread check and marshalling
                // go through the parent control of its tool strip.
                if (Item.Owner.Parent.InvokeRequired)
                {
                    Item.Owner.Parent.Invoke(new DoAppendDelegate(DoAppend), loggingEvent);
                    return;
                }

                string text = string.Empty;
                if (loggingEvent.Level == Level.Error)
                    text = Resources.LogOutput_Error;

                // The status bar shows only the first line; e.g. "Done\r\nDetails" shows "Done".
                Match match = Regex.Match(loggingEvent.MessageObject.ToString(), @"\n|\r");
                if (match.Success)
                {
                    text += loggingEvent.MessageObject.ToString().Substring(0, match.Index);
                }
                else
                {
                    text += loggingEvent.MessageObject.ToString();
                }
                Item.Text = text;
            }
        }

        /// <summary>
        /// Delegate used by <see cref="DoAppend"/>
        /// </summary>
        /// <param name="loggingEvent"></param>
        private delegate void DoAppendDelegate(LoggingEvent loggingEvent);
    }
}
