/*
 * Declares two managed wrappers for native security providers: a base LcOpSecurityProvider and
 * LcOpDefaultSecurityProvider derived from it. Each one only builds itself from a
 * NativeHandleInit, through its constructor or InternalFactory, and returns its native pointer.
 * Neither reads or changes provider state, and both report IsReadOnly as false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// No public user level API functions are available for this class.
	/// </summary>
	public class LcOpSecurityProvider : NativeHandle
	{
		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected LcOpSecurityProvider(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpSecurityProvider result = new LcOpSecurityProvider(ref reserved);
			NativeHandleImpl.GetOwnership(result); 
			return result;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOpSecurityProvider* GetNativePtr()
		{
			// GC.KeepAlive keeps the wrapper reachable until its handle has been read.
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			return (global::LcOpSecurityProvider*)p;
		}
	}

	/// <summary>
	/// No public user level API functions are available for this class.
	/// </summary>
	public class LcOpDefaultSecurityProvider : LcOpSecurityProvider
	{
		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected LcOpDefaultSecurityProvider(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		/// <summary>
		/// Hides the base InternalFactory, so calling it through this type yields an
		/// LcOpDefaultSecurityProvider wrapper around the given init record.
		/// </summary>
		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpDefaultSecurityProvider result = new LcOpDefaultSecurityProvider(ref reserved);
			NativeHandleImpl.GetOwnership(result); 
			return result;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Hides the base GetNativePtr. It returns the same stored handle cast to the derived
		/// native type, so a reference typed as the base still gets the base pointer type.
		/// </summary>
		internal new unsafe global::LcOpDefaultSecurityProvider* GetNativePtr()
		{
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			return (global::LcOpDefaultSecurityProvider*)p;
		}
	}
}
