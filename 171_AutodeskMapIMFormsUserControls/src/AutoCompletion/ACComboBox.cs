/*
 * A ComboBox that lets a DropDownList be searched by typing several characters in a row. While
 * AutoComplete is on, each key press is added to a search prefix, and the first item whose text
 * starts with that prefix is selected. A 1.5-second timer is restarted on every key. When it
 * fires, the prefix is cleared, so a pause starts a new search. Turning AutoComplete on or off
 * starts or stops that timer and clears the prefix.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.AutoCompletion
{
    public class ACComboBox : System.Windows.Forms.ComboBox
    {
        private bool autoComplete;
        /// <summary>
        /// Characters typed since the last pause. Only the timer tick and the AutoComplete setter
        /// reset it.
        /// </summary>
        private string strFindText = string.Empty;
        private Timer timerAutocomplete = new Timer();
        private System.ComponentModel.IContainer components;

        public ACComboBox()
        {
            InitializeComponent();
            Initialize();
        }

        public ACComboBox(System.ComponentModel.IContainer container)
        {
            if (container == null)
            {
                throw (new System.ArgumentNullException("container"));
            }
            else
            {
                container.Add(this);
                InitializeComponent();
                Initialize();
            }
        }

        public bool AutoComplete
        {
            get
            {
                return autoComplete;
            }
            set
            {
                autoComplete = value;
                timerAutocomplete.Enabled = autoComplete;
                // Clearing here stops characters typed before the mode change from leaking into
                // the next search.
                strFindText = string.Empty;
            }
        }

        private void Initialize()
        {
            timerAutocomplete.Tick += new EventHandler(timerAutocomplete_Tick);
            base.KeyPress += new KeyPressEventHandler(ACComboBox_KeyPress);
            // Example: typing "a" then "b" within 1500 ms searches "ab". After a longer pause,
            // typing "c" searches "c" alone.
            timerAutocomplete.Interval = 1500;
        }

        private void timerAutocomplete_Tick(object sender, EventArgs e)
        {
            strFindText = string.Empty;
            timerAutocomplete.Stop();
        }

        private void ACComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (autoComplete == true)
            {
                // Stopping here and starting again at the end restarts the countdown. The prefix
                // therefore expires 1.5 s after the last key, not after the first.
                timerAutocomplete.Stop();
                ACComboBox cmb = (ACComboBox)sender;
                if (cmb.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    strFindText = strFindText + Char.ToString(e.KeyChar);
                    // FindString does a case-insensitive prefix match from the top of the list and
                    // returns -1 when no item matches.
                    int index = cmb.FindString(strFindText);
                    if (index != -1)
                    {
                        cmb.SelectedIndex = index;
                    }
                    // Marking the key handled suppresses the list's built-in single-character
                    // jump, even when nothing matched. Unmatched characters stay in the prefix
                    // until the timer clears it.
                    e.Handled = true;
                }
                timerAutocomplete.Start();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ACComboBox
            // 
            this.ResumeLayout(false);
        }
        #endregion
    }
}
