namespace Autodesk.MisaLor.Studio.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using System.Windows.Forms;
    using System.Reflection;
    using System.IO;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using Autodesk.MisaLor.Studio.Site.Comm;

    /// <summary>
    /// This class provides the ListViews with icons for the
    /// Repository Browse dialog.  It receives requests from the
    /// ListView for a given icon and creates a thread to download 
    /// (if necessary) that icon, stores the icon in an ImageList,
    /// and raises the ImageLoaded event so the ListView can
    /// display the new icon.
    /// 
    /// To do this, it maintains several pieces of state.
    /// An ImageList that holds the already loaded image data (or
    /// pending images while a download is in progress).  If an image
    /// is requested that is already in the ImageList, it won't issue
    /// the request again (so multiple ListViewItems can display the
    /// same image).
    /// A max download worker count.  This way it doesn't try to 
    /// download everything in the Library at once.
    /// A queue of requests that wait until a worker becomes free.
    /// </summary>
    public class ImageLoader
    {
        #region Constants

        /// <summary>
        /// At most four downloads run at once. Further requests wait in queuedImageRequests in
        /// arrival order.
        /// </summary>
        private const int MAX_THREADS = 4;

        #endregion

        #region Member variables

        /// <summary>
        /// Event used to notify parent that a new image was downloaded
        /// </summary>
        private EventHandler imageLoadedHandler;

        /// <summary>
        /// Number of threads that are currently downloading
        /// </summary>
        private int numThreads = 0;

        /// <summary>
        /// Name of embedded image to use as empty icon for missing or invalid image URLs
        /// </summary>
        private string emptyImageResource;

        /// <summary>
        /// Name of embedded image to use for icon while downloading
        /// </summary>
        private string pendingImageResource;

        /// <summary>
        /// Name of embedded image to use for icon after download fails
        /// </summary>
        private string brokenImageResource;

        /// <summary>
        /// List of requests that have not yet been downloaded
        /// </summary>
        private ArrayList queuedImageRequests = new ArrayList();

        #endregion

        #region Properties

        /// <summary>
        /// Retrieves the image list where the icons are stored.
        /// </summary>
        protected ImageList imageList;

        /// <summary>
        /// Retrieves the imag list where the icons are stored.
        /// </summary>
        public ImageList ImageList
        {
            get { return this.imageList; }
        }

        /// <summary>
        /// list of image sources used for creating sprite image
        /// </summary>
        protected Hashtable spriteImageSources;
        public Hashtable SpriteImageSources
        {
            get { return this.spriteImageSources; }
        }

        /// <summary>
        /// keep downloaded CSS files in memory
        /// </summary>
        Hashtable cssFiles;

        #endregion

        #region Event definitions

        /// <summary>
        /// Occurs when an image is loaded.
        /// </summary>
        public event EventHandler ImageLoaded
        {
            // Synchronized on an instance accessor locks this object, the same lock that GetImage,
            // GetImageIndex and loader_RequestComplete take.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.imageLoadedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.imageLoadedHandler -= value;
            }
        }

        #endregion

        #region Constructor and methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pendingImageResource">Embedded image shown while downloading.</param>
        /// <param name="emptyImageResource">Embedded image shown for missing image URLs.</param>
        /// <param name="brokenImageResource">Embedded image shown after a failed download.</param>
        public ImageLoader(string pendingImageResource, string emptyImageResource, string brokenImageResource)
        {
            imageList = new ImageList();
            spriteImageSources = new Hashtable();
            cssFiles = new Hashtable();

            // Load the resource strings
            this.emptyImageResource = emptyImageResource;
            this.pendingImageResource = pendingImageResource;
            this.brokenImageResource = brokenImageResource;

            // Ensure the ImageList contains the empty icon (always key 0)
            this.imageList.Images.Add(this.emptyImageResource, this.GetEmptyImage());
        }

        /// <summary>
        /// The cache key is the plain URL unless the URL, CSS URL and class are all non-empty; then
        /// they are joined with "_". For example, "a.png", "s.css" and "pan" give
        /// "a.png_s.css_pan". With any part missing, the sprite request shares the entry of the
        /// whole image. A null URL gives a null key.
        /// </summary>
        public static string GetImageId(string imageUrl, string cssUrl, string imageClass)
        {
            string imageId = imageUrl;

            if (imageUrl != null && imageUrl.Length > 0 &&
                cssUrl != null && cssUrl.Length > 0 &&
                imageClass != null && imageClass.Length > 0)
            {
                // generate new URL for sprite images
                // used for getting cropped images from the sprite image.
                imageId = imageUrl + "_" + cssUrl + "_" + imageClass;
            }

            return imageId;
        }

        /// <summary>
        /// On the first request for a key, returns the pending placeholder and starts a fetch.
        /// Later requests return whatever the image list holds under that key.
        /// </summary>
        public System.Drawing.Image GetImage(string imageURL, string cssUrl, string imageClass)
        {
            Image image = null;

            // The Key for the ImageList is the ImageURL
            string imageId = GetImageId(imageURL, cssUrl, imageClass);

            // If it's empty or zero length, return empty icon
            if (imageId == null || imageId.Trim().Length == 0)
            {
                // A blank key maps to the empty icon added in the constructor. That entry already
                // exists, so no download is ever queued for it.
                imageURL = imageId = this.emptyImageResource;
                imageClass = null;
                cssUrl = null;
            }

            // This lock guards the image list, numThreads and the queue. LoadImage relies on
            // callers holding it.
            Monitor.Enter(this);
            try
            {
                // See if it's already in the image list
                image = this.imageList.Images[imageId];

                if (image == null)
                {
                    // Not in the image list but will be soon, so add that

                    image = this.GetPendingImage();

                    // The placeholder is added before the fetch is queued, so a repeat request for
                    // the same key finds it and does not start a second download.
                    this.imageList.Images.Add(imageId, image);

                    // Queue up the request to fetch it
                    if (cssUrl != null && cssUrl.Length > 0 &&
                        imageClass != null && imageClass.Length > 0)
                    {
                        // The stylesheet is read on a pool thread, outside this lock.
                        ThreadPool.QueueUserWorkItem(delegate(object state)
                        {
                            this.LoadSpriteImage(imageURL, imageId, cssUrl, imageClass);
                        });
                    }
                    else
                    {
                        this.LoadImage(imageURL);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }

            return image;
        }

        public System.Drawing.Image GetImage(string imageURL)
        {
            return GetImage(imageURL, null, null);
        }

        /// <summary>
        /// Reads the sprite offsets, then queues the fetch under the lock on this.
        /// </summary>
        private void LoadSpriteImage(string imageURL, string imageId, string cssUrl, string imageClass)
        {
            int offsetX, offsetY;
            bool found = this.GetOffsets(cssUrl, imageClass, out offsetX, out offsetY);

            Monitor.Enter(this);
            try
            {
                // When the stylesheet cannot be fetched or has no matching rule, the whole
                // image is loaded by URL instead.
                if (found)
                {
                    this.LoadImage(imageURL, imageId, offsetX, offsetY, true);
                }
                else // fallback
                {
                    this.LoadImage(imageURL);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Called by the parent window (ListView) to retrieve the
        /// index of an image in the ImageList
        /// If the image has not yet been downloaded, this method
        /// creates the image request and returns the index of the
        /// pending image.
        /// </summary>
        /// <param name="imageURL">The image URL</param>
        /// <returns>An integer giving the index of the image in
        /// the image list</returns>
        public int GetImageIndex(string imageURL)
        {
            return GetImageIndex(imageURL, null, null);
        }

        /// <summary>
        /// Returns the index of the empty icon for a null or empty URL. Otherwise it returns the
        /// existing index, or the placeholder's index after GetImage adds it.
        /// </summary>
        public int GetImageIndex(string imageURL, string cssUrl, string imageClass)
        {
            int index = -1;

            Monitor.Enter(this);

            try
            {
                // The Key for the ImageList is the ImageURL
                string imageId = GetImageId(imageURL, cssUrl, imageClass);

                // If it's null or zero length, return index 0 (empty icon)
                if (imageId != null && imageId.Length > 0)
                {
                    index = this.imageList.Images.IndexOfKey(imageId);

                    // If the image hasn't been requested yet, request it
                    // and add the pending image.
                    if (index < 0)
                    {
                        // Monitor is reentrant, so GetImage taking the lock on this again does not
                        // block while this method holds it.
                        this.GetImage(imageURL, cssUrl, imageClass);
                        index = this.imageList.Images.IndexOfKey(imageId);
                    }
                }
                else
                {
                    index = this.imageList.Images.IndexOfKey(emptyImageResource);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }

            return index;
        }

        /// <summary>
        /// This is the helper function used to spawn a worker
        /// thread to load an image.  This only occurs if the
        /// MAX_THREADS limit has not been exceeded.  If the
        /// MAX_THREADS limit has been exceeded, the request is
        /// queued until a worker thread finishes.
        /// </summary>
        /// <param name="imageURL">The image to load</param>
        private void LoadImage(string imageURL)
        {
            LoadImage(imageURL, null, 0, 0, false);
        }

        /// <summary>
        /// This is the helper function used to spawn a worker
        /// thread to load an image.  This only occurs if the
        /// MAX_THREADS limit has not been exceeded.  If the
        /// MAX_THREADS limit has been exceeded, the request is
        /// queued until the next MAX_THREADS limit become not exceeded.
        /// </summary>
        /// <param name="imageURL">The image to load</param>
        private void LoadImage(string imageURL, string imageId, int offsetX, int offsetY, bool isSpriteImage)
        {
            // Callers hold the lock on this, which keeps the check and increment of numThreads
            // consistent with the queue.
            if (numThreads < MAX_THREADS)
            {
                // Not too busy.  Spin up another thread
                numThreads++;

                ImageLoaderThread loader;
                if (isSpriteImage)
                {
                    loader = new ImageLoaderThread(imageURL, imageId, offsetX, offsetY, this);
                }
                else
                {
                    loader = new ImageLoaderThread(imageURL, this);
                }
                // Add hooks and initialize the thread
                loader.ImageLoaded += new EventHandler(this.ForwardImageLoadedEvent);
                loader.RequestComplete += new EventHandler(this.loader_RequestComplete);

                // Each request gets a new thread. A new Thread is a foreground thread by default.
                Thread thread = new Thread(
                    new ThreadStart(loader.LoadImage));

                thread.Start();
            }
            else
            {
                // to serialize the http conection and keep memory usage small.
                // keep the request until a current thread get finished.
                queuedImageRequests.Add(new QueuedRequest(imageURL, imageId, offsetX, offsetY, isSpriteImage));
            }
        }

        /// <summary>
        /// Event handler to detect when worker thread are finished.
        /// Once a thread is done, the next queued request is started.
        /// </summary>
        /// <param name="sender">The object which threw the event</param>
        /// <param name="e">The event arguments</param>
        private void loader_RequestComplete(object sender, EventArgs e)
        {
            // Runs when a worker reports completion. It frees a slot and starts at most one queued
            // request in it.
            Monitor.Enter(this);
            try
            {
                numThreads--;

                // We could load another image now that the thread is done
                if (numThreads < MAX_THREADS && queuedImageRequests.Count > 0)
                {
                    // Takes the oldest request first. Remove drops that same object from the
                    // front.
                    QueuedRequest request = (QueuedRequest)queuedImageRequests[0];
                    queuedImageRequests.Remove(request);
                    LoadImage(request.imageUrl, request.imageId, request.offsetX, request.offsetY, request.isSpriteImage);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Event handler to forward an image loaded event up to the
        /// component's parent (i.e. whoever has hooked the ImageLoaded
        /// event on this component.
        /// </summary>
        /// <param name="sender">The thread which received the event</param>
        /// <param name="e">The image that was downloaded</param>
        private void ForwardImageLoadedEvent(object sender, EventArgs e)
        {
            if (imageLoadedHandler != null)
            {
                // Forward it up, with the image URL we downloaded
                this.imageLoadedHandler.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Each call builds a new Bitmap from the embedded resource. Returns null if the resource
        /// is missing or cannot be read. The lock is taken on the resource name string itself.
        /// </summary>
        protected Image GetImageResource(string imageResource)
        {
            Image result = null;

            // Only allow one use per resource at a time.
            // This shouldn't block unless called from multiple threads.
            // There shouldn't be multiple threads because all calls to this
            // currently originate in a serialized Monitor
            Monitor.Enter(imageResource);
            try
            {
                // Create an assembly object
                Assembly assem = Assembly.GetExecutingAssembly();

                // Load the specified resource
                Stream stream = assem.GetManifestResourceStream(imageResource);

                // Convert it to an Image
                if (stream != null)
                {
                    result = new Bitmap(stream);
                    stream.Close();
                }
            }
            catch (System.Exception)
            {
                // Return null to the caller.
                result = null;
            }
            finally
            {
                // Release the resource
                Monitor.Exit(imageResource);
            }

            return result;
        }

        /// <summary>
        /// Gets the image used for failed icons
        /// </summary>
        /// <returns>The image used for broken icons</returns>
        public Image GetBrokenImage()
        {
            return GetImageResource(this.brokenImageResource);
        }

        /// <summary>
        /// Gets the image used for pending icons
        /// </summary>
        /// <returns>The image used for pending icons</returns>
        public Image GetPendingImage()
        {
            return GetImageResource(this.pendingImageResource);
        }

        /// <summary>
        /// Gets the image used for empty icons
        /// </summary>
        /// <returns>The image used for empty icons</returns>
        public Image GetEmptyImage()
        {
            return GetImageResource(this.emptyImageResource);
        }

        /// <summary>
        /// This is the helper function used to detect offsets for sprite image
        /// </summary>
        /// <param name="imageClass">CSS class name of image</param>
        /// <param name="offsetX">X-offset of the sprite image</param>
        /// <param name="offsetY">Y-offset of the sprite image</param>
        private bool GetOffsets(string cssUrl, string imageClass, out int offsetX, out int offsetY)
        {
            // Returns false with both offsets zero if the stylesheet is unavailable, the rule is
            // absent, or the numbers do not parse.
            bool success = false;
            offsetX = offsetY = 0;

            try
            {
                if (imageClass != null && imageClass.Length > 0 &&
                    cssUrl != null && cssUrl.Length > 0)
                {
                    // GetCSSFile returns null on failure. Regex.Match then throws
                    // ArgumentNullException, which the catch below turns into false.
                    string css = GetCSSFile(cssUrl);

                    // Matches a rule such as img.pan { background-position: -16px -32px; }, giving
                    // offsets 16 and 32. The values must be whole pixels; "-1.5px" fails int.Parse
                    // and returns false.
                    string expr = @"img\." + imageClass + @"\s*\{\s*background-position:\s*(?<xOffset>.*)px\s*(?<yOffset>.*)px;\s*\}";
                    Regex regExp = new Regex(expr);

                    Match objList = regExp.Match(css);
                    // Match never returns null. A failed match yields empty group values, which
                    // leaves success false.
                    if (objList != null)
                    {
                        string xOffset = objList.Groups["xOffset"].Value;
                        string yOffset = objList.Groups["yOffset"].Value;
                        if (xOffset != null && xOffset.Length > 0 &&
                            yOffset != null && yOffset.Length > 0)
                        {
                            // background-position attributes are always negative in a style sheet.
                            // see symbol-list css file.

                            offsetX = -int.Parse(xOffset);
                            offsetY = -int.Parse(yOffset);

                            success = true;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                success = false;
            }
            
            return success;
        }

        /// <summary>
        /// Download a CSS file and return its data stream.
        /// This method keeps the downloaded file to memory and
        /// reuse it for subsequent requests of the same URL of CSS.
        /// </summary>
        /// <param name="cssURL">URL of CSS file.</param>
        /// <returns>The content of the CSS was returned.</returns>
        private string GetCSSFile(string cssURL)
        {
            // The cache key is cssURL as given. A relative path is resolved under the site's
            // mapagent folder, and an absolute one replaces that base.
            string css = null;

            // keep downloaded CSS files to the memory
            if (cssFiles.Contains(cssURL))
            {
                css = (string)cssFiles[cssURL];
            }
            else
            {
                // download the CSS file and store to the cssFiles object (to the memory)
                Monitor.Enter(this.cssFiles);
                try
                {
                    if (cssFiles.Contains(cssURL))
                    {
                        css = (string)cssFiles[cssURL];
                    }
                    else
                    {
                        try
                        {
                            // create full URL
                            string mapgent = MisaLorStudio.GetInstance().SiteConnection.SiteUrl + @"/mapagent/";
                            Uri mapgentUri = new Uri(mapgent);
                            Uri full = new Uri(mapgentUri, cssURL);
                            if (full != null)
                            {
                                WebRequest request = WebRequest.Create(full);
                                if (request != null)
                                {
                                    WebResponse response = request.GetResponse();
                                    if (response != null)
                                    {
                                        try
                                        {
                                            Stream stream = response.GetResponseStream();

                                            if (stream != null)
                                            {
                                                try
                                                {
                                                    StreamReader reader = new StreamReader(stream);
                                                    css = reader.ReadToEnd();
                                                    // Only successful downloads are cached, so a failed
                                                    // stylesheet is fetched again on the next request.
                                                    cssFiles[cssURL] = css;
                                                }
                                                finally
                                                {
                                                    stream.Close();
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            response.Close();
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                            css = null;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this.cssFiles);
                }
            }

            return css;
        }

        /// <summary>
        /// Class to store each queued image request.
        /// </summary>
        private class QueuedRequest
        {
            /// <summary>
            /// Holds the arguments of one LoadImage call until a worker slot frees up.
            /// </summary>
            public string imageId;
            public string imageUrl;
            public int offsetX;
            public int offsetY;
            public bool isSpriteImage;

            public QueuedRequest(string imageUrl, string imageId, int offsetX, int offsetY, bool isSpriteImage)
            {
                this.imageUrl = imageUrl;
                this.imageId = imageId;
                this.offsetX = offsetX;
                this.offsetY = offsetY;
                this.isSpriteImage = isSpriteImage;
            }
        }

        #endregion
    }
}
