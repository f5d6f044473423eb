
/*
 * Generic delegate type whose handlers receive a sender and a HistoryClickEventArgs of the same T.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
    public delegate void HistoryClickedHandler<T>(object sender, HistoryClickEventArgs<T> e);
}
