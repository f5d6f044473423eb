/*
 * Declares the delegate types that the Forms events use. Each one follows the usual (sender, e)
 * pattern and is tied to one specific EventArgs class, so a handler gets its typed arguments
 * without casting. Every delegate returns void. A delegate that needs to report back, such as a
 * cancel or a confirmation, has to do so through its argument object.
 */
namespace Autodesk.Map.IM.Forms.Events
{
    public delegate void MenuEventHandler(object sender, MenuEventArgs e);

    public delegate void InputBoxEventHandler(object sender, InputBoxEventArgs e);

    /// <summary>
    /// This has the same name as System.ComponentModel.CancelEventHandler. Inside this namespace
    /// the unqualified name resolves to this delegate, which takes the Forms CancelEventArgs.
    /// </summary>
    public delegate void CancelEventHandler(object sender, CancelEventArgs e);

    public delegate void ConfirmBoxEventHandler(object sender, ConfirmBoxEventArgs e);

    public delegate void ListEventHandler(object sender, ListEventArgs e);

    public delegate void KeyValueEventHandler(object sender, KeyValueEventArgs e);

    public delegate void ComboBoxEventHandler(object sender, ComboBoxEventArgs e);

    public delegate void ArrayListEventHandler(object sender, ArrayListEventArgs e);

    public delegate void GridColEventHandler(object sender, GridColEventArgs e);

    public delegate void DisplayInfoEventHandler(object sender, DisplayInfoEventArgs e);

    public delegate void GridRowCancelEventHandler(object sender, GridRowCancelEventArgs e);

    public delegate void InfoEventHandler(object sender, InfoEventArgs e);

    public delegate void DialogControlLanguageEventHandler(object sender, DialogControlLanguageEventArgs e);

    public delegate void ConfirmedEventHandler(object sender, ConfirmedEventArgs e);

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public delegate void ApplicationInitializedHandler(object sender, ApplicationInitializedEventArgs e);

    public delegate void ApplicationActivatedHandler(object sender, ApplicationActivatedEventArgs e);

    public delegate void FileUploadEventHandler(object sender, FileUploadEventArgs e);

    public delegate void DialogInitializedEventHandler(object sender, DialogInitializedEventArgs e);

    /// <summary>
    /// The name refers to a map button, but the argument type is MapCommandClickEventArgs. Handlers
    /// must match that type.
    /// </summary>
    public delegate void MapButtonClickHandler(object sender, MapCommandClickEventArgs e);

    public delegate void InteractionEventHandler(object sender, InteractionEventArgs e);
}
