/*
 * Base for the object a report engine runs inside: subclasses supply the data and system
 * connections and a temporary directory, while the constructor fills the assembly-path and VB
 * imports lists that scripts are compiled against. Messages, help and script injection are virtual
 * hooks, and ShowDocument opens a file through the Windows shell. IsWeb treats a non-interactive
 * process as a web server, which changes how messages and previews are delivered.
 */
using Autodesk.Map.IM.Data.Provider;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Forms.Report
{
	public abstract class Host
	{
		private ArrayList mReferencedAssemblies;
		private ArrayList mImportsStatements;

		public abstract Connection DataConnection
		{
			get;
		}

		public abstract Connection SystemConnection
		{
			get;
		}

		public abstract string TempDirectory
		{
			get;
		}

		[DllImport("shell32.dll", EntryPoint = "ShellExecuteA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern int ShellExecute(int hWnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);

		/// <summary>
		/// Paths are built as BinDirectory plus file name, relying on its trailing backslash.
		/// IsTopobaseHost and the virtual ScriptingClass are read here in the base constructor, so
		/// an override runs before the subclass constructor body and must not depend on state set
		/// there.
		/// </summary>
		public Host()
		{
			mReferencedAssemblies = new ArrayList();
			mImportsStatements = new ArrayList();
			string binDirectory = BinDirectory();
			ReferencedAssemblies.Add(binDirectory + "ZedGraph.dll");
			ReferencedAssemblies.Add(binDirectory + "ZedGraph.WinForms.dll");
			ReferencedAssemblies.Add(binDirectory + "Autodesk.Map.IM.Chart.dll");
			ReferencedAssemblies.Add(binDirectory + "Autodesk.Map.IM.Forms.Report.dll");
			ReferencedAssemblies.Add(binDirectory + "Autodesk.Map.IM.Data.dll");
			ReferencedAssemblies.Add(binDirectory + "Autodesk.Map.IM.Data.Tools.dll");
			ImportsStatements.Add("imports system.windows.forms");
			ImportsStatements.Add("imports Microsoft.VisualBasic");
			// Only hosts whose runtime type name lacks "Autodesk.Map.IM.Forms." (compared
			// case-insensitively) also reference the assembly that defines ScriptingClass.
			if (!IsTopobaseHost)
			{
				ReferencedAssemblies.Add(ScriptingClass.Assembly.Location);
			}
		}

		public virtual void AddJavaScriptCode(string code)
		{
		}

		public virtual string ProductDisplayName
		{
			get
			{
				return My.Resources.Resources.Topobase;
			}
		}

		/// <summary>
		/// In an interactive process this shows a standard message box; a non-interactive (web)
		/// host must override it or the call throws.
		/// </summary>
		public virtual void ShowMessage(string message, string title)
		{
			if (!IsWeb)
			{
				System.Windows.Forms.MessageBox.Show(message, title);
				return;
			}
			throw new System.Exception("Please override Host.ShowMessage");
		}

		public bool IsWeb
		{
			get
			{
				return !System.Environment.UserInteractive;
			}
		}

		public virtual Type ScriptingClass
		{
			get
			{
				return typeof(Autodesk.Map.IM.Forms.Report.Scripting.Scripting);
			}
		}

		public ArrayList ReferencedAssemblies
		{
			get
			{
				return mReferencedAssemblies;
			}
		}

		public ArrayList ImportsStatements
		{
			get
			{
				return mImportsStatements;
			}
		}

		public string BinDirectory()
		{
			return Autodesk.Map.IM.Config.InstallationInfo.BinDirectory.FullName + "\\";
		}

		public string RootDirectory()
		{
			return Autodesk.Map.IM.Config.InstallationInfo.RootDirectory.FullName + "\\";
		}

		internal bool IsTopobaseHost
		{
			get
			{
				return Microsoft.VisualBasic.Strings.InStr(GetType().FullName.ToUpper(), "Autodesk.Map.IM.Forms.".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary) > 0;
			}
		}

		public virtual void HelpRequested(string helpContext)
		{
		}

		public bool ShowDocument(string filename)
		{
			const int showNormal = 1;
			string saveCurDir = System.Environment.CurrentDirectory;
			string rootDir = System.Environment.CurrentDirectory;
			// InStr's 1-based position of the first backslash doubles as the length to keep, so
			// "C:\Work\Bin" becomes "C:\", the drive root.
			rootDir = rootDir.Substring(0, Microsoft.VisualBasic.Strings.InStr(rootDir, "\\", Microsoft.VisualBasic.CompareMethod.Binary));
			System.Environment.CurrentDirectory = rootDir;
			string operation = "OPEN";
			string parameters = "0";
			string directory = "0";
			// ShellExecute returns a value above 32 on success; the saved working directory is put
			// back either way.
			bool opened = ShellExecute(0, ref operation, ref filename, ref parameters, ref directory, showNormal) > 32;
			System.Environment.CurrentDirectory = saveCurDir;
			return opened;
		}
	}
}
