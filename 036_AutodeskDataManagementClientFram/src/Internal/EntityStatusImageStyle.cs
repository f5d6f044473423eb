using System;
using System.ComponentModel;
using System.Drawing;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <summary>
    /// Represents the image style status of a <see cref="Currency.Entities.IEntity"/>.
    /// <p/>
    /// Implementations must be threadsafe.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class EntityStatusImageStyle : IDisposable
    {
        // Store the images in the form of a clone on read.
        // Each on read returns a new clone.

        private readonly Image m_largeImage;
        private readonly Image m_smallImage;

        /// <summary>
        /// Gets a clone of the 16x16 image representing this status.
        /// <p/>
        /// This get is atom-consistent.
        /// </summary>
        public Image GetLargeImageClone()
        {
            // Each image serves as its own lock, so concurrent clones of the same image run one at
            // a time.
            lock (m_largeImage) // lock to ensure atom-consistency of image, just in case.
            {
                return (Image)m_largeImage.Clone();
            }
        }

        /// <summary>
        /// Gets a clone of the 8x8 image representing this status.
        /// <p/>
        /// This get is atom-consistent.
        /// </summary>
        public Image GetSmallImageClone()
        {
            lock (m_smallImage) // lock to ensure atom-consistency of image, just in case.
            {
                return (Image)m_smallImage.Clone();
            }
        }

        private readonly string m_tooltipFormat;

        /// <summary>
        /// Gets the tooltip associated to this status.
        /// <p/>
        /// The value may need to be formatted with <see cref="string.Format(string, object)"/> wherein the typical parameter is the <see cref="Version"/> of the <see cref="Currency.Entities.IEntity"/>.
        /// <p/>
        /// Get is threadsafe.
        /// </summary>
        public string TooltipFormat { get { return m_tooltipFormat; } }

        private readonly string m_description;

        /// <summary>
        /// Gets the description of this status style.
        /// <p/>
        /// Get is threadsafe.
        /// </summary>
        public string Description { get { return m_description; } }

        /// <summary>
        /// Initializes the instance with the supplied images.
        /// </summary>
        public EntityStatusImageStyle(Image largeImage, Image smallImage, string tooltipFormat, string description)
        {
            // The description is the only argument that may be null.
            if (null == largeImage)
                throw new ArgumentNullException("largeImage");
            if (null == smallImage)
                throw new ArgumentNullException("smallImage");
            if (null == tooltipFormat)
                throw new ArgumentNullException("tooltipFormat");

            m_largeImage = largeImage;
            m_smallImage = smallImage;
            m_tooltipFormat = tooltipFormat;
            m_description = description;
        }

        /// <summary>
        /// Manually disposes the source images.
        /// <p/>
        /// Gets/Clones are invalid after dispsal.
        /// </summary>
        public void Dispose()
        {
            // Disposes images the caller passed in; the caller must not use them afterwards, and
            // later clone calls will fail.
            m_largeImage.Dispose();
            m_smallImage.Dispose();
        }
    }
}
