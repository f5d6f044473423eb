namespace Autodesk.Map.IM.Security.Events;

/// <summary>
/// Status event
/// </summary>
/// <param name="sender">Sender</param>
/// <param name="e">StatusEventArgs</param>
public delegate void StatusEventHandler(object sender, StatusEventArgs e);
