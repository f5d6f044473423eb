/*
 * Exposes the all-users keep-vertex-on-line setting for a general admin page; the getter re-reads
 * it from the settings object each time, and the setter writes through only when the value
 * changes.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.FormsSettings;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.ViewModel
{
    public class GeneralAdminPageViewModel
    {
        [NotNull]
        private readonly TBConnection connection;
        private readonly GeneralAdminTabPageSettings generalAdminTabPageSettings;

        private bool keepVertexOnLine;
        public GeneralAdminPageViewModel([NotNull] TBConnection conn)
        {
            connection = conn;
            generalAdminTabPageSettings = GeneralAdminTabPageSettings.GetInstance(connection, Dependency.AllUsers);
        }

        public bool KeepVertexOnLine
        {
            get
            {
                // Refreshing the field here keeps the setter's comparison current.
                keepVertexOnLine = generalAdminTabPageSettings.KeepVertexOnLine;
                return keepVertexOnLine;
            }
            set
            {
                // Compares with the value last read or written here, not with the stored setting.
                if (value == keepVertexOnLine)
                {
                    return;
                }
                keepVertexOnLine = value;
                generalAdminTabPageSettings.KeepVertexOnLine = keepVertexOnLine;
            }
        }
    }
}
