/*
 * Declares what a grid or view must provide to a find-and-replace dialog. The provider lists the
 * columns and options a user can choose from, and the caller passes the search term, the chosen
 * options and the column back into each find or replace call. ReplaceAll has its own start and end
 * events, apart from the begin and end calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;

namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    /// <summary>
    /// These two attributes hide the interface from IntelliSense and from designer property grids.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IFindAndReplaceProvider
    {
        event EventHandler ReplaceAllStart;
        event EventHandler ReplaceAllEnd;

        bool IsReplaceSupported { get; }
        IEnumerable<ColumnAdapter> LookInOptions { get; }
        IEnumerable<Option> Options { get; }

        void BeginFindAndReplace();
        void EndFindAndReplace();

        void FindNext(string searchTerm, IEnumerable<Option> selectedOptions, ColumnAdapter lookInOption);
        void Find(string searchTerm, IEnumerable<Option> selectedOptions, ColumnAdapter lookInOption);
        void ClearFind();

        void Replace(string searchTerm, string replaceWith, IEnumerable<Option> selectedOptions, ColumnAdapter lookInOption);
        void ReplaceAll(string searchTerm, string replaceWith, IEnumerable<Option> selectedOptions, ColumnAdapter lookInOption);
    }
}
