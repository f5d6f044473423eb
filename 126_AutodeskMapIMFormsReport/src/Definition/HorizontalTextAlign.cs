/*
 * Lists the horizontal text alignments for report text: left, right and center.
 */
namespace Autodesk.Map.IM.Forms.Report.Definition;

public enum HorizontalTextAlign
{
    Left,
    Right,
    Center
}
