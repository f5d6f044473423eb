/*
 * Remembers where a WinForms form was, and optionally its size, using the per-user Disk settings
 * under the "Form" theme. Init hooks the form's Load and FormClosing events. On Load the stored
 * values are read back and applied. On FormClosing they are written out, but only while the window
 * is in normal state. Keys join a per-form name with a suffix such as "_Left", and Dispose unhooks
 * both handlers.
 */
using System;
using JetBrains.Annotations;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Settings;

#pragma warning disable 1591
namespace Autodesk.Map.IM.Forms.Desktop
{
  /// <summary>
  /// Keeps a form's position (and, when asked, its size) in the user's disk settings: restored when the form loads,
  /// stored when it closes. Hold the instance and call Dispose in the end.
  /// </summary>
  public class FormLocatorDisk:IDisposable
  {
    #region Constants
    /// <summary>
    /// All forms share this one theme file, so the mName prefix on each key is what keeps their
    /// values apart.
    /// </summary>
    private const string FormTheme = "Form";
    private const string FormLeft = "_Left";
    private const string FormTop = "_Top";
    private const string FormHeight = "_Height";
    private const string FormWidth = "_Width";
    #endregion

    private Form mForm;
    private string mName;
    private bool mSaveSize;
    /// <summary>
    /// Disk caches each loaded theme table in a static map, so separate locators see each other's
    /// writes without rereading the file.
    /// </summary>
    private readonly Disk mSettings = new Disk();

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form)
    {
      
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form, bool saveSize)
    {  
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form, [NotNull]string name, bool saveSize)
    {
      
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form, [NotNull]string name)
    {
      
    }

    public FormLocatorDisk([NotNull]object form)
    {
      Init(form, "", true);
    }

    public FormLocatorDisk([NotNull]object form, bool saveSize)
    {
      Init(form, "", saveSize);
    }

    public FormLocatorDisk([NotNull]object form, [NotNull]string name, bool saveSize)
    {
      Init(form, name, saveSize);
    }

    public FormLocatorDisk([NotNull]object form, [NotNull]string name)
    {
      Init(form, name, true);
    }

    private void Init(object form, string name, bool saveSize)
    {
      // Anything that is not a Form leaves mForm null, so no handlers are hooked and Dispose does
      // nothing.
      mForm = form as Form;
      mSaveSize = saveSize;
      if (mForm == null)
      {
        return;
      }
      // Without a name the prefix is assembly name plus type name, so every instance of one form
      // class shares a single stored position.
      mName = string.IsNullOrEmpty(name) ? mForm.GetType().Assembly.GetName().Name + "." + mForm.GetType().Name : name;
      mForm.Load += FormLoad;
      mForm.FormClosing += FormClosing;
    }

    private void FormLoad(object sender, EventArgs e)
    {
      // int.MinValue marks a missing value; if either coordinate is absent, neither location nor
      // size is restored.
      int left = mSettings.ReadInt32(FormTheme, mName + FormLeft, Dependency.CurrentUser, int.MinValue);
      int top = mSettings.ReadInt32(FormTheme, mName + FormTop, Dependency.CurrentUser, int.MinValue);
      if (left == int.MinValue || top == int.MinValue)
      {
        return;
      }
      // Manual is required; otherwise the form's start position setting would override the
      // Location assigned next.
      mForm.StartPosition = FormStartPosition.Manual;
      mForm.Location = new Point(left, top);
      if (mSaveSize)
      {
        // The current width and height are the defaults, so a missing size key leaves that
        // dimension unchanged.
        int width = mSettings.ReadInt32(FormTheme, mName + FormWidth, Dependency.CurrentUser, mForm.Width);
        int height = mSettings.ReadInt32(FormTheme, mName + FormHeight, Dependency.CurrentUser, mForm.Height);
        mForm.Size = new Size(width, height);
      }
    }

    private void FormClosing(object sender, FormClosingEventArgs e)
    {
      // A minimized or maximized window is skipped, since its bounds don't describe the normal
      // window, and the previously stored values stay.
      if (mForm.WindowState != FormWindowState.Normal)
      {
        return;
      }
      // Each Disk write rewrites the whole theme file.
      mSettings.Write(FormTheme, mName + FormLeft, Dependency.CurrentUser, mForm.Left);
      mSettings.Write(FormTheme, mName + FormTop, Dependency.CurrentUser, mForm.Top);
      if (mSaveSize)
      {
        mSettings.Write(FormTheme, mName + FormWidth, Dependency.CurrentUser, mForm.Width);
        mSettings.Write(FormTheme, mName + FormHeight, Dependency.CurrentUser, mForm.Height);
      }
    }

    public void Dispose()
    {
      if (mForm != null)
      {
        mForm.Load -= FormLoad;
        mForm.FormClosing -= FormClosing;
        // Clearing mForm makes a second Dispose call a no-op.
        mForm = null;
      }
      GC.SuppressFinalize(this);
    }
  }
}
#pragma warning restore 1591
