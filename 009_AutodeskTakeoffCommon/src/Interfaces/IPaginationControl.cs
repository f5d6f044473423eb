/*
 * Paging control with a current item and an item count. It raises first, last, previous, next and
 * navigate-to events, and only navigate-to carries event data.
 */
using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IPaginationControl
    {

        bool Enabled { get; set; }

        int CurrentItem { get; set; }

        int ItemCount { get; set; }

        event EventHandler FirstPage;

        event EventHandler LastPage;

        event EventHandler PreviousPage;

        event EventHandler NextPage;

        event EventHandler<NavigateToEventArgs> NavigateTo;
    }
}
