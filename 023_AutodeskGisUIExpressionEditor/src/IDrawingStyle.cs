/*
 * Style values a style turns into a Font; StyleState bits mark which values were actually set.
 */
using System.Drawing;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    public interface IDrawingStyle:IDrawingStyleBase
	{
        string      Background  {get;}
        string      Foreground  {get;}
        string      FontFamily  {get;}
        double      FontSize    {get;}
        FontStyles  FontStyle   {get;}

        StyleState  DrawingStyleState {get;}
		Font		GenerateFont();
    }
}
