/*
 * Two values, InDirect and Direct, that select the web execution mode.
 */
namespace Autodesk.Map.IM.Forms.Web;

public enum WebExecutionMode
{
    InDirect,
    Direct
}
