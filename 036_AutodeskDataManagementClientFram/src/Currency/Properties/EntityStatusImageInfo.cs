/*
 * Pairs an image registration with the EntityStatus it depicts, passing the tag, image and
 * optional description to ImageInfo and keeping the status reference as given. Equality still
 * comes from ImageInfo, which compares tags only.
 */
using System.Drawing;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    public class EntityStatusImageInfo : ImageInfo
    {
        private EntityStatus m_status;
        #region Constructor

        public EntityStatusImageInfo(EntityStatus status, string tag, Image img) : base(tag, img)
        {
            m_status = status;
        }

        public EntityStatusImageInfo(EntityStatus status, string tag, Image img, string description) : base(tag, img, description)
        {
            m_status = status;
        }

        #endregion
        #region Public properties
        public EntityStatus Status
        {
            get
            {
                return m_status;
            }
        }
        #endregion
    }
}
