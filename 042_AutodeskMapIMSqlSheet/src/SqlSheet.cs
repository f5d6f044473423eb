using System;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.SqlSheet.DbDependent;

namespace Autodesk.Map.IM.SqlSheet
{
    #region Delegates

    /// <summary>
    /// Represents a parameterless method
    /// </summary>
    internal delegate void FunctionDelegate();

    /// <summary>
    /// Represents the method that can handle the UpdateStatusBar event
    /// </summary>
    public delegate void UpdateStatusBarEventHandler(Object sender, UpdateStatusBarEventArgs e);

    /// <summary>
    /// Represents the method that can handle the MarkError event
    /// </summary>
    public delegate void MarkErrorEventHandler(Object sender, MarkErrorEventArgs e);

    /// <summary>
    /// Represents the method that can handle the KeyValue event
    /// </summary>
    public delegate void KeyValueEventHandler(Object sender, KeyValueEventArgs e);

    /// <summary>
    /// Represents the method that can handle the ReceivedOutput event
    /// </summary>
    public delegate void ReceivedOutputEventHandler(Object sender, ReceivedOutputEventArgs e);

    /// <summary>
    /// Represents the method that can handle the Simple string message event
    /// </summary>
    public delegate void SimpleStringEventHandler(Object sender, SimpleStringEventArgs e);

    #endregion

    /// <summary>
    /// Values are explicit and 1 is not used, so casting 1 yields no named member.
    /// </summary>
    internal enum SelectDoubleMode
    {
        Select = 0,
        Delete = 2,
        SetDeleted = 3
    }

    /// <summary>
    /// The only member is 1, so the default value 0 of this type names no member.
    /// </summary>
    public enum SyntaxColoringPatternType
    {
        Sql = 1
    }

}
