/*
 * Remembers where a WinForms Form or WPF Window sat on screen, and optionally how big it was, in a
 * per-name record read and written through a FormLocationList built on the given connection. Init
 * looks up the record, clamps it to the primary screen and copies it into a cache of doubles
 * (LoadData). The control's Load or Loaded event then either applies that cache to the control or,
 * when no record was read, fills the cache from the control's current bounds. After that, moves
 * and resizes keep the cache current, and Closing writes the cache back as an insert or an update
 * and then unhooks the handlers; Dispose unhooks them without saving.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
namespace Autodesk.Map.IM.Forms;

public partial class FormLocator : IDisposable
{
    /// <summary>
    /// When false, the control's size is neither applied from the cache nor captured into it. The
    /// constructors force it false for fixed-border forms and for NoResize windows.
    /// </summary>
    private bool saveSizeValue;

    /// <summary>
    /// Key of the stored record: the caller's name, or else the assembly name and type name, plus
    /// the control's Name when it is set, joined with dots.
    /// </summary>
    private string nameValue;

    /// <summary>
    /// Set once Load or Loaded has run. Until then, size and location events leave the cache alone
    /// and Closing saves nothing.
    /// </summary>
    private bool isLoadedValue;

    private IDbConnection mConnection;

    /// <summary>
    /// Cached bounds, in pixels for a Form or device-independent units for a Window. They are held
    /// as doubles so WPF values are not rounded until they are written as ints.
    /// </summary>
    private double mLeft;

    private double mTop;

    private double mHeight;

    private double mWidth;

    private Data.Doc.Forms.FormLocationList mFormLocationList;

    private Form formValue;

    private Window windowValue;

    /// <summary>
    /// True only after a stored record was copied into the cache. AfterLoaded uses it to decide
    /// whether to apply the cache or capture the live bounds.
    /// </summary>
    private bool isDataRead;

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.")]
    public static void Add(IDbConnection connection, Form form)
    {
        // The new locator is referenced only by the handlers it attaches to the form, so the
        // caller cannot dispose it.
        new FormLocator(connection, form);
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.")]
    public static void Add(IDbConnection connection, Form form, bool saveSize)
    {
        new FormLocator(connection, form, "", saveSize);
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.")]
    public static void Add(IDbConnection connection, Form form, string name, bool saveSize)
    {
        new FormLocator(connection, form, name, saveSize);
    }

    public FormLocator(IDbConnection connection, Form form, string name = "", bool saveSize = true)
    {
        // Only a form with a None, Sizable or SizableToolWindow border may have its size restored.
        // Every other border style keeps the form's designed size.
        switch (form.FormBorderStyle)
        {
            case FormBorderStyle.None:
            case FormBorderStyle.Sizable:
            case FormBorderStyle.SizableToolWindow:
                break;
            default:
                saveSize = false;
                break;
        }

        Init(connection, form, name, saveSize);
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.")]
    public static void Add(IDbConnection connection, Window window)
    {
        new FormLocator(connection, window);
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.")]
    public static void Add(IDbConnection connection, Window window, bool saveSize)
    {
        new FormLocator(connection, window, "", saveSize);
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.")]
    public static void Add(IDbConnection connection, Window window, string name, bool saveSize)
    {
        new FormLocator(connection, window, name, saveSize);
    }

    public FormLocator(IDbConnection connection, Window window, string name = "", bool saveSize = true)
    {
        // Only NoResize turns size saving off; CanMinimize, CanResize and CanResizeWithGrip keep
        // the caller's value.
        switch (window.ResizeMode)
        {
            case ResizeMode.NoResize:
                saveSize = false;
                break;
        }

        Init(connection, window, name, saveSize);
    }

    private void Init(IDbConnection connection, object value, string name, bool saveSize)
    {
        mConnection = connection;
        // With no connection, nothing is hooked and the control keeps its own placement.
        if (mConnection == null)
        {
            return;
        }

        // The connection is cast to Data.Provider.Connection, so any other IDbConnection type
        // throws InvalidCastException here.
        mFormLocationList = new Data.Doc.Forms.FormLocationList((Data.Provider.Connection)connection);
        isLoadedValue = false;
        isDataRead = false;
        saveSizeValue = saveSize;
        if (value is Form form)
        {
            formValue = form;
            // A Manual start position makes WinForms honour the Left and Top values set by this
            // class instead of placing the form itself.
            form.StartPosition = FormStartPosition.Manual;
            // CompareString treats null like an empty string, so either one falls back to the
            // derived name. Example: a MainForm named frmMain in assembly Tools gives
            // Tools.MainForm.frmMain.
            if (Operators.CompareString(name, "", false) > 0)
            {
                nameValue = name;
            }
            else
            {
                nameValue = formValue.GetType().Assembly.GetName().Name + "." + formValue.GetType().Name;
                if (Operators.CompareString(formValue.Name, "", false) > 0)
                {
                    nameValue = nameValue + "." + formValue.Name;
                }
            }

            // The record is read before the Load handler is attached, so the cache is ready when
            // Load fires.
            LoadData(formValue);
            formValue.Closing += Closing;
            formValue.SizeChanged += DimensionOrLocationChanged;
            formValue.LocationChanged += DimensionOrLocationChanged;
            formValue.Load += AfterLoaded;
        }

        if (!(value is Window))
        {
            return;
        }

        windowValue = (Window)value;
        if (Operators.CompareString(name, "", false) > 0)
        {
            nameValue = name;
        }
        else
        {
            nameValue = windowValue.GetType().Assembly.GetName().Name + "." + windowValue.GetType().Name;
            if (Operators.CompareString(windowValue.Name, "", false) > 0)
            {
                nameValue = nameValue + "." + windowValue.Name;
            }
        }

        LoadData(windowValue);
        windowValue.Closing += Closing;
        windowValue.SizeChanged += DimensionOrLocationChanged;
        windowValue.LocationChanged += DimensionOrLocationChanged;
        windowValue.Loaded += AfterLoaded;
    }

    /// <summary>
    /// Copies the live bounds into the cache, including the size only when saveSizeValue is set.
    /// Otherwise the cached size keeps whatever LoadData left there.
    /// </summary>
    private void WriteCache(object control)
    {
        if (control is Form form)
        {
            mLeft = form.Left;
            mTop = form.Top;
            if (saveSizeValue)
            {
                mHeight = form.Height;
                mWidth = form.Width;
            }
        }

        if (!(control is Window))
        {
            return;
        }

        Window window = (Window)control;
        mLeft = window.Left;
        mTop = window.Top;
        if (saveSizeValue)
        {
            mHeight = window.Height;
            mWidth = window.Width;
        }
    }

    /// <summary>
    /// Applies the cache only to a control that is visible and in the normal state, so minimized or
    /// maximized controls keep their bounds. Form values pass through Math.Round and a checked int
    /// cast: 12.5 becomes 12, and a value beyond int range throws OverflowException.
    /// </summary>
    private void ReadCache(object control)
    {
        if (control is Form form && form.WindowState == FormWindowState.Normal && form.Visible)
        {
            form.Left = checked((int)Math.Round(mLeft));
            form.Top = checked((int)Math.Round(mTop));
            if (saveSizeValue)
            {
                form.Height = checked((int)Math.Round(mHeight));
                form.Width = checked((int)Math.Round(mWidth));
            }
        }

        if (control is not Window window || window.WindowState != WindowState.Normal || !window.IsVisible)
        {
            return;
        }

        window.Left = mLeft;
        window.Top = mTop;
        if (saveSizeValue)
        {
            window.Height = mHeight;
            window.Width = mWidth;
        }
    }

    /// <summary>
    /// With a stored record, the cache is pushed onto the control. Without one, the control's
    /// current bounds seed the cache so that Closing has values to save.
    /// </summary>
    private void AfterLoaded(object sender, EventArgs e)
    {
        if (isDataRead)
        {
            ReadCache(RuntimeHelpers.GetObjectValue(sender));
        }
        else
        {
            WriteCache(RuntimeHelpers.GetObjectValue(sender));
        }

        // From here on, moves and resizes update the cache, and Closing will save it.
        isLoadedValue = true;
    }

    private void DimensionOrLocationChanged(object sender, EventArgs e)
    {
        if (isLoadedValue)
        {
            WriteCache(RuntimeHelpers.GetObjectValue(sender));
        }
    }

    private void LoadData(object value)
    {
        // Clamping uses only the primary screen's bounds.
        Rectangle bounds = Screen.PrimaryScreen.Bounds;
        Data.Doc.Forms.FormLocation formLocation;
        Application active = Application.Active;
        // With an active application, the record is looked up per user and client identity;
        // otherwise it is looked up by name alone. Exceptions from this lookup are outside the try
        // below and are not caught.
        formLocation = ((active != null) ? mFormLocationList.GetFormLocation(nameValue, active.UserId, active.ClientIdentity) : mFormLocationList.GetFormLocation(nameValue));
        try
        {
            if (formLocation != null)
            {
                mLeft = formLocation.Left;
                mTop = formLocation.Top;
                if (mLeft < 0.0)
                {
                    mLeft = 0.0;
                }

                if (mTop < 0.0)
                {
                    mTop = 0.0;
                }

                // Keeps the top-left corner at least 100 units inside the primary screen's right
                // and bottom edges. Example: on a 1920-wide screen a stored Left of 1900 becomes
                // 1820, and a stored Left of -30 was already raised to 0.
                if (mLeft > bounds.Width - 100)
                {
                    mLeft = bounds.Width - 100;
                }

                if (mTop > bounds.Height - 100)
                {
                    mTop = bounds.Height - 100;
                }

                if (saveSizeValue)
                {
                    mWidth = formLocation.Width;
                    mHeight = formLocation.Height;
                }
                else
                {
                    mWidth = (mHeight == double.NaN) ? (-1) : 0;
                }

                // Set last, so a failure while copying leaves it false and AfterLoaded captures
                // the live bounds instead.
                isDataRead = true;
            }
        }
        catch (System.Exception ex)
        {
            ProjectData.SetProjectError(ex);
            isDataRead = false;
            ProjectData.ClearProjectError();
        }

        // When Server.IsWeb() is true, the form is also positioned here at once from the cache,
        // even if no record was found.
        if (Server.IsWeb() && value is Form form)
        {
            form.Left = checked((int)Math.Round(mLeft));
            form.Top = checked((int)Math.Round(mTop));
            if (saveSizeValue)
            {
                form.Height = checked((int)Math.Round(mHeight));
                form.Width = checked((int)Math.Round(mWidth));
            }
        }
    }

    /// <summary>
    /// Stores the cached bounds under the form's name (per user and client identity while an
    /// application is active) and lets go of the form.
    /// </summary>
    private void Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (isLoadedValue)
        {
            Application active = Application.Active;
            Data.Doc.Forms.FormLocation formLocation = (active != null) ? mFormLocationList.GetFormLocation(nameValue, active.UserId, active.ClientIdentity) : mFormLocationList.GetFormLocation(nameValue);
            // A missing record is created and inserted, carrying user and client identity only
            // when an application is active. An existing record is updated in place.
            bool isNew = formLocation == null;
            if (isNew)
            {
                formLocation = new Data.Doc.Forms.FormLocation();
                formLocation.Name = nameValue;
                if (active != null)
                {
                    formLocation.UserId = active.UserId;
                    formLocation.ClientIdentity = active.ClientIdentity;
                }
            }
            // Values are rounded to even and cast with overflow checking before being stored as
            // ints, the same way ReadCache does it.
            formLocation.Left = checked((int)Math.Round(mLeft));
            formLocation.Top = checked((int)Math.Round(mTop));
            formLocation.Width = checked((int)Math.Round(mWidth));
            formLocation.Height = checked((int)Math.Round(mHeight));
            if (isNew)
                mFormLocationList.Insert(formLocation);
            else
                mFormLocationList.Update(formLocation);
        }
        // Runs even when nothing was saved, so a closed control no longer holds on to this
        // locator.
        ReleaseResources();
    }

    private void ReleaseResources()
    {
        if (formValue != null && !formValue.IsDisposed)
        {
            formValue.Closing -= Closing;
            formValue.SizeChanged -= DimensionOrLocationChanged;
            formValue.LocationChanged -= DimensionOrLocationChanged;
            formValue.Load -= AfterLoaded;
            formValue = null;
        }

        if (windowValue != null)
        {
            windowValue.Closing -= Closing;
            windowValue.SizeChanged -= DimensionOrLocationChanged;
            windowValue.LocationChanged -= DimensionOrLocationChanged;
            windowValue.Loaded -= AfterLoaded;
            windowValue = null;
        }

        if (mConnection != null)
        {
            mConnection = null;
        }
    }

    /// <summary>
    /// Unhooks the control without saving. If this runs before the control closes, Closing never
    /// fires for this locator and no bounds are stored.
    /// </summary>
    public void Dispose()
    {
        ReleaseResources();
        GC.SuppressFinalize(this);
    }
}
