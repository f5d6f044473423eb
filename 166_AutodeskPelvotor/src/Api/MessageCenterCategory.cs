namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The category of a message posted to the host's message center. The host's category is handed
  /// to the message-center handler as is, so this enum keeps the host's values.
  /// </summary>
  public enum MessageCenterCategory
  {
  }
}
