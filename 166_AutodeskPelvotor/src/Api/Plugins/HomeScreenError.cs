/*
 * Mutable holder pairing a HomeScreenErrorStatus with an integer HTTP status code; neither setter
 * validates its value.
 */
namespace Autodesk.Pelvotor.Api.Plugins;

public class HomeScreenError
{
  private HomeScreenErrorStatus errorStatus;
  private int httpStatusCode;

  public HomeScreenErrorStatus ErrorStatus
  {
    get => this.errorStatus;
    set => this.errorStatus = value;
  }

  public int HttpStatusCode
  {
    get => this.httpStatusCode;
    set => this.httpStatusCode = value;
  }
}
