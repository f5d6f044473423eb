/*
 * Lists the vertical text alignments for report text: top, center and bottom.
 */
namespace Autodesk.Map.IM.Forms.Report.Definition;

public enum VerticalTextAlign
{
    Top,
    Center,
    Bottom
}
