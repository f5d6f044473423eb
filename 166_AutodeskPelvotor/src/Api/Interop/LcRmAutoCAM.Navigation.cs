/*
 * Exposes static navigation commands and queries (home and front views, wheels and tools, nav bar
 * tool groups, view cube, orbit and walk modes, pivot) as thin wrappers that forward straight to
 * native entry points. Each wrapper converts its managed arguments first: enums are cast to the
 * matching native enum types, and wrapper objects are checked for disposal and then unwrapped to
 * typed native pointers through NativeHandleImpl.GetHandle. Overloads without a kernel pass a null
 * pointer in the slot that the kernel overloads fill with the unwrapped kernel. GC.KeepAlive calls
 * follow the native call so that the wrapper objects outlive it, and native results are returned
 * unchanged or cast back to managed enums.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcRmAutoCAM : NativeHandle
	{
		#region Start of Methods
		public static void Initialise()
		{
			//wrapper returning void
			NativeFunctions.vym();
		}

		public static void Terminate()
		{
			//wrapper returning void
			NativeFunctions.vyl();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			//wrapper returning a PODT
			return NativeFunctions.vyk();			
		}

		public static unsafe void OnHome()
		{
			// The only argument is a null pointer, in the same slot that kernel overloads such as
			// OnWheel fill with an unwrapped kernel. This method has no overload that supplies
			// one.
			NativeFunctions.vyh(null); // no dependency to release
		}

		public static unsafe void OnLockToSelection()
		{
			NativeFunctions.vyg(null); // no dependency to release
		}

		public static unsafe void OnSetHomeView()
		{
			NativeFunctions.vye(null); // no dependency to release
		}

		public static unsafe void OnSetFrontView()
		{
			NativeFunctions.vyd(null); // no dependency to release
		}

		public static unsafe void OnResetFront()
		{
			NativeFunctions.vyc(null); // no dependency to release
		}

		public static unsafe void OnWheel(
			[In] Tool type)
		{ 
			// The cast keeps the numeric value and reinterprets it as the native enum, so it
			// relies on the two enums sharing values; a Tool whose underlying value is 3 arrives
			// natively as 3.
			var nativeType = (global::LcNvTool.Tool)type;			
			NativeFunctions.vya(nativeType, null); // no dependency to release
			GC.KeepAlive(type);
		}

		public static unsafe void OnWheel(
			[In] Tool type,
			[In] LcOmWin32Kernel kernel)
		{ 
			// A null kernel is allowed and becomes a null native pointer. Only a disposed kernel
			// is refused, and the check runs before GetHandle, so the handle of a disposed wrapper
			// is never passed on.
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			var nativeType = (global::LcNvTool.Tool)type;			
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				// The stored handle is converted through IntPtr into a typed native pointer so
				// that it fits the native signature.
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			NativeFunctions.vya(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			// Keeping the kernel reachable until after the native call stops the collector from
			// finalizing it, and releasing its native object, while native code still uses the
			// pointer taken from it. Moving this line above the call would reopen that window.
			GC.KeepAlive(kernel);
		}

		/// <summary>
		/// The native result is cast back to the managed Tool, using the same value correspondence
		/// as the casts going the other way.
		/// </summary>
		public static Tool GetDefaultWheelType()
		{
			//wrapper returning a PODT
			return (Tool)NativeFunctions.vxy();			
		}

		public static unsafe void OnWheelClose()
		{
			NativeFunctions.vxx(null); // no dependency to release
		}

		public static unsafe void OnRestoreCenter()
		{
			NativeFunctions.vxv(null); // no dependency to release
		}

		public static unsafe void OnLevelCamera()
		{
			NativeFunctions.vxu(null); // no dependency to release
		}

		public static unsafe void OnIncreaseWalkSpeed()
		{
			NativeFunctions.vxt(null); // no dependency to release
		}

		public static unsafe void OnDecreaseWalkSpeed()
		{
			NativeFunctions.vxs(null); // no dependency to release
		}

		/// <summary>
		/// Mirrors OnWheel in its argument handling but forwards to a different native entry point;
		/// the two overloads differ only in whether a kernel pointer or null is passed.
		/// </summary>
		public static unsafe void OnTool(
			[In] Tool type)
		{ 
			var nativeType = (global::LcNvTool.Tool)type;			
			NativeFunctions.vxr(nativeType, null); // no dependency to release
			GC.KeepAlive(type);
		}

		public static unsafe void OnTool(
			[In] Tool type,
			[In] LcOmWin32Kernel kernel)
		{ 
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			var nativeType = (global::LcNvTool.Tool)type;			
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			NativeFunctions.vxr(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool OnToolUI(
			[In] Tool type)
		{ 
			var nativeType = (global::LcNvTool.Tool)type;			
			// The native boolean is held in a local so that the KeepAlive call can run after the
			// native call before the value is returned.
			bool nativeRet = NativeFunctions.vxq(nativeType, null); // no dependency to release
			GC.KeepAlive(type);
			return nativeRet;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool OnToolUI(
			[In] Tool type,
			[In] LcOmWin32Kernel kernel)
		{ 
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			var nativeType = (global::LcNvTool.Tool)type;			
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			// The result is captured first, the wrappers are kept alive past the call, and only
			// then is the value returned, so the order of these lines matters.
			bool nativeRet = NativeFunctions.vxq(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
			return nativeRet;
		}

		public static unsafe void OnZoomAll()
		{
			NativeFunctions.vxp(null); // no dependency to release
		}

		public static unsafe void OnZoomSelected()
		{
			NativeFunctions.vxo(null); // no dependency to release
		}

		public static unsafe void OnFocus()
		{
			NativeFunctions.vxn(null); // no dependency to release
		}

		public static unsafe void OnItemExcludedIf(
			[In] LcRmAutoCAMNavBarToolGroup type)
		{ 
			// Same cast pattern as for Tool, but into the native nav bar tool group enum, which
			// relies on matching values in LcRmAutoCAMNavBarToolGroup.
			var nativeType = (global::LcRmAutoCAM.NavBarToolGroup)type;			
			NativeFunctions.vxm(nativeType, null); // no dependency to release
			GC.KeepAlive(type);
		}

		public static unsafe void OnItemExcludedIf(
			[In] LcRmAutoCAMNavBarToolGroup type,
			[In] LcOmWin32Kernel kernel)
		{ 
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			var nativeType = (global::LcRmAutoCAM.NavBarToolGroup)type;			
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			NativeFunctions.vxm(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		public static unsafe void OnLinkToViewCube()
		{
			NativeFunctions.vxk(null); // no dependency to release
		}

		public static unsafe void OnNavBarPosition(
			[In] LcRmAutoCAMNavBarPosition type)
		{ 
			var nativeType = (global::LcRmAutoCAM.NavBarPosition)type;			
			NativeFunctions.vxi(nativeType, null); // no dependency to release
			GC.KeepAlive(type);
		}

		public static unsafe void OnNavBarPosition(
			[In] LcRmAutoCAMNavBarPosition type,
			[In] LcOmWin32Kernel kernel)
		{ 
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			var nativeType = (global::LcRmAutoCAM.NavBarPosition)type;			
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			NativeFunctions.vxi(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		/// <summary>
		/// Unlike its neighbours, this method has no kernel slot at all. The group is cast, and the
		/// native int is returned without any mapping.
		/// </summary>
		public static int NavBarForToolGroup(
			[In] LcRmAutoCAMNavBarToolGroup group)
		{ 
			var nativeGroup = (global::LcRmAutoCAM.NavBarToolGroup)group;			
			int nativeRet =  				NativeFunctions.vxg(nativeGroup); // no dependency to release
			GC.KeepAlive(group);
			return nativeRet;
		}

		public static unsafe int ToolGroupForNavBarTag(
			[In] int tag)
		{ 
			// The tag is forwarded as a plain int. No range check happens on the managed side, so
			// any value reaches the native call.
			int nativeRet =  				NativeFunctions.vxf(tag, null); // no dependency to release
			GC.KeepAlive(tag);
			return nativeRet;
		}

		public static unsafe int ToolGroupForNavBarTag(
			[In] int tag,
			[In] LcOmWin32Kernel kernel)
		{ 
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			int nativeRet =  				NativeFunctions.vxf(tag, native_kernel); // no dependency to release
			GC.KeepAlive(tag);
			GC.KeepAlive(kernel);
			return nativeRet;
		}

		public static void SetToolGroupToOption(
			[In] LcRmAutoCAMNavBarToolGroup group,
			[In, MarshalAs(UnmanagedType.U1)] bool enable)
		{
			//wrapper returning void
			var nativeGroup = (global::LcRmAutoCAM.NavBarToolGroup)group;	
			// The enable flag is passed as is; this native call takes no kernel pointer.
			NativeFunctions.vxe(nativeGroup, enable);			
			GC.KeepAlive(group);
			GC.KeepAlive(enable);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsToolGroupHidden(
			[In] LcRmAutoCAMNavBarToolGroup group)
		{ 
			var nativeGroup = (global::LcRmAutoCAM.NavBarToolGroup)group;			
			bool nativeRet = NativeFunctions.vxd(nativeGroup, null); // no dependency to release
			GC.KeepAlive(group);
			return nativeRet;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsToolGroupHidden(
			[In] LcRmAutoCAMNavBarToolGroup group,
			[In] LcOmWin32Kernel kernel)
		{ 
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			var nativeGroup = (global::LcRmAutoCAM.NavBarToolGroup)group;			
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			bool nativeRet = NativeFunctions.vxd(nativeGroup, native_kernel); // no dependency to release
			GC.KeepAlive(group);
			GC.KeepAlive(kernel);
			return nativeRet;
		}

		/// <summary>
		/// Takes no arguments, whereas IsViewCubeVisible below passes a null pointer argument, so
		/// the native entry points differ in signature even though neither is given a kernel.
		/// </summary>
		public static void ClickViewCube()
		{
			//wrapper returning void
			NativeFunctions.vxc();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsViewCubeVisible()
		{
			//wrapper returning a PODT
			return NativeFunctions.vxb(null);			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsNavBarVisible()
		{
			//wrapper returning a PODT
			return NativeFunctions.vxa();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsZoomReversed()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwz();			
		}

		public static void SwitchNavBarVisibility()
		{
			//wrapper returning void
			NativeFunctions.vwy();			
		}

		public static unsafe void ChooseFlyoutItem(
			[In] Tool type)
		{ 
			var nativeType = (global::LcNvTool.Tool)type;			
			NativeFunctions.vwx(nativeType, null); // no dependency to release
			GC.KeepAlive(type);
		}

		public static unsafe void ChooseFlyoutItem(
			[In] Tool type,
			[In] LcOmWin32Kernel kernel)
		{ 
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			var nativeType = (global::LcNvTool.Tool)type;			
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			NativeFunctions.vwx(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicOrbit()
		{
			//wrapper returning a PODT
			return NativeFunctions.vww();			
		}

		/// <summary>
		/// The orbit, free orbit, constrained orbit and walk queries each come as a trio: a
		/// classic-mode boolean, the current mode as a Tool cast from the native value, and the
		/// current mode as a raw int tag.
		/// </summary>
		public static Tool CurrentOrbitModeTool()
		{
			//wrapper returning a PODT
			return (Tool)NativeFunctions.vwv();			
		}

		public static int CurrentOrbitModeTag()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwu();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicFreeOrbit()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwt();			
		}

		public static Tool CurrentFreeOrbitModeTool()
		{
			//wrapper returning a PODT
			return (Tool)NativeFunctions.vws();			
		}

		public static int CurrentFreeOrbitModeTag()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwr();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicConstrainedOrbit()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwq();			
		}

		public static Tool CurrentConstrainedOrbitModeTool()
		{
			//wrapper returning a PODT
			return (Tool)NativeFunctions.vwp();			
		}

		public static int CurrentConstrainedOrbitModeTag()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwo();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicWalk()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwn();			
		}

		public static Tool CurrentWalkModeTool()
		{
			//wrapper returning a PODT
			return (Tool)NativeFunctions.vwm();			
		}

		public static int CurrentWalkModeTag()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwl();			
		}

		public static int AlternativeTag(
			[In] int tag)
		{ 
			// The native call maps one int tag to another; the managed side adds no mapping or
			// validation of its own.
			int nativeRet =  				NativeFunctions.vwk(tag); // no dependency to release
			GC.KeepAlive(tag);
			return nativeRet;
		}

		/// <summary>
		/// The pivot is required. Null raises ArgumentNullException and a disposed pivot raises
		/// ArgumentException, with null tested first so that the disposal test never runs on a null
		/// reference.
		/// </summary>
		public static unsafe void SetPivot(
			[In] Autodesk.Pelvotor.Api.Point3D pivot)
		{
			//wrapper returning void
			if(null==pivot)
			{
				throw new System.ArgumentNullException("pivot", "Argument 'pivot' is null");
			}
			if(pivot!=null && pivot.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'pivot' has been Disposed", "pivot");
			}
			// The Point3D handle is reinterpreted as an LcLPos3f pointer, so a Point3D wrapper is
			// expected to hold that native type.
			global::LcLPos3f* native_pivot = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(pivot);
			NativeFunctions.vwj(native_pivot, null);			
			// Keeps the pivot wrapper, and so its native point, alive until the native call has
			// read it.
			GC.KeepAlive(pivot);
		}

		public static unsafe void SetPivot(
			[In] Autodesk.Pelvotor.Api.Point3D pivot,
			[In] LcOmWin32Kernel kernel)
		{
			//wrapper returning void
			if(null==pivot)
			{
				throw new System.ArgumentNullException("pivot", "Argument 'pivot' is null");
			}
			if(pivot!=null && pivot.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'pivot' has been Disposed", "pivot");
			}
			// The pivot is validated before the kernel, so when both arguments are bad the pivot
			// error is the one reported.
			if(kernel!=null && kernel.IsDisposed)
			{
				throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
			}
			global::LcLPos3f* native_pivot = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(pivot);
			global::LcOmWin32Kernel* native_kernel = null;
			if (null != kernel) 
			{
				native_kernel = (global::LcOmWin32Kernel*)(IntPtr)NativeHandleImpl.GetHandle(kernel);	
			}
			NativeFunctions.vwj(native_pivot, native_kernel);			
			GC.KeepAlive(pivot);
			GC.KeepAlive(kernel);
		}

		public static unsafe void LockCurrentPivotPosition()
		{
			// Passes a null pointer argument, whereas SetPivotLocked, TogglePivotLocked and
			// IsPivotLocked take no pointer at all.
			NativeFunctions.vwi(null); // no dependency to release
		}

		public static void SetPivotLocked(
			[In, MarshalAs(UnmanagedType.U1)] bool locked)
		{
			//wrapper returning void
			NativeFunctions.vwh(locked);			
			GC.KeepAlive(locked);
		}

		public static void TogglePivotLocked()
		{
			//wrapper returning void
			NativeFunctions.vwg();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsPivotLocked()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwf();			
		}

		public static void SetPivotLabelIconId(
			[In] int id)
		{
			//wrapper returning void
			NativeFunctions.vwe(id);			
			GC.KeepAlive(id);
		}

		public static int GetPivotLabelIconId()
		{
			//wrapper returning a PODT
			return NativeFunctions.vwd();			
		}

		#endregion
	}
}
