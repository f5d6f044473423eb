/*
 * Hosts a native viewer inside a Windows Forms control and exposes it as an API View. The viewer
 * and the view are built only when the control's window is created, and only if a DocumentControl
 * with a Document has been assigned by then. After that, resize and focus messages, focus
 * requests, full-screen and selection-drag settings are passed to the viewer. In design mode the
 * overridden handlers fall back to base behaviour, so no viewer is created. Disposal tears things
 * down in order: the view first, then the GCHandle that the native viewer holds to it, then the
 * viewer itself.
 */
namespace Autodesk.Pelvotor.Api.Controls
{

/// <summary>
/// Supplies the designer toolbox icon from an embedded bitmap resource found relative to the
/// ViewControl type.
/// </summary>
[global::System.Drawing.ToolboxBitmap(typeof(ViewControl), "Autodesk.Navisworks.Api.Controls.ViewControl.bmp")]
public class ViewControl : System.Windows.Forms.Control
{
    /// <summary>
    /// Creates no viewer here; that waits for window-creation message 1, handled in WndProcImpl.
    /// </summary>
    public ViewControl()
    {
    }


    /// <summary>
    /// Reached only from Dispose(true). It skips teardown in design mode, where no viewer or view
    /// was ever created.
    /// </summary>
    private void ReleaseResources()
    {
        if (!DesignMode)
        {
            DisposeImpl();
        }
    }


    /// <summary>
    /// Gives keyboard focus to the native viewer. It does nothing in design mode, while
    /// DocumentControl is null, or before a viewer exists.
    /// </summary>
    public void SetActiveView()
    {
        if (!DesignMode)
        {
            SetActiveViewImpl();
        }
    }


    /// <summary>
    /// Must be assigned before the window handle is created. The setter only stores the value, and
    /// in this class the viewer is built from it solely when message 1 arrives.
    /// </summary>
    public DocumentControl DocumentControl
    {
        get
        {
            return m_document_control;
        }

        set
        {
            m_document_control = value;
        }
    }

    /// <summary>
    /// Null in design mode and until OnWmCreateImpl has run; it is null again after disposal.
    /// </summary>
    public View View
    {
        get
        {
            if (DesignMode)
            {
                return null;
            }
            
            return ViewGetImpl();
        }
    }

    /// <summary>
    /// Backed by m_proxy_allow_selection_drag, so the value survives while no viewer exists. The
    /// getter refreshes the proxy from the viewer when one exists; otherwise it returns the last
    /// value set, false by default. Example: setting true before the handle exists only stores
    /// true, and OnWmCreateImpl later pushes that true to the new viewer.
    /// </summary>
    public bool AllowCurrentSelectionDrag
    {
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        get
        {
            if (!DesignMode)
            {
                AllowCurrentSelectionDragGetImpl();
            }

            return m_proxy_allow_selection_drag;
        }

        [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        set
        {
            m_proxy_allow_selection_drag = value;
            
            if (!DesignMode)
            {
                AllowCurrentSelectionDragSetImpl();
            }
        }
    }

    /// <summary>
    /// With no viewer the getter reports false and the setter drops the value, so a value set
    /// before creation is not replayed later.
    /// </summary>
    public bool FullScreen
    {
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        get
        {
            global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer = m_ow_viewer;

            if (viewer != null)
            {
                bool isFullScreen = viewer.IsFullScreen();

                // KeepAlive(this) keeps the control reachable until the native call has returned,
                // so it cannot be finalized in the middle of that call; the same pattern recurs
                // below.
                global::System.GC.KeepAlive(this);
                return isFullScreen;
            }

            global::System.GC.KeepAlive(this);
            return false;
        }

        [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        set
        {
            global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer = m_ow_viewer;

            if (viewer != null)
            {
                viewer.SetFullScreen(value);
            }

            global::System.GC.KeepAlive(this);
        }
    }

    protected override void OnCreateControl()
    {
        if (DesignMode)
        {
            base.OnCreateControl();
        }
        
        else
        {
            OnCreateControlImpl();
        }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        if (DesignMode)
        {
            base.OnPaint(e);
            // In the designer, passes e and a fixed label to Module1.ap instead of showing a view.
            global::Module1.ap(e, "Navisworks ViewControl");
        }
        
        else
        {
            OnPaintImpl(e);
        }
    }

    /// <summary>
    /// Treats the four arrow keys and Home as input keys, so they reach this control instead of
    /// moving focus to another control; every other key follows the base rule.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    protected override bool IsInputKey(global::System.Windows.Forms.Keys keyData)
    {
        switch (keyData)
        {
        case System.Windows.Forms.Keys.Up:
        case System.Windows.Forms.Keys.Down:
        case System.Windows.Forms.Keys.Left:
        case System.Windows.Forms.Keys.Right:
        case System.Windows.Forms.Keys.Home:
            return true;
        }

        return base.IsInputKey(keyData);
    }

    /// <summary>
    /// The LinkDemand requires immediate callers to hold unmanaged-code permission.
    /// </summary>
    [global::System.Security.Permissions.SecurityPermission(
                                                            global::System.Security.Permissions.SecurityAction.LinkDemand,
                                                            Flags = global::System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref global::System.Windows.Forms.Message m)
    {
        if (DesignMode)
        {
            base.WndProc(ref m);
        }

        else
        {
            WndProcImpl(ref m);
        }
    }


    /// <summary>
    /// Pushes the proxy value to the viewer. With no viewer the value waits in the proxy until
    /// OnWmCreateImpl calls this method.
    /// </summary>
    private void AllowCurrentSelectionDragSetImpl()
    {
        global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer = m_ow_viewer;

        if (viewer != null)
        {
            viewer.SetAllowCurrentSelectionDrag(m_proxy_allow_selection_drag);
        }

        global::System.GC.KeepAlive(this);
    }


    /// <summary>
    /// Leaves the proxy unchanged when no viewer exists.
    /// </summary>
    private void AllowCurrentSelectionDragGetImpl()
    {
        global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer = m_ow_viewer;

        if (viewer != null)
        {
            m_proxy_allow_selection_drag = viewer.GetAllowCurrentSelectionDrag();
        }

        global::System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The order matters. The API view is destroyed first. Next, the GCHandle stored in the viewer
    /// is freed and the stored pointer is zeroed, so a repeat call cannot free it twice. Last, the
    /// viewer is disposed and cleared. Running this again finds both fields null and does nothing.
    /// </summary>
    private void DisposeImpl()
    {
        global::Autodesk.Pelvotor.Api.View view = m_api_view;

        if (view != null)
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.ApplicationImpl.DestroyView(view);
            m_api_view = null;
        }

        global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer = m_ow_viewer;

        if (viewer != null)
        {
            System.IntPtr managedView = viewer.GetManagedView();

            if (System.IntPtr.Zero != managedView)
            {
                // Recovers the handle made by GCHandle.Alloc in OnWmCreateImpl; freeing it lets
                // the view be collected.
                global::System.Runtime.InteropServices.GCHandle handle = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(m_ow_viewer.GetManagedView());

                handle.Free();
                m_ow_viewer.SetManagedView(global::System.IntPtr.Zero);
            }

            global::Autodesk.Pelvotor.Api.Interop.LcOwViewer disposableViewer = m_ow_viewer;

            if (disposableViewer != null)
            {
                disposableViewer.Dispose();
            }

            m_ow_viewer = null;
        }
    }


    private void WndProcImpl(ref global::System.Windows.Forms.Message m)
    {
        // Base processing runs first for every message, and the cases below add viewer work after
        // it.
        base.WndProc(ref m);
        int message = m.Msg;
        global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer;

        switch (message)
        {
        // Builds the viewer only once the API reports itself initialised, calling OnWmCreateImpl
        // with the window handle through AbortOnException.CallAction.
        case 1:
            if (global::Autodesk.Pelvotor.Internal.ApiImplementation.ApplicationImpl.IsApiInitialised())
            {
                global::System.IntPtr hwnd = m.HWnd;

                global::Autodesk.Pelvotor.Api.Interop.AbortOnException.CallAction(new global::Autodesk.Pelvotor.Api.Interop.AbortOnException.Action1<global::System.IntPtr>(OnWmCreateImpl), 
                                                                                    hwnd);
            }

            break;

        // Messages 5 and 7 are passed on only when a DocumentControl is set and a viewer exists
        // that is not disposed.
        case 5:
            if (DocumentControl != null)
            {
                viewer = m_ow_viewer;

                if (viewer != null && !viewer.IsDisposed)
                {
                    m_ow_viewer.DoMyOnSize();
                }
            }

            break;

        case 7:
            if (DocumentControl != null)
            {
                viewer = m_ow_viewer;

                if (viewer != null && !viewer.IsDisposed)
                {
                    m_ow_viewer.DoMySetFocus();
                }
            }

            break;
        }

        global::System.GC.KeepAlive(this);
    }

    private void OnCreateControlImpl()
    {
        // CheckInitialised is called before base.OnCreateControl, so the base creation logic runs
        // only after it returns.
        global::Autodesk.Pelvotor.Internal.ApiImplementation.ApplicationImpl.CheckInitialised();
        base.OnCreateControl();
    }


    private void SetActiveViewImpl()
    {
        if (DocumentControl != null)
        {
            global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer = m_ow_viewer;

            if (viewer != null)
            {
                viewer.DoMySetFocus();
            }
        }

        global::System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Does nothing unless DocumentControl and its Document are both set, which leaves View null
    /// and makes painting show a status message.
    /// </summary>
    private void OnWmCreateImpl(System.IntPtr hwnd)
    {
        if (DocumentControl != null && DocumentControl.Document != null)
        {
            global::Autodesk.Pelvotor.Api.Interop.LcOwViewer newViewer = new global::Autodesk.Pelvotor.Api.Interop.LcOwViewer(DocumentControl.Document.State,
                                                                                                                                  hwnd);

            m_ow_viewer = newViewer;

            global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer = newViewer;
            global::Autodesk.Pelvotor.Api.View               view   = global::Autodesk.Pelvotor.Internal.ApiImplementation.ApplicationImpl.CreateView(DocumentControl.Document,
                                                                                                                                                        viewer);

            m_api_view = view;
            global::Autodesk.Pelvotor.Api.Interop.LcOwViewer currentViewer = m_ow_viewer;
            // A normal GCHandle keeps the view alive while the native viewer holds only its
            // IntPtr; DisposeImpl frees that handle.
            System.IntPtr                                      viewHandle    = (System.IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(view);

            currentViewer.SetManagedView(viewHandle);
            // The sequence is create, then attach, then register the viewer with the document
            // state, and last push the saved selection-drag flag to it.
            m_ow_viewer.DoMyCreate();
            m_ow_viewer.DoMyAttach();
            DocumentControl.Document.State.DoMySetViewer(m_ow_viewer);
            AllowCurrentSelectionDragSetImpl();
        }
    }

    private void OnPaintImpl(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);
        string message;
        bool viewReady = false;
        global::Autodesk.Pelvotor.Api.Interop.LcOwViewer viewer;
        global::Autodesk.Pelvotor.Api.View               view;

        // viewReady needs the Document, the viewer and the view to be non-null and not disposed.
        // When it holds, nothing beyond base painting happens here.
        if (DocumentControl != null
            && DocumentControl.Document != null
            && !DocumentControl.Document.IsDisposed)
        {
            viewer = m_ow_viewer;

            if (viewer != null && !viewer.IsDisposed)
            {
                view = m_api_view;

                if (view != null && !view.IsDisposed)
                {
                    viewReady = true;
                }
            }
        }

        // Otherwise the first failing check picks the text. For example, a live document with a
        // live viewer but a null view gives the "View is disposed" text, and a null viewer gives
        // the "This is disposed" text.
        if (!viewReady)
        {
            message = "Navisworks ViewControl";

            if (DocumentControl == null)
            {
                message = "Navisworks ViewControl - DocumentControl is null";
            }

            else if (DocumentControl.Document == null)
            {
                message = "Navisworks ViewControl - DocumentControl is disposed";
            }

            else if (DocumentControl.Document.IsDisposed)
            {
                message = "Navisworks ViewControl - DocumentControl.Document is disposed";
            }

            else
            {
                viewer = m_ow_viewer;

                if (viewer != null && !viewer.IsDisposed)
                {
                    view = m_api_view;

                    if (view == null || view.IsDisposed)
                    {
                        message = "Navisworks ViewControl - View is disposed";
                    }
                }
                else
                {
                    message = "Navisworks ViewControl - This is disposed";
                }
            }

            global::Module1.ap(e, message);
        }

        global::System.GC.KeepAlive(this);
    }


    private global::Autodesk.Pelvotor.Api.View ViewGetImpl()
    {
        return m_api_view;
    }

    [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        // Only the disposing path releases the view, the handle and the viewer. The finally block
        // makes sure base.Dispose(true) still runs if that teardown throws. The finalizer path
        // calls only base.Dispose(false).
        if (disposing)
        {
            try
            {
                ReleaseResources();
            }
            finally
            {
                base.Dispose(true);
            }
        }

        else
        {
            base.Dispose(false);
        }
    }


    private global::Autodesk.Pelvotor.Api.Controls.DocumentControl m_document_control;

    /// <summary>
    /// Created in OnWmCreateImpl and destroyed in DisposeImpl.
    /// </summary>
    private global::Autodesk.Pelvotor.Api.View m_api_view;

    /// <summary>
    /// Native viewer bound to this window handle; null before creation and after disposal.
    /// </summary>
    private global::Autodesk.Pelvotor.Api.Interop.LcOwViewer m_ow_viewer;

    /// <summary>
    /// Selection-drag flag kept while no viewer exists.
    /// </summary>
    private bool m_proxy_allow_selection_drag;
}

}
