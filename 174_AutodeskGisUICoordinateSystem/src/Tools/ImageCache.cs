/*
 * Keeps one process-wide map from image URI strings to loaded bitmaps, so repeated requests for
 * the same URI return the same BitmapImage object instead of loading it again. The single instance
 * is created on the first read of Instance.
 */
using System.Collections.Generic;
using System;
using System.Windows.Media.Imaging;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    internal class ImageCache
    {
        private static ImageCache instance;

        private Dictionary<string, BitmapImage> cache;

        protected ImageCache()
        {
            cache = new Dictionary<string, BitmapImage>();
        }

        public static ImageCache Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ImageCache();
                }

                return instance;
            }
        }

        internal BitmapImage GetImage(string imageURI)
        {
            BitmapImage image;
            if (cache.ContainsKey(imageURI))
            {
                image = cache[imageURI];
            }
            else
            {
                image = new BitmapImage();
                image.BeginInit();
                // The string must form an absolute URI; if building the Uri throws, nothing is
                // added to the cache.
                image.UriSource = new Uri(imageURI);
                image.EndInit();
                cache.Add(imageURI, image);
            }

            return image;
        }
    }
}
