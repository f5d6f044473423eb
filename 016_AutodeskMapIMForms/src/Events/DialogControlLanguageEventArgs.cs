using System;

namespace Autodesk.Map.IM.Forms.Events
{
    /// <summary>
    /// Both fields start null. A handler may replace DefaultDescription, as the example shows.
    /// </summary>
    public class DialogControlLanguageEventArgs : EventArgs
    {
        /// <summary>
        /// The default, dialog internal, description of an element. 
        /// </summary>
        /// <remarks>
        ///	If this value is set in the script and a theme file is assoziated with the dialog, the daefault value will
        /// be smuggelt into the theme file if this value is not already existing in the theme file.
        /// </remarks>
        /// <example>
        ///	This Example shows how to localize the caption of a field of a dialog.
        /// <code language="VB">
        /// Function Dialog_LocalizationText(ByRef DefaultDescription As String) As String
        /// If GetLongIDFromName(DefaultDescription) = ID%(LABEL_LBL_NAME) Then
        /// 	DefaultDescription = "Buchungsart"
        /// 	'create by default the type in the theme files used by this dialog
        /// 	DefaultDescription = "Dialog;FFN;" + DefaultDescription
        /// End If
        /// End Function
        /// </code>
        /// </example>
        public string DefaultDescription;

        /// <summary>
        /// Set independently of DefaultDescription, and null unless assigned.
        /// </summary>
        public string DefaultThema;
    }
}
