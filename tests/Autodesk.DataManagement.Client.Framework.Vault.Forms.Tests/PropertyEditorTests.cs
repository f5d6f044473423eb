/*
 * Checks the copy-design property editors and the factory that chooses among them. Each editor
 * converts between a typed Value, the invariant text in XmlValue and a SearchCondition whose
 * comparer depends on the kind of editor. NewDefinition builds a searched property definition of a
 * given data type with an optional value list, and the factory picks the editor from an explicit
 * type, the value list or the data type.
 */
using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Xunit;
using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;
using DataType = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition.PropertyDataType;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The copy-design property editors: the factory picks one by data type, and each turns its entry into stored text and a search condition.</summary>
    public class PropertyEditorTests
    {
        /// <summary>
        /// Only the data type and the enumerated values differ between calls; every other
        /// constructor argument is fixed.
        /// </summary>
        private static PropertyDefinition NewDefinition(DataType type, IList<PropertyDefinition.EnumeratedValue> values = null)
        {
            return new PropertyDefinition(7, new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.PropertyDefinitionToEntityClassAssociation[0], "Prop", "Prop", type,
                false, null, values, true, PropertyDefinition.EBasicSearch.Searched);
        }

        [Fact]
        public void Factory_PicksEditorByDataTypeAndValueList()
        {
            var factory = new PropertyEditorFactory();

            Assert.IsType<BooleanPropertyEditor>(factory.CreateControl(NewDefinition(DataType.Bool)));
            Assert.IsType<DatePropertyEditor>(factory.CreateControl(NewDefinition(DataType.DateTime)));
            Assert.IsType<SpinPropertyEditor>(factory.CreateControl(NewDefinition(DataType.Numeric)));
            Assert.IsType<TextPropertyEditor>(factory.CreateControl(NewDefinition(DataType.String)));
            // An explicit editor type overrides the definition's own.
            Assert.IsType<TextPropertyEditor>(factory.CreateControl(NewDefinition(DataType.Numeric), DataType.String));
            // A value list wins over the data type.
            var listed = NewDefinition(DataType.Numeric, new List<PropertyDefinition.EnumeratedValue> { new PropertyDefinition.EnumeratedValue(1.0) });
            // A Numeric definition with one enumerated value still yields the list editor, so the
            // value list is checked before the data type.
            Assert.IsType<ListOfValuesPropertyEditor>(factory.CreateControl(listed));
        }

        [Fact]
        public void BooleanEditor_StoresOneOrZeroAndSearchesForTheShownText()
        {
            var editor = new BooleanPropertyEditor(NewDefinition(DataType.Bool));

            // true is stored as "1" and "0" reads back as false; the search condition compares
            // with EQUALS against the displayed text "False", not the stored "0".
            editor.Value = true;
            Assert.Equal("1", editor.XmlValue);
            editor.XmlValue = "0";
            Assert.Equal(false, editor.Value);
            SearchCondition condition = editor.GetSearchCondition(editor.PropertyDefinition);
            Assert.Equal(SearchType.EQUALS, condition.Comparer.Code);
            Assert.Equal("False", condition.Value);

            // After Reset the value is null and no search condition is produced; stored text that
            // is neither form, such as "maybe", raises FormatException.
            editor.Reset();
            Assert.Null(editor.Value);
            Assert.Null(editor.GetSearchCondition(editor.PropertyDefinition));
            Assert.Throws<FormatException>(() => editor.XmlValue = "maybe");
        }

        [Fact]
        public void SpinEditor_ConvertsToItsTypeAndStoresInvariantText()
        {
            // The range runs from short.MinValue to short.MaxValue with short as the target type,
            // so the string "42" becomes the short 42.
            var editor = new SpinPropertyEditor(NewDefinition(DataType.Numeric), short.MinValue, short.MaxValue, typeof(short));

            editor.Value = "42";
            Assert.Equal((short)42, editor.Value);
            // The stored text "1234.5" becomes 1234 for a short, so the fraction is lost on the
            // way in; an empty string then clears the value and with it the search condition.
            editor.XmlValue = "1234.5";
            Assert.Equal("1234", editor.XmlValue);
            editor.Value = "";
            Assert.Null(editor.Value);
            Assert.Null(editor.GetSearchCondition(editor.PropertyDefinition));

            // With double as the target type the same text keeps its fraction in both directions.
            var floating = new SpinPropertyEditor(NewDefinition(DataType.Numeric), typeof(double));
            floating.XmlValue = "1234.5";
            Assert.Equal(1234.5, floating.Value);
            Assert.Equal("1234.5", floating.XmlValue);
        }

        [Fact]
        public void DateEditor_StoresUtcInvariantTextAndReadsItBackAsLocal()
        {
            // The stored text is the UTC time in the invariant format, so reading it back converts
            // to local time and equals the original value.
            var editor = new DatePropertyEditor(NewDefinition(DataType.DateTime));
            var local = new DateTime(2020, 3, 4, 10, 0, 0, DateTimeKind.Local);

            editor.Value = local;
            string stored = editor.XmlValue;
            Assert.Equal(local.ToUniversalTime().ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), stored);

            editor.Reset();
            Assert.Null(editor.Value);
            editor.XmlValue = stored;
            Assert.Equal(local, editor.Value);
            Assert.Equal(SearchType.DATE_EQUALS, editor.GetSearchCondition(editor.PropertyDefinition).Comparer.Code);
            // A value that is not a date is refused with InvalidCastException rather than parsed.
            Assert.Throws<InvalidCastException>(() => editor.Value = "not a date");
        }

        [Fact]
        public void TextEditor_SearchesForTextItContains()
        {
            var editor = new TextPropertyEditor(NewDefinition(DataType.String));

            // No condition exists before a value is set; a string value then becomes a CONTAINS
            // search for that text.
            Assert.Null(editor.GetSearchCondition(editor.PropertyDefinition));
            editor.Value = "bolt";
            SearchCondition condition = editor.GetSearchCondition(editor.PropertyDefinition);
            Assert.Equal(SearchType.CONTAINS, condition.Comparer.Code);
            Assert.Equal("bolt", condition.Value);
        }

        [Fact]
        public void ListEditor_ReturnsTheChosenItemsValue()
        {
            var values = new List<PropertyDefinition.EnumeratedValue> { new PropertyDefinition.EnumeratedValue("Steel"), new PropertyDefinition.EnumeratedValue("Brass") };
            var editor = new ListOfValuesPropertyEditor(NewDefinition(DataType.String, values));

            // Choosing the second enumerated value stores its own text, "Brass", and searches with
            // EQUALS.
            editor.Value = values[1];
            Assert.Equal("Brass", editor.XmlValue);
            Assert.Equal(SearchType.EQUALS, editor.GetSearchCondition(editor.PropertyDefinition).Comparer.Code);
        }

        [Fact]
        public void ListEditor_StoresANumberInvariantUnderACommaCulture()
        {
            // The thread culture is switched to German, where the decimal separator is a comma,
            // and restored in finally so later tests on this thread keep their culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var values = new List<PropertyDefinition.EnumeratedValue> { new PropertyDefinition.EnumeratedValue(2.5) };
                var editor = new ListOfValuesPropertyEditor(NewDefinition(DataType.Numeric, values));

                // 1.5 is stored as "1.5" with a dot, not "1,5", despite the comma culture.
                editor.Value = 1.5;
                Assert.Equal("1.5", editor.XmlValue);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
