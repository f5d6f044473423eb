using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcRmAutoCAM : NativeHandle
	{
		#region Start of Methods
		/// <summary>
		/// Initialise, Terminate and IsInitialised manage the native navigation state shared by
		/// every static member below.
		/// </summary>
		public static void Initialise()
		{
			//wrapper returning void
			global::Module1.vym();
		}

		public static void Terminate()
		{
			//wrapper returning void
			global::Module1.vyl();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			//wrapper returning a PODT
			return global::Module1.vyk();			
		}

		public static unsafe void OnHome()
		{
			// A null kernel argument lets the native side choose the kernel; the overloads taking
			// a kernel pass it explicitly.
			global::Module1.vyh(null); // no dependency to release
		}

		public static unsafe void OnLockToSelection()
		{
			global::Module1.vyg(null); // no dependency to release
		}

		public static unsafe void OnSetHomeView()
		{
			global::Module1.vye(null); // no dependency to release
		}

		public static unsafe void OnSetFrontView()
		{
			global::Module1.vyd(null); // no dependency to release
		}

		public static unsafe void OnResetFront()
		{
			global::Module1.vyc(null); // no dependency to release
		}

		public static unsafe void OnWheel(
			[In] Tool type)
		{ 
			// The managed Tool value is cast straight to the native enum, so both enums must keep
			// the same numbering.
			var nativeType = (global::LcNvTool.Tool)type;			
			global::Module1.vya(nativeType, null); // no dependency to release
			GC.KeepAlive(type);
		}

		public static unsafe void OnWheel(
			[In] Tool type,
			[In] LcOmWin32Kernel kernel)
		{ 
			// A disposed kernel is rejected, but a null kernel is allowed and passed as a null
			// pointer.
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
			global::Module1.vya(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			// Keeps the kernel wrapper, and so its native object, alive until the native call
			// returns.
			GC.KeepAlive(kernel);
		}

		public static Tool GetDefaultWheelType()
		{
			//wrapper returning a PODT
			return (Tool)global::Module1.vxy();			
		}

		public static unsafe void OnWheelClose()
		{
			global::Module1.vxx(null); // no dependency to release
		}

		public static unsafe void OnRestoreCenter()
		{
			global::Module1.vxv(null); // no dependency to release
		}

		public static unsafe void OnLevelCamera()
		{
			global::Module1.vxu(null); // no dependency to release
		}

		public static unsafe void OnIncreaseWalkSpeed()
		{
			global::Module1.vxt(null); // no dependency to release
		}

		public static unsafe void OnDecreaseWalkSpeed()
		{
			global::Module1.vxs(null); // no dependency to release
		}

		public static unsafe void OnTool(
			[In] Tool type)
		{ 
			var nativeType = (global::LcNvTool.Tool)type;			
			global::Module1.vxr(nativeType, null); // no dependency to release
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
			global::Module1.vxr(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool OnToolUI(
			[In] Tool type)
		{ 
			var nativeType = (global::LcNvTool.Tool)type;			
			// Returns the native result unchanged; its meaning is defined by the native call.
			bool nativeRet = global::Module1.vxq(nativeType, null); // no dependency to release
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
			bool nativeRet = global::Module1.vxq(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
			return nativeRet;
		}

		public static unsafe void OnZoomAll()
		{
			global::Module1.vxp(null); // no dependency to release
		}

		public static unsafe void OnZoomSelected()
		{
			global::Module1.vxo(null); // no dependency to release
		}

		public static unsafe void OnFocus()
		{
			global::Module1.vxn(null); // no dependency to release
		}

		public static unsafe void OnItemExcludedIf(
			[In] LcRmAutoCAMNavBarToolGroup type)
		{ 
			// Group values are cast to the native enum, so both enums must stay numbered alike.
			var nativeType = (global::LcRmAutoCAM.NavBarToolGroup)type;			
			global::Module1.vxm(nativeType, null); // no dependency to release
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
			global::Module1.vxm(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		public static unsafe void OnLinkToViewCube()
		{
			global::Module1.vxk(null); // no dependency to release
		}

		public static unsafe void OnNavBarPosition(
			[In] LcRmAutoCAMNavBarPosition type)
		{ 
			// Position values are cast to the native enum, so both enums must stay numbered alike.
			var nativeType = (global::LcRmAutoCAM.NavBarPosition)type;			
			global::Module1.vxi(nativeType, null); // no dependency to release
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
			global::Module1.vxi(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		public static int NavBarForToolGroup(
			[In] LcRmAutoCAMNavBarToolGroup group)
		{ 
			var nativeGroup = (global::LcRmAutoCAM.NavBarToolGroup)group;			
			int nativeRet =  				global::Module1.vxg(nativeGroup); // no dependency to release
			GC.KeepAlive(group);
			return nativeRet;
		}

		public static unsafe int ToolGroupForNavBarTag(
			[In] int tag)
		{ 
			// The tag is passed through unchecked; no range is enforced here.
			int nativeRet =  				global::Module1.vxf(tag, null); // no dependency to release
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
			int nativeRet =  				global::Module1.vxf(tag, native_kernel); // no dependency to release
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
			// Enable is marshalled as a one-byte bool to match the native signature.
			global::Module1.vxe(nativeGroup, enable);			
			GC.KeepAlive(group);
			GC.KeepAlive(enable);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsToolGroupHidden(
			[In] LcRmAutoCAMNavBarToolGroup group)
		{ 
			var nativeGroup = (global::LcRmAutoCAM.NavBarToolGroup)group;			
			bool nativeRet = global::Module1.vxd(nativeGroup, null); // no dependency to release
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
			bool nativeRet = global::Module1.vxd(nativeGroup, native_kernel); // no dependency to release
			GC.KeepAlive(group);
			GC.KeepAlive(kernel);
			return nativeRet;
		}

		public static void ClickViewCube()
		{
			//wrapper returning void
			global::Module1.vxc();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsViewCubeVisible()
		{
			//wrapper returning a PODT
			return global::Module1.vxb(null);			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsNavBarVisible()
		{
			//wrapper returning a PODT
			return global::Module1.vxa();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsZoomReversed()
		{
			//wrapper returning a PODT
			return global::Module1.vwz();			
		}

		public static void SwitchNavBarVisibility()
		{
			//wrapper returning void
			global::Module1.vwy();			
		}

		public static unsafe void ChooseFlyoutItem(
			[In] Tool type)
		{ 
			var nativeType = (global::LcNvTool.Tool)type;			
			global::Module1.vwx(nativeType, null); // no dependency to release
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
			global::Module1.vwx(nativeType, native_kernel); // no dependency to release
			GC.KeepAlive(type);
			GC.KeepAlive(kernel);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicOrbit()
		{
			//wrapper returning a PODT
			return global::Module1.vww();			
		}

		/// <summary>
		/// Each orbit and walk mode has a Tool and an int tag form, each read by its own native
		/// call.
		/// </summary>
		public static Tool CurrentOrbitModeTool()
		{
			//wrapper returning a PODT
			return (Tool)global::Module1.vwv();			
		}

		public static int CurrentOrbitModeTag()
		{
			//wrapper returning a PODT
			return global::Module1.vwu();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicFreeOrbit()
		{
			//wrapper returning a PODT
			return global::Module1.vwt();			
		}

		public static Tool CurrentFreeOrbitModeTool()
		{
			//wrapper returning a PODT
			return (Tool)global::Module1.vws();			
		}

		public static int CurrentFreeOrbitModeTag()
		{
			//wrapper returning a PODT
			return global::Module1.vwr();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicConstrainedOrbit()
		{
			//wrapper returning a PODT
			return global::Module1.vwq();			
		}

		public static Tool CurrentConstrainedOrbitModeTool()
		{
			//wrapper returning a PODT
			return (Tool)global::Module1.vwp();			
		}

		public static int CurrentConstrainedOrbitModeTag()
		{
			//wrapper returning a PODT
			return global::Module1.vwo();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsClassicWalk()
		{
			//wrapper returning a PODT
			return global::Module1.vwn();			
		}

		public static Tool CurrentWalkModeTool()
		{
			//wrapper returning a PODT
			return (Tool)global::Module1.vwm();			
		}

		public static int CurrentWalkModeTag()
		{
			//wrapper returning a PODT
			return global::Module1.vwl();			
		}

		public static int AlternativeTag(
			[In] int tag)
		{ 
			// The tag is passed through unchecked; no range is enforced here.
			int nativeRet =  				global::Module1.vwk(tag); // no dependency to release
			GC.KeepAlive(tag);
			return nativeRet;
		}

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
			// The native position is read in place, so the pivot stays alive through the call.
			global::LcLPos3f* native_pivot = (global::LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(pivot);
			global::Module1.vwj(native_pivot, null);			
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
			// The kernel stays optional here; only a disposed one is rejected.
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
			global::Module1.vwj(native_pivot, native_kernel);			
			GC.KeepAlive(pivot);
			GC.KeepAlive(kernel);
		}

		public static unsafe void LockCurrentPivotPosition()
		{
			global::Module1.vwi(null); // no dependency to release
		}

		public static void SetPivotLocked(
			[In, MarshalAs(UnmanagedType.U1)] bool locked)
		{
			//wrapper returning void
			global::Module1.vwh(locked);			
			// KeepAlive on a value type has no effect beyond keeping the call's shape uniform.
			GC.KeepAlive(locked);
		}

		public static void TogglePivotLocked()
		{
			//wrapper returning void
			global::Module1.vwg();			
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsPivotLocked()
		{
			//wrapper returning a PODT
			return global::Module1.vwf();			
		}

		public static void SetPivotLabelIconId(
			[In] int id)
		{
			//wrapper returning void
			global::Module1.vwe(id);			
			GC.KeepAlive(id);
		}

		public static int GetPivotLabelIconId()
		{
			//wrapper returning a PODT
			return global::Module1.vwd();			
		}

		#endregion
	}
}
