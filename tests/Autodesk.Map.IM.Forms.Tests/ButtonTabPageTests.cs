/*
 * Checks the forms Button and TabPage wrappers against the WinForms controls they expose as
 * Desktop. A click passes through to the wrapper's event, a picture name loads an icon, a page's
 * children appear on the desktop page, and HiPPI resizing follows the computed size.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class ButtonTabPageTests
    {
        [Fact]
        public void ClickOnTheDesktopButtonRaisesTheFormsClick()
        {
            using (var button = new Button())
            {
                object sender = null;
                button.Click += (s, e) => sender = s;
                // OnClick is protected on Control, so reflection raises the desktop button's click
                // directly; the handler must see the wrapper, not the desktop control, as sender.
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(button.Desktop, new object[] { EventArgs.Empty });

                Assert.Same(button, sender);
            }
        }

        [Fact]
        public void PictureFileWithoutExtensionLoadsAnIconLeftOfTheText()
        {
            using (var button = new Button())
            {
                // A name without an extension gets ".ico" appended; the image is placed left and
                // the text right.
                button.PictureFile = "Save";

                Assert.Equal("Save.ico", button.PictureFile);
                Assert.NotNull(button.Desktop.Image);
                Assert.Equal(System.Drawing.ContentAlignment.MiddleLeft, button.Desktop.ImageAlign);
                Assert.Equal(System.Drawing.ContentAlignment.MiddleRight, button.Desktop.TextAlign);

                // An empty name leaves the previous picture file in place.
                button.PictureFile = "";
                Assert.Equal("Save.ico", button.PictureFile);
            }
        }

        [Fact]
        public void TabPageShowsItsControlsOnTheDesktopPage()
        {
            using (var page = new TabPage { Text = "General" })
            using (var button = new Button { Name = "cmdOk" })
            {
                page.Controls.Add(button);

                Assert.Equal("General", page.Desktop.Text);
                Assert.Same(page, button.Parent);
                Assert.Contains(button.Desktop, page.Desktop.Controls.Cast<System.Windows.Forms.Control>());
            }
        }

        [Fact]
        public void HiPPIHelperResizesImagesByTheScreenFactor()
        {
            Assert.Null(ControlHiPPIHelper.ReSizeImageUnderHiPPI(null));
            using (var image = new System.Drawing.Bitmap(20, 10))
            {
                var resized = ControlHiPPIHelper.ReSizeImageUnderHiPPI(image);
                // The expected size comes from the same helper, so the check holds at any screen
                // scale factor.
                Assert.Equal(ControlHiPPIHelper.ReCalcSizeUnderHiPPI(image.Size), resized.Size);
            }
        }
    }
}
