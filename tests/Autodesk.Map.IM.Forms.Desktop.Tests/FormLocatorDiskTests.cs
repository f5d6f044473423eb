/*
 * Checks that FormLocatorDisk stores a form's bounds in the current user's Form settings on close
 * and restores them when the form is shown again, and that a disposed locator stores nothing. Each
 * test instance uses a fresh entry name. The settings file is deleted afterwards only if it didn't
 * exist before the test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;
using Xunit;

public class FormLocatorDiskTests : IDisposable
{
    private readonly string name = "FormLocatorDiskTest" + Guid.NewGuid().ToString("N");
    private readonly string file = new Disk().GetSettingsFileName("Form", Dependency.CurrentUser);
    private readonly bool fileExisted;

    public FormLocatorDiskTests()
    {
        fileExisted = File.Exists(file);
    }

    public void Dispose()
    {
        if (!fileExisted)
            File.Delete(file);
    }

    private void ShowAndClose(Rectangle bounds, bool dispose)
    {
        // The manual start position keeps the bounds set after Show from being moved by Windows
        // placement.
        using (var form = new Form { StartPosition = FormStartPosition.Manual, ShowInTaskbar = false })
        {
            var locator = new FormLocatorDisk(form, name, true);
            // Disposing before Show detaches the locator, so closing the form writes no entry.
            if (dispose)
                locator.Dispose();
            form.Show();
            form.Bounds = bounds;
            form.Close();
        }
    }

    [Fact]
    public void AFormReopensWhereAndAsLargeAsItWasClosed()
    {
        ShowAndClose(new Rectangle(123, 45, 300, 200), false);

        using (var form = new Form { ShowInTaskbar = false })
        using (new FormLocatorDisk(form, name, true))
        {
            form.Show();
            Assert.Equal(new Rectangle(123, 45, 300, 200), form.Bounds);
            form.Close();
        }
    }

    [Fact]
    public void ADisposedLocatorNoLongerStoresThePosition()
    {
        ShowAndClose(new Rectangle(77, 66, 300, 200), true);

        // -1 is the default that ReadInt32 returns when no Left entry exists for the name.
        Assert.Equal(-1, new Disk().ReadInt32("Form", name + "_Left", Dependency.CurrentUser, -1));
    }
}
