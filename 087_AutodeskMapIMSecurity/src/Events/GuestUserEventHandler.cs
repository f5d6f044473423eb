namespace Autodesk.Map.IM.Security.Events;

/// <summary>
/// Guestuser event
/// </summary>
/// <param name="sender">Sender</param>
/// <param name="e">GuestUserEventArgs</param>
public delegate void GuestUserEventHandler(object sender, GuestUserEventArgs e);
