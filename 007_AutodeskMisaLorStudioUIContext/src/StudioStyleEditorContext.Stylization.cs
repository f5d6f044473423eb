// The stylization functions are the map renderer's own: it evaluates them when a layer is drawn. The
// renderer in this build is the plain stand-in of stubs/OSGeo.MisaLor.Stylization, which draws a
// sample of a style and evaluates no stylization expression, so it offers no function to append.
using OSGeo.FDO.Connections.Capabilities;

namespace Autodesk.MisaLor.Studio.UIContext
{
    public partial class StudioStyleEditorContext
    {
        /// <summary>
        /// Appends the functions the renderer evaluates in style expressions after the provider's
        /// functions (the expression capabilities of 056 call this last).
        /// </summary>
        public static void AddStylizationExpressionFunctions(FunctionDefinitionCollection functions)
        {
        }
    }
}
