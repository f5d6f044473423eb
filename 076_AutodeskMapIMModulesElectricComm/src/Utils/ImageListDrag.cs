using System;
using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Utils
{
    /// <summary>
    /// The image shown beside the cursor while rows are dragged out of a feature container: a small
    /// borderless top-most window that follows the cursor until the drag completes.
    /// </summary>
    public sealed class ImageListDrag : IDisposable
    {
        private readonly Form window;
        private bool hidden;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageListDrag"/> class with the image to drag.
        /// </summary>
        public ImageListDrag([NotNull] Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }
            window = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                BackgroundImage = image,
                Size = image.Size,
                Opacity = 0.7
            };
        }

        /// <summary>Gets whether the drag has completed.</summary>
        public bool Completed { get; private set; }

        /// <summary>
        /// Moves the image beside the cursor and shows it, unless it is hidden or the drag completed.
        /// </summary>
        public void DragDrop()
        {
            if (Completed || hidden)
            {
                return;
            }
            Point position = Cursor.Position;
            window.Location = new Point(position.X + 16, position.Y + 16);
            if (!window.Visible)
            {
                window.Show();
            }
        }

        /// <summary>
        /// Hides the image (while the grid beneath repaints) or shows it again.
        /// </summary>
        public void HideDragImage(bool hide)
        {
            hidden = hide;
            if (hide)
            {
                window.Hide();
            }
            else
            {
                DragDrop();
            }
        }

        /// <summary>
        /// Ends the drag: the image goes away.
        /// </summary>
        public void CompleteDrag()
        {
            Completed = true;
            window.Hide();
        }

        /// <summary>
        /// Releases the image window.
        /// </summary>
        public void Dispose()
        {
            window.Dispose();
        }
    }
}
