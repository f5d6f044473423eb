/*
 * Saves a WinForms form's position, and optionally its size, to per-user disk settings under the
 * form's name, and puts the form back there later. Init forces a manual start position, hooks Load
 * and Closing, and applies the stored bounds at once; Load then applies them again. Closing writes
 * Left and Top, plus Width and Height when size saving is on, but only for a form in the normal
 * state.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System;
namespace Autodesk.Map.IM.Forms;

[Obsolete("Do not use the Autodesk.Map.IM.Forms.FormLocatorDisk anymore. Instead use the Autodesk.Map.IM.Settings.FormLocatorDisk which handles possible memory leaks.")]
public partial class FormLocatorDisk
{
    private Form formValue;

    /// <summary>
    /// Defaults to true when a constructor passes no value, through Init's optional parameter.
    /// </summary>
    private bool saveSizeValue;

    /// <summary>
    /// Prefix of every settings key. An empty or null name falls back to the assembly name and type
    /// name, for example Tools.MainForm, which gives keys such as Tools.MainForm_Left.
    /// </summary>
    private string mFormName = "";

    private bool isLoadedValue;

    /// <summary>
    /// Each locator owns its own Disk settings object. All values live in the "Form" section for
    /// the current user.
    /// </summary>
    private Autodesk.Map.IM.Settings.Disk mSettings = new Autodesk.Map.IM.Settings.Disk();

    public static void Add(Form form)
    {
        new FormLocatorDisk(form);
    }

    public static void Add(Form form, bool saveSize)
    {
        new FormLocatorDisk(form, saveSize);
    }

    public static void Add(Form form, string name, bool saveSize)
    {
        new FormLocatorDisk(form, name, saveSize);
    }

    public static void Add(Form form, string name)
    {
        new FormLocatorDisk(form, name);
    }

    public FormLocatorDisk(Form form)
    {
        Init(form, "");
    }

    public FormLocatorDisk(Form form, bool saveSize)
    {
        Init(form, "", saveSize);
    }

    public FormLocatorDisk(Form form, string name, bool saveSize)
    {
        Init(form, name, saveSize);
    }

    public FormLocatorDisk(Form form, string name)
    {
        Init(form, name);
    }

    private void Init(Form form, string name, bool saveSize = true)
    {
        isLoadedValue = false;
        formValue = form;
        saveSizeValue = saveSize;
        form.StartPosition = FormStartPosition.Manual;
        mFormName = name;
        if (Operators.CompareString(mFormName, "", false) == 0)
        {
            mFormName = formValue.GetType().Assembly.GetName().Name + "." + formValue.GetType().Name;
        }

        formValue.Load += FormLoad;
        formValue.Closing += FormClosing;
        // Called directly so the form is placed before it is shown; the Load handler then places
        // it a second time.
        FormLoad(null, null);
    }

    /// <summary>
    /// Puts the form at the bounds kept on disk for its name (the size too when saveSize).
    /// </summary>
    private void FormLoad(object sender, EventArgs e)
    {
        // int.MinValue marks a missing value. Both Left and Top must be stored, otherwise the form
        // keeps its designed position and size.
        int left = mSettings.ReadInt32("Form", mFormName + "_Left", Autodesk.Map.IM.Settings.Dependency.CurrentUser, int.MinValue);
        int top = mSettings.ReadInt32("Form", mFormName + "_Top", Autodesk.Map.IM.Settings.Dependency.CurrentUser, int.MinValue);
        if (left != int.MinValue && top != int.MinValue)
        {
            formValue.Left = left;
            formValue.Top = top;
            if (saveSizeValue)
            {
                // A missing Width or Height falls back to the form's current value.
                formValue.Width = mSettings.ReadInt32("Form", mFormName + "_Width", Autodesk.Map.IM.Settings.Dependency.CurrentUser, formValue.Width);
                formValue.Height = mSettings.ReadInt32("Form", mFormName + "_Height", Autodesk.Map.IM.Settings.Dependency.CurrentUser, formValue.Height);
            }
        }
        isLoadedValue = true;
    }

    /// <summary>
    /// Keeps the bounds of a normal (not minimized or maximized) form on disk.
    /// </summary>
    private void FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Minimized or maximized bounds are not written, so the last normal bounds stay stored.
        if (formValue.WindowState != FormWindowState.Normal)
        {
            return;
        }
        mSettings.Write("Form", mFormName + "_Left", Autodesk.Map.IM.Settings.Dependency.CurrentUser, formValue.Left);
        mSettings.Write("Form", mFormName + "_Top", Autodesk.Map.IM.Settings.Dependency.CurrentUser, formValue.Top);
        if (saveSizeValue)
        {
            mSettings.Write("Form", mFormName + "_Width", Autodesk.Map.IM.Settings.Dependency.CurrentUser, formValue.Width);
            mSettings.Write("Form", mFormName + "_Height", Autodesk.Map.IM.Settings.Dependency.CurrentUser, formValue.Height);
        }
    }
}
