/*
 * Builds a form at run time with one label and text box per Add call and shows it. After the
 * form's Confirmed event, it copies every box's text into mResults under the same name and raises
 * Executed. mInit marks the start of a new batch. While it is true, the next Add discards the
 * previous form, buttons and parameters and starts over, and Show does nothing. Show sets it back
 * to true, so the following Add begins a fresh form. Names are trimmed and upper-cased in both Add
 * and Item, so lookups ignore case and surrounding spaces.
 */
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Interaction;

public class MultiInputBox
{
    private CancelEventHandler ExecutedEvent;

    /// <summary>
    /// One instance reused for every confirmation; Cancel is overwritten each time, so a handler
    /// holding on to it sees later results.
    /// </summary>
    private CancelEventArgs mArgs;

    private ApplicationForm _mForm;

    private Button _mButtonOk;

    private Button _mButtonCancel;

    /// <summary>
    /// Maps each normalized name to its TextBox; read only when Confirmed fires.
    /// </summary>
    private Hashtable mParameters;

    /// <summary>
    /// Maps the same names to the text captured at confirmation; kept until the next confirmation,
    /// not cleared by Add.
    /// </summary>
    private Hashtable mResults;

    /// <summary>
    /// Vertical position in pixels for the next label; starts at 5 and grows by 45 per field.
    /// </summary>
    private int mTop;

    private bool mInit;

    public event CancelEventHandler Executed
    {
        add
        {
            CancelEventHandler cancelEventHandler = ExecutedEvent;
            CancelEventHandler comparand;
            do
            {
                comparand = cancelEventHandler;
                CancelEventHandler combined = (CancelEventHandler)Delegate.Combine(comparand, value);
                cancelEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ExecutedEvent, combined, comparand);
            }
            while ((object)cancelEventHandler != comparand);
        }
        remove
        {
            CancelEventHandler cancelEventHandler = ExecutedEvent;
            CancelEventHandler comparand;
            do
            {
                comparand = cancelEventHandler;
                CancelEventHandler remaining = (CancelEventHandler)Delegate.Remove(comparand, value);
                cancelEventHandler = global::System.Threading.Interlocked.CompareExchange(ref ExecutedEvent, remaining, comparand);
            }
            while ((object)cancelEventHandler != comparand);
        }
    }

    private ApplicationForm mForm
    {
        get
        {
            return _mForm;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // Moves the Confirmed subscription to the newly assigned form; assigning null detaches
            // it from the old one.
            ConfirmedEventHandler handler = mForm_Confirmed;
            ApplicationForm applicationForm = _mForm;
            if (applicationForm != null)
            {
                applicationForm.Confirmed -= handler;
            }
            _mForm = value;
            applicationForm = _mForm;
            if (applicationForm != null)
            {
                applicationForm.Confirmed += handler;
            }
        }
    }

    private Button mButtonOk
    {
        get
        {
            return _mButtonOk;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = mButtonOk_Click;
            Button mButtonOk = _mButtonOk;
            if (mButtonOk != null)
            {
                mButtonOk.Click -= handler;
            }
            _mButtonOk = value;
            mButtonOk = _mButtonOk;
            if (mButtonOk != null)
            {
                mButtonOk.Click += handler;
            }
        }
    }

    private Button mButtonCancel
    {
        get
        {
            return _mButtonCancel;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = mButtonCancel_Click;
            Button mButtonCancel = _mButtonCancel;
            if (mButtonCancel != null)
            {
                mButtonCancel.Click -= handler;
            }
            _mButtonCancel = value;
            mButtonCancel = _mButtonCancel;
            if (mButtonCancel != null)
            {
                mButtonCancel.Click += handler;
            }
        }
    }

    public MultiInputBox()
    {
        mArgs = new CancelEventArgs();
        // These objects are replaced by the first Add, because mInit is true; assigning through
        // the properties moves the Confirmed and Click handlers each time.
        mForm = new ApplicationForm(Application.Active);
        mButtonOk = new Button();
        mButtonCancel = new Button();
        mParameters = new Hashtable();
        mResults = new Hashtable();
        mTop = 5;
        mInit = true;
    }

    public void Add(string name, string title)
    {
        Add(name, title, "");
    }

    public void Add(string name, string title, string defaultvalue)
    {
        if (mInit)
        {
            // Starts a new batch: a fresh form and buttons, an empty parameter table and layout
            // reset to the top; earlier results stay readable through Item.
            mInit = false;
            mForm = new ApplicationForm(Application.Active);
            mButtonOk = new Button();
            mButtonCancel = new Button();
            mParameters.Clear();
            mTop = 5;
        }
        // Hashtable.Add throws ArgumentException on a repeated key, so "name" and " NAME " in one
        // batch collide; a null name throws on Trim.
        name = name.Trim().ToUpper();
        Label label = new Label();
        TextBox textBox = new TextBox();
        mForm.Controls.Add(label);
        mForm.Controls.Add(textBox);
        mParameters.Add(name, textBox);
        // Layout example: the first field puts its label at 5 and its box at 25, and the next
        // label starts at 50.
        label.Left = 10;
        label.Top = mTop;
        label.Width = 500;
        label.Height = 20;
        label.Text = title;
        mTop += 20;
        textBox.Left = 10;
        textBox.Top = mTop;
        textBox.Width = 210;
        textBox.Height = 20;
        textBox.Text = defaultvalue;
        mTop += 25;
    }

    public string Item(string name)
    {
        return Conversions.ToString(mResults[name.Trim().ToUpper()]);
    }

    public void Show()
    {
        Show("Input");
    }

    public void Show(string title)
    {
        // Skips showing when nothing was added since the last Show, including after a button has
        // released mForm.
        if (mParameters.Count == 0 || mInit)
        {
            return;
        }
        mForm.Text = title;
        // With two fields mTop is 95, so the buttons sit at 105 and the form is 165 pixels high.
        mButtonOk.Top = mTop + 10;
        mButtonCancel.Top = mTop + 10;
        mButtonOk.Width = 100;
        mButtonCancel.Width = 100;
        mButtonOk.Left = 10;
        mButtonCancel.Left = 120;
        mButtonOk.Text = "OK";
        mButtonCancel.Text = "Cancel";
        mForm.Controls.Add(mButtonOk);
        mForm.Controls.Add(mButtonCancel);
        mForm.AutoSize = false;
        mForm.Height = mTop + 10 + 60;
        mForm.Width = 240;
        if (Product.UPLAN != ProductInfo.CurrentlyRunning)
        {
            Application active = Application.Active;
            active?.Desktop.Activate();
        }
        mForm.Show();
        // The next Add therefore starts a new form rather than appending to the one just shown.
        mInit = true;
    }

    private void mButtonOk_Click(object sender, EventArgs e)
    {
        // The form is closed with the OK result, disposed, and released through the setter, which
        // also detaches Confirmed.
        mForm.Close(DialogResult.OK);
        mForm.Dispose();
        mForm = null;
    }

    private void mButtonCancel_Click(object sender, EventArgs e)
    {
        mForm.Close(DialogResult.Cancel);
        mForm.Dispose();
        mForm = null;
    }

    private void mForm_Confirmed(object sender, ConfirmedEventArgs e)
    {
        mResults.Clear();
        IDictionaryEnumerator enumerator = mParameters.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Hashtable entries are always DictionaryEntry, so the fallback default is not reached
            // here.
            DictionaryEntry dictionaryEntry = enumerator.Current as DictionaryEntry? ?? default(DictionaryEntry);
            TextBox textBox = (TextBox)dictionaryEntry.Value;
            // Keys are the normalized names from Add, so Item finds them after applying the same
            // trim and upper-casing.
            mResults.Add(RuntimeHelpers.GetObjectValue(dictionaryEntry.Key), textBox.Text);
        }
        // Cancel is false only for DialogResult.OK; any other close result counts as cancelled,
        // and the results are still filled.
        mArgs.Cancel = e.Result != DialogResult.OK;
        CancelEventHandler executedEvent = ExecutedEvent;
        executedEvent?.Invoke(this, mArgs);
    }
}
