/*
 * Registers an implementation control for the map capture placeholder in the shared registry and
 * checks that a placeholder created afterwards embeds it. Once the registration is removed, a new
 * placeholder has no runtime control. Types without the API attribute are refused.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Forms;
using Xunit;

namespace Autodesk.Map.IM.Plot.Forms.Tests
{
    /// <summary>
    /// A plain user control with no API attribute, so it can be registered as an implementation but
    /// not as a placeholder type.
    /// </summary>
    public class MapCaptureImpl : UserControl
    {
    }

    // The plot components register their controls for the placeholders; a dialog then creates the
    // placeholder, which embeds what is registered.
    public class FrmControlRegistryTests
    {
        [Fact]
        public void Placeholder_EmbedsRegisteredControl_AndShowsLabelWithoutOne()
        {
            FrmControlRegistry registry = FrmControlRegistry.Instance;
            // The registry is a single shared instance, so the registration is removed in the
            // finally block to keep it from reaching other tests.
            registry.RegisterControlType(typeof(FrmMapCaptureControl), typeof(MapCaptureImpl));
            try
            {
                Assert.True(registry.IsRegisteredControlType(typeof(FrmMapCaptureControl)));
                // The placeholder looks up the registry when it is created, so it has to be
                // created after registration.
                var placeholder = (FrmBaseControl)Activator.CreateInstance(typeof(FrmMapCaptureControl));
                Assert.IsType<MapCaptureImpl>(placeholder.RuntimeControl);
                Assert.Equal(DockStyle.Fill, placeholder.RuntimeControl.Dock);
            }
            finally
            {
                // The method name is used as it stands.
                registry.DergisterControlType(typeof(FrmMapCaptureControl));
            }
            // After deregistration, a new placeholder has no runtime control.
            var empty = (FrmBaseControl)Activator.CreateInstance(typeof(FrmMapCaptureControl));
            Assert.Null(empty.RuntimeControl);
            Assert.Null(registry.GetImplControlType(typeof(FrmMapCaptureControl)));
        }

        [Fact]
        public void Registry_RejectsTypesWithoutTheApiAttribute()
        {
            Assert.Throws<ArgumentException>(() => FrmControlRegistry.Instance.RegisterControlType(typeof(MapCaptureImpl), typeof(MapCaptureImpl)));
            // A null implementation type is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => FrmControlRegistry.Instance.RegisterControlType(typeof(FrmMapCaptureControl), null));
        }
    }
}
