/*
 * Gives access to the iLogic Vault integration only when the Vault web-services assembly is
 * already loaded. VaultIsAvailable checks for it, and GetiLogicVaultAssemblyIfFunctional touches
 * the Vault types only after that check passes. CreateiLogicVault turns failures into
 * InvalidOperationException.
 */
using System;
using System.Reflection;

namespace iLogic
{
	internal class iLogicVaultGlue
	{
        /// <summary>
        /// NoInlining keeps the Vault type references inside this method, so callers can be
        /// compiled without them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization | System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateiLogicVault()
		{
			Autodesk.iLogic.Vault.iLogicVaultClass iLogicVault = null;
			try
			{
				iLogicVault = new Autodesk.iLogic.Vault.iLogicVaultClass();
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException(Autodesk.iLogic.Core.Resources.ExceptionMsgs.VaultMustBeLoaded, ex);
			}
			// Successful construction is not enough; Vault Basic is rejected separately.
			if (iLogicVault.IsVaultBasic)
				throw new InvalidOperationException(Autodesk.iLogic.Core.Resources.ExceptionMsgs.VaultBasicNotSupported);

			return iLogicVault;

		}
		internal static bool VaultIsAvailable()
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				// Prefix match, so any version counts.
				if (a.FullName.StartsWith("Autodesk.Connectivity.WebServices"))
					return true;
			}
			return false;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization | System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Assembly GetiLogicVaultAssemblyIfFunctional()
		{
			if (VaultIsAvailable())
			{
				Type iLogicVaultType = typeof(Autodesk.iLogic.Vault.iLogicVaultClass);

				// this adds a reference to the Autodesk.iLogic.Vault.dll
				return iLogicVaultType.Assembly;

			}
			// Null means Vault is absent; callers must check.
			return null;
		}

	}
}
