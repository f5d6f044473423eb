using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// Callers should check CanBuildPackage before calling BuildPackage with the target file path.
    /// </summary>
    public interface IPackagingStrategy
    {
        /// <summary>
        /// Gets a value indicating whether this packaging strategy
        /// is ready to build a package file.
        /// </summary>
        bool CanBuildPackage { get; }

        /// <summary>
        /// Executes the package file build process.
        /// </summary>
        /// <param name="filePath">The package filename and path.</param>
        void BuildPackage(string filePath);
    }
}
