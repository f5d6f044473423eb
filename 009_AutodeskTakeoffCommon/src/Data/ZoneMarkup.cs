/*
 * A markup of type Zone, built by passing a null first argument, the href and instance id, and
 * zero to the Markup base. It always reports false for auto-takeoff and for being on a model
 * section.
 */
namespace Autodesk.Takeoff.Common.Data
{
    public class ZoneMarkup : Markup
    {
        public ZoneMarkup(string href, int instanceId)
            : base(null, href, instanceId, 0)
        { }

        #region ITakeoffMarkup Members

        public override bool IsAutoTakeoff
        {
            get
            {
                return false;
            }
            // Assignments are ignored, so the value stays false.
            set { }
        }

        public override bool IsOnModelSection
        {
            get
            {
                return false;
            }
            set { }
        }

        public override MarkupType MarkupType
        {
            get { return MarkupType.Zone; }
        }
        #endregion
    }
}
