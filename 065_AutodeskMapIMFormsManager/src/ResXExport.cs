/*
 * Copies each .resx file found under a project directory tree into an output directory and then
 * rewrites some designer entry names inside each copy. Run logs the target and starts GetResx at
 * ProjectDirectory with ProjectNamespace. GetResx recurses into subfolders, extending the
 * namespace with a backslash and the folder name. For each file it copies, clears attributes and
 * calls Transform, which edits the copy in place. Copy and transform errors go to standard error
 * and the loop moves on; each file gets one status line on standard output.
 */
using Autodesk.Map.IM.Batch;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Exception = System.Exception;

    public class ResXExport : Client
    {
        /// <summary>
        /// Paths start as empty strings, so the properties should be set before Run.
        /// </summary>
        public ResXExport(TBConnection tbConnection) : base(tbConnection)
        {
            mProjectDirectory = "";
            mProjectNamespace = "";
            mOutputDirectory = "";
        }

        public string ProjectDirectory
        {
            get
            {
                return mProjectDirectory;
            }
            set
            {
                mProjectDirectory = value;
            }
        }

        /// <summary>
        /// Namespace that prefixes every copied file name; subfolder names are appended to it with
        /// a backslash during recursion.
        /// </summary>
        public string ProjectNamespace
        {
            get
            {
                return mProjectNamespace;
            }
            set
            {
                mProjectNamespace = value;
            }
        }

        public string OutputDirectory
        {
            get
            {
                return mOutputDirectory;
            }
            set
            {
                mOutputDirectory = value;
            }
        }

        /// <summary>
        /// Overrides the base client's entry point; all work is the recursive walk from
        /// ProjectDirectory.
        /// </summary>
        public override void Run()
        {
            Console.WriteLine("Generate resourcefiles into '{0}'", (object)OutputDirectory);
            GetResx(ProjectDirectory, ProjectNamespace);
        }

        private void GetResx(string path, string projectNamespace)
        {
            string message;
            FileInfo fileInfo;
            FileInfo destinationFileInfo = null;
            DirectoryInfo sourceDirectory = new DirectoryInfo(path);
            if (!sourceDirectory.Exists)
            {
                // A missing root is fatal, but subfolders come from GetDirectories, so they exist
                // when the recursive calls check them.
                throw new ArgumentException(string.Format("Directory {0} not found.", path));
            }
            string item = "";
            foreach (var fileInfo_loopVariable in sourceDirectory.GetFiles("*.resx"))
            {
                fileInfo = fileInfo_loopVariable;
                item = "";
                // For example, namespace "App" and file "Form1.resx" give "App.Form1.resx"; in
                // subfolder "Dlg" the namespace is "App\Dlg", giving "App\Dlg.Form1.resx", which
                // Path.Combine places in an App folder under the output directory.
                message = projectNamespace + "." + fileInfo.Name;
                try
                {
                    destinationFileInfo = new FileInfo(Path.Combine(OutputDirectory, message));
                    // Needed because a backslash in the namespace makes the target path include a
                    // subfolder that may not exist yet.
                    if (!destinationFileInfo.Directory.Exists)
                    {
                        destinationFileInfo.Directory.Create();
                    }
                    if (destinationFileInfo.Exists)
                    {
                        destinationFileInfo.Delete();
                    }
                    destinationFileInfo = fileInfo.CopyTo(destinationFileInfo.FullName, true);
                    // Resets attributes so a read-only flag copied from the source does not stop
                    // Transform from saving.
                    destinationFileInfo.Attributes = FileAttributes.Normal;
                    item = item + "Generated:\t" + destinationFileInfo.Name;
                }
                catch (IOException ex)
                {
                    // Sets the Visual Basic error state while the failure is logged and clears it
                    // afterwards; a failed copy still leaves a status line.
                    ProjectData.SetProjectError(ex);
                    IOException ex2 = ex;
                    Console.Error.WriteLine("Could not copy '{0}' to '{1}':" + Environment.NewLine + "{2}", fileInfo.FullName, Path.Combine(OutputDirectory, message), ex2.Message);
                    ProjectData.ClearProjectError();
                }
                catch (System.Security.SecurityException ex3)
                {
                    ProjectData.SetProjectError(ex3);
                    System.Security.SecurityException ex4 = ex3;
                    Console.Error.WriteLine("Could not copy '{0}' to '{1}':" + Environment.NewLine + "{2}", fileInfo.FullName, Path.Combine(OutputDirectory, message), ex4.Message);
                    ProjectData.ClearProjectError();
                }
                // Transform runs whenever a destination path was built, and its result or "failed"
                // is appended to the status line.
                if (destinationFileInfo is not null)
                {
                    try
                    {
                        item = item + "\tModified: ";
                        item = item + Conversions.ToString(Transform(destinationFileInfo.FullName));
                    }
                    catch (Exception ex5)
                    {
                        ProjectData.SetProjectError(ex5);
                        Exception ex6 = ex5;
                        item = item + "failed";
                        Console.Error.WriteLine("Could not transform the resourcefile'{0}':" + Environment.NewLine + "{2}", fileInfo.FullName, message, ex6.Message);
                        ProjectData.ClearProjectError();
                    }
                }
                Console.Out.WriteLine(item);
            }
            DirectoryInfo[] directories = sourceDirectory.GetDirectories();
            foreach (DirectoryInfo directoryInfo in directories)
            {
                DirectoryInfo newSourceDirectory = directoryInfo;
                // Depth-first recursion: each subfolder's files are handled after all files of its
                // parent.
                GetResx(newSourceDirectory.FullName, projectNamespace + "\\" + newSourceDirectory.Name);
            }
        }

        private bool Transform(string sourceFile)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(sourceFile);
            var anyRenamed = false;
            // Assumes the .resx root element is named "root"; only its direct "data" children are
            // examined.
            XmlNode xmlNode = xmlDocument.SelectNodes("/root").Item(0);
            var enumerator = xmlNode.ChildNodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlNode xmlNode2 = (XmlNode)enumerator.Current;
                if (Operators.CompareString(xmlNode2.Name, "data", false) == 0)
                {
                    var xmlAttribute = (XmlAttribute)xmlNode2.Attributes.GetNamedItem("name");
                    // Like with Binary compare is a case-sensitive suffix match; "button1.ResName"
                    // becomes ">>button1.Name", which uses the resx ">>" prefix for designer
                    // metadata entries.
                    if (LikeOperator.LikeString(xmlAttribute.Value, "*.ResName", Microsoft.VisualBasic.CompareMethod.Binary))
                    {
                        // Replace changes every ".ResName" in the value, not only the suffix; the
                        // new value no longer matches the later patterns.
                        xmlAttribute.Value = ">>" + xmlAttribute.Value.Replace(".ResName", ".Name");
                        anyRenamed = true;
                    }
                    if (LikeOperator.LikeString(xmlAttribute.Value, "*.ResType", Microsoft.VisualBasic.CompareMethod.Binary))
                    {
                        xmlAttribute.Value = ">>" + xmlAttribute.Value.Replace(".ResType", ".Type");
                        anyRenamed = true;
                    }
                    // The form's own "$this" entries are excluded for Parent and ZOrder only,
                    // while "$this.ResName" and "$this.ResType" are still renamed.
                    if (LikeOperator.LikeString(xmlAttribute.Value, "*.ResParent", Microsoft.VisualBasic.CompareMethod.Binary) & Operators.CompareString(xmlAttribute.Value, "$this.ResParent", false) != 0)
                    {
                        xmlAttribute.Value = ">>" + xmlAttribute.Value.Replace(".ResParent", ".Parent");
                        anyRenamed = true;
                    }
                    if (LikeOperator.LikeString(xmlAttribute.Value, "*.ResZOrder", Microsoft.VisualBasic.CompareMethod.Binary) & Operators.CompareString(xmlAttribute.Value, "$this.ResZOrder", false) != 0)
                    {
                        xmlAttribute.Value = ">>" + xmlAttribute.Value.Replace(".ResZOrder", ".ZOrder");
                        anyRenamed = true;
                    }
                    LikeOperator.LikeString(xmlAttribute.Value, "*.Text", Microsoft.VisualBasic.CompareMethod.Binary);
                }
            }
            // The copy is saved even when nothing was renamed.
            xmlDocument.Save(sourceFile);
            // Converted to "True" or "False" in the status line after "Modified:".
            return anyRenamed;
        }

        private string mProjectDirectory;
        private string mProjectNamespace;
        private string mOutputDirectory;
    }
}
