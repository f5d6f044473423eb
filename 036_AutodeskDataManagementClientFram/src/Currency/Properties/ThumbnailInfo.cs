/*
 * Holds a thumbnail or icon as raw bytes together with which kind it is, optionally keeping the
 * ImageInfo it came from. An Image is rebuilt from the bytes on every GetImage call, and Dispose
 * releases nothing.
 */
using System;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Allows clients to register thumbnails.
    /// </summary>
    public class ThumbnailInfo : IDisposable
    {
        private byte[] m_image;

        public ThumbnailInfo(ThumbnailType type, byte[] img)
        {
            this.Source = type;
            this.Image = img;
        }

        public ThumbnailInfo(ThumbnailType icon, ImageInfo imgInfo)
        {
            this.Source = icon;
            this.ImgInfo = imgInfo;
            // A clone of the ImageInfo's image is converted, so the stored bytes are a snapshot
            // and later changes to that image do not alter them.
            this.Image = ImageUtils.ImageToBytes((Image)imgInfo.Image.Clone());
        }
        
        public byte[] Image
        {
            get
            {
                return m_image;
            }
            set
            {
                m_image = value;
            }
        }

        public Image GetImage()
        {
            // With no bytes this returns null; otherwise each call returns a new Image instance.
            if (m_image == null)
                return null;

            Image img = ImageUtils.BytesToImage(m_image);
            return img;
        }

        public ThumbnailType Source
        {
            get;
            set;
        }

        public ImageInfo ImgInfo { get; }

        public void Dispose()
        {
        }

        public enum ThumbnailType
        {
            Thumbnail,
            Icon,
        }
    }
}
