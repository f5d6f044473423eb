namespace Autodesk.iLogic.UiBuilder
{
    // IMPORTANT: removing a value from this list will require a DB conversion routine

    /// <summary>
    /// This is the actual Control class used in the form at run-time.
    /// Properties of the these controls can be set by user code at run-time,
    /// and it is this information which is serialized and saved.
    /// This is yet another layer on top of the EditorType, because the 
    /// developer needs more control, e.g., rather than having a 
    /// Control of EditorType = Text, you will have a 
    /// ControlType = Text_SingleLine or ControlType = Text_Multiline.
    /// Thus ensuring that if the developer/user wants to create
    /// a multi-line box, they won't be stuck with a box that's
    /// just one line tall.
    /// So while not a strict one-to-one correspondence between ControlType and EditorType,
    /// we do convert from EditorType (on deserialization, e.g.)
    /// to ControlType (e.g., when the user adds a new control to the form.)
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// Not a real type of control.
        /// </summary>
        None,
        
        /// <summary>
        /// Values are numbered by position, so adding one anywhere but the end renumbers every
        /// later value.
        /// </summary>
        Button,

        TextBox,

        MultilineTextBox,

        ComboBox,

        ListBox,
        
        // Radio button grouping
        RadioGroup,

        // Checkbox
        CheckBox,

        /// <summary>
        /// Kept apart from CheckBox as its own kind, so the two must be handled separately wherever
        /// control types are switched on.
        /// </summary>
        TrueOrFalse,
        
        TrackBar,

        /// <summary>
        /// New control kinds go after this one so stored values keep their meaning.
        /// </summary>
        Picture,
    }
}
