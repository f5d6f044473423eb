/*
 * Holds one shared marshaller that keeps a native implementation pointer and an optional managed
 * callback for a lost license.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Connectivity.WebServices.Interop
{
	public sealed partial class LicenseMarshaller 
	{
		public static LicenseMarshaller Instance
		{
			get
			{
				return LicenseMarshaller.m_instance;
			}
		}

		private static readonly LicenseMarshaller m_instance = new LicenseMarshaller();

		private unsafe LicenseMarshallerNative* m_pNativeImpl;

		private LicenseMarshaller.LicenseLostCallback m_licenseLostCB;

		public delegate void LicenseLostCallback();

		/// <summary>
		/// Starts with a null native pointer and no license-lost callback.
		/// </summary>
		private unsafe LicenseMarshaller()
		{
			this.m_pNativeImpl = null;
			this.m_licenseLostCB = null;
		}

		public void OnLicenseLostCB()
		{
			if (this.m_licenseLostCB != null)
			{
				this.m_licenseLostCB();
			}
		}

		/// <summary>
		/// Copying is refused outright: this private constructor always throws
		/// InvalidOperationException.
		/// </summary>
		private LicenseMarshaller(LicenseMarshaller other)
		{
			throw new System.InvalidOperationException();
		}

		private unsafe bool IsPluginLicense
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				LicenseMarshallerNative* native = this.Native;
				Module1.yw(native);
				int isPlugin;
				// After Module1.yw runs on the native pointer, the first 8 bytes at that address
				// decide the answer: any nonzero value means true.
				if (*(long*)native != 0L)
				{
					isPlugin = 1;
				}
				else
				{
					isPlugin = 0;
				}
				return isPlugin != 0;
			}
		}
	}
}
