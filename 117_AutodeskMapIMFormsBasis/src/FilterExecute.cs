/*
 * Lets the user run one of the dialog's saved filters. Init fills the list with filters owned by
 * the current user or marked public, then shows the form. OK takes the selected filter text: if it
 * has no input parameters it becomes Dialog.Filter directly. Otherwise a MultiInputBox asks for
 * each parameter, and its Executed event, handled in mMultiInputBox_Executed, substitutes the
 * answers, applies Dialog.Record and sets Dialog.Filter. On the desktop, Dialog.Web is refreshed
 * after each filter is set.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Basis.My.Resources;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interaction;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Conversions = Microsoft.VisualBasic.CompilerServices.Conversions;
using Operators = Microsoft.VisualBasic.CompilerServices.Operators;

namespace Autodesk.Map.IM.Forms.Basis
{
    internal class FilterExecute : DialogForm
    {
        [AccessedThroughProperty("ListFilter")]
        private ListBox _ListFilter;

        [AccessedThroughProperty("Label1")]
        private Label _Label1;

        [AccessedThroughProperty("PanelButtons")]
        private Panel _PanelButtons;

        [AccessedThroughProperty("ButtonOK")]
        private Button _ButtonOK;

        [AccessedThroughProperty("ButtonHelp")]
        private Button _ButtonHelp;

        [AccessedThroughProperty("ButtonCancel")]
        private Button _ButtonCancel;

        /// <summary>
        /// Holds the parameter input box. A new one is created each time OK finds parameters, and
        /// the property setter moves the Executed subscription to it.
        /// </summary>
        [AccessedThroughProperty("mMultiInputBox")]
        private MultiInputBox _mMultiInputBox;

        internal virtual ListBox ListFilter
        {
            get
            {
                return _ListFilter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ListFilter = value;
            }
        }

        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual Panel PanelButtons
        {
            get
            {
                return _PanelButtons;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelButtons = value;
            }
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Detaches the handler from the previous button and attaches it to the new one.
                // Delegates built from the same method and instance compare equal, so this never
                // leaves a double subscription.
                EventHandler handler = ButtonOK_Click;
                Button buttonOK = _ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click -= handler;
                }
                _ButtonOK = value;
                buttonOK = _ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click += handler;
                }
            }
        }

        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonHelp_Click;
                Button buttonHelp = _ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click -= handler;
                }
                _ButtonHelp = value;
                buttonHelp = _ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click += handler;
                }
            }
        }

        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonCancel_Click;
                Button buttonCancel = _ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click -= handler;
                }
                _ButtonCancel = value;
                buttonCancel = _ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click += handler;
                }
            }
        }

        /// <summary>
        /// ListFilter is docked Fill and added to Controls first. Because WinForms docks the
        /// last-added controls first, the Top label and Bottom button panel take their edges and
        /// the list fills the space that remains.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterExecute));
            ListFilter = new ListBox();
            Label1 = new Label();
            PanelButtons = new Panel();
            ButtonOK = new Button();
            ButtonCancel = new Button();
            ButtonHelp = new Button();
            ListFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(ListFilter, "ListFilter");
            Label1.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(Label1, "Label1");
            PanelButtons.Controls.Add(ButtonOK);
            PanelButtons.Controls.Add(ButtonCancel);
            PanelButtons.Controls.Add(ButtonHelp);
            PanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            resources.ApplyResources(PanelButtons, "PanelButtons");
            resources.ApplyResources(ButtonOK, "ButtonOK");
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            AutoSize = false;
            ClientSize = new Size(344, 272);
            ContainerName = "ButtonHelp";
            Controls.Add(ListFilter);
            Controls.Add(Label1);
            Controls.Add(PanelButtons);
            resources.ApplyResources(this, "$this");
        }

        private MultiInputBox mMultiInputBox
        {
            get
            {
                return _mMultiInputBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same detach-then-attach pattern as the buttons. A box replaced by a later OK
                // click no longer reports to this form.
                CancelEventHandler handler = mMultiInputBox_Executed;
                MultiInputBox multiInputBox = _mMultiInputBox;
                if (multiInputBox != null)
                {
                    multiInputBox.Executed -= handler;
                }
                _mMultiInputBox = value;
                multiInputBox = _mMultiInputBox;
                if (multiInputBox != null)
                {
                    multiInputBox.Executed += handler;
                }
            }
        }

        /// <summary>
        /// Only builds the form. Init must be called to fill the list and show it.
        /// </summary>
        public FilterExecute(Dialog dialog) : base(dialog)
        {
            InitializeComponent();
            ReLayoutUnderHiPPI();
        }

        public void Init()
        {
            // The list is cleared first, so calling Init again rebuilds it instead of appending
            // duplicates.
            ListFilter.Items.Clear();
            foreach (DialogFilter dialogFilter in Dialog.Definition.DialogFilters)
            {
                // CompareString with TextCompare false is an ordinal, case-sensitive match, so the
                // stored user id must equal the current one exactly. Public filters are listed for
                // everyone.
                if (Operators.CompareString(dialogFilter.UserId, Dialog.ApplicationObject.UserId, TextCompare: false) == 0 || dialogFilter.IsPublic)
                {
                    // The filter text is the item's first argument, and ButtonOK_Click reads it
                    // back as SelectedKey; the name is what the user sees.
                    ListFilter.Items.Add(dialogFilter.Filter, dialogFilter.Name);
                }
            }
            Show();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // With an empty list, nothing is applied and the form just closes.
            if (ListFilter.Items.Count > 0)
            {
                string text = this.ListFilter.SelectedKey;
                ArrayList inputParameters = new ArrayList();
                // Fills inputParameters with the parameter names found in the filter text; an
                // empty list means the text can be used as it is.
                Tools.GetInputParameters(text, inputParameters);
                if (inputParameters.Count == 0)
                {
                    Dialog.Filter = text;
                    // The refresh runs only when the running product is Desktop; other products
                    // set the filter without it.
                    if (ProductInfo.CurrentlyRunning == Product.Desktop)
                    {
                        Dialog.Web.Refresh();
                    }
                }
                else
                {
                    // The input box is rebuilt on every OK that needs parameters, so it asks only
                    // for the parameters of the filter selected now.
                    mMultiInputBox = new MultiInputBox();
                    IEnumerator enumerator = default;
                    try
                    {
                        enumerator = inputParameters.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            string parameterName = Conversions.ToString(enumerator.Current);
                            // The prompt drops the name's first character, which the Executed
                            // handler reads as a type prefix. For example, "#Width" is asked for
                            // as "Width:" and answered under the key "#Width".
                            mMultiInputBox.Add(parameterName, parameterName.Substring(1) + ":");
                        }
                    }
                    finally
                    {
                        if ((object)enumerator is IDisposable)
                        {
                            (enumerator as IDisposable).Dispose();
                        }
                    }
                    mMultiInputBox.Show("Parameter Input");
                }
            }
            // The form closes in every branch. When parameters are asked for, the filter is
            // applied later, when the input box raises Executed.
            Close();
        }

        /// <summary>
        /// Reads SelectedKey again and finds the parameters again instead of keeping them from
        /// ButtonOK_Click. It therefore relies on the list still returning the same filter text
        /// that was used to fill the box.
        /// </summary>
        private void mMultiInputBox_Executed(object sender, CancelEventArgs e)
        {
            // A cancelled input box leaves Dialog.Filter unchanged.
            if (!e.Cancel)
            {
                string text = this.ListFilter.SelectedKey;
                ArrayList inputParameters = new ArrayList();
                Tools.GetInputParameters(text, inputParameters);

                IEnumerator enumerator = default;
                try
                {
                    enumerator = inputParameters.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        string parameterName = Conversions.ToString(enumerator.Current);
                        string parameterValue = mMultiInputBox.Item(parameterName);
                        string prefix = parameterName.Substring(0, 1);
                        // A "#" prefix marks a number. An empty answer becomes "0", a comma is
                        // read as a decimal point, and anything that still does not parse as an
                        // invariant-culture double becomes "0". For example, "3,5" becomes "3.5"
                        // and "abc" becomes "0".
                        if (Operators.CompareString(prefix, "#", TextCompare: false) == 0)
                        {
                            if (Operators.CompareString(parameterValue, "", TextCompare: false) == 0)
                            {
                                parameterValue = "0";
                            }
                            else
                            {
                                parameterValue = parameterValue.Replace(",", ".");
                                if (!double.TryParse(parameterValue, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                                {
                                    parameterValue = "0";
                                }
                            }
                        }
                        else if (Operators.CompareString(prefix, "$", TextCompare: false) == 0)
                        {
                            // A "$" prefix is passed through Tools.ToSQLValue before it is
                            // inserted. Answers with any other prefix are inserted exactly as
                            // typed.
                            parameterValue = Tools.ToSQLValue(parameterValue);
                        }
                        // String.Replace swaps every occurrence, so a parameter used twice gets
                        // the same value twice. For example, each "{#Width}" becomes "3.5".
                        text = text.Replace("{" + parameterName + "}", parameterValue);
                    }
                }
                finally
                {
                    if ((object)enumerator is IDisposable)
                    {
                        (enumerator as IDisposable).Dispose();
                    }
                }
                // After the user answers have been substituted, the text and the current
                // Dialog.Record are passed to ReplaceSqlParameter, and its result is the filter
                // that is applied.
                text = Tools.ReplaceSqlParameter(text, Dialog.Record);

                Dialog.Filter = text;
                if (ProductInfo.CurrentlyRunning == Product.Desktop)
                {
                    Dialog.Web.Refresh();
                }
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Resources.help_FilterExecute);
        }
    }
}
