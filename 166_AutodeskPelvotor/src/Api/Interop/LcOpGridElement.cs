/*
 * Wraps a native grid element as an LcOpElement subclass. Static Create and GetClass return
 * eEXTERNAL wrappers with no parent, and GetClassName reads the class name from the native class
 * record. The static option getters and setters are process-wide grid display settings that are
 * used without an instance. Instance methods run RuntimeChecks, read the handle and pass it with
 * converted arguments to native code. Every argument that is a handle is checked for null and
 * disposal before use.
 */
#define CODE_ANALYSIS
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcOpGridElement : LcOpElement
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected unsafe LcOpGridElement(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public unsafe static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpGridElement lcOpGridElement = new LcOpGridElement(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(lcOpGridElement);
			return lcOpGridElement;
		}

		/// <summary>
		/// Always false, as in the other wrappers here.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOpGridElement* GetNativePtr()
		{
			void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return (global::LcOpGridElement*)handle;
		}

		public unsafe static LcOpElement Create()
		{
			// The result is typed as the base LcOpElement, not as LcOpGridElement; callers wanting
			// grid methods must cast. eEXTERNAL with no parent means the wrapper never releases
			// the created element.
			return LcOpElement.InternalCreator((IntPtr)(void*)LcOpGridElement.LcOpGridElement_Create(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
		}

		public unsafe static LcOpElementClass GetClass()
		{
			return LcOpElementClass.InternalCreator((IntPtr)(void*)LcOpGridElement.LcOpGridElement_Class(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
		}

		public unsafe static string GetClassName()
		{
			// The native class record is read through its first field as a pointer to an ASCII
			// string, which is copied into a managed string.
			return Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(sbyte**)LcOpGridElement.LcOpGridElement_Class());
		}

		public unsafe GridIntersection ClosestIntersection(Autodesk.Pelvotor.Api.Point3D pnt)
		{
			// True marks a read-only call; the setters below pass false.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			if (null == pnt)
			{
				throw new global::System.ArgumentNullException("pnt", "Argument 'pnt' is null");
			}
			if (null != pnt && pnt.IsDisposed)
			{
				throw new global::System.ArgumentException("Argument 'pnt' has been Disposed", "pnt");
			}
			// The point wrapper's handle is passed directly as a native position, so pnt must stay
			// alive until the call returns, which the KeepAlive after it ensures.
			LcLPos3f* nativePoint = (LcLPos3f*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(pnt);
			LcOpGridIntersection* ptr = LcOpGridElement.LcOpGridElement_ClosestIntersection((global::LcOpGridElement*)handle, nativePoint);
			System.GC.KeepAlive(pnt);
			// The intersection is wrapped as eEXTERNAL with this element as parent, so disposing
			// it does not free native memory.
			return GridIntersection.InternalCreator((IntPtr)(void*)ptr, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		internal unsafe static bool GetOptionEnabled()
		{
			// Options are global settings read without an element instance, so no RuntimeChecks or
			// handle is involved.
			return LcOpGridElement.LcOpGridElement_GetOptionEnabled();
		}

		internal unsafe static void SetOptionEnabled([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled)
		{
			LcOpGridElement.LcOpGridElement_SetOptionEnabled(enabled);
			System.GC.KeepAlive(enabled);
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		internal unsafe static bool GetOptionXRayMode()
		{
			return LcOpGridElement.LcOpGridElement_GetOptionXRayMode();
		}

		internal unsafe static void SetOptionXRayMode([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled)
		{
			LcOpGridElement.LcOpGridElement_SetOptionXRayMode(enabled);
			System.GC.KeepAlive(enabled);
		}

		internal unsafe static int GetOptionLabelFontSize()
		{
			return LcOpGridElement.LcOpGridElement_GetOptionLabelFontSize();
		}

		internal unsafe static void SetOptionLabelFontSize(int size)
		{
			// The size goes to native code unchanged; no range check is made here, so zero or
			// negative values pass through.
			LcOpGridElement.LcOpGridElement_SetOptionLabelFontSize(size);
			System.GC.KeepAlive(size);
		}

		internal unsafe static void SetOptionAboveColour(Color color)
		{
			// Each colour setter rejects null and disposed colours before passing the colour's
			// native handle to the native setter.
			if (null == color)
			{
				throw new global::System.ArgumentNullException("color", "Argument 'color' is null");
			}
			if (null != color && color.IsDisposed)
			{
				throw new global::System.ArgumentException("Argument 'color' has been Disposed", "color");
			}
			LcOpGridElement.LcOpGridElement_SetOptionAboveColour((LcLColor3f*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(color));
			System.GC.KeepAlive(color);
		}

		internal unsafe static void SetOptionBelowColour(Color color)
		{
			if (null == color)
			{
				throw new global::System.ArgumentNullException("color", "Argument 'color' is null");
			}
			if (null != color && color.IsDisposed)
			{
				throw new global::System.ArgumentException("Argument 'color' has been Disposed", "color");
			}
			LcOpGridElement.LcOpGridElement_SetOptionBelowColour((LcLColor3f*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(color));
			System.GC.KeepAlive(color);
		}

		internal unsafe static void SetOptionOtherColour(Color color)
		{
			if (null == color)
			{
				throw new global::System.ArgumentNullException("color", "Argument 'color' is null");
			}
			if (null != color && color.IsDisposed)
			{
				throw new global::System.ArgumentException("Argument 'color' has been Disposed", "color");
			}
			LcOpGridElement.LcOpGridElement_SetOptionOtherColour((LcLColor3f*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(color));
			System.GC.KeepAlive(color);
		}

		internal unsafe void SetActiveSystem(GridSystem system)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// The disposal check comes before the null check; both throw before the native call,
			// so the active system is never set to null through this method.
			if (null != system && system.IsDisposed)
			{
				throw new global::System.ArgumentException("Argument 'system' has been Disposed", "system");
			}
			if (null == system)
			{
				throw new global::System.ArgumentNullException("system", "Argument 'system' is null");
			}
			LcOpGridSystem* nativeSystem = (LcOpGridSystem*)((void*)0);
			if (system != null)
			{
				nativeSystem = (LcOpGridSystem*)(void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(system);
			}
			LcOpGridElement.LcOpGridElement_SetActiveSystem((global::LcOpGridElement*)handle, nativeSystem);
			System.GC.KeepAlive(system);
			System.GC.KeepAlive(this);
		}

		internal unsafe void SetRenderMode(GridsRenderMode render_mode)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* handle = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// The managed enum is cast by number to the native RenderMode. The two enums must keep
			// matching values, because an undefined value passes through unchecked.
			LcOpGridElement.LcOpGridElement_SetRenderMode((global::LcOpGridElement*)handle, (LcOpGridElementData.RenderMode)render_mode);
			System.GC.KeepAlive(render_mode);
			System.GC.KeepAlive(this);
		}
	}
}
