namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
    /// <summary>
    /// The properties of an explorer action whose change an action reports (PropertyChangeEventArgs).
    /// </summary>
    public enum ActionProperty
    {
        Caption,
        Image,
        ImagePath,
        Enabled,
        Visible,
        VisibleInToolbar,
        VisibleInContextMenu,
        Tooltip
    }
}
