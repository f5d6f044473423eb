using System.Collections;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Describes one entry shown in the builder's lists; Tag, Text and UIIndex are filled in by the
    /// caller.
    /// </summary>
    internal interface IExtensionDescriptor
    {
        string Name {get;}
        string Description {get;}
        object Type { get; }

        // member that need to be updated by the user
        //
        string Tag { get; set; }
        string Text { get; set; }
        int    UIIndex { get; set; }        

        int GroupIndex { get; }
        string GroupName { get; }

        string ResourceName { get; }

        // information related to tooltip
        string TooltipCode { get; }

        // for sorting in the UI
        IComparer Comparer { get; }
    }
}
