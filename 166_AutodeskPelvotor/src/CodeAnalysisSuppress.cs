using System.Diagnostics.CodeAnalysis;

[module: SuppressMessage("Microsoft.Interoperability", "CA1400:PInvokeEntryPointsShouldExist", Justification = "NativeHandle: Anything marked DllImport will exist and its name will match exactly on all supported platforms.  Currently the compiler doesn't convert the exported name to lower case when mangling to clr so PInvokeEntryPointsShouldExist produces incorrect error messages.")]
