using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Members of the timeliner's settings validator that no file holds: a validator written in
  /// managed code, which the host asks through Validate before it uses a data source.
  /// </summary>
  public partial class LcTlValidator
  {
    protected unsafe LcTlValidator()
      : base(new NativeHandleInit(NativeMethods.TimelinerValidatorNew(), NativeHandleOwnership.eWRAPPER, null))
    {
    }

    /// <summary>
    /// Whether the data source's settings may be used; the texts say why not, blocking whether the
    /// user may go on all the same. This validator has nothing to object.
    /// </summary>
    public virtual bool Validate(TimelinerDataSource dataSource, ref string message, ref string caption, ref string details, ref bool blocking)
    {
      return true;
    }
  }
}
