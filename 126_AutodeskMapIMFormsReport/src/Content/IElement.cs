/*
 * Describes a report content element by its text and a parameter flag.
 */
namespace Autodesk.Map.IM.Forms.Report.Content;


interface IElement
{
    bool Parameter { get; set; }

    string Text { get; set; }
}
