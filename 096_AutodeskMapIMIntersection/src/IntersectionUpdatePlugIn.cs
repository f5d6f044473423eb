/*
 * Connects the intersection feature to the document structure update framework without declaring
 * any data model code. Init creates the helper from the connection, but only when a connection
 * exists, and Dispose releases that helper after the base cleanup.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Intersection;

/// <summary>
/// The intersection update plugin, implements the abstract class "Autodesk.Map.IM.Update.DocumentStructureUpdatePlugIn".
/// </summary>
public class IntersectionUpdatePlugIn : DocumentStructureUpdatePlugIn
{
    #region Private Fields

    private IntersectionPlugInsHelper intersectionPlugInsHelper;

    #endregion

    #region Public Properties

    public override DMCodeNumber DataModelCode => null;

    public override string DataModelCodeText => null;

    #endregion

    #region Public Methods

    public override void Init()
    {
        base.Init();

        if (TBConnection != null)
        {
            intersectionPlugInsHelper = new IntersectionPlugInsHelper(TBConnection);
        }
    }

    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // Init skips creating the helper when TBConnection is null, so the helper may never
            // have been created.
            if (intersectionPlugInsHelper != null)
            {
                intersectionPlugInsHelper.Dispose();
            }
        }
    }

    #endregion
}
