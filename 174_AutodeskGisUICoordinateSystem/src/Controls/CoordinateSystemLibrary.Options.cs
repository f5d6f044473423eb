using System.Windows.Forms;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>What the library is opened for by the studio's service dialogs: browsing every definition.</summary>
    public enum CoordinateSystemLibraryUsageType
    {
        Full
    }

    /// <summary>The task the library is opened for: picking a coordinate system for a published service's property.</summary>
    public enum CoordinateSystemLibraryScenario
    {
        UpdateServiceProperty
    }
}

namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    public partial class CoordinateSystemLibrary
    {
        private CodeType codeTypeFilter = CodeType.None;

        /// <summary>Opens the library to select one definition of any type.</summary>
        public CoordinateSystemLibrary(CoordinateSystemLibraryUsageType usage)
            : this(LaunchOptions.EntitySelection, DefinitionType.All)
        {
        }

        /// <summary>Opens the library to select a definition for a service property.</summary>
        public CoordinateSystemLibrary(CoordinateSystemLibraryScenario scenario)
            : this(LaunchOptions.EntitySelection, DefinitionType.All)
        {
        }

        /// <summary>The definition types listed when the control opens.</summary>
        public DefinitionType InitialScope
        {
            get { return scope; }
            set
            {
                scope = value;
                categoryList.IsEnabled = (scope & DefinitionType.CoordinateSystem) != DefinitionType.None;
                FillDefinitions();
            }
        }

        /// <summary>With EPSG, only definitions that carry an EPSG code are listed; None lists all.</summary>
        public CodeType InitialCodeTypeFilter
        {
            get { return codeTypeFilter; }
            set
            {
                codeTypeFilter = value;
                FillDefinitions();
            }
        }

        /// <summary>
        /// Whether the user may change the scope or the code filter. This control shows neither
        /// choice, so both stay as the caller set them either way.
        /// </summary>
        public bool AllowChangeScope { get; set; }

        public bool CodeTypeFilterEnabled { get; set; }

        /// <summary>The library in its Windows Forms dialog, with a Close button.</summary>
        public static CoordinateSystemLibraryForm CreateDefaultWinForm(CoordinateSystemLibrary library)
        {
            return new CoordinateSystemLibraryForm(library);
        }

        private bool PassesCodeTypeFilter(CoordSysDefinitionBase definition)
        {
            return codeTypeFilter != CodeType.EPSG || definition.EPSGCode.HasValue;
        }
    }
}
