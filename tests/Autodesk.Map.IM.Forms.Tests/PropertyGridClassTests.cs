/*
 * Checks which properties a PropertyGridClass shows, given PropertyGridBrowsable marks on the
 * class and on its properties, and that a change which fails IValidatableControl is undone.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Forms.Specialized;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class PropertyGridClassTests
    {
        /// <summary>
        /// With the class marked true, the unmarked A shows and so does C, while B and the two
        /// validation members are hidden by false.
        /// </summary>
        [PropertyGridBrowsable(true)]
        public class Marked : PropertyGridClass, IValidatableControl
        {
            public int A { get; set; }

            [PropertyGridBrowsable(false)]
            public int B { get; set; }

            [PropertyGridBrowsable]
            public int C { get; set; }

            [PropertyGridBrowsable(false)]
            public bool IsValidControl => A >= 0;

            [PropertyGridBrowsable(false)]
            public string FormattedErrorMessage => "A must not be negative";
        }

        /// <summary>
        /// Without a mark on the class, only the marked C shows.
        /// </summary>
        public class Unmarked : PropertyGridClass
        {
            public int A { get; set; }

            [PropertyGridBrowsable]
            public int C { get; set; }
        }

        [Fact]
        public void TheGridShowsThePropertiesTheBrowsableMarksAllow()
        {
            Assert.Equal(new[] { "A", "C" }, new Marked().GetProperties().Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n));
            Assert.Equal(new[] { "C" }, new Unmarked().GetProperties().Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name));
        }

        [Fact]
        public void AChangeThatMakesTheControlInvalidIsPutBack()
        {
            var marked = new Marked { A = 3 };
            var a = marked.GetProperties()["A"];
            a.SetValue(marked, 5);
            Assert.Equal(5, marked.A);
            // Setting -1 makes IsValidControl false, so SetValue throws a FormatException carrying
            // FormattedErrorMessage and puts A back to 5.
            var ex = Assert.Throws<FormatException>(() => a.SetValue(marked, -1));
            Assert.Equal("A must not be negative", ex.Message);
            Assert.Equal(5, marked.A);
        }
    }
}
