using System.Reflection;

[assembly: AssemblyTitle("Autodesk.AutoCAD.Interop.Common")]
[assembly: AssemblyVersion("18.2.0.0")]
