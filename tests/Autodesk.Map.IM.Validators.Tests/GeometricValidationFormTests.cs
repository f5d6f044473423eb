/*
 * Checks that SpatialTolerance reads the text "0.5" as one half while the thread culture is de-DE,
 * where the comma is the decimal separator. The form is created without running its constructor,
 * and only its txtTresholdTolerance box is set.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Validators.Tests
{
    public class GeometricValidationFormTests
    {
        [Fact]
        public void ACustomToleranceWithADecimalPointIsReadAsTypedUnderACommaCulture()
        {
            // the form's tolerance box alone, without the document the dialog lists classes from
            var form = (GeometricValidationForm)FormatterServices.GetUninitializedObject(typeof(GeometricValidationForm));
            // The form was never constructed, so its finalizer is suppressed rather than left to
            // run on a half-built object.
            GC.SuppressFinalize(form);
            typeof(GeometricValidationForm).GetField("txtTresholdTolerance", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(form, new TextBox { Text = "0.5" });
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(0.5, form.SpatialTolerance);
            }
            finally
            {
                // The original culture is restored even when the assert fails, so later tests on
                // this thread keep their culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
