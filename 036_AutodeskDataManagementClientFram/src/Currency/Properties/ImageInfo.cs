using System;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Allows clients to register images with the Vault client framework.
    /// </summary>
    public class ImageInfo : IDisposable, ICloneable, IImageInfo
    {
        #region Fields
        //initially I thought maybe we would dispose m_image upon finalize? but that has problems e.g.,the proxy is
        //created when edit list is computed and the image may not be drawn until a later time in the lifetime of the proxy
        //(having to reconstruct the images if the proxy is gc'd is also expensive). Instead we add IDispose and
        //Iclonable implementation so that the package extension developer can call these APIs if needed.
        private Image m_image;
        /// <summary>
        /// Guards m_image in the clone and refresh paths. The Image setter and Dispose do not take
        /// this lock.
        /// </summary>
        private object m_imageLock = new object();
        #endregion

        #region Constructor
        public ImageInfo()
        {
        }

        public ImageInfo(string tag, Image img)
        {
            this.Tag = tag;
            this.Image = img;
            this.Description = this.Tag;
        }

        /// <summary>
        /// The receiver is called once right away to fill the image, so it must be non-null.
        /// </summary>
        public ImageInfo(string tag, Func<Image> imgReceiver)
        {
            this.ImageReceiver = imgReceiver;
            this.Tag = tag;
            this.Image = this.ImageReceiver();
            this.Description = this.Tag;
        }

        public ImageInfo(string tag, Image img, string description) : this(tag, img)
        {
            this.Description = description;
        }
        /// <summary>
        /// Chains through the description constructor, so the given image is stored before the
        /// receivers are set.
        /// </summary>
        public ImageInfo(string tag, Image image, Func<Image> imgReceiver, Func<Image> customImageReceiver, string description) : this(tag, image, description)
        {
            ImageReceiver = imgReceiver;
            CustomImageReceiver = customImageReceiver;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets image to display in Vault client UI.
        /// Setter returns allocated graphics memory to the operating system when possible,
        /// facilitating garbage collection of the .NET <seealso cref="Image"/> object.
        /// This improves the performance of very large applications.
        /// </summary>
        public Image Image
        {
            get
            {
                return this.m_image;
            }
            set
            {
                // Setting the property disposes the previous image, so callers must not keep using
                // the old one.
                if (this.m_image != null)
                    m_image.Dispose();

                this.m_image = value;
            }
        }

        /// <summary>
        /// Gets the clone of current Image.
        /// </summary>
        /// <returns></returns>
        public Image GetImage()
        {
            lock (m_imageLock)
            {
                // Returns a copy, so the caller owns it and disposing it leaves m_image intact.
                return this.m_image != null ? (Image)this.m_image.Clone() : null;
            }
        }

        /// <summary>
        /// Gets the updated image.
        /// </summary>
        public Image GetUpdatedImage()
        {
            lock (m_imageLock)
            {
                // The custom receiver takes priority. The image is replaced only when a receiver
                // returns non-null, and otherwise a copy of the current image is returned.
                var imageSourceFunc = this.CustomImageReceiver ?? this.ImageReceiver;
                Image updatedImage = null;
                if (imageSourceFunc != null)
                    updatedImage = imageSourceFunc();

                if (updatedImage != null)
                {
                    if (m_image != null && !ReferenceEquals(m_image, updatedImage))
                        m_image.Dispose();
                    m_image = updatedImage;
                }

                return this.m_image != null ? (Image)this.m_image.Clone() : null;
            }
        }

        /// <summary>
        /// Vault client can request to refresh image based on the tag.
        /// </summary>
        public string Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Provides information to user about what the image represents. For example,
        /// can be a tooltip for an icon provided in the user interface.
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Vault client can request updated image from image receiver function based on the tag.
        /// </summary>
        public Func<Image> ImageReceiver
        {
            get;
            set;
        }

        /// <summary>
        /// Custom image receiver for the image.
        /// </summary>
        public Func<Image> CustomImageReceiver 
        { 
            get; 
            set; 
        }

        #endregion

        public override bool Equals(object obj)
        {
            ImageInfo other = obj as ImageInfo;
            if (other == null)
            {
                return false;
            }
            // Equality and hashing use Tag, so Tag must be non-null.
            return this.Tag.Equals(other.Tag);
        }

        public override int GetHashCode()
        {
            return Tag.GetHashCode();
        }

        public void Dispose()
        {
            // The image is disposed here, then setting Image to null skips a second dispose
            // because the setter sees the field as non-null once. It still calls Dispose a second
            // time, which Image tolerates.
            if (this.m_image != null)
                m_image.Dispose();

            //if we don't do this, the rest of the methods will still have access to the image
            //so lets set it to null.
            this.Image = null;
        }

        /// <summary>
        /// The clone gets its own image copy but shares the receiver delegates.
        /// </summary>
        public object Clone()
        {
            ImageInfo clonedObj = new ImageInfo();
            lock (m_imageLock)
            {
                clonedObj.Tag = this.Tag;
                if (this.m_image != null)
                    clonedObj.m_image = (Image)this.m_image.Clone();
                else
                    clonedObj.m_image = null;
                clonedObj.Description = this.Description;

                if (ImageReceiver != null)
                    clonedObj.ImageReceiver = this.ImageReceiver;

                if (CustomImageReceiver != null)
                    clonedObj.CustomImageReceiver = this.CustomImageReceiver;

            }
            return clonedObj;
        }
    }
}
