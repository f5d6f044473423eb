namespace Autodesk.Map.IM.Forms.DesignTime.Controls
{
    /// <summary>
    /// Design-surface picture of a form button.
    /// </summary>
    internal class Button : System.Windows.Forms.Button
    {
        public Button()
        {
            UseVisualStyleBackColor = true;
        }
    }
}
