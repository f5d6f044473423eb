#undef CODE_ANALYSIS
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly: AssemblyProduct("Autodesk NWD 3D API")]
[assembly: AssemblyCompany("Autodesk, Inc.")]
[assembly: AssemblyVersion("23.0.000.0")]
[assembly: AssemblyCopyright("Copyright \x00a9 Autodesk 2024")]
[assembly: ComVisible(false)]
[assembly: Guid("B0917A01-0701-0800-0900-17B09008C044")]
[assembly: AssemblyFileVersion("23.0.0.544(Aug 23 2023)")]
[assembly: AssemblyDescription("Pelvotor Managed 23.0 API")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: PelvotorMajorVersion("23.0")]
[assembly: PelvotorMinorVersion("0")]
[assembly: PelvotorRevisionNumber("0")]
[assembly: PelvotorReleaseType("/Release")]
[assembly: PelvotorBuildNumber("23.0.000.0")]
[assembly: AssemblyKeyFile("D:\\vendorfw_build\\V23.0\\src\\ApiDotNet\\Automgd\\AutodeskKey.snk")]
