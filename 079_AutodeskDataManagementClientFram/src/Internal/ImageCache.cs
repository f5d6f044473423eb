using System;
using System.Collections.Generic;

using System.Drawing;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// This whole mechanism is for avoiding opening and closing the same resource files over and over to create the same images again and again.
    /// And also it helps to avoid exposing the public VCE functions to return the image as we do not want to make Zlib a dependent.
    /// </summary>
    /// <typeparam name="TImageId">Image Id</typeparam>
    [EditorBrowsable( EditorBrowsableState.Never )]
    [Browsable( false)]
    public class ImageCache<TImageId>
    {
        private readonly Func<TImageId, Image> m_getImageFunc;
        private readonly Dictionary<TImageId, Image> m_images = new Dictionary<TImageId, Image>();

        /// <summary>
        /// Constructor taking the function to generate the image for a given image key
        /// </summary>
        /// <param name="getImageFunc">get Image func</param>
        public ImageCache(Func<TImageId, Image> getImageFunc)
        {
            m_getImageFunc = getImageFunc;
        }

        /// <summary>
        /// Gets the image using the specified id
        /// </summary>
        /// <param name="id">The ID of the image includes dimension info</param>
        /// <returns>The image</returns>
        public Image GetImage(TImageId id)
        {
            // The lock ensures the image function runs at most once per id even under concurrent
            // calls.
            lock (m_images)
            {
                Image cachedImage;
                if (!m_images.TryGetValue(id, out cachedImage))
                {
                    cachedImage = m_getImageFunc(id);
                    if (cachedImage == null)
                    {
                        // A null image is not cached; later calls with the same id call the
                        // function again.
                        throw new InvalidOperationException("Invalid Image Id");
                    }
                    m_images.Add(id, cachedImage);
                }

                // Each caller gets its own clone, which it must dispose; the cached original stays
                // owned by this cache and is never disposed.
                return (Image)cachedImage.Clone();
            }
        }
    }
}
