/*
 * LoadImage runs one request from start to end: Fetch resolves, downloads and decodes the image, a
 * sprite is cropped, and any failure falls back to the owner's broken image. The result replaces
 * the list entry with the same key while the owner's lock is held, and the two events then report
 * the outcome.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Threading;

    /// <summary>
    /// Fetches one image for an <see cref="ImageLoader"/> on its own thread and puts it in the
    /// loader's image list in place of the pending image. A sprite image is cut at the given
    /// offsets to the list's image size. An image that cannot be fetched is replaced by the broken
    /// image. A relative URL is resolved under the site's mapagent folder.
    /// </summary>
    internal class ImageLoaderThread
    {
        private readonly string imageURL;
        /// <summary>
        /// Key of the entry in the owner's image list that this load replaces; the one-argument
        /// constructor uses the URL itself as the key.
        /// </summary>
        private readonly string imageId;
        private readonly int offsetX;
        private readonly int offsetY;
        private readonly bool isSpriteImage;
        private readonly ImageLoader owner;

        public event EventHandler ImageLoaded;
        public event EventHandler RequestComplete;

        public ImageLoaderThread(string imageURL, ImageLoader owner)
        {
            this.imageURL = imageURL;
            this.imageId = imageURL;
            this.owner = owner;
        }

        public ImageLoaderThread(string imageURL, string imageId, int offsetX, int offsetY, ImageLoader owner)
        {
            this.imageURL = imageURL;
            this.imageId = imageId;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.isSpriteImage = true;
            this.owner = owner;
        }

        public string ImageId
        {
            get { return imageId; }
        }

        public void LoadImage()
        {
            Image image = null;
            try
            {
                image = Fetch();
                if (image != null && isSpriteImage)
                {
                    Size size = owner.ImageList.ImageSize;
                    // Crops a list-sized tile whose top-left corner is at the offsets: with a
                    // 16x16 image list and offsets (32, 0), source pixels x 32 to 47 and y 0 to 15
                    // are copied.
                    Bitmap part = new Bitmap(size.Width, size.Height);
                    using (Graphics g = Graphics.FromImage(part))
                    {
                        g.DrawImage(image, new Rectangle(0, 0, size.Width, size.Height),
                            new Rectangle(offsetX, offsetY, size.Width, size.Height), GraphicsUnit.Pixel);
                    }
                    image.Dispose();
                    image = part;
                }
            }
            catch (Exception)
            {
                image = null;
            }

            bool loaded = image != null;
            if (!loaded)
                image = owner.GetBrokenImage();

            // The lookup and the replacement happen under the owner's lock; if the key is no
            // longer in the list, nothing is replaced.
            Monitor.Enter(owner);
            try
            {
                int index = owner.ImageList.Images.IndexOfKey(imageId);
                if (image != null && index >= 0)
                    owner.ImageList.Images[index] = image;
            }
            finally
            {
                Monitor.Exit(owner);
            }

            // ImageLoaded is raised only for a fetched image, while RequestComplete follows a
            // fallback too; both run on the thread that called LoadImage.
            if (loaded && ImageLoaded != null)
                ImageLoaded(this, EventArgs.Empty);
            if (RequestComplete != null)
                RequestComplete(this, EventArgs.Empty);
        }

        private Image Fetch()
        {
            Uri uri;
            if (!Uri.TryCreate(imageURL, UriKind.Absolute, out uri))
            {
                // A URL that is not absolute is taken relative to the site's mapagent folder, e.g.
                // "icon.png" becomes SiteUrl/mapagent/icon.png; the trailing slash keeps mapagent
                // in the path.
                string mapagent = MisaLorStudio.GetInstance().SiteConnection.SiteUrl + @"/mapagent/";
                uri = new Uri(new Uri(mapagent), imageURL);
            }
            WebRequest request = WebRequest.Create(uri);
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream copy = new MemoryStream())
            {
                // The response is copied into memory and the decoded image is copied into a new
                // Bitmap, because an image from Image.FromStream needs its stream kept open, and
                // every stream here is disposed on return.
                stream.CopyTo(copy);
                copy.Position = 0;
                return new Bitmap(Image.FromStream(copy));
            }
        }
    }
}
