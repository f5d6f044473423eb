namespace Autodesk.Map.IM.Forms.Manager.ResX
{
    // The control types that DialogResXExport names in each exported .resx (">>control.Type"), one per kind of form
    // control it tells apart, so that the file opens in a form designer with a control of the right kind.

    /// <summary>A text or combo box field of a form.</summary>
    public class TextBox : System.Windows.Forms.TextBox
    {
    }

    /// <summary>A reference field (a value picked from another table), shown as a text box.</summary>
    public class Reference : System.Windows.Forms.TextBox
    {
    }

    /// <summary>A caption of a form.</summary>
    public class Label : System.Windows.Forms.Label
    {
    }

    /// <summary>Any other control of a form: a plain placeholder of its position and size.</summary>
    public class Unknown : System.Windows.Forms.Panel
    {
    }
}
