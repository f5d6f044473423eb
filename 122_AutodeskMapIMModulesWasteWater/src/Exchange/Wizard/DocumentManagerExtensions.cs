using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard
{
    /// <summary>
    /// The import wizard's check of a document before it writes to it.
    /// </summary>
    internal static class DocumentManagerExtensions
    {
        /// <summary>
        /// Whether every existing feature class of the manager's document may be read, inserted,
        /// updated and deleted. Otherwise <paramref name="errorMessage"/> names the first class that may not.
        /// </summary>
        internal static bool HasAllDatabasePrivileges([NotNull] this DocumentManager documentManager, [CanBeNull] ref string errorMessage)
        {
            foreach (FeatureClass featureClass in documentManager.Document.Connection.FeatureClasses)
            {
                string message;
                if (!featureClass.TableDoesNotExist && !featureClass.IsDatabaseOperationAllowed(
                        new[] { PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete }, out message))
                {
                    errorMessage = message;
                    return false;
                }
            }
            return true;
        }
    }
}
