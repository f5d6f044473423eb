/*
 * Covers what a form remembers between openings and how a form travels on the clipboard.
 * FormStatePersist holds size, location, splitters, group expansion, selected tabs and scaling
 * factors as bytes. FormStatePersistWrapper scales those values by the factors it is given.
 * FormSpecificationForClipboard packs a form button together with the form it opens, that form's
 * state and its customization into JSON that another storage can take in.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.iLogic.UiBuilder;
using Xunit;

public class FormStorageTests
{
    /// <summary>
    /// Fills every part of the state with distinct values, so a round trip that drops or swaps one
    /// of them is caught.
    /// </summary>
    private static FormStatePersist SampleState()
    {
        return new FormStatePersist
        {
            Size = new Size(400, 300),
            Location = new Point(20, 10),
            SplitterLocations = new List<SplitterLocation> { new SplitterLocation { Name = "Split", Location = new Point(100, 50) } },
            GroupExpansionStateList = new List<GroupExpansionState> { new GroupExpansionState { Name = "Size", Expanded = false } },
            TabGroupSelectedPageList = new List<TabGroupSelectedPage> { new TabGroupSelectedPage { Name = "Tabs", SelectedIndex = 2 } },
            DipToPixelConversionFactors = new DipToPixelConversion(new[] { 1.5, 1.25 }),
        };
    }

    [Fact]
    public void FormStateRoundTripsThroughItsStoredBytes()
    {
        var restored = FormStatePersist.RestoreFromByteArray(SampleState().SaveToByteArray());

        Assert.Equal(new Size(400, 300), restored.Size);
        Assert.Equal(new Point(20, 10), restored.Location);
        Assert.Equal("Split", restored.SplitterLocations[0].Name);
        Assert.False(restored.GroupExpansionStateList[0].Expanded);
        Assert.Equal(2, restored.TabGroupSelectedPageList[0].SelectedIndex);
        // The conversion factors come back in the order they were given.
        Assert.Equal(new[] { 1.5, 1.25 }, restored.DipToPixelConversionFactors.GetFactors());
    }

    [Fact]
    public void BadStateBytesGiveAStateThatIsNotApplied()
    {
        // Two stray bytes restore as a state marked invalid, with its size invalid too, rather
        // than throwing.
        var restored = FormStatePersist.RestoreFromByteArray(new byte[] { 9, 9 });
        Assert.False(restored.IsValid);
        Assert.False(restored.SizeIsValid);
    }

    [Fact]
    public void BadStateBytesRestoreOntoAFormWithALayout()
    {
        var restored = new FormStatePersistWrapper(FormStatePersist.RestoreFromByteArray(new byte[] { 9, 9 }), new[] { 1.0, 1.0 });
        using (var form = new System.Windows.Forms.Form())
        using (var layout = new DevExpress.XtraLayout.LayoutControl())
        {
            // Applying an invalid state to a real form and layout control must not throw.
            // Afterwards the wrapper's lists are empty rather than null, since Assert.Empty
            // rejects null.
            restored.RestoreToForm(form, layout, false);
        }
        Assert.Empty(restored.SplitterLocations);
        Assert.Empty(restored.GroupExpansionStateList);
    }

    [Fact]
    public void StoredSizesAreScaledToTheScreen()
    {
        var open = new FormStatePersistWrapper(SampleState(), new[] { 2.0, 1.5 });

        // Each x is multiplied by the first factor and each y by the second. So 400×2=800 and
        // 300×1.5=450, the location 20,10 becomes 40,15, and the splitter at 100,50 becomes
        // 200,75.
        Assert.Equal(new Size(800, 450), open.Size);
        Assert.Equal(new Point(40, 15), open.Location);
        Assert.Equal(new Point(200, 75), open.SplitterLocations[0].Location);
    }

    [Fact]
    public void ACopiedFormButtonCarriesItsFormStateAndLayout()
    {
        var source = new MemoryUiStorage();
        var hinges = new FormSpecification("Hinges");
        hinges.Add(new NumericParameterControlSpec { Name = "Count", ParameterName = "HingeCount" });
        source.SaveFormSpecification(hinges);
        source.SaveFormState(hinges, SampleState());
        source.SaveCustomization(hinges, new byte[] { 1, 2, 3, 4, 5 });

        // The button and the stored form share the name Hinges. As the asserts below show, the
        // JSON carries that form, its state and its customization bytes.
        string json = new FormSpecificationForClipboard(source, new FormButtonControlSpec { Name = "Hinges" }).ToJsonString();

        Assert.True(FormSpecificationForClipboard.ClipboardJsonHasFormPayload(json));
        var pasted = FormSpecificationForClipboard.TryDeserializeFromJson(json);
        Assert.Equal("Hinges", pasted.FormButtonSpec.Name);
        var form = pasted.FormSpecification;
        Assert.Equal("HingeCount", ((ParameterControlSpec)form.Items[0]).ParameterName);

        var target = new MemoryUiStorage();
        // Only the state and customization are written to the target, and they are read back under
        // the pasted form's name.
        pasted.SaveStateAndCustomization(target, form);
        Assert.Equal(new Size(400, 300), target.LoadFormState(form).Size);
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, target.LoadCustomization(form));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("not json")]
    [InlineData("{ \"FormData\": \"AQI=\" }")]
    [InlineData("{ \"FormData\": \"\", \"FormButtonData\": \"AQI=\" }")]
    public void ClipboardTextWithoutBothFormPartsIsNoForm(string json)
    {
        // Null, text that is not JSON, JSON with only FormData, and JSON whose FormData is empty
        // all fail. So a payload needs both parts, and the form part must not be empty.
        Assert.False(FormSpecificationForClipboard.ClipboardJsonHasFormPayload(json));
    }
}
