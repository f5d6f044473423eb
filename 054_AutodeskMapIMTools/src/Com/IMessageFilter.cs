/*
 * Declares the COM message filter interface and its call-info struct, so a .NET object can be
 * registered with OLE as a filter.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Tools.Com
{
	/// <summary>
	/// Keep the methods in this order, since COM calls them by vtable slot.
	/// </summary>
	[ComImport, Guid("00000016-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[CLSCompliant(false)]
	public interface IMessageFilter
	{
		/// <summary>
		/// PreserveSig returns each int to COM unchanged.
		/// </summary>
		[PreserveSig]
		int HandleInComingCall(int dwCallType, IntPtr hTaskCaller, int dwTickCount, InterfaceInfo lpInterfaceInfo);

		[PreserveSig]
		int MessagePending(IntPtr hTaskCallee, int dwTickCount, int dwPendingType);

		[PreserveSig]
		int RetryRejectedCall(IntPtr hTaskCallee, int dwTickCount, int dwRejectType);
	}
	
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	[CLSCompliant(false)]
	public struct InterfaceInfo
	{
		public IntPtr pUnk;
		public Guid iid;
		public UInt16 wMethod;
	}
}
