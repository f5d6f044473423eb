/*
 * Attaches autocomplete suggestions, drawn from stored history, to a text box and records the
 * typed text when focus leaves. The constructor loads the history for the identifier into the
 * custom source. The first Leave stores the text with the capacity, then switches autocomplete off
 * and unsubscribes, so each instance records only once. The control must be a TextBox; any other
 * control makes the as-cast return null and the constructor throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    //this class pardons you a time to niggle the  auto-suggest order
    public class Suggestor
    {
        private Control m_monitorControl = null;
        private string m_idenfifier = null;
        private int m_capacity = 0;

        public Suggestor(Control monitorControl, string identifier, int capacity)
        {
            m_monitorControl = monitorControl;
            m_idenfifier = identifier;
            m_capacity = capacity;
            TextBox textBox = monitorControl as TextBox;
            textBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            // The identifier selects which history list feeds this box's suggestions.
            List<string> histories = HistoryHelper.FindHistory(m_idenfifier);
            textBox.AutoCompleteCustomSource.AddRange(histories.ToArray());
            
            monitorControl.Leave += new EventHandler(monitorControl_Leave);
        }
        void monitorControl_Leave(object sender, EventArgs e)
        {
            // Text is recorded even when it is empty; the capacity is passed on unchanged.
            HistoryHelper.AddToHistory(m_idenfifier, m_monitorControl.Text, m_capacity);
            TextBox textbox = sender as TextBox;
            textbox.AutoCompleteMode = AutoCompleteMode.None;
            textbox.AutoCompleteSource = AutoCompleteSource.None;
            // Removing a new delegate works because delegates compare equal by target and method.
            textbox.Leave -= new EventHandler(monitorControl_Leave);
        }
    }
}
