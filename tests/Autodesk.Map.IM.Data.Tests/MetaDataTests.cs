/*
 * Tests how a metadata entry describes its declared fields through Info, holds the values its
 * constructor gets, normalizes an indexed field, and converts a database null for a nullable Guid
 * field.
 */
using System;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class MetaDataTests
    {
        [Fact]
        public void EntryDescribesTheFieldsDeclaredOnItsClassAndHoldsTheirValues()
        {
            var value = new TbSettingsCollection(7, "red", 2);

            // Four fields, SettingId at index 1, and -1 for an unknown name; ID reads -1 for an
            // entry built from values alone.
            Assert.Equal(4, value.Info.Count);
            Assert.Equal(1, value.Info.IndexOf(TbSettingsCollection.ATTR_SETTING_ID));
            Assert.Equal(-1, value.Info.IndexOf("NO_SUCH_FIELD"));
            Assert.Equal(7, value.SettingId);
            Assert.Equal("red", value.Value);
            Assert.Equal(2, value.Priority);
            Assert.Equal(-1, value.ID);
        }

        [Fact]
        public void IndexedFieldNormalizesValuesWithItsNormalizer()
        {
            var setting = new TbSetting("Theme", "Key", "user", null, "v");

            // The theme field upper-cases its value; the key field keeps it as given.
            Assert.Equal("THEME", setting.Info[TbSetting.ATTR_ITEMTHEMA].Normalize("Theme"));
            Assert.Equal("Key", setting.Info[TbSetting.ATTR_ITEMKEY].Normalize("Key"));
        }

        [Fact]
        public void NullableGuidFieldReadsADatabaseNullAsNull()
        {
            var field = new FieldAttribute("OWNER_ID", typeof(Guid?));

            Assert.Null(field.Converter(DBNull.Value));
        }
    }
}
