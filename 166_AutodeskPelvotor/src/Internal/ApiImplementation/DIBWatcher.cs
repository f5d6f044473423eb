/*
 * Pairs each native DIB viewer created for this document's kernel with a managed View, and
 * disposes that View when the viewer is destroyed. The constructor registers the object as an
 * observer of DIB viewers. Each View is held by a GCHandle whose pointer is stored in the viewer,
 * so the native side keeps it alive. Dispose unregisters before releasing the base.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Internal.ApiImplementation;

internal class DIBWatcher : LcOwDIBViewerObserver
{
	private global::Autodesk.Pelvotor.Api.Document m_doc;

	public DIBWatcher(global::Autodesk.Pelvotor.Api.Document doc)
	{
		m_doc = doc;
		bool success = false;
		try
		{
			LcOwDIBViewer.AddObserver(this);
			success = true;
		}
		finally
		{
			if (!success)
			{
				base.Dispose(true);
			}
		}
	}

	private void Unregister()
	{
		LcOwDIBViewer.RemoveObserver(this);
	}

    public override void OnCreate(LcOpKernelEx kernel, LcOwDIBViewer viewer)
	{
		// Viewers belonging to other kernels are ignored.
		if (m_doc.State == kernel)
		{
			// The handle keeps the View alive until OnDestroy frees it.
			IntPtr intPtr = (IntPtr)GCHandle.Alloc(new global::Autodesk.Pelvotor.Api.View(m_doc, viewer));
			viewer.SetManagedView(intPtr);
		}
		global::System.GC.KeepAlive(this);
	}

	public override void OnDestroy(LcOwDIBViewer viewer)
	{
		if (!IntPtr.Zero.Equals(viewer.GetManagedView()))
		{
			GCHandle handle = (GCHandle)viewer.GetManagedView();
			global::Autodesk.Pelvotor.Api.View view = (global::Autodesk.Pelvotor.Api.View)handle.Target;
			if (view != null)
			{
				((global::System.IDisposable)view).Dispose();
			}
			// The pointer is cleared before the handle is freed, so a repeated OnDestroy on this
			// viewer skips the block.
			viewer.SetManagedView(IntPtr.Zero);
			handle.Free();
		}
		global::System.GC.KeepAlive(this);
	}

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
		if (A_0)
		{
			try
			{
				// The finally still runs after this return, so base.Dispose(true) follows
				// unregistering even if it throws.
				Unregister();
				return;
			}
			finally
			{
				base.Dispose(true);
			}
		}
		base.Dispose(false);
	}
}
