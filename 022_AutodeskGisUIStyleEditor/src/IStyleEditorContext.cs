using System.Collections.Generic;
using System.Drawing;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.Utility;
using Autodesk.Gis.ObjectModels.LayerDefinition;


namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// This interface allows a plugin to pass context information
    /// to this vector style editor control. An interface is used
    /// due to the fact that the category editor is generic and it
    /// is a shared component between tools and desktop. By passing
    /// this interface as a part of your context, certain customizations
    /// can be exposed.
    /// </summary>
    public interface IStyleEditorContext
    {
        /// <summary>
        /// Gets IUtilityContext
        /// </summary>
        IUtilityContext UtilityContext { get; }

        /// <summary>
        /// Gets StylePreviewContext
        /// </summary>
        IStylePreviewContext StylePreviewContext { get; }

        /// <summary>
        /// Gets EvaluatorContextBase
        /// </summary>
        EvaluatorContextBase ExpressionEditorContext { get; }

        /// <summary>
        /// Returns the default units for the geometry type (if any). 
        /// Pass <see cref="GeometryContextType.GC_POLYGON"/> for map 
        /// world units.
        /// </summary>
        LengthUnit GetDefaultUnits(GeometryContextType geometryType);

        /// <summary>
        /// Invokes a color picker and returns
        /// the updated color.
        /// </summary>    
        Color InvokeColorPicker(Color colorIn);

        /// <summary>
        /// Check if the symbol resource id exists for the current user. 
        /// The reources id has a format of Library://UsersCollections/MyUsername/MyFolder/path.
        /// </summary>
        /// <param name="resourceId">The resource id path</param>
        /// <returns>Return true if the reource id exists.</returns>
        bool FolderExists(string resourceId);

        /// <summary>
        /// Check if the symbol def id exists for the current user. 
        /// The symbol def id has a format of Library://UsersCollections/MyUsername/MyFolder/path.
        /// </summary>
        /// <param name="resourceId">The symbol def path</param>
        /// <returns>Return true if the reource id exists.</returns>
        bool SymbolDefinitionExists(string resourceId);

        /// <summary>
        /// Get the list of folder names from the directory specified by the code>resourceId</code>
        /// parameter. 
        /// The resource id path has a Library://UsersCollections/MyUsername/MyFolder/path format.
        /// </summary>
        /// <param name="resourceId">The reources id path</param>
        /// <returns>The list of folder names contained in the path.</returns>
        List<string> GetFolders(string resourceId);

        /// <summary>
        /// Get the list of symbol definition names from the directory specified by the code>resourceId</code>
        /// parameter. 
        /// The resource id path has a Library://UsersCollections/MyUsername/MyFolder/path format.
        /// </summary>
        /// <param name="resourceId">The reources id path</param>
        /// <returns>The list of symbol definition names contained in the path.</returns>
        List<string> GetSymbolDefinitions(string resourceId);

        /// <summary>
        /// Returns true false if symbol import is allowed.
        /// </summary>
        bool SymbolImportAllowed { get; }

        /// <summary>
        /// Use to handle if symbol export is allowed or not.
        /// </summary>
        bool SymbolExportAllowed { get; set; }

        /// <summary>
        /// Use to handle if symbol load is allowed or not.
        /// </summary>
        bool SymbolLoadAllowed { get; set; }
        
        /// <summary>
        /// Returns true false if w2d import is allowed.
        /// </summary>
        bool W2DImportAllowed { get; }

        /// <summary>
        /// Get the directory separator. 
        /// Solution, Folders or Symbol Definitions
        /// </summary>
        string Separator { get; }

        /// <summary>
        /// Import the w2d symbol file into the current library
        /// </summary>
        int ImportSymbolFile(string filename, string targetDir, bool replaceExistingSymbol);


        /// <summary>
        /// Export the w2d symbol file from the current library
        /// </summary>
        int ExportSymbolFile(string targetFileName, string [] resourceIds);

    }
}
