using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class OpenResourceDialogFormTests
    {
        [Fact]
        public void ATypedNameBecomesAResourceOfTheFilteredOrNamedType()
        {
            using (OpenResourceDialogForm dialog = new OpenResourceDialogForm())
            {
                // The expected string shows that the type cast from -1 yields the *.* pattern, so
                // the first entry admits every type; each entry is a label and a pattern joined by
                // a bar.
                dialog.Filter = OpenResourceDialogForm.GetFilterString("All", (ResourceType)(-1)) + "|"
                    + OpenResourceDialogForm.GetFilterString("Maps", ResourceType.MapDefinition);
                Assert.Equal("All|*.*|Maps|*.MapDefinition", dialog.Filter);

                // Under *.* there is no type to give a bare name, so SetResource returns false.
                Assert.False(dialog.SetResource("Roads"));                 // all types: no type known
                Assert.True(dialog.SetResource("Library://Samples/Roads.LayerDefinition"));
                Assert.Equal("Library://Samples/Roads", dialog.ResourceName);
                Assert.Equal(ResourceType.LayerDefinition, dialog.ResourceType);

                dialog.FilterIndex = 1;
                Assert.True(dialog.SetResource("City"));
                Assert.Equal("Library://City", dialog.ResourceName);
                Assert.Equal(ResourceType.MapDefinition, dialog.ResourceType);
            }
        }
    }
}
