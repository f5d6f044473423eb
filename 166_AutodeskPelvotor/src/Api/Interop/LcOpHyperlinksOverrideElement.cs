/*
 * Wraps a native hyperlinks override element, a kind of LcOpPathDictElement, and exposes static
 * entry points to native functions. Those functions give a new element, the element class, the
 * class name and an empty hyperlink list. Each static result that is wrapped gets eEXTERNAL
 * ownership and no parent, and the class name is read without building any wrapper.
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
	public class LcOpHyperlinksOverrideElement : LcOpPathDictElement
	{
		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected LcOpHyperlinksOverrideElement(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpHyperlinksOverrideElement result = new LcOpHyperlinksOverrideElement(ref reserved);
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
		/// Hides the base GetNativePtr so callers get the same stored handle typed as this native
		/// class.
		/// </summary>
		internal new unsafe global::LcOpHyperlinksOverrideElement* GetNativePtr()
		{
			void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			return (global::LcOpHyperlinksOverrideElement*)p;
		}

		public static unsafe LcOpElement Create()
		{
			// The result is declared as the base LcOpElement rather than this class, and is built
			// from the pointer the native factory returns.
			return LcOpElement.InternalCreator(new System.IntPtr(NativeMethods.CreateHyperlinksOverrideElement()), NativeHandleOwnership.eEXTERNAL, null);
		}

		public static unsafe LcOpElementClass GetClass()
		{
			return LcOpElementClass.InternalCreator(new System.IntPtr(NativeMethods.GetHyperlinksOverrideElementClass()), NativeHandleOwnership.eEXTERNAL, null);
		}

		public static unsafe string GetElementClassName()
		{
			// Reads the first 64-bit value stored in the native class object and converts it as
			// the address of an ASCII string; no class wrapper is created.
			return NativeHandleImpl.MarshalFromAscii(*((long*)NativeMethods.GetHyperlinksOverrideElementClass()));
		}

		public static unsafe HyperlinkCollection GetEmptyList()
		{
			return HyperlinkCollection.InternalCreator(new System.IntPtr(NativeMethods.GetHyperlinksOverrideElementEmptyList()), NativeHandleOwnership.eEXTERNAL, null);
		}
	}
}
