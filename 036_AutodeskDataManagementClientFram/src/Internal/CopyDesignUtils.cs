using System.ComponentModel;

using Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Used by the action to do the copydesign work locally,
    /// as a mock of the webservice calls to be included in the servicelayer api
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class CopyDesignUtils
    {
        /// <summary>
        /// Indicates whether interested dependency is "factory member"
        /// </summary>
        /// <param name="fileVersion"></param>
        /// <returns></returns>
        public static bool IsFactoryMember(File fileVersion)
        {
            if (fileVersion == null)
            {
                return false;
            }

            return fileVersion.FileClass == FileClassification.ConfigurationMember;
        }

        /// <summary>
        /// Indicates whether interested dependency is "factory design"
        /// </summary>
        /// <param name="fileVersion"></param>
        /// <returns></returns>
        public static bool IsFactoryDesign(File fileVersion)
        {
            if (fileVersion == null)
            {
                return false;
            }

            return fileVersion.FileClass == FileClassification.ConfigurationFactory;
        }

        /// <summary>
        /// Indicates whether this entity is a library file
        /// </summary>
        public static bool IsEntityLibrary(IEntity entity)
        {
            // True only for a FileIteration whose parent folder is a library folder; any other
            // entity or a null parent gives false.
            return (entity as FileIteration)?.Parent?.IsLibraryFolder == true;
        }

        /// <summary>
        /// Internal string used to mark assets being broken.
        /// </summary>
        public static string BreakLinkString
        {
            // A fixed marker compared by value; it must stay the same wherever assets marked as
            // broken are recognised.
            get { return "CD-BreakLink{B4AD8BF3-A568-4738-B157-F39B4D26DB4C}"; }
        }
    }
}
