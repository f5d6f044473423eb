/*
 * Loads the plot admin page through the plug-in definition in the plot forms tbp. It fills the
 * page's private number boxes through reflection and calls its private validation. It then checks
 * the result, the error texts and the Tag marks on the insertion point boxes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using TextBox = System.Windows.Forms.TextBox;
using PlugIn = Autodesk.Map.IM.Forms.PlugIn;

namespace Autodesk.Map.IM.Plot.Forms.Tests
{
    /// <summary>
    /// The plot administrator page, as the shipped tbp registers it, and the checks of its number boxes.
    /// </summary>
    public class PlotAdminFormTests
    {
        private static T Field<T>(object page, string name)
        {
            // Reads a non-public instance field; a wrong name makes GetField return null, and the
            // test then fails with a NullReferenceException.
            return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        [Fact]
        public void The_tbp_registers_the_page_and_it_refuses_a_negative_scale_and_half_an_insertion_point()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture makes "10.5" parse with a dot as the decimal separator; the old
            // culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Plot.Forms.tbp")));
                // The tbp must define exactly one admin page.
                var definition = file.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single();

                using (var page = Assert.IsType<PlotAdminForm>(new PlugIn(definition).CreateInstance()))
                {
                    var validate = typeof(PlotAdminForm).GetMethod("ValidateUiControls", BindingFlags.Instance | BindingFlags.NonPublic);
                    var errors = Field<ErrorProvider>(page, "defaultErrorProvider");
                    var scale = Field<TextBox>(page, "textBoxDefaultScale");
                    var x = Field<TextBox>(page, "textBoxInsertionPointX");
                    var y = Field<TextBox>(page, "textBoxInsertionPointY");
                    var buffer1 = Field<TextBox>(page, "textBoxBuffer1");

                    scale.Text = "500";
                    x.Text = "10.5";
                    y.Text = "20";
                    buffer1.Text = "0";
                    // A buffer of 0 passes, so zero counts as a valid buffer.
                    Assert.True((bool)validate.Invoke(page, null));

                    scale.Text = "-500";
                    buffer1.Text = "-1";
                    // A negative scale and a negative buffer are both refused, and each box gets
                    // its own error text.
                    Assert.False((bool)validate.Invoke(page, null));
                    Assert.Equal("The default scale is not valid.", errors.GetError(scale));
                    Assert.Equal("The buffer is not a valid number.", errors.GetError(buffer1));

                    scale.Text = "500";
                    buffer1.Text = "";
                    y.Text = "";
                    Assert.False((bool)validate.Invoke(page, null));
                    // With X filled and Y empty, both insertion point boxes are marked false
                    // through Tag, because the point needs both values.
                    Assert.Equal(false, x.Tag);
                    Assert.Equal(false, y.Tag);
                    // Once the scale is valid again, its error text is cleared to an empty string.
                    Assert.Equal("", errors.GetError(scale));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
