using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The message-center handler written in managed code, members of LcUMessageCenterHandler that no
  /// file holds: the host's message center calls Post for each message posted to it.
  /// </summary>
  public partial class LcUMessageCenterHandler
  {
    /// <summary>
    /// A handler written in managed code: the host makes its native handler, which calls back into
    /// this wrapper, and the wrapper owns it.
    /// </summary>
    protected unsafe LcUMessageCenterHandler()
      : this(new NativeHandleInit(NativeMethods.MessageCenterHandlerNew(), NativeHandleOwnership.eWRAPPER, null))
    {
    }

    private LcUMessageCenterHandler(NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// A message posted to the message center: its id, source, category, text, details and flags.
    /// Does nothing here; MessageCenterHandler raises it to the application.
    /// </summary>
    public virtual void Post(string internal_id, string source, MessageCenterCategory category, string message, string extended_message, int flags)
    {
    }
  }
}
